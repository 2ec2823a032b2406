/*
 * Sets pulsado2 when this UI element is clicked or tapped; nothing here resets it.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class TactilControl2 : MonoBehaviour, IPointerClickHandler
{
    public bool pulsado2;

    public void OnPointerClick(PointerEventData eventData)
    {
        pulsado2 = true;
    }
}
