/*
 * Drives the gacha screen. Start loads the level and character tables, wires the single, bulk and
 * back buttons, and builds one RaidEvlBoard per character. GachaUse spends RaidPoint at 100 per
 * draw, records each draw's tier and value in the GachaResultManager singleton, advances the saved
 * level counters and switches BaseSceneManager to its gacha state. GachaResultManager.Init later
 * shows those tallies and applies them. Buy is reached from a board's button; it spends the
 * character's price to evolve it and applies the accumulated gacha bonus.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GachaManager : MonoBehaviour {

	public GachaLevel[] gacha;
	public GachaChara[] chara;

	public Text point;
	public Text one_count;
	public Text one_point;
	public Button one_button;
	public Text some_count0;
	public Text some_count;
	public Text some_point;
	public Button some_button;
	public int max = 0;

	public Image header;

	public GachaResultBoard[] result;
	public Button back;
	public Text[] gacha_level;
	public Text gacha_rest;

	public GameObject board;
	public Transform contents;

	private AtlasSprite atlasSprite;
	public RaidEvlBoard[] brd;

	// Use this for initialization
	void Start () {
		// Runs before anything else in Start, and Init reads gm.result. Any tallies pending from
		// the last GachaUse are shown and applied here, once.
		SingletonMonoBehaviour<GachaResultManager>.Instance.Init();

		atlasSprite = new AtlasSprite("Shopchara/");

		back.onClick.AddListener (() => {
			BaseSceneManager.ChangeState(BaseSceneManager.STATE.RAID);
			Sound.PlaySe("Enter");
		});
		
		gacha = CsvManager.ReadGachaLevel();
		chara = CsvManager.ReadGachaChara();

		brd = new RaidEvlBoard[Constants.CHARA_COUNT];

		one_count.text = "1回";
		one_point.text = "100";
		one_button.onClick.AddListener (() => {
			OneGachaUse();
		});

		// The bulk draw count is how many 100-point draws the balance covers; for example, 1,234
		// points gives 12 draws costing 1,200.
		max = SingletonMonoBehaviour<GameManager>.Instance.p_state.RaidPoint.GetInt() / 100;
		max = Mathf.Min(999999,max);
		some_count0.text = max.ToString ();
		some_count.text = max.ToString() + "回";
		some_point.text = (max * 100).ToString();
		some_button.onClick.AddListener (() => {
			SomeGachaUse();
		});

		int level = SingletonMonoBehaviour<GameManager>.Instance.p_state.gacha_limit;
		int count = SingletonMonoBehaviour<GameManager>.Instance.p_state.gacha_count;
		foreach (Text t in gacha_level) {
			t.text = (level + 1).ToString();
		}
		// Draws left before the next level: the level's count from the CSV minus the draws already
		// made at it.
		gacha_rest.text = (gacha[level].count - count).ToString();

		string tmp = CsvManager.ReadMessage()[16];

		CharaState[] c = SingletonMonoBehaviour<CharaStateManager>.Instance.chara;
		for (int i = 0; i < Constants.CHARA_COUNT; i++) {
			brd[i] = GlobalSpace.CreateObject(board, contents).GetComponent<RaidEvlBoard>();
			// Sprite chara(i+1) is the base form and chara(i+101) is the evolved form.
			brd[i].chara[0].sprite = atlasSprite.GetSprite("chara" + (i+1).ToString());
			brd[i].chara[1].sprite = atlasSprite.GetSprite("chara" + (i+101).ToString());
			brd[i].names.text = chara[i].names;
			// Evolved characters show no price. The others show their price and a blacked-out
			// evolved sprite, and limit 0 also blacks out the base sprite.
			if(c[i].isEvl == true){
				brd[i].flg = true;
				brd[i].stone.text = " - ";
			}else{
				brd[i].flg = false;
				brd[i].stone.text = chara[i].pt.GetStr ();
				brd[i].chara[1].color = new Color(0,0,0,1);
			}
			if(c[i].limit == 0){
				brd[i].chara[0].color = new Color(0,0,0,1);
			}
			brd[i].desc.text = chara[i].pre_names + tmp;

			brd[i].gm = this;
			brd[i].SetButton(i);
		}

	}

	public void UpdateDisp(){
		max = SingletonMonoBehaviour<GameManager>.Instance.p_state.RaidPoint.GetInt() / 100;
		max = Mathf.Min(999,max);
		some_count0.text = max.ToString ();
		some_count.text = max.ToString() + "回";
		some_point.text = (max * 100).ToString();
	}

	// Update is called once per frame
	void Update () {
		string pointStr = SingletonMonoBehaviour<GameManager>.Instance.p_state.RaidPoint.GetStr();
		point.text = pointStr + " SP";
	}

	public void OneGachaUse(){
		GachaUse (1);
	}
	public void SomeGachaUse(){
		GachaUse (max);
	}

	/// <summary>
	/// Blocks re-entry into GachaUse while a batch is being processed.
	/// </summary>
	bool flg = false;
	public void GachaUse(int n){

		BigInt cost = new BigInt (100);
		// The cost is 100 per draw, so n = 12 costs 1,200.
		cost.Mul ((float)n);

		// ポイントが足りなければ処理をしない
		if(flg || ! SingletonMonoBehaviour<GameManager>.Instance.p_state.RaidPoint.IsGreaterEqual(cost)) return;
		flg = true;
		SingletonMonoBehaviour<GameManager>.Instance.p_state.RaidPoint.Sub (cost);

		SingletonMonoBehaviour<GachaResultManager>.Instance.isExist = true;

		int level = SingletonMonoBehaviour<GameManager>.Instance.p_state.gacha_limit;
		int count = SingletonMonoBehaviour<GameManager>.Instance.p_state.gacha_count;
		for (int i = 0; i < n; i++) {
			// The roll runs from 0 to 100 and picks the tier: 0–1 is big, 2–5 is large, 6–20 is
			// middle and the rest is small. Each draw adds that level's tier value to num and
			// bumps count for the tier.
			int pos = Mathf.FloorToInt (Random.Range (0f, 100f));
			int per = -1;
			if(pos <= 1){
				per = 0;
				SingletonMonoBehaviour<GachaResultManager>.Instance.num[per].Add (gacha[level].big);
			}else if(pos <= 5){
				per = 1;
				SingletonMonoBehaviour<GachaResultManager>.Instance.num[per].Add (gacha[level].large);
			}else if(pos <= 20){
				per = 2;
				SingletonMonoBehaviour<GachaResultManager>.Instance.num[per].Add (gacha[level].middle);
			}else{
				per = 3;
				SingletonMonoBehaviour<GachaResultManager>.Instance.num[per].Add (gacha[level].small);
			}
			SingletonMonoBehaviour<GachaResultManager>.Instance.count[per]++;

			// After gacha[level].count draws the level advances and the counter restarts, so one
			// bulk draw can cross several levels.
			if(++count >= gacha[level].count){
				level++;
				count = 0;
			}
		}

		SingletonMonoBehaviour<GameManager>.Instance.p_state.gacha_limit = level;
		SingletonMonoBehaviour<GameManager>.Instance.p_state.gacha_count = count;

		SingletonMonoBehaviour<BaseSceneManager>.Instance.ChangeGacha ();
		flg = false;
	}

	public void Buy(int id){
		Debug.Log(brd[id].flg);
		// Does nothing if the board is already marked evolved or the balance is below the
		// character's price.
		if(brd[id].flg || ! SingletonMonoBehaviour<GameManager>.Instance.p_state.RaidPoint.IsGreaterEqual(chara[id].pt)) return;

		brd[id].flg = true;

		SingletonMonoBehaviour<GameManager>.Instance.p_state.RaidPoint.Sub (chara[id].pt);
		SingletonMonoBehaviour<CharaStateManager>.Instance.chara[id].isEvl = true;
		SingletonMonoBehaviour<CharaStateManager>.Instance.chara[id].evlRate = chara[id].rate;
		// A gacha_bonus at or below BigInt(1, 6) goes through GetInt as a float; larger ones stay
		// BigInt. Either way the bonus is scaled by 0.01 before SetCalculated.
		BigInt bigger = new BigInt (1, 6);

		if( bigger.IsGreaterEqual(SingletonMonoBehaviour<GameManager>.Instance.p_state.gacha_bonus) ){
			float bonus = SingletonMonoBehaviour<GameManager>.Instance.p_state.gacha_bonus.GetInt();
			bonus *= 0.01f;
			SingletonMonoBehaviour<CharaStateManager>.Instance.chara[id].SetCalculated(bonus);
		}else{
			BigInt bonus = new BigInt(SingletonMonoBehaviour<GameManager>.Instance.p_state.gacha_bonus);
			bonus.Mul(0.01f);
			SingletonMonoBehaviour<CharaStateManager>.Instance.chara[id].SetCalculated(bonus);
		}

		// Shows the evolved sprite in full color and refreshes the bulk draw labels for the lower
		// balance.
		brd[id].chara[1].color = new Color(1,1,1,1f);
		brd[id].stone.text = " - ";
		UpdateDisp();
	}
}
