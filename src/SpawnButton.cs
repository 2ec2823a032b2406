/*
 * Every timeSpawn seconds, spawns a red or black button at this object's position. The chosen
 * object is rescaled at random before it is cloned. RandomButton favors red, but a color whose
 * counter has reached four forces the other color. RandomTimeSpawn shortens the interval when the
 * referenced button's movSpeed hits the next half-unit threshold.
 */
using UnityEngine;

public class SpawnButton : MonoBehaviour
{
    float timer;
    float contador1 = 8;

    float contadorRojo;
    float contadorVerde;

    public ButtonMovement RedButton;

    public GameObject redButton;
    public GameObject blackButton;

    public float timeSpawn = 1.5f;

    float minHeightR = 0.8f;
    float maxHeightR = 1.2f;
    float minWidthR = 0.9f;
    float maxWidthR = 1.5f;

    float minHeightB = 1.2f;
    float maxHeightB = 1.51f;
    float minWidthB = 1.5f;
    float maxWidthB = 1.68f;
   
   void Update()
    {
        if(timer < timeSpawn)
        {
            timer += Time.deltaTime;
        }
        else
        {
            SpawnRandomButton();
            timer = 0;
        }
    }

    void SpawnRandomButton()
    {
       GameObject button = RandomButton();

        Instantiate(button, transform.position, Quaternion.identity);

        timeSpawn = RandomTimeSpawn();
    }

    GameObject RandomButton()
    {
        // rnd is 1, 2 or 3, and 2 or 3 pick red, so red is twice as likely while both counters are
        // below 4.
        int rnd = Random.Range(1, 4);

        // && binds tighter than ||, so red is chosen when rnd is not 1 and fewer than four reds
        // have been counted, or whenever the black counter has reached 4.
        if(rnd != 1 && contadorVerde < 4 || contadorRojo >= 4)
        {
            // Scales the referenced object itself before cloning, so the new instance copies this
            // size.
            redButton.transform.localScale = new Vector3(Random.Range(minWidthR, maxWidthR), Random.Range(minHeightR, maxHeightR), 1);
            contadorVerde++;
            if (contadorRojo >= 4)
            {
                contadorRojo = 0;
            }
            return redButton;
        }
        else if(rnd == 1 && contadorRojo < 4 || contadorVerde >= 4)
        {

            float width = Random.Range(minWidthB, maxWidthB);
            float height = Random.Range(minHeightB, maxHeightB);
            // Black buttons at least 1.4 high are narrowed to a width of 1–1.3.
            if(height >= 1.4f)
            {
                width = Random.Range(1f, 1.3f);
            }

            blackButton.transform.localScale = new Vector3(width, height, 1);
            contadorRojo++;
            if (contadorVerde >= 4)
            {
                contadorVerde = 0;
            }
            return blackButton;
        }
        return null;
    }

    float RandomTimeSpawn()
    {
        // This is an exact float comparison: the interval drops by 0.043 only when movSpeed equals
        // 8, and after that the target becomes 8.5.
        if (RedButton.movSpeed == contador1)
        {
            contador1+=0.5f;
            timeSpawn -= 0.043f;
        }

        return timeSpawn;
    }
}
