/*
 * Survives scene loads and keeps per-tier draw counts and bonus sums written by
 * GachaManager.GachaUse. Init runs from Start and from GachaManager.Start and always hides every
 * result row. Only when isExist is set does it show rows, add the summed bonus to gacha_bonus,
 * recompute attack and clear the tallies, so each batch applies once.
 */
using UnityEngine;

public class GachaResultManager: SingletonMonoBehaviour<GachaResultManager> {

	public int[] count {get; set;}
	public BigInt[] num {get; set;}

	private GachaManager _gm = null;
	private GachaManager gm {
		get {
			if (_gm == null) {
				// Looked up lazily because the GachaManager belongs to the current scene while
				// this object persists.
				_gm = GameObject.FindObjectOfType<GachaManager>();
			}
			return _gm;
		}
	}

	public Sprite tex;

	public bool isExist;
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad (this.gameObject);
		this.isExist = false;
		this.count = new int[4];
		this.num = new BigInt[4];
		for (int i = 0; i < 4; i++) {
			this.count[i] = 0;
			this.num[i] = new BigInt();
		}

		Init ();
	}

	public void Init(){
		foreach(GachaResultBoard r in gm.result){
			r.gameObject.SetActive(false);
		}
		if (! this.isExist) return;
		this.isExist = false;

		// Rows 0 and 1 always show after a draw, and row 1 gets attack before and after the bonus.
		// Rows 2–5 map to tiers 0–3 and show only the tiers that were drawn.
		gm.result[0].gameObject.SetActive(true);
		gm.result[1].gameObject.SetActive(true);
		gm.result[1].count.text = SingletonMonoBehaviour<GameManager>.Instance.GetAttack().GetStr(false,false) + " /秒";


		BigInt temp = new BigInt ();
		for (int i = 2; i < 6; i++) {
			if(this.count[i-2] != 0){
				gm.result[i].gameObject.SetActive(true);
				gm.result[i].count.text = "× " + this.count[i-2];
				gm.result[i].percent.text = this.num[i-2].GetStr() + " %" ;

				temp.Add(this.num[i-2]);
			}
		}
		
		SingletonMonoBehaviour<GameManager>.Instance.p_state.gacha_bonus.Add(temp);
		SingletonMonoBehaviour<CharaStateManager>.Instance.SetGachaBonus();
		SingletonMonoBehaviour<GameManager>.Instance.SetAttack();

		gm.result[1].percent.text = SingletonMonoBehaviour<GameManager>.Instance.GetAttack().GetStr(false,false) + " /秒";

		for (int i = 0; i < 4; i++) {
			this.count [i] = 0;
			this.num[i] = new BigInt();
		}
	}
}
