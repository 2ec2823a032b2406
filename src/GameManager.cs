using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One per game scene. Holds the saved progress, the counters of the round and the tutorial's
/// stages, and opens the results panel when the module runs out of energy.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager gm;

    [Header("Escena")]
    public bool enTutorial;
    public MissionController misiones;
    public GameObject panelDead;
    public Slider barraMultiplicador;

    [Header("Tutorial")]
    public GameObject bateriaVerde;
    public GameObject bateriaRoja;
    public Transform puntoSpawn;

    [Header("Animaciones")]
    public RuntimeAnimatorController anmController;
    public RuntimeAnimatorController eyeDeadController;

    [Header("Sonidos")]
    public AudioSource audioSource;
    public AudioClip botonMejora;
    public AudioClip botonComprarMejora;
    public AudioClip botonCambiarMision;

    /// <summary>
    /// The same object as DataSaver.ds.savedData, so the coins that the missions add here are the
    /// shop's coins.
    /// </summary>
    public SavedData localSavedData;

    [Header("Progreso")]
    public int nivel1;
    public int nivel2;
    public int nivel3;
    public int nivel4;
    public int cargasTotales;
    public int totalNumGreen;
    public int cargasTotalesMisiones;
    public bool existePartida;

    [Header("Partida")]
    public int numGreen;
    public int numRed;
    public int cargas;
    public int score;
    public float totalTime;

    [Header("Etapas del tutorial")]
    public bool EtapaVerde;
    public bool EtapaRoja;
    public bool EtapaRojaLentaPisada;
    public bool verdeDestruida;
    public bool RojaPulsada;
    public bool RojaSaltada;
    public bool RojaLentaPisada;

    private void Awake()
    {
        gm = this;

        localSavedData = DataSaver.ds.savedData;
        nivel1 = localSavedData.nivel1;
        nivel2 = localSavedData.nivel2;
        nivel3 = localSavedData.nivel3;
        nivel4 = localSavedData.nivel4;
        cargasTotales = localSavedData.cargasTotales;
        totalNumGreen = localSavedData.totalNumGreen;
        cargasTotalesMisiones = localSavedData.cargasTotalesMisiones;
        existePartida = localSavedData.existePartida;

        // MissionController.Start keeps the saved missions instead of drawing new ones.
        if (existePartida && !enTutorial)
        {
            misiones.listaMisiones = localSavedData.listaMisiones;
        }
    }

    private void Start()
    {
        // Each level of upgrade 2 takes half a hit off the bar.
        barraMultiplicador.maxValue = 10 - nivel2 * 0.5f;

        if (enTutorial)
        {
            EtapaVerde = true;
            InstanciarBateriaTutorial();
        }
    }

    private void Update()
    {
        if (Timer.tm.timer > 0)
        {
            totalTime += Time.deltaTime;
        }

        if (enTutorial)
        {
            // Green battery taken, then a red one that passes, then a red one taken.
            if (EtapaVerde && verdeDestruida)
            {
                EtapaVerde = false;
                EtapaRoja = true;
                InstanciaRoja();
            }
            if (EtapaRoja && RojaSaltada)
            {
                EtapaRoja = false;
                EtapaRojaLentaPisada = true;
                InstanciaRoja();
            }
            if (RojaLentaPisada && !panelDead.activeSelf)
            {
                panelDead.SetActive(true);
            }
        }
        else if (Timer.tm.timer <= 0 && !panelDead.activeSelf)
        {
            // The module is dead: the missions are checked before the panel shows the round.
            totalNumGreen += numGreen;
            misiones.ComprobarCompleta();
            misiones.ActualizarMisiones();
            misiones.EnMision = true;
            panelDead.SetActive(true);
        }
    }

    /// <summary>
    /// A good hit scores cantidad times the multiplier, which is the round's charges plus one. A
    /// full bar empties and earns a charge.
    /// </summary>
    public void ControlBarSlider(int cantidad)
    {
        if (cantidad > 0)
        {
            score += cantidad * (cargas + 1);
        }

        barraMultiplicador.value += cantidad;

        if (barraMultiplicador.value >= barraMultiplicador.maxValue)
        {
            barraMultiplicador.value = 0;
            cargas++;
            cargasTotales++;
            cargasTotalesMisiones++;
        }
    }

    public void InstanciarBateriaTutorial()
    {
        Instantiate(bateriaVerde, puntoSpawn.position, Quaternion.identity);
    }

    public void InstanciaRoja()
    {
        Instantiate(bateriaRoja, puntoSpawn.position, Quaternion.identity);
    }

    /// <summary>
    /// Writes the progress back into the saved data; DataSaver.SaveData then stores it.
    /// </summary>
    public void SaveState()
    {
        localSavedData.nivel1 = nivel1;
        localSavedData.nivel2 = nivel2;
        localSavedData.nivel3 = nivel3;
        localSavedData.nivel4 = nivel4;
        localSavedData.cargasTotales = cargasTotales;
        localSavedData.totalNumGreen = totalNumGreen;
        localSavedData.cargasTotalesMisiones = cargasTotalesMisiones;

        if (!enTutorial)
        {
            localSavedData.listaMisiones = misiones.listaMisiones;
            existePartida = true;
        }
        localSavedData.existePartida = existePartida;
    }
}
