/*
 * Shows the end-of-run results panel and a shop for four upgrades bought with a shared pool of
 * charges. Start fills the result texts from the GameManager singleton, rebuilds each upgrade's
 * current price from its saved level, and opens with the first upgrade selected. The BotonMejora
 * methods set queMejora, which BotonComprar later reads to pick the Mejora guard that runs
 * MejorarBase. Levels and the charge pool live on GameManager, so every purchase writes straight
 * to that shared state; the four prices live only here and are rebuilt each time the panel starts.
 * Restart and Home call the save methods before they change scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PanelDeadController : MonoBehaviour {
    [Header("Control Textos Panel Principal")]
    public Text redText;
    public Text greenText;
    public Text timeText;
    public Text cargasText;
    public Text scoreText;
    [Header("Control Textos Panel Mejoras")]
    public Text coste;
    public Text descripcion;
    public Slider sliderNivel;
    public Text cargasTotales;
    [Header("Variables Juice")]
    public Image PanelDer;
    public Image PanelIzq;
    public Button buttonComprar;

    public Button buttonVidaInicial;
    public Button buttonMultiInicial;
    public Button buttonVerdeInicial;
    public Button buttonRojoInicial;
    public Image PanelTactilMejoras;

    enum mejoraTipo { MEJORA1, MEJORA2, MEJORA3, MEJORA4 }
    /// <summary>
    /// Left unset until a BotonMejora call, so it holds the enum default MEJORA1, which matches the
    /// first upgrade that Start shows; a purchase before any selection therefore goes to upgrade 1.
    /// </summary>
    mejoraTipo queMejora;

    //------------------
    //PUNTUACION - CARGAS
    //------------------
    float coste1 = 15f;
    /// <summary>
    /// Base prices at level 0. Each level bought multiplies a price by its matching modificador
    /// below, so prices grow geometrically.
    /// </summary>
    float coste2 = 20f;
    float coste3 = 10f;
    float coste4 = 10f;

    float modificador1 = 1.3f;
    float modificador2 = 1.39f;
    float modificador3 = 1.43f;
    float modificador4 = 1.3f;

    /// <summary>
    /// A level equal to its maximum hides the price, shows MAX LEVEL and disables the buy button.
    /// </summary>
    int nivelMaximo1 = 10;
    int nivelMaximo2 = 10;
    int nivelMaximo3 = 10;
    int nivelMaximo4 = 10;

    public Button opcionesPausa;

    void Start () {
        opcionesPausa.interactable = false;

        //Cargas totales
        cargasTotales.text = GameManager.gm.cargasTotales.ToString();

        //Botones derecha
        greenText.text = GameManager.gm.numGreen + " = +" + GameManager.gm.numGreen;
        // A red count n is shown as a loss of twice n, so 3 reads "3 = -6", while green shows a
        // gain equal to its count.
        redText.text = GameManager.gm.numRed + " = -" + (GameManager.gm.numRed * 2 );

        //TIEMPO
        if (GameManager.gm.totalTime > 60)
        {
            // Above 60 seconds the rounded time is split into whole minutes and seconds. For
            // example, 125.6 reads 2' 6'' and 119.6 reads 2' 0''.
            float m = Mathf.RoundToInt(GameManager.gm.totalTime) / 60;
            float s = Mathf.RoundToInt(GameManager.gm.totalTime) % 60;
            timeText.text = Mathf.FloorToInt(m) + "\' " + Mathf.RoundToInt(s) + "\'\'";
        }
        else
            timeText.text = Mathf.RoundToInt(GameManager.gm.totalTime) +  "\'\'";
   
        cargasText.text = ": " +  GameManager.gm.cargas;
        scoreText.text = GameManager.gm.score.ToString();


        // The side panels stay hidden until Home turns them on during the delayed scene change.
        PanelDer.gameObject.SetActive(false);
        PanelIzq.gameObject.SetActive(false);
        //Pulser
        iTween.MoveTo(gameObject, iTween.Hash("y", Screen.height / 2 + 70, "easeType", "easeInOutExpo", "time", 1.5f));

        //Si ya ha empezado alguien a mejorar
        for (int i = 0; i < GameManager.gm.nivel1; ++i)
        {
            // Each loop applies one multiplication per level already owned to rebuild the price.
            // For example, upgrade 1 at level 2 gives 15 * 1.3 * 1.3 = 25.35, shown as 25. Only
            // this loop moves the slider, one step per level, because upgrade 1 is the one
            // displayed when the panel opens.
            coste1 *= modificador1;
            sliderNivel.value += 1;
            Debug.Log(coste1);
        }
        for (int i = 0; i < GameManager.gm.nivel2; ++i)
        {
            coste2 *= modificador2;
            Debug.Log(coste2);
        }
        for (int i = 0; i < GameManager.gm.nivel3; ++i)
        {
            coste3 *= modificador3;
            Debug.Log(coste3);
        }
        for (int i = 0; i < GameManager.gm.nivel4; ++i)
        {
            coste4 *= modificador4;
            Debug.Log(coste4);
        }

        //Primera opcion
        descripcion.text = "Mejora la batería de tu módulo vital.\n\nEmpiezas con más energía.";
        coste.fontSize = 11;
        coste.text = Mathf.RoundToInt(coste1).ToString();

        // The button is enabled only when the pool covers the rounded price, the same test that
        // InteractableButton uses.
        if (GameManager.gm.cargasTotales < Mathf.RoundToInt(coste1))
            buttonComprar.interactable = false;
        else
            buttonComprar.interactable = true;

        // This check runs after the affordability check, so a maxed upgrade stays disabled even
        // when the pool could cover its price.
        if (GameManager.gm.nivel1 == nivelMaximo1)
        {
            buttonComprar.interactable = false;
            coste.fontSize = 11;
            coste.text = "MAX LEVEL";
        }    



        // The darker tint marks the selected upgrade button. Each BotonMejora method sets this
        // tint on its own button and resets the other three to white.
        buttonVidaInicial.GetComponent<Image>().color = new Color(0.4584906f, 0.4554567f, 0.33534f);
    }
    public void Restart()
    {
        // Both save calls run before the reload, so progress from this run and any purchases carry
        // into the new scene.
        GameManager.gm.SaveState();
        DataSaver.ds.SaveData();

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    public void RestartenTuto()
    {
        SceneManager.LoadScene("NuevoItem");
    }
    public void Home()
    {
        GameManager.gm.SaveState();
        DataSaver.ds.SaveData();
        PanelDer.gameObject.SetActive(true);
        PanelIzq.gameObject.SetActive(true);
        // The one-second delay leaves the newly shown side panels on screen before the menu loads.
        // Invoke finds LoadScene by its name string, so renaming that method would break this
        // call.
        Invoke("LoadScene", 1.0f);
    }
    private void LoadScene()
    {
        SceneManager.LoadScene("Menu");
    }

    //-----------------
    //FUNCIONES MEJORAS
    //-----------------
    public void BotonMejora1()
    {
        GameManager.gm.audioSource.clip = GameManager.gm.botonMejora;
        GameManager.gm.audioSource.Play();

        queMejora = mejoraTipo.MEJORA1;
        descripcion.fontSize = 7;
        descripcion.text = "Mejora la batería de tu módulo vital.\n\nEmpiezas con más energía.";
        // When the upgrade is below its cap, the rounded price is shown and the buy button follows
        // the current pool. At the cap, buying is blocked.
        if (GameManager.gm.nivel1 != nivelMaximo1)
        {
            coste.text = Mathf.RoundToInt(coste1).ToString();
            InteractableButton(coste1);
        }
        else
        {
            buttonComprar.interactable = false;
            coste.fontSize = 11;
            coste.text = "MAX LEVEL";
        }
        // The slider is set straight from the saved level here, whereas MejorarBase raises it by
        // one step per purchase.
        sliderNivel.value = GameManager.gm.nivel1;


        buttonVidaInicial.GetComponent<Image>().color = new Color(0.4584906f, 0.4554567f, 0.33534f);
        buttonMultiInicial.GetComponent<Image>().color = new Color(1f, 1f, 1f);
        buttonVerdeInicial.GetComponent<Image>().color = new Color(1f, 1f, 1f);
        buttonRojoInicial.GetComponent<Image>().color = new Color(1f, 1f, 1f);

    }

    public void BotonMejora2()
    {
        GameManager.gm.audioSource.clip = GameManager.gm.botonMejora;
        GameManager.gm.audioSource.Play();

        queMejora = mejoraTipo.MEJORA2;
        // Unlike the other three upgrades, this one uses font size 6 for its description.
        descripcion.fontSize = 6;
        descripcion.text = "Mejora la barra del multiplicador de puntuación.\n\nSerá más fácil rellenarla.";
        if (GameManager.gm.nivel2 != nivelMaximo2)
        {
            coste.text = Mathf.RoundToInt(coste2).ToString();
            InteractableButton(coste2);
        }
        else
        {
            buttonComprar.interactable = false;
            coste.fontSize = 11;
            coste.text = "MAX LEVEL";
        }
        sliderNivel.value = GameManager.gm.nivel2;


        buttonVidaInicial.GetComponent<Image>().color = new Color(1f, 1f, 1f);
        buttonMultiInicial.GetComponent<Image>().color = new Color(0.4584906f, 0.4554567f, 0.33534f);
        buttonVerdeInicial.GetComponent<Image>().color = new Color(1f, 1f, 1f);
        buttonRojoInicial.GetComponent<Image>().color = new Color(1f, 1f, 1f);
    }

    public void BotonMejora3()
    {
        GameManager.gm.audioSource.clip = GameManager.gm.botonMejora;
        GameManager.gm.audioSource.Play();

        queMejora = mejoraTipo.MEJORA3;
        descripcion.fontSize = 7;
        descripcion.text = "Las baterías dan más energía a tu módulo vital.";
        if (GameManager.gm.nivel3 != nivelMaximo3)
        {
            coste.text = Mathf.RoundToInt(coste3).ToString();
            InteractableButton(coste3);
        }
        else
        {
            buttonComprar.interactable = false;
            coste.fontSize = 11;
            coste.text = "MAX LEVEL";
        }
        sliderNivel.value = GameManager.gm.nivel3;

        buttonVidaInicial.GetComponent<Image>().color = new Color(1f, 1f, 1f);
        buttonVerdeInicial.GetComponent<Image>().color = new Color(0.4584906f, 0.4554567f, 0.33534f);
        buttonMultiInicial.GetComponent<Image>().color = new Color(1f, 1f, 1f);
        buttonRojoInicial.GetComponent<Image>().color = new Color(1f, 1f, 1f);


    }
    public void BotonMejora4()
    {
        GameManager.gm.audioSource.clip = GameManager.gm.botonMejora;
        GameManager.gm.audioSource.Play();

        queMejora = mejoraTipo.MEJORA4;
        descripcion.fontSize = 7;
        descripcion.text = "Las baterías defectuosas restan menos energía a tu módulo vital.";
        if (GameManager.gm.nivel4 != nivelMaximo4)
        {
            coste.text = Mathf.RoundToInt(coste4).ToString();
            InteractableButton(coste4);
        }
        else
        {
            buttonComprar.interactable = false;
            coste.fontSize = 11;
            coste.text = "MAX LEVEL";
        }
        sliderNivel.value = GameManager.gm.nivel4;

        buttonVidaInicial.GetComponent<Image>().color = new Color(1f, 1f, 1f);
        buttonRojoInicial.GetComponent<Image>().color = new Color(0.4584906f, 0.4554567f, 0.33534f);
        buttonMultiInicial.GetComponent<Image>().color = new Color(1f, 1f, 1f);
        buttonVerdeInicial.GetComponent<Image>().color = new Color(1f, 1f, 1f);

    }

    //---------------
    //COMPRAR MEJORAS
    //---------------
    public void BotonComprar()
    {
        // The purchase sound plays before any check, so it is heard even when the selected upgrade
        // is unaffordable or already at its cap.
        GameManager.gm.audioSource.clip = GameManager.gm.botonComprarMejora;
        GameManager.gm.audioSource.Play();

        switch (queMejora)
        {
            case mejoraTipo.MEJORA1:
                Mejora1();
                break;
            case mejoraTipo.MEJORA2:
                Mejora2();
                break;
            case mejoraTipo.MEJORA3:
                Mejora3();
                break;
            case mejoraTipo.MEJORA4:
                Mejora4();
                break;
            default:
                break;
        }

    }
    void Mejora1()
    {
        // Each Mejora method checks the pool and the cap again rather than relying on the button
        // state. A call that fails either test does nothing.
        if (GameManager.gm.cargasTotales >= Mathf.RoundToInt(coste1) && GameManager.gm.nivel1 < nivelMaximo1)
        {
            MejorarBase(ref coste1, nivelMaximo1, ref GameManager.gm.nivel1, modificador1);
        }
    }
    void Mejora2()
    {
        if (GameManager.gm.cargasTotales >= Mathf.RoundToInt(coste2) && GameManager.gm.nivel2 < nivelMaximo2)
        {
            MejorarBase(ref coste2, nivelMaximo2, ref GameManager.gm.nivel2, modificador2);
            // Turning the object off and then on runs OnDisable and then OnEnable on its
            // components. This happens only after an upgrade 2 purchase.
            PanelTactilMejoras.gameObject.SetActive(false);
            PanelTactilMejoras.gameObject.SetActive(true);
        }
    }
    void Mejora3()
    {
        if (GameManager.gm.cargasTotales >= Mathf.RoundToInt(coste3) && GameManager.gm.nivel3 < nivelMaximo3)
        {
            MejorarBase(ref coste3, nivelMaximo3, ref GameManager.gm.nivel3, modificador3);
        }
    }
    void Mejora4()
    {
        if (GameManager.gm.cargasTotales >= Mathf.RoundToInt(coste4) && GameManager.gm.nivel4 < nivelMaximo4)
        {
            MejorarBase(ref coste4, nivelMaximo4, ref GameManager.gm.nivel4, modificador4);
        }   
    }

    /// <summary>
    /// The price and the level are passed by ref, so the level written here is the GameManager
    /// field itself and the price is this class's own field. The cost and the charge pool both come
    /// from the caller's values.
    /// </summary>
    void MejorarBase(ref float costeF, int nivelMaximo, ref int nivel, float modificador)
    {
        // The rounded price is what gets charged, matching the figure shown to the player. The
        // clamp keeps the pool from dropping below zero.
        GameManager.gm.cargasTotales -= Mathf.RoundToInt(costeF);
        if (GameManager.gm.cargasTotales <= 0)
            GameManager.gm.cargasTotales = 0;
        cargasTotales.text = GameManager.gm.cargasTotales.ToString();
        nivel++;
        // The price grows only while the new level is still below the cap. For example, upgrade 3
        // at level 0 costs 10; after one purchase its price becomes 14.3, shown as 14, and after
        // another it becomes about 20.45, shown as 20.
        if (nivel != nivelMaximo)
        {
            costeF *= modificador;
            coste.text = Mathf.RoundToInt(costeF).ToString();
            InteractableButton(costeF);
        }     
        else
        {
            buttonComprar.interactable = false;
            coste.fontSize = 11;
            coste.text = "MAX LEVEL";
        }
        // A relative step, so the slider stays in line only if it already showed the previous
        // level for the upgrade being bought.
        sliderNivel.value += 1;
    }
    /// <summary>
    /// Enables buying when the pool is at least the rounded price. A price of 14.3 needs 14
    /// charges.
    /// </summary>
    void InteractableButton(float coste)
    {
        if (GameManager.gm.cargasTotales < Mathf.RoundToInt(coste))
            buttonComprar.interactable = false;
        else
            buttonComprar.interactable = true;
    }
}
