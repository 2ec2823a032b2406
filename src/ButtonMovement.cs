/*
 * Moves a button rightward each physics step, up to movSpeed. Its parent is removed at a ReSpawn
 * trigger outside the tutorial, or when DestroyButton is received.
 */
using UnityEngine;

public class ButtonMovement : MonoBehaviour
{
    Rigidbody2D rb;
    public float movSpeed = 5;

   private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    private void Start()
    {
        GetComponentInParent<Transform>().localScale = new Vector3(1, 1, 1);
    }

    private void FixedUpdate()
    {
        if(rb.velocity.magnitude < movSpeed)
        {
            // Adds movSpeed times the step length per step, so with movSpeed 5 and a 0.02 s step
            // it gains 0.1 each time; the last step can overshoot movSpeed.
            rb.velocity += Vector2.right * movSpeed * Time.deltaTime;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("ReSpawn"))
        {
            if (GameManager.gm.enTutorial)
            {
                if (GameManager.gm.EtapaRoja)
                {
                    GameManager.gm.RojaSaltada = true;
                }
                else if (GameManager.gm.EtapaVerde)
                {
                    GameManager.gm.InstanciarBateriaTutorial();
                }
            }
            else
            {
                Destroy(gameObject.transform.parent.gameObject);
            }
        }
    }

    void DestroyButton()
    {
        // Removing the parent 0.05 s later also removes this button, its child.
        Destroy(gameObject.transform.parent.gameObject, 0.05f);
    }
}
