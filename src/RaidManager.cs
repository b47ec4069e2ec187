/*
 * Runs the raid screen. Start checks connectivity, wires the recovery, normal fight, bulk attack
 * and shop buttons, picks the current raid period from the CSV, resets the saved boss when the
 * period changed, and shows boss info. Every frame, UpdateDisp derives stamina from StaminaDate.
 * MusoGiri spends all three stamina to beat the boss repeatedly with item-modified damage.
 * SyncRanking posts the kill count and then fetches rank data, which can also raise the previous
 * period's reward popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Start time and boss id of one raid period, as read from the CSV.
/// </summary>
public class RaidList{
	public RaidList(System.DateTime d, int i){
		this.start = d;
		this.id = i;
	}
	public System.DateTime start {get;set;}
	public int id {get; set;}
}

public class RaidManager : MonoBehaviour {

	public RaidList now_list {get;set;}

	public GameObject result;
	public RaidReferManager rrm;
	public RecoverClass kaihuku;

	private bool OnLine = false;
	/// <summary>
	/// Blocks a second fight press while one is being handled. It is cleared on the low-stamina
	/// paths and at the end of MusoGiri.
	/// </summary>
	private bool isProce = false;

	// Use this for initialization
	void Start () {
		if(Application.internetReachability != NetworkReachability.NotReachable){
			OnLine = true;
		}else{
			OnLine = false;		
		}

		Sound.PlayBgm ("raid");

		rrm.kaihuku.onClick.AddListener (() => {
			kaihuku.gameObject.SetActive(true);
			kaihuku.Visible();
			string kaihuku_txt = CsvManager.ReadMessage()[26];
			kaihuku.mes.text = "100ダイヤ" + kaihuku_txt;

			Sound.PlaySe("Enter");
		});

		rrm.fight_conf.onClick.AddListener (() => {
			if(isProce) return;
			isProce = true;
			Sound.PlaySe("Enter");

			// A normal fight needs at least 1 stamina; without it the recovery dialog opens
			// instead.
			if(SingletonMonoBehaviour<GameManager>.Instance.p_state.Stamina < 1){
				kaihuku.gameObject.SetActive(true);
				kaihuku.Visible();
				string stami0 = CsvManager.ReadMessage()[27];
				string stami1 = CsvManager.ReadMessage()[28];
				kaihuku.mes.text = stami0 + "100ダイヤ" + stami1;
			
				isProce = false;
				return;
			}

			BaseSceneManager.ChangeState(BaseSceneManager.STATE.RAID_BATTLE);
			SingletonMonoBehaviour<GameManager>.Instance.p_state.UseStamina();
		});

		rrm.muso_conf.onClick.AddListener (() => {
			if(isProce) return;
			isProce = true;
			Sound.PlaySe("Enter");

			// The bulk attack needs full stamina of 3 and spends all of it.
			if(SingletonMonoBehaviour<GameManager>.Instance.p_state.Stamina != 3){
				kaihuku.gameObject.SetActive(true);
				kaihuku.Visible();

				string stami0 = CsvManager.ReadMessage()[27];
				string stami1 = CsvManager.ReadMessage()[28];
				kaihuku.mes.text = stami0 + "100ダイヤ" + stami1;
				Sound.PlaySe("Enter");

				isProce = false;
				return;
			}

			SingletonMonoBehaviour<GameManager>.Instance.p_state.UseStamina();
			SingletonMonoBehaviour<GameManager>.Instance.p_state.UseStamina();
			SingletonMonoBehaviour<GameManager>.Instance.p_state.UseStamina();

			MusoGiri();
		});
	
		rrm.shop.onClick.AddListener (() => {
			BaseSceneManager.ChangeState(BaseSceneManager.SHOP_STATE.S_RAID);
			Sound.PlaySe("Enter");
		});

		RaidList[] l = CsvManager.ReadRaidList ();
		// Keeps the last period that has already started, relying on the list being in ascending
		// start order. At the first future period, the term text shows the seven days before its
		// start up to one second before it, and the loop stops.
		foreach(RaidList e in l){
			System.DateTime tmp = System.DateTime.Now;
			if(tmp.Subtract(e.start).TotalSeconds < 0){
				string dateFormat = CsvManager.ReadMessage()[23];
				rrm.term.text = e.start.Subtract(new System.TimeSpan(7,0,0,0)).ToString(dateFormat) + "\n〜" + e.start.Subtract(new System.TimeSpan(0,0,1)).ToString(dateFormat);
				Debug.Log("終了日時:" + e.start);
				break;
			}
			now_list = e;
		}
		
		// An id of -1 marks an unset boss state, so a fresh boss for the current period is created
		// and saved.
		if(SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.id == -1){
			Debug.Log("レイドボスの初期化" );
			SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state = new RaidBossStateClass(now_list.id);
			SingletonMonoBehaviour<StateFileManager>.Instance.SaveRaidBossState();
		}
		
		// A period change keeps the old boss level minus 1 as last period's kill count, resets the
		// boss and sets IsRaidResult so GetRanking can show rewards.
		if(SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.id != now_list.id){
			SingletonMonoBehaviour<GameManager>.Instance.p_state.RaidOldCount =
				SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.level - 1;
			Debug.Log("レイドボスの初期化" );
			SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state = new RaidBossStateClass(now_list.id);
			SingletonMonoBehaviour<StateFileManager>.Instance.SaveRaidBossState();
			SingletonMonoBehaviour<GameManager>.Instance.p_state.IsRaidResult = true;
		}

		{	// ボス情報の紐づけ
			// Boss ids are 1-based, while the sprite array and CSV rows are 0-based.
			int i = SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.id - 1;
			Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/Battle/RaidBoss_tmp");
			rrm.chara.sprite = sprites[i];
			string[,] tmp = CsvManager.ReadStrings("Raid/raid_boss");
			rrm.boss_name.text = tmp[i,1];
			rrm.desc.text = tmp[i,2];
			// Label derived from raid item slot 2 as (index + 1) × 100, so index 0 shows 100.
			rrm.max_taoseru.text = ((SingletonMonoBehaviour<BossStateManager>.Instance.raid_item.index[2] + 1) * 100).ToString();

			StartCoroutine( SyncRanking() );

			string hai_tmp = CsvManager.ReadMessage()[21];
			// These labels hold a message until GetRanking replaces them.
			rrm.rank.text = hai_tmp;
			foreach(var e in rrm.top_user){
				e.text = hai_tmp;
			}

			UpdateDisp();
		}
	}

	public void UpdateDisp(){
		

		string pointStr = SingletonMonoBehaviour<GameManager>.Instance.p_state.RaidPoint.GetStr();
		rrm.point.text =  pointStr + " SP";
		rrm.hp.text = SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.hp.GetStr(false,false);

		string lvtmp = CsvManager.ReadMessage()[22];
		rrm.level.text = "Lv." + SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.level + lvtmp;
		rrm.gage.UpdateGage(
			SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.max_hp.GetRate(
				SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.hp
			)
		);

		// Stamina comes from the seconds left until it is full, with each 180 s short of full
		// meaning one less. For example, 200 s gives 1 and 400 s gives 0.
		int sec = (int)SingletonMonoBehaviour<GameManager>.Instance.p_state.StaminaDate.Subtract(System.DateTime.Now).TotalSeconds;
		if(sec <= 0){
			SingletonMonoBehaviour<GameManager>.Instance.p_state.Stamina = 3;
		}else if(sec < 180){
			SingletonMonoBehaviour<GameManager>.Instance.p_state.Stamina = 2;
		}else if(sec < 360){
			SingletonMonoBehaviour<GameManager>.Instance.p_state.Stamina = 1;
		}else{
			SingletonMonoBehaviour<GameManager>.Instance.p_state.Stamina = 0;
		}

		int n = SingletonMonoBehaviour<GameManager>.Instance.p_state.Stamina;
		rrm.StaminaUpdate( n );

		sec = Mathf.Max(0,sec);
		while(sec >= 180) sec -= 180;
		rrm.rest_time.text = string.Format("{0:00}:{1:00}", (sec/60%60), (sec%60));
	}

	private IEnumerator SendRanking(){
		string targetUrl = "http://ranking.example/cgi-bin/sp_btl/add.cgi";
		
		// POSTするフォーム
		WWWForm form = new WWWForm();
		// Sends the UUID, the kill count (boss level minus 1) and the current Unix time.
		form.AddField("u", SingletonMonoBehaviour<GameManager>.Instance.p_state.UUID);
		form.AddField("a", "regend_kingdom");
		form.AddField("c", (SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.level-1).ToString());
		form.AddField("t", GetUnixTime().ToString());

		// 通信開始
		WWW www = new WWW(targetUrl, form);
		yield return www;
		if (www.error == null){
			Debug.Log(www.text);
		}else{
			Debug.Log(www.error);
		}
	}

	Dictionary<string, object> json;
	private IEnumerator GetRanking (){
		string targetUrl = "http://ranking.example/regend_kingdom/" + SingletonMonoBehaviour<GameManager>.Instance.p_state.UUID + ".json";
		
		WWW www = new WWW(targetUrl);
		yield return www;
		if (www.error == null){
			Debug.Log(www.text);

			// Reads now_rank, top_ranking (entries with a count), status and old_rank from the
			// reply.
			json = Json.Deserialize(www.text) as Dictionary<string, object>;

			rrm.rank.text = json["now_rank"].ToString() + "位";

			List<object> ranking = json["top_ranking"] as List<object>;
			int i = 0;
			string suppression = CsvManager.ReadMessage()[29];
			// Fills top_user in order, so top_user must be at least as long as top_ranking.
			foreach (Dictionary<string, object> item in ranking){
				rrm.top_user[i++].text = item["count"] + "体" + suppression;
			}

		// Status 1 is logged as an invalid date; any other status may show last period's result.
		if( json["status"].ToString() == "1" ){
			Debug.Log("日時が不正です");
		}else{
				Debug.Log("切り替えからの経過分:" + System.DateTime.Now.Subtract(now_list.start).TotalMinutes);
				if(SingletonMonoBehaviour<GameManager>.Instance.p_state.IsRaidResult){
					// The popup waits until 10 minutes after the period switch. When nothing was
					// killed or old_rank is 0, IsRaidResult is cleared so it never shows.
					if(System.DateTime.Now.Subtract(now_list.start).TotalMinutes >= 10){
						int old_rank = int.Parse( json["old_rank"].ToString() );
						if(SingletonMonoBehaviour<GameManager>.Instance.p_state.RaidOldCount <= 0 || old_rank == 0){
							SingletonMonoBehaviour<GameManager>.Instance.p_state.IsRaidResult = false;
						}else{
						RaidResultClass res = GlobalSpace.CreateObject(rrm.RaidResult, rrm.hosyu_pop.transform.parent).GetComponent<RaidResultClass>();
						res.Visible();
						res.GetComponent<RectTransform>().anchoredPosition = new Vector2(-50,-30);

						string dateFormat = CsvManager.ReadMessage()[23];
						res.term.text =
							now_list.start.Subtract(new System.TimeSpan(7,0,0,0)).ToString(dateFormat) +
								" 〜 " + now_list.start.Subtract(new System.TimeSpan(0,0,0,1)).ToString(dateFormat);
						res.rank.text = old_rank + "位";
						res.count.text = SingletonMonoBehaviour<GameManager>.Instance.p_state.RaidOldCount + "体";
						int t_medal = 0, t_point = 0;

						// Rewards stack from the kill thresholds and the rank tier. For example,
						// rank 2 with 350 kills gives level 351: 1,000 + 100,000 = 101,000 points
						// and 100 + 3,000 = 3,100 medals.
						int level = SingletonMonoBehaviour<GameManager>.Instance.p_state.RaidOldCount + 1;
						if(level >= 100) t_point += 1000;
						if(level >= 300) t_medal += 100;
						if(level >= 500) t_point += 5000;							

						if(old_rank == 1){
							t_medal += 10000;
							t_point += 1000000;
						}else if(old_rank == 2){
							t_medal += 3000;
							t_point += 100000;
						}else if(old_rank == 3){
							t_medal += 1000;
							t_point += 10000;
						}else if(old_rank <= 10){
							t_medal += 500;
						}else if(old_rank <= 50){
							t_medal += 300;
						}

						// A result that earned nothing still grants 100 points.
						if(t_point == 0 && t_medal == 0){
							t_point += 100;
						}
						res.point.text = t_point + "SP";
						res.medal.text = t_medal + "ダイヤ";
						res.point_v = t_point;
						res.medal_v = t_medal;
						}
					}
				}
			}
		}else{
			Debug.Log(www.error);
		}
	}


	/// <summary>
	/// UnixTimeを取得
	/// </summary>
	/// <returns>UnixTime(1970/1/1 0:00:00 からの経過秒数)</returns>
	public static long GetUnixTime()
	{
		// Converts the local time to UTC before subtracting the Unix epoch, truncating to whole
		// seconds.
		System.DateTime dt = System.DateTime.Now;
		dt = dt.ToUniversalTime();
	    System.DateTime originTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
	    return (long)(dt - originTime).TotalSeconds;
	}

	private IEnumerator SyncRanking(){
		// Skipped if Start found no network. The fetch starts only after the post has finished.
		if(OnLine == false) yield break;

		yield return StartCoroutine (SendRanking ());
		yield return StartCoroutine (GetRanking ());
	}

	// Update is called once per frame
	void Update () {

		if(Debug.isDebugBuild){
			if(Input.GetKeyUp(KeyCode.U)){
				SingletonMonoBehaviour<GameManager>.Instance.p_state.UseStamina();
			}
			if(Input.GetKey(KeyCode.I)){
				SingletonMonoBehaviour<GameManager>.Instance.p_state.StaminaDate =
					SingletonMonoBehaviour<GameManager>.Instance.p_state.StaminaDate.AddSeconds(-5);
			}
		}

		UpdateDisp();
	}

	public void MusoGiri(){
		int id = SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.id - 1;
		Debug.Log("it:" + id);
		// Damage per step is 11 times the boosted normal attack plus the flat bomb damage. The
		// rate is the HP multiplier from the percent bombs and summons.
		BigInt damage = CulRaidAttack(id);		// 肉球、パチ
		BigInt bomb = CulConstDamage(damage,id);				// 定数爆弾ダメージ
		damage.Mul( 11.0f );
		damage.Add( bomb );

		float rate = CulConstRate(id);			// 割合爆弾
		rate *= CulSummon(id);

		BigInt tmp_hp = new BigInt( SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.hp );

		DairantoItem[] dt = CsvManager.ReadRaidItemDairanto();
		int v = SingletonMonoBehaviour<BossStateManager>.Instance.raid_item.index[2];
		// Maximum kills: 100 at item level 0, otherwise the CSV count for that level.
		int kaisu = (v == 0) ? 100 : dt[v-1].count;

		int konkai = 0;
		int kakutoku = 0;

		// Each step multiplies HP by the rate and stops once HP is at least the damage. If that
		// happens on the first step, HP is restored to its value before the attack; on later steps
		// the new boss is healed instead.
		for(int i=0;i<kaisu;i++){
			SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.hp.Mul(rate);
			if(SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.hp.IsGreaterEqual(damage)){
				if(i == 0){
					SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.hp.Set( tmp_hp );
				}else{
					SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.Heal();
				}
				break;
			}
			// A level 5 boss gives 200 + 4 = 204 points.
			int get_point = 200 + (SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.level - 1);
			kakutoku += get_point;
			SingletonMonoBehaviour<GameManager>.Instance.p_state.RaidPoint.Add(new BigInt(get_point));
			SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state.LevelUp();
			konkai++;
		}

		DairantoResultClass res = GlobalSpace.CreateObject(result, rrm.hosyu_pop.transform.parent).GetComponent<DairantoResultClass>();
		res.Visible();
		res.GetComponent<RectTransform>().anchoredPosition = new Vector2(68,0);

		string txt0 = CsvManager.ReadMessage()[30];
		string txt1 = CsvManager.ReadMessage()[31];
		string txt2 = CsvManager.ReadMessage()[32];
		res.konkai.text = txt0 + konkai + txt1;
		res.kakutoku.text = txt2 + kakutoku + "SP";
		Debug.Log("倒した数:" + konkai );

		isProce = false;

		StartCoroutine (SyncRanking ());
	}

	// 肉球、パチ爆弾
	private BigInt CulRaidAttack(int index)
	{
		int[] lists = SingletonMonoBehaviour<BossStateManager>.Instance.raid_item.index;

		// Starts from the normal attack and a multiplier of 1. Bomb slots 3 and 6 add their
		// powerup, at full strength for boss index 0 and 1 respectively and a tenth otherwise,
		// then each ex character's x_attack adds on.
		BigInt att = SingletonMonoBehaviour<CharaStateManager>.Instance.CulNormalAttack ();
		float value = 1.0f;
		for( int i = 0; i < 2; i++){
			int num = 3+i*3;

			if( lists[num] > 0 ){
				BombItem[] b = CsvManager.ReadRaidItemBomb(num-2);
				value += b[ lists[num] - 1].powerup * ( index != (num+1 ) % 2 ? 0.1f : 1.0f );
			}

		}
		
		ExCharaState[] ex_chara = SingletonMonoBehaviour<CharaStateManager>.Instance.ex_chara;
		for(int i = 0; i < Constants.EXCHARA_COUNT; i++){
			value += ex_chara[i].x_attack;
		}
			
		att.Mul (value);

		return att;
	}
	
	private float CulConstRate(int index)
	{
		int[] lists = SingletonMonoBehaviour<BossStateManager>.Instance.raid_item.index;
		float value = 1.0f;
		for( int i = 0; i < 2; i++){
			// Slots 4 and 7 each multiply by 1 − percent/100, at full strength for boss index 0
			// and 1 respectively and a tenth otherwise. For example, 20% against the other boss
			// gives 0.98.
			int num = 4+i*3;
			if(lists[num] > 0){
				BombItem[] b = CsvManager.ReadRaidItemBomb(num-2);
				value *= 1.0f - b[lists[num]-1].percent / 100f * ( index != (num)%2 ? 0.1f : 1.0f );
			}
		}	
	
		return value;
	}

	private BigInt CulConstDamage(BigInt attack, int index)
	{
		int[] lists = SingletonMonoBehaviour<BossStateManager>.Instance.raid_item.index;
		BigInt sum = new BigInt ();
		for( int i = 0; i < 2; i++){
			// Slots 5 and 8 each add attack × damage, at full strength for boss index 0 and 1
			// respectively and a tenth otherwise.
			int num = 5+i*3;
			if(lists[num] > 0){
				BombItem[] b = CsvManager.ReadRaidItemBomb(num-2);
				BigInt tmp = new BigInt(attack);
				tmp.Mul( b[lists[num]-1].damage * ( index != (num+1)%2 ? 0.1f : 1.0f ) );
				sum.Add( tmp );
			}
		}	

		return sum;
	}

	// RS
	private float CulSummon(int index)
	{
		// Summon slots 0 and 1 each multiply by 1 − percent/100, at full strength when the slot
		// matches the boss index and a tenth otherwise.
		SummonItem[] s = CsvManager.ReadRaidItemSummon ();
		int[] lists = SingletonMonoBehaviour<BossStateManager>.Instance.raid_item.index;
		float value = 1.0f;
		for( int i = 0; i < 2; i++){
			if(lists[i] != 0){
				value *= 1.0f - s[ lists[i] - 1 ].percent / 100f * ( index != i ? 0.1f : 1.0f );
			}
		}
		return value;
	}
} 
