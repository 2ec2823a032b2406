/// <summary>
/// One mission slot, saved with the progress. objetivo is an int because MissionController
/// divides it with / and %.
/// </summary>
[System.Serializable]
public class Mission
{
    public bool completada;
    public int posicion;
    public int tipo;
    public int objetivo;
    public string descripcion;
}
