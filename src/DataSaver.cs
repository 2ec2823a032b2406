using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads the progress from partida.json in Application.persistentDataPath when the scene starts,
/// and writes it back on SaveData.
/// </summary>
public class DataSaver : MonoBehaviour
{
    public static DataSaver ds;

    public SavedData savedData;

    string Ruta()
    {
        return Path.Combine(Application.persistentDataPath, "partida.json");
    }

    private void Awake()
    {
        ds = this;
        string ruta = Ruta();
        if (File.Exists(ruta))
        {
            savedData = JsonUtility.FromJson<SavedData>(File.ReadAllText(ruta));
        }
        else
        {
            savedData = new SavedData();
        }
    }

    public void SaveData()
    {
        File.WriteAllText(Ruta(), JsonUtility.ToJson(savedData));
    }
}

/// <summary>
/// Everything that outlives a game: coins, the moods owned, the upgrade levels, the charges and
/// the missions.
/// </summary>
[System.Serializable]
public class SavedData
{
    public int monedasMisiones;

    [Header("Estados de ánimo")]
    public bool desconfiado;
    public bool emocionado;
    public bool enfadado;
    public bool triste;
    public bool aburrido;
    public bool enamorado;

    [Header("Mejoras")]
    public int nivel1;
    public int nivel2;
    public int nivel3;
    public int nivel4;

    public int cargasTotales;
    public int totalNumGreen;
    public int cargasTotalesMisiones;

    public bool existePartida;
    public List<Mission> listaMisiones = new List<Mission>();
}
