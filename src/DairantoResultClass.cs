/*
 * Musou result popup: Visible fades it in, and its close button plays the Enter sound, destroys
 * the button component and fades the popup out.
 */
using UnityEngine;
using UnityEngine.UI;

// 無双の結果
public class DairantoResultClass : MonoBehaviour {

	public Text konkai;
	public Text kakutoku;

	[SerializeField]
	private Button close;

	private PopupFade popupFade;

	void Awake(){
		popupFade = new PopupFade(gameObject);

		close.onClick.AddListener(() => {
			Sound.PlaySe("Enter");
			Destroy(close);
			StartCoroutine(popupFade.FadeOut());
		});
	}

	public void Visible(){
		StartCoroutine(popupFade.FadeIn());
	}
}
