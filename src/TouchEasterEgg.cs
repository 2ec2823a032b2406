/*
 * Sends a Salto message to a touched Player-tagged 2D object, re-arming every 0.5 s. The
 * FixedUpdate timer sets saltando, and the first touch that hits the player uses it up and
 * activates colaider.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchEasterEgg : MonoBehaviour
{
	public Text contadorEasterEgg;
	private float comprobacion = 0.5f;
	public int contadorEasterEggInt;
	private bool saltando;
	private float time;
	public GameObject colaider;


	void Start () {
	
	}

	void FixedUpdate()
	{

		if (time >= comprobacion) {
			time = 0;

			saltando = true;

		
		} else {
			
			time += Time.deltaTime;
		}
			
		if(Input.touchCount > 0)
		{
			
			Touch touch = Input.touches[0];
			TouchGameObject(touch, ref saltando, ref colaider);
		}
	}


	static void TouchGameObject (Touch touch, ref bool saltando, ref GameObject colaider)
	{

		// A zero direction turns this into a point test at the touch's world position.
		RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint(touch.position), Vector2.zero);

		if (hit.collider != null && hit.transform.gameObject.CompareTag ("Player")) {
			
			// Without this check, a held touch would resend Salto on every physics step.
			if (saltando) {
				colaider.SetActive (true);
				saltando = false;
				hit.transform.SendMessage ("Salto", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
