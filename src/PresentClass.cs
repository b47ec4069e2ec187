using UnityEngine;

/// <summary>
/// Marks a present's button on the farm.
/// </summary>
public class PresentClass : MonoBehaviour
{
}
