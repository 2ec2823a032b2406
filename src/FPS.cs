/*
 * Shows frames per second as the rounded-up reciprocal of an exponentially smoothed frame time.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPS : MonoBehaviour
{
   
    public Text fpsText;
    public float  deltaTime;
    void Update()
    {

        // Moves the average a tenth of the way toward this frame's time, so single spikes barely
        // change the readout; at a steady 0.02 s it settles at 0.02 and shows 50.
        deltaTime += (Time.deltaTime - deltaTime)*0.1f;

        float fps = 1.0f / deltaTime;

        fpsText.text = Mathf.Ceil(fps).ToString();

    }
}
