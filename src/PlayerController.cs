using UnityEngine;

/// <summary>
/// Marks the module. ButtonDestruction finds it to reach its Rigidbody2D.
/// </summary>
public class PlayerController : MonoBehaviour
{
}
