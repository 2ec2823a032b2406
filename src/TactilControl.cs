/*
 * Sets pulsado when this UI element is clicked or tapped; nothing here resets it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TactilControl : MonoBehaviour, IPointerClickHandler
{
    public bool pulsado;

    public void OnPointerClick(PointerEventData eventData)
    {
        pulsado = true;
    }
}
