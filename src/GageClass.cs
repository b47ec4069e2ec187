/*
 * Awake stores the full width; UpdateGage(0.25) on a bar 200 wide sets its width to 50, keeping
 * the height.
 */
using UnityEngine;

// 横幅で割合を表すゲージ
public class GageClass : MonoBehaviour {

	private RectTransform rect;
	private float width;

	void Awake(){
		rect = GetComponent<RectTransform>();
		width = rect.sizeDelta.x;
	}

	public void UpdateGage(float rate){
		rect.sizeDelta = new Vector2(width * rate, rect.sizeDelta.y);
	}
}
