using UnityEngine;

/// <summary>
/// The module's energy, in seconds. It counts down to 0 and never below.
/// </summary>
public class Timer : MonoBehaviour
{
    public static Timer tm;

    public float timer = 10;

    private void Awake()
    {
        tm = this;
    }

    private void Start()
    {
        // Upgrade 1 adds one second of starting energy per level.
        timer += GameManager.gm.nivel1;
    }

    private void Update()
    {
        ModTime(-Time.deltaTime);
    }

    /// <summary>
    /// Adds seconds, or takes them with a negative value.
    /// </summary>
    public void ModTime(float segundos)
    {
        timer += segundos;
        if (timer < 0)
        {
            timer = 0;
        }
    }
}
