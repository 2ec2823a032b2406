/*
 * Each frame outside the tutorial, switches this animator to the dead-eye controller once the
 * timer has run out.
 */
using UnityEngine;

public class EyeDeadAnimation : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (GameManager.gm.enTutorial) return;

        if (Timer.tm.timer <= 0 && GameManager.gm.anmController != null)
        {
            gameObject.GetComponent<Animator>().runtimeAnimatorController = GameManager.gm.eyeDeadController;
        }
       
    }
}
