/*
 * Popup that fades in on Awake and offers three buttons. Each button plays the Enter sound and
 * closes the popup; kyoryoku and never also set LaunchCount to 999, and kyoryoku opens a store
 * page.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReviewPopClass : MonoBehaviour
{
	[SerializeField]
	private Button kyoryoku;

	[SerializeField] 
	private Button kondo;

	[SerializeField]
	private Button never;

	PopupFade popupFade;

	void Awake(){
		// This is created in Awake, so Remove, which the listeners added in Start call, always
		// finds it set.
		popupFade = new PopupFade (gameObject);
		StartCoroutine (popupFade.FadeIn ());
	}


	public void Remove(){
		Destroy (kyoryoku);
		Destroy (kondo);
		Destroy (never);
		StartCoroutine (popupFade.FadeOut ());
	}
	
	void Start(){
		kyoryoku.onClick.AddListener (() => {
			Sound.PlaySe("Enter");
			GameManager.Instance.p_state.LaunchCount = 999;
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");
			Remove();
		});
		
		kondo.onClick.AddListener (() => {
			Sound.PlaySe("Enter");
			Remove();
		});
		
		never.onClick.AddListener (() => {
			Sound.PlaySe("Enter");
			GameManager.Instance.p_state.LaunchCount = 999;
			Remove();
		});
	}
}
