using UnityEngine;

// ファームのマップ
public class PinchScalingManager : MonoBehaviour
{
    /// <summary>
    /// Moves the map so that this point of it is at the centre of the screen.
    /// </summary>
    public Vector2 InitTargetVec
    {
        set { GetComponent<RectTransform>().anchoredPosition = -value; }
    }
}
