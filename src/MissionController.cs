/*
 * Runs three mission slots, each holding one of six mission types, with no type repeated across
 * the slots. It builds each mission's goal and Spanish description from a per-type completion
 * counter and shows progress on sliders. The public ComprobarCompleta marks goals that are met,
 * using GameManager counters. Update then shakes finished blocks, and once a slot's touch flag is
 * set it runs a timed swap: the block slides out, the mission is replaced after one second, the
 * block slides back, and the touch panel returns at 1.8 s. Index i means the same slot in every
 * list, and none of this runs in the tutorial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionController : MonoBehaviour
{
    public Image PanelTactilMision;

    public bool EnMision;

    //COLUMNA 1: 0: deteriorados ; 1: tiempo ; 2: score ; 3: cargas total ; 4: chorradas ; 5: bloques verdes
    public List<Mission> listaMisiones = new List<Mission>();

    /// <summary>
    /// Completion panel per slot; shown when the slot's mission is met and hidden again once it is
    /// replaced.
    /// </summary>
    public List<GameObject> panelesMision = new List<GameObject>();

    public List<GameObject> BloqueMision = new List<GameObject>();

    /// <summary>
    /// Per-slot flag that is true from completion until the swap starts; Update shakes the block
    /// while it is set.
    /// </summary>
    List<bool> BoolMision = new List<bool>();

    public List<Slider> listaBarras = new List<Slider>();

    public List<Text> listaTextosMision = new List<Text>();

    /// <summary>
    /// Pool of texts for type 4 missions; each one used is removed, so no text is handed out twice.
    /// </summary>
    public List<string> listaChorricadas = new List<string>();

    /// <summary>
    /// Completion counts per type, starting at 1; each completion adds 1 and raises the next goal
    /// of that type.
    /// </summary>
    public float contador0 = 1.0f;
    public float contador1 = 1.0f;
    public float contador2 = 1.0f;
    public float contador3 = 1.0f;
    public float contador4 = 1.0f;
    public float contador5 = 1.0f;

    /// <summary>
    /// Lock held from the start of a swap until PanelMision, so only one slot swaps at a time.
    /// </summary>
    bool animacionTerminada = true;

    private void Start()
    {
        // In the tutorial no missions are created and BoolMision stays empty, so Update skips
        // InteractuarMisionCompleta there and indexes no slot.
        if (GameManager.gm.enTutorial == false)
        {
            // A new game gets three fresh missions; otherwise the list keeps whatever entries it
            // already holds.
            if (GameManager.gm.existePartida == false)
            {
                for (int i = 0; i < 3; i++)
                {
                    listaMisiones.Add(new Mission()
                    {
                        completada = false,
                        posicion = i
                    });
                }
                // Types are drawn in a second pass, after all three entries exist, because
                // SustituirMision reads the other two slots by index.
                for (int i = 0; i < 3; i++)
                {
                    SustituirMision(listaMisiones[i]);
                }
            }

            for (int i = 0; i < panelesMision.Count; i++)
            {
                // Assumes listaBarras has at least as many entries as panelesMision.
                panelesMision[i].SetActive(false);
                listaBarras[i].value = 0.0f;
            }
            // BoolMision always gets three entries, so listaMisiones must hold at most three
            // missions for the next loop to stay in range.
            for (int i = 0; i < 3; i++)
            {
                BoolMision.Add(false);
            }
            for (int aa = 0; aa < listaMisiones.Count; aa++)
            {
                if (listaMisiones[aa].completada)
                {
                    BoolMision[aa] = true;
                }
            }
        }



    }

    private void Update()
    {
        if (GameManager.gm.enTutorial == false)
        {
            InteractuarMisionCompleta();
        }

        //Cuando la mision sea completada
        for (int i = 0; i < BoolMision.Count; i++)
        {
            // While the mission screen is open, a completed slot shows a full bar and shakes every
            // frame until its swap clears the flag.
            if (BoolMision[i] == true && EnMision == true)
            {
                listaBarras[i].value = listaBarras[i].maxValue;
                iTween.ShakeScale(BloqueMision[i], iTween.Hash("x", 0.02f, "y", 0.05f, "easeType", "easeInOutExpo"));
            }
        }
    }

    /// <summary>
    /// Resets the slot and gives it a new type, goal, description and bar. It uses contadorN for
    /// difficulty, so the counter must already count the completion that triggered the replacement.
    /// </summary>
    private void SustituirMision(Mission misionCompletada)
    {
        // paso la mision a no completada
        misionCompletada.completada = false;

        //numero random
        misionCompletada.tipo = Random.Range(0, 6);

        // Rerolls until the type differs from the other two slots. The draw is 0 to 5, so at most
        // two types are excluded and the loop always has four to land on.
        switch (misionCompletada.posicion)
        {
            case 0:
                //la cambiamos hasta que el numero random sea diferente a los otros dos
                while (misionCompletada.tipo == listaMisiones[1].tipo || misionCompletada.tipo == listaMisiones[2].tipo)
                {
                    misionCompletada.tipo = Random.Range(0, 6);
                }

                break;
            case 1:
                while (misionCompletada.tipo == listaMisiones[0].tipo || misionCompletada.tipo == listaMisiones[2].tipo)
                {
                    misionCompletada.tipo = Random.Range(0, 6);
                }
                break;
            case 2:
                while (misionCompletada.tipo == listaMisiones[1].tipo || misionCompletada.tipo == listaMisiones[0].tipo)
                {
                    misionCompletada.tipo = Random.Range(0, 6);
                }
                break;
        }

        switch (misionCompletada.tipo)
        {
            case 0:

                // The random bounds grow as 5 + 25·c and 5 + c·(c+1), and c·25 is added on top.
                // With contador0 = 2 the bounds are 55 and 11, plus 50.
                misionCompletada.objetivo = Mathf.RoundToInt(Random.Range(5 + contador0 * 25, 5 + contador0 * (contador0 + 1)) + contador0 * 25); // esto aumenta el rango y la media de los objetivos// cada vez que aparece de manera exponencial

                misionCompletada.descripcion = "Absorbe " + misionCompletada.objetivo + " baterías no defectuosas en total."; // descripcion de la misión dependiendo del jugador

                listaBarras[misionCompletada.posicion].maxValue = misionCompletada.objetivo; // ponemos la barra de progreso hasta dónde puede llegar

                listaBarras[misionCompletada.posicion].value = 0;

                //variable a poner 0 dónde empieza la misión e ir restando en cada switch
                GameManager.gm.totalNumGreen = 0;

                listaBarras[misionCompletada.posicion].gameObject.SetActive(true);
                break;
            case 1:
                // With contador1 = 1 this is 15 plus a float drawn from 5 to 12, giving 20 to 27
                // seconds.
                misionCompletada.objetivo = Mathf.RoundToInt(10 + (5 * contador1) + Random.Range(5, 10 + contador1 * 2));
                if (misionCompletada.objetivo < 60) // Si es menos de 60, sale en segundos. Si es mas de 60 sale en minutos y segundos
                {
                    misionCompletada.descripcion = "Aguanta " + misionCompletada.objetivo + "'' sin ser destruido en una partida.";

                    listaBarras[misionCompletada.posicion].maxValue = misionCompletada.objetivo;
                }
                else
                {
                    // Goals of 60 or more are written as minutes and seconds: 75 becomes 1' 15''.
                    misionCompletada.descripcion = "Aguanta " + Mathf.RoundToInt(misionCompletada.objetivo / 60) + "' " + Mathf.RoundToInt(misionCompletada.objetivo % 60) + "'' sin ser destruido.";

                    listaBarras[misionCompletada.posicion].maxValue = misionCompletada.objetivo;
                }
                // Timed, score and per-game types hide their bar; only types 0 and 3 show
                // progress.
                listaBarras[misionCompletada.posicion].gameObject.SetActive(false);
                break;
            case 2:
                // Three bands switch to steeper growth at 5 and 10 completions, and the random
                // part is scaled by GameManager.gm.nivel2. With contador2 = 1 the goal is 7 plus a
                // draw from 1 to 4 times nivel2.
                if (contador2 < 5)
                {
                    misionCompletada.objetivo = Mathf.RoundToInt((contador2) * 7 + Random.Range(1, 2 + contador2 * 2) * GameManager.gm.nivel2);
                }
                else if (contador2 < 10)
                {
                    misionCompletada.objetivo = Mathf.RoundToInt((contador2) * 10 + Random.Range(2, 3 + contador2 * 2) * GameManager.gm.nivel2 * 1.5f);
                }
                else
                {
                    misionCompletada.objetivo = Mathf.RoundToInt((contador2) * 13 + Random.Range(4, 5 + contador2 * 2) * GameManager.gm.nivel2 * 2);
                }

                misionCompletada.descripcion = "Consigue " + misionCompletada.objetivo + " puntos en una partida.";

                listaBarras[misionCompletada.posicion].maxValue = misionCompletada.objetivo;
                listaBarras[misionCompletada.posicion].gameObject.SetActive(false);
                break;
            case 3:
                if (contador3 < 5)
                {
                    // With contador3 = 1 this is 2 plus a draw from 2 to 5, giving 4 to 7.
                    misionCompletada.objetivo = Mathf.RoundToInt((contador3) * 2 + Random.Range(2, 3 + contador3 * 2));
                }
                else if (contador3 < 10)
                {
                    misionCompletada.objetivo = Mathf.RoundToInt((contador3) * 3 + Random.Range(4, 5 + contador3 * 2));
                }
                else
                {
                    misionCompletada.objetivo = Mathf.RoundToInt((contador3) * 5 + Random.Range(5, 6 + contador3 * 2));
                }

                misionCompletada.descripcion = "Consigue " + misionCompletada.objetivo + " cargas en total.";

                listaBarras[misionCompletada.posicion].maxValue = misionCompletada.objetivo;

                listaBarras[misionCompletada.posicion].value = 0;

                // As with type 0, the charge total restarts so only charges gained from now on
                // count.
                GameManager.gm.cargasTotalesMisiones = 0;

                listaBarras[misionCompletada.posicion].gameObject.SetActive(true);
                break;
            case 4:
                // The index is drawn before the emptiness check; on an empty list it is 0 and goes
                // unused, and the fixed text is shown instead.
                int chorradas = Random.Range(0, listaChorricadas.Count);
                if (listaChorricadas.Count > 0)
                {
                    misionCompletada.descripcion = listaChorricadas[chorradas];
                    listaChorricadas.Remove(listaChorricadas[chorradas]);
                }
                else
                {
                    misionCompletada.descripcion = "Nos hemos quedado sin ideas. Misión gratis!";
                }

                // Type 4 sets no goal and completes on the first ComprobarCompleta, so the bar
                // only needs a maximum of 1.
                listaBarras[misionCompletada.posicion].maxValue = 1.0f;
                listaBarras[misionCompletada.posicion].gameObject.SetActive(false);


                break;
            case 5:
                // The random part runs from 0 to 5·c and 3·c is added; with contador5 = 1 that
                // gives 3 to 8.
                misionCompletada.objetivo = Mathf.RoundToInt(Random.Range(0, (contador5) + contador5 + contador5 * 3) + (contador5 + contador5 * 2));// esto aumenta el rango y la media de los objetivos// cada vez que aparece de manera exponencial

                misionCompletada.descripcion = "Absorbe " + misionCompletada.objetivo + " baterías no defectuosas en una partida."; // descripcion de la misión dependiendo del jugador

                listaBarras[misionCompletada.posicion].maxValue = misionCompletada.objetivo; // ponemos la barra de progreso hasta dónde puede llegar

                listaBarras[misionCompletada.posicion].gameObject.SetActive(false);
                break;

        }


    }

    /// <summary>
    /// Checks each slot's goal against the GameManager counters and marks the ones that are met.
    /// Type 4 completes on the very first check. A mission completed before and not yet swapped
    /// shows its panel again but is not counted again.
    /// </summary>
    public void ComprobarCompleta()
    {
        if (GameManager.gm.enTutorial == false)
        {
            for (int i = 0; i < 3; i++)
            {
                // A slot already complete but not yet swapped only has its panel and flag shown
                // again; its counter is not raised a second time.
                if (listaMisiones[i].completada == true)
                {
                    panelesMision[i].SetActive(true);
                    BoolMision[i] = true;
                    continue;
                }
                switch (listaMisiones[i].tipo)
                {
                    case 0:

                        // The goal is rounded before the comparison, so a fractional goal is
                        // reached at the nearest whole number.
                        if (GameManager.gm.totalNumGreen >= Mathf.RoundToInt(listaMisiones[i].objetivo))
                        {
                            //ponemos misión completada a true
                            listaMisiones[i].completada = true;

                            //Cuando la mision acaba, salta la barra y se ve que se ha cumplido
                            panelesMision[i].SetActive(true);

                            BoolMision[i] = true;

                            // Clearing the shared total stops the finished mission's progress from
                            // counting toward any later one.
                            GameManager.gm.totalNumGreen = 0;

                            // Raising the counter here makes the next type 0 goal built by
                            // SustituirMision larger.
                            contador0 += 1.0f;
                        }

                        break;
                    case 1:
                        // totalTime, score and numGreen are compared without being reset, so these
                        // goals must be reached in one game.
                        if (GameManager.gm.totalTime >= Mathf.RoundToInt(listaMisiones[i].objetivo))
                        {
                            listaMisiones[i].completada = true;
                            panelesMision[i].SetActive(true);
                            BoolMision[i] = true;
                            contador1 += 1.0f;
                        }
                        break;
                    case 2:
                        if (GameManager.gm.score >= Mathf.RoundToInt(listaMisiones[i].objetivo))
                        {
                            listaMisiones[i].completada = true;
                            panelesMision[i].SetActive(true);
                            BoolMision[i] = true;

                            contador2 += 1.0f;
                        }
                        break;
                    case 3:
                        if (GameManager.gm.cargasTotalesMisiones >= Mathf.RoundToInt(listaMisiones[i].objetivo))
                        {
                            listaMisiones[i].completada = true;
                            panelesMision[i].SetActive(true);
                            // Reset for the same reason as the green total in case 0.
                            GameManager.gm.cargasTotalesMisiones = 0;
                            BoolMision[i] = true;
                            contador3 += 1.0f;
                        }
                        break;
                    case 4:
                        // No condition: a type 4 mission counts as met the first time this runs.
                        listaMisiones[i].completada = true;
                        panelesMision[i].SetActive(true);
                        BoolMision[i] = true;
                        contador4 += 1.0f;
                        break;
                    case 5:
                        if (GameManager.gm.numGreen >= Mathf.RoundToInt(listaMisiones[i].objetivo))
                        {
                            listaMisiones[i].completada = true;
                            panelesMision[i].SetActive(true);
                            BoolMision[i] = true;
                            contador5 += 1.0f;
                        }
                        break;
                }
            }
        }

    }

    private void InteractuarMisionCompleta()
    {
        // The swap needs a met mission, a touch on that slot's panel, and no other swap in
        // progress. Because the lock is cleared only 1.8 s later, a second slot touched in the
        // same frame waits.
        if (listaMisiones[0].completada == true && panelesMision[0].GetComponent<TactilControlMision1>().mision1 == true && animacionTerminada == true)
        {

            GameManager.gm.audioSource.clip = GameManager.gm.botonCambiarMision;
            GameManager.gm.audioSource.Play();

            animacionTerminada = false;

            //corrutina para cambiar misión por una nueva
            StartCoroutine(RutinaSustituirMision(0));

            // The touch flag and shake flag are cleared at once so the same tap cannot start a
            // second swap.
            panelesMision[0].GetComponent<TactilControlMision1>().mision1 = false;
            BoolMision[0] = false;

            //Itween de barra para que se mueva la barra completada
            iTween.MoveTo(BloqueMision[0], iTween.Hash("x", Screen.width * 1.5, "easeType", "easeInOutExpo", "time", 1.0f));


            // The slide back starts when the slide-out ends, one second later, just as
            // RutinaSustituirMision changes the text.
            Invoke("AnimacionItween0", 1.0f);
            PanelTactilMision.gameObject.SetActive(false);
            // The touch panel stays disabled and the lock stays held for 1.8 s, which covers the
            // slide out and most of the slide back.
            Invoke("PanelMision", 1.8f);

            // Each swapped mission adds one coin to the saved data.
            GameManager.gm.localSavedData.monedasMisiones += 1;
        }
        if (listaMisiones[1].completada == true && panelesMision[1].GetComponent<TactilControlMision2>().mision2 == true && animacionTerminada == true)
        {
            GameManager.gm.audioSource.clip = GameManager.gm.botonCambiarMision;
            GameManager.gm.audioSource.Play();

            animacionTerminada = false;

            StartCoroutine(RutinaSustituirMision(1));

            panelesMision[1].GetComponent<TactilControlMision2>().mision2 = false;
            BoolMision[1] = false;

            iTween.MoveTo(BloqueMision[1], iTween.Hash("x", Screen.width * 1.5, "easeType", "easeInOutExpo", "time", 1.0f));

            Invoke("AnimacionItween1", 1.0f);

            PanelTactilMision.gameObject.SetActive(false);
            Invoke("PanelMision", 1.8f);
            GameManager.gm.localSavedData.monedasMisiones += 1;
        }
        if (listaMisiones[2].completada == true && panelesMision[2].GetComponent<TactilControlMision3>().mision3 == true && animacionTerminada == true)
        {
            GameManager.gm.audioSource.clip = GameManager.gm.botonCambiarMision;
            GameManager.gm.audioSource.Play();

            animacionTerminada = false;

            StartCoroutine(RutinaSustituirMision(2));
            panelesMision[2].GetComponent<TactilControlMision3>().mision3 = false;
            BoolMision[2] = false;

            // Slot 2 slides a shorter distance over 0.9 s, and its slide back is timed to match.
            iTween.MoveTo(BloqueMision[2], iTween.Hash("x", Screen.width * 1.3, "easeType", "easeInOutExpo", "time", 0.9f));

            Invoke("AnimacionItween2", 0.9f);

            PanelTactilMision.gameObject.SetActive(false);
            Invoke("PanelMision", 1.8f);
            GameManager.gm.localSavedData.monedasMisiones += 1;
        }
    }

    /// <summary>
    /// Ends a swap by restoring touch input and releasing the lock that InteractuarMisionCompleta
    /// checks.
    /// </summary>
    private void PanelMision()
    {
        PanelTactilMision.gameObject.SetActive(true);
        animacionTerminada = true;
    }

    private void AnimacionItween0()
    {
        // The bar is emptied while the block is off screen, so it comes back showing no progress.
        listaBarras[0].value = 0;
        iTween.MoveTo(BloqueMision[0], iTween.Hash("x", Screen.width / 2 + 101, "easeType", "easeInOutExpo", "time", 0.9f));
    }

    private void AnimacionItween1()
    {
        listaBarras[1].value = 0;
        iTween.MoveTo(BloqueMision[1], iTween.Hash("x", Screen.width / 2 + 101, "easeType", "easeInOutExpo", "time", 0.9f));
    }

    private void AnimacionItween2()
    {
        listaBarras[2].value = 0;
        iTween.MoveTo(BloqueMision[2], iTween.Hash("x", Screen.width / 2 + 101, "easeType", "easeInOutExpo", "time", 0.9f));
    }

    /// <summary>
    /// Refreshes texts and bars from the current missions and GameManager counters. Progress for
    /// types 0 and 3 is clamped to the goal, so a total of 40 against a goal of 30 shows a full
    /// bar.
    /// </summary>
    public void ActualizarMisiones()
    {
        for (int i = 0; i < 3; i++)
        {
            listaTextosMision[i].text = listaMisiones[i].descripcion;
        }

        for (int i = 0; i < 3; i++)
        {
            switch (listaMisiones[i].tipo)
            {
                case 0:

                    listaBarras[i].maxValue = listaMisiones[i].objetivo;

                    if (GameManager.gm.totalNumGreen >= listaMisiones[i].objetivo)
                    {
                        listaBarras[i].value = listaBarras[i].maxValue;
                    }
                    else
                    {
                        listaBarras[i].value = GameManager.gm.totalNumGreen;
                    }

                    break;
                case 1:
                    listaBarras[i].gameObject.SetActive(false);
                    break;
                case 2:
                    listaBarras[i].gameObject.SetActive(false);
                    break;
                case 3:

                    listaBarras[i].maxValue = listaMisiones[i].objetivo;

                    if (GameManager.gm.cargasTotalesMisiones >= listaMisiones[i].objetivo)
                    {
                        listaBarras[i].value = listaBarras[i].maxValue;
                    }
                    else
                    {
                        listaBarras[i].value = GameManager.gm.cargasTotalesMisiones;
                    }

                    break;
                case 4:
                    listaBarras[i].gameObject.SetActive(false);
                    break;
                case 5:
                    listaBarras[i].gameObject.SetActive(false);
                    break;
            }
        }
    }

    IEnumerator RutinaSustituirMision(int i)
    {
        // The one-second wait matches the slide-out, so the old mission is replaced out of view.
        yield return new WaitForSeconds(1.0f);
        SustituirMision(listaMisiones[i]);
        listaTextosMision[i].text = listaMisiones[i].descripcion;
        // Hiding the panel returns the slot to its in-progress look for the new mission.
        panelesMision[i].SetActive(false);
    }
}
