using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A click on the completed mission's panel sets mision1; MissionController clears it.
/// </summary>
public class TactilControlMision1 : MonoBehaviour, IPointerClickHandler
{
    public bool mision1;

    public void OnPointerClick(PointerEventData eventData)
    {
        mision1 = true;
    }
}
