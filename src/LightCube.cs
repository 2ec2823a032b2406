/*
 * Sets the color and intensity of a child light from trigger contacts and the shared Timer.
 * Entering ground, Muerto or red-button triggers brightens it green. Red or yellow energy triggers
 * start a coroutine that fades the red channel, and touchedBlock blocks the green reset until the
 * fade ends. Each frame Update restores the resting light, then ControlLife chooses the light's
 * animator controller from tutorial flags or the time left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LightCube : MonoBehaviour
{
    Light light;

    bool triggered;

    private void Awake()
    {
        light = GetComponentInChildren<Light>();
    }

    private void Start()
    {
        light.intensity = 5;
    }

    private void Update()
    {
        // Returns to the dim green rest state once no fade is running and the last entered
        // collider has been destroyed, since Unity compares destroyed objects as null.
        if(!touchedBlock && triggered)
        {
            if (!other && Timer.tm.timer > 0)
            {
                light.color = new Color(0.1176471f, 0.5f, 0);
                light.intensity = 5;
            }
        }

        // Relights the cube when five or more seconds remain, undoing the zero intensity that
        // ControlLife sets when time runs out.
        if(Timer.tm.timer >= 5 && light.intensity < 5)
        {
            light.intensity = 5;
        }

        ControlLife();
    }

    Collider2D other;
    bool touchedBlock;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        triggered = true;

        other = collision;
        
        // After time runs out outside the tutorial, contacts are still recorded but no longer
        // change the light.
        if (Timer.tm.timer <= 0&& !GameManager.gm.enTutorial)
        {
            return;
        }

        if (collision.gameObject.CompareTag("Ground") || collision.gameObject.CompareTag("Muerto") ||
            (collision.gameObject.CompareTag("RedButton") && Timer.tm.timer > 0 && touchedBlock == false) )
        {
            light.color = new Color(0.1176471f, 1, 0);
            // Intensity is added, not set, so overlapping contacts stack: two entries from rest
            // give 5 + 4 + 4 = 13, until an exit resets it to 5.
            light.intensity += 4;
        }

        if(collision.gameObject.CompareTag("EnergíaRoja"))
        {
            touchedBlock = true;
            light.color = new Color(1, 0, 0);
            light.intensity += 4;
            StartCoroutine("RedCoroutine");
        }

        if (collision.gameObject.CompareTag("EnergíaAmarilla"))
        {
            touchedBlock = true;
            light.color = new Color(1, 1, 0);
            light.intensity += 4;
            StartCoroutine("GreenCoroutine");
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Ground") || collision.gameObject.CompareTag("Muerto")
            || (collision.gameObject.CompareTag("RedButton") && Timer.tm.timer > 0 && touchedBlock == false))
        {
            light.color = new Color(0.1176471f,0.5f,0);
            light.intensity = 5;
        }
    }

    void ControlLife()
    {
        if (GameManager.gm.enTutorial)
        {
            if (GameManager.gm.verdeDestruida == true)
            {
                if (GameManager.gm.RojaLentaPisada == true)
                {
                    light.gameObject.GetComponent<Animator>().runtimeAnimatorController = null;
                    light.intensity = 0;
                }
                if (GameManager.gm.RojaPulsada == true)
                {
                    light.gameObject.GetComponent<Animator>().runtimeAnimatorController = GameManager.gm.anmController;
                }
                else
                {
                    light.gameObject.GetComponent<Animator>().runtimeAnimatorController = null;
                }
            }
            else
            {
                if (Timer.tm.timer <= 1)
                {
                    light.gameObject.GetComponent<Animator>().runtimeAnimatorController = GameManager.gm.anmController;
                }
                else
                {
                    light.gameObject.GetComponent<Animator>().runtimeAnimatorController = null;
                }
            }
        }
        else
        {
            // Outside the tutorial, the light goes dark when time is up, plays the warning
            // animation in the last five seconds, and has no animation otherwise.
            if (Timer.tm.timer <= 0.001f)
            {
                light.gameObject.GetComponent<Animator>().runtimeAnimatorController = null;
                light.intensity = 0;
            }
            else if (Timer.tm.timer <= 5)
            {
                light.gameObject.GetComponent<Animator>().runtimeAnimatorController = GameManager.gm.anmController;
            }
            else
            {
                light.gameObject.GetComponent<Animator>().runtimeAnimatorController = null;
            }
        }
    }

    IEnumerator RedCoroutine()
    {
        // Lowers red by 0.1 every 0.05 s of real time, ignoring time scale; starting from 1.0 this
        // takes about nine steps, roughly half a second.
        while (light.color.r > 0.1f)
        {
            light.color += new Color(-0.1f, 0, 0);
            yield return new WaitForSecondsRealtime(0.05f);
        }
        touchedBlock = false;
    }

    IEnumerator GreenCoroutine()
    {
        // Like RedCoroutine, the loop ends on the red channel alone.
        while (light.color.r > 0.1f)
        {
            light.color += new Color(-0.1f, 0, -0.05f);
            yield return new WaitForSecondsRealtime(0.05f);
        }
        touchedBlock = false;
    }
}
