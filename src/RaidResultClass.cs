/*
 * Ranking result popup: Visible fades it in; receive adds point_v to RaidPoint and medal_v to
 * Stone, clears IsRaidResult, destroys the button component and fades out, so point_v and medal_v
 * must be set before it is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

// 前回のランキング結果と報酬
public class RaidResultClass : MonoBehaviour {

	public Text term;
	public Text rank;
	public Text count;
	public Text point;
	public Text medal;
	public int point_v;
	public int medal_v;

	[SerializeField]
	private Button receive;

	private PopupFade popupFade;

	void Awake(){
		popupFade = new PopupFade(gameObject);

		receive.onClick.AddListener(() => {
			Sound.PlaySe("Enter");
			PlayerState p = SingletonMonoBehaviour<GameManager>.Instance.p_state;
			p.RaidPoint.Add(new BigInt(point_v));
			p.Stone += medal_v;
			p.IsRaidResult = false;	// 結果は一度だけ
			Destroy(receive);
			StartCoroutine(popupFade.FadeOut());
		});
	}

	public void Visible(){
		StartCoroutine(popupFade.FadeIn());
	}
}
