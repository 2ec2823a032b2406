/*
 * Moves an easter-egg object. At start it gets a sideways impulse in a random direction. It plays
 * its sound on every collision and is destroyed at a Finish trigger. Salto turns on gravity,
 * clears the velocity, and raises and shows the TouchEasterEgg counter. It then kicks the object
 * sideways and upward, with an upward force that grows as the counter rises.
 */
using UnityEngine;

public class ControlEasterEgg : MonoBehaviour
{
    Rigidbody2D rb;

    Vector2 posicion;
    Vector2 maxPosicion;

    // Start is called before the first frame update
    void Start()
    {
        float randomPos;

        // The int overload excludes its max, so rnd is 0 or 1, giving left or right with equal
        // odds.
        int rnd = Random.Range(0, 2);
        if(rnd == 1)
        {
            randomPos = Random.Range(-6f, -3f);
        }
        else
        {
            // The float overload swaps reversed bounds, so this still yields a value between 3 and
            // 6.
            randomPos = Random.Range(6f, 3f);
        }

        rb = gameObject.GetComponent<Rigidbody2D>();
        gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(randomPos, -1), ForceMode2D.Impulse);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Finish"))
        {
            Destroy(this.gameObject); 
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        gameObject.GetComponent<AudioSource>().Play();
    }

    void Salto()
    {
        gameObject.GetComponent<AudioSource>().Play();

        maxPosicion = new Vector2(0, transform.position.y + 3);

        rb.gravityScale = 1;

        // Clearing velocity first means each jump comes only from the new impulse, not from
        // leftover falling speed.
        rb.velocity = Vector2.zero;
        
        FindObjectOfType<TouchEasterEgg>().contadorEasterEgg.gameObject.SetActive(true);

        FindObjectOfType<TouchEasterEgg>().contadorEasterEggInt++;
        FindObjectOfType<TouchEasterEgg>().contadorEasterEgg.text = FindObjectOfType<TouchEasterEgg>().contadorEasterEggInt.ToString();

        float randomPos;

        int rnd = Random.Range(0, 2);
        if (rnd == 1)
        {
            randomPos = Random.Range(-9f, -3f);
        }
        else
        {
            randomPos = Random.Range(3f, 9f);
        }

        int minNum;
        int maxNum;

        // The counter sets the vertical impulse, and the int Range excludes maxNum: counts 1–5
        // give 13 or 14, 6–10 give 16, 11–20 give 18, and above 20 gives 22 or 23.
        if (FindObjectOfType<TouchEasterEgg>().contadorEasterEggInt <= 5)
        {
            minNum = 13;
            maxNum = 15;
        }
        else if (FindObjectOfType<TouchEasterEgg>().contadorEasterEggInt <= 10 && FindObjectOfType<TouchEasterEgg>().contadorEasterEggInt > 5)
        {
            minNum = 16;
            maxNum = 17;
        }
        else if (FindObjectOfType<TouchEasterEgg>().contadorEasterEggInt <= 20 && FindObjectOfType<TouchEasterEgg>().contadorEasterEggInt > 10)
        {
            minNum = 18;
            maxNum = 19;
        }
        else
        {
            minNum = 22;
            maxNum = 24;
        }

        gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(randomPos, Random.Range(minNum, maxNum)), ForceMode2D.Impulse);

        if (gameObject.transform.position.y >= maxPosicion.y)
        {
            rb.velocity = Vector2.zero;
            gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, -9), ForceMode2D.Impulse);
        }


    }
}
