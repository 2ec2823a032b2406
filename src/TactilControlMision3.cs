using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A click on the completed mission's panel sets mision3; MissionController clears it.
/// </summary>
public class TactilControlMision3 : MonoBehaviour, IPointerClickHandler
{
    public bool mision3;

    public void OnPointerClick(PointerEventData eventData)
    {
        mision3 = true;
    }
}
