/*
 * Stamina popup: ok calls SubStone(100) and, only when it returns true, sets the full-recovery
 * time StaminaDate to now; either button hides the popup. Visible runs its fade as a coroutine,
 * which Unity starts only on an active object.
 */
using UnityEngine;
using UnityEngine.UI;

// スタミナ回復のポップアップ（閉じても非表示になるだけで、また表示できる）
public class RecoverClass : MonoBehaviour {

	public Text mes;

	[SerializeField]
	private Button ok;

	[SerializeField]
	private Button cancel;

	private PopupFade popupFade;

	void Awake(){
		popupFade = new PopupFade(gameObject);

		ok.onClick.AddListener(() => {
			Sound.PlaySe("Enter");
			if(SingletonMonoBehaviour<GameManager>.Instance.SubStone(100)){
				SingletonMonoBehaviour<GameManager>.Instance.p_state.StaminaDate = System.DateTime.Now;
			}
			gameObject.SetActive(false);
		});

		cancel.onClick.AddListener(() => {
			Sound.PlaySe("Enter");
			gameObject.SetActive(false);
		});
	}

	public void Visible(){
		StartCoroutine(popupFade.FadeIn());
	}
}
