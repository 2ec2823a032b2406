/*
 * Handles something entering this button's trigger. When the player touches it, it freezes the
 * player's horizontal movement and rotation, spawns particles, and destroys the button; its parent
 * is asked to remove itself through the DestroyButton message. Then the button's tag adjusts
 * GameManager counters, the bar slider and the shared Timer. In the tutorial, GameManager stage
 * flags decide whether the button survives while a red one is instantiated instead. A "Muerto"
 * object only triggers the particles and removal.
 */
using Random = UnityEngine.Random;
using UnityEngine;

public class ButtonDestruction : MonoBehaviour
{
    Rigidbody2D rb;

    private void Start()
    {
        rb = FindObjectOfType<PlayerController>().GetComponent<Rigidbody2D>();
        // Time changes scale with GameManager level values read once here; for example nivel3 = 2
        // gives timeUp 1.7 + 0.2 = 1.9, and nivel4 = 5 gives timeDown 10 - 3 = 7 seconds.
        timeUp += 0.1f * GameManager.gm.nivel3;
        timeDown -= 0.6f * GameManager.gm.nivel4;
    }

    public ParticleSystem particle;
    float timeUp = 1.7f;
    float timeDown = 10;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            if (GameManager.gm.enTutorial)
            {
                GameManager.gm.verdeDestruida = true;

                collision.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;

                Instantiate(particle, transform.position, Quaternion.identity);
                if (GameManager.gm.EtapaRojaLentaPisada)
                {
                    GameManager.gm.RojaLentaPisada = true;
                }
                // In the red tutorial stage the button is kept and GameManager instantiates a red
                // one instead.
                if (GameManager.gm.EtapaRoja)
                {
                    GameManager.gm.InstanciaRoja();
                }
                else
                {
                    Destroy(this.gameObject);
                    // Destroy takes effect at the end of the frame, so the transform and tag
                    // checks below still work on this object.
                    transform.parent.SendMessage("DestroyButton", SendMessageOptions.DontRequireReceiver);
                }
                if (GameManager.gm.EtapaRoja)
                {
                    GameManager.gm.RojaPulsada = true;
                }
            }
            else
            {
                collision.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;

                Instantiate(particle, transform.position, Quaternion.identity);
                Destroy(this.gameObject);
                transform.parent.SendMessage("DestroyButton", SendMessageOptions.DontRequireReceiver);
            }

            if (gameObject.CompareTag("RedClick"))
            {
                GameManager.gm.numGreen += 1;

                GameManager.gm.ControlBarSlider(1);

                // Time is only changed while the timer is still running.
                if (Timer.tm.timer > 0)
                {                  
                    FindObjectOfType<Timer>().ModTime(timeUp);                   
                }
            }

            if (gameObject.CompareTag("BlackClick"))
            {
                GameManager.gm.numRed += 1;

                GameManager.gm.ControlBarSlider(-2);

                if (Timer.tm.timer > 0)
                {
                    
                    // Passed as a negative amount, so a BlackClick hit removes timeDown seconds.
                    FindObjectOfType<Timer>().ModTime(-timeDown);
                   
                }
            }
        }
        if (collision.gameObject.CompareTag("Muerto"))
        {
            Instantiate(particle, transform.position, Quaternion.identity);
            Destroy(this.gameObject);
            transform.parent.SendMessage("DestroyButton", SendMessageOptions.DontRequireReceiver);
        }
    }
}
