using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A click on the completed mission's panel sets mision2; MissionController clears it.
/// </summary>
public class TactilControlMision2 : MonoBehaviour, IPointerClickHandler
{
    public bool mision2;

    public void OnPointerClick(PointerEventData eventData)
    {
        mision2 = true;
    }
}
