/*
 * Drives the core game loop: it owns the player state, shows money and attack on screen, and saves
 * every state manager through StateFileManager. Start either resets all saved state, when the
 * stored app version differs from app_version, or loads it. Both paths then read the player state,
 * end time and tutorial back from storage. Update grows money by attack times frame time and saves
 * once a second, or every ten seconds during a raid battle. Pausing or quitting saves everything
 * and records the end time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : SingletonMonoBehaviour<GameManager>
{
	//アプリ更新の判定の為のアプリケーションバージョン文字列
	[SerializeField]
	private string app_version;
	public Text money_text;
	public Text attack_text;
	/// <summary>
	/// Shared accumulator for both the raid ten-second save and the normal one-second tick, reset
	/// to zero whenever either fires.
	/// </summary>
	private float timer = 0;

	/// <summary>
	/// Assigned in Start; every money, stone and attack member reads it, so they need Start to have
	/// run first.
	/// </summary>
	public PlayerState p_state { get; set; }
	public DateTime EndTime { get; set; }

	public TutorialState tutorial_state { get; set; }

	TitleManager tm;
	// Use this for initialization ****************************************************************
	public void SetAttack()
	{
		// Attack is recomputed by CharaStateManager rather than adjusted in place, then its string
		// form goes to the label.
		p_state.attack = SingletonMonoBehaviour<CharaStateManager>.Instance.CulAttack();
		attack_text.text = p_state.attack.GetStr();
	}

	public BigInt GetAttack()
	{
		return p_state.attack;
	}

	public void SetMoney(BigInt a)
	{
		p_state.money.Set(a);
		money_text.text = p_state.money.GetStr();
	}

	public void AddMoney(BigInt a)
	{
		p_state.money.Add(a);
		money_text.text = p_state.money.GetStr();
		// Keeps a running total of money earned per calendar day, keyed by midnight of today; the
		// first gain of a day stores a new BigInt built from a.
		if (p_state.daily.ContainsKey(DateTime.Today))
		{
			p_state.daily[DateTime.Today].Add(a);
		}
		else
		{
			p_state.daily[DateTime.Today] = new BigInt(a);
		}
	}

	public bool SubMoney(BigInt a)
	{
		// When funds are short nothing changes and false is returned, so callers must check the
		// result before granting a purchase.
		if (p_state.money.IsGreaterEqual(a))
		{
			p_state.money.Sub(a);
			money_text.text = p_state.money.GetStr();
			return true;
		}
		return false;
	}

	public bool SubStone(int num)
	{
		// An exact balance is allowed: with 5 stones, SubStone(5) leaves 0 and returns true.
		if (p_state.Stone < num)
		{
			return false;
		}
		else
		{
			p_state.Stone -= num;
			return true;
		}
	}


	private void Start()
	{
		//一番最初の起動かチェック
		if (SingletonMonoBehaviour<StateFileManager>.Instance.LoadAppVersion() != app_version)
		{
			SingletonMonoBehaviour<BaseSceneManager>.Instance.First();
			//状態クリア
			PreviewLabs.PlayerPrefs.DeleteAll();
			//最初の状態をセーブ進行度で動いているキャラは無し
			SingletonMonoBehaviour<StateFileManager>.Instance.SavePlayerState(new PlayerState());
			SingletonMonoBehaviour<CharaStateManager>.Instance.ResetCharaState();
			SingletonMonoBehaviour<BossStateManager>.Instance.ResetBossState();
			SingletonMonoBehaviour<ProductStateManager>.Instance.ResetProductState();
			SingletonMonoBehaviour<StateFileManager>.Instance.SaveAppVersion(app_version);
			SingletonMonoBehaviour<StateFileManager>.Instance.SaveEndTime(DateTime.Now);
			SingletonMonoBehaviour<StateFileManager>.Instance.SaveTutorial(new TutorialState(TutorialState.State.T1));

		}
		else
		{
			SingletonMonoBehaviour<BaseSceneManager>.Instance.Init();
			SingletonMonoBehaviour<CharaStateManager>.Instance.LoadCharaState();
			SingletonMonoBehaviour<BossStateManager>.Instance.LoadBossState();
			SingletonMonoBehaviour<ProductStateManager>.Instance.LoadProductState();
			StartCoroutine(CallReturnApp());
		}

		// Both branches meet here, and the reset branch reads back the fresh state it just saved.
		EndTime = SingletonMonoBehaviour<StateFileManager>.Instance.LoadEndTime();
		p_state = SingletonMonoBehaviour<StateFileManager>.Instance.LoadPlayerState();
		tutorial_state = SingletonMonoBehaviour<StateFileManager>.Instance.LoadTutorial();

		SingletonMonoBehaviour<BaseSceneManager>.Instance.Tutorial(tutorial_state);
		// UIに金額と攻撃力を表示
		SetMoney(p_state.money);
		SetAttack();
		if (SingletonMonoBehaviour<SplashManager>.Instance != null)
		{
			StartCoroutine(SingletonMonoBehaviour<SplashManager>.Instance.FadeOut());
		}
		DontDestroyOnLoad(gameObject);
	}

	IEnumerator CallReturnApp()
	{
		yield return new WaitForSeconds(0.1f);
		TitleManager tm = null;
		// Polls once per frame until an object named TitleManager with that component exists, then
		// hands control to ReturnApp.
		while (!tm)
		{
			GameObject go = GameObject.Find("TitleManager");
			if (go) tm = go.GetComponent<TitleManager>();
			if (!tm) yield return null;
		}
		tm.ReturnApp();
	}
	// ************************************************************* Use this for initialization
	// Update is called once per frame
	private void Update()
	{
		//最適化用 デバッグ用
		if (Input.GetKeyUp(KeyCode.LeftArrow) && p_state.digit_step > 0)
		{
			p_state.digit_step--;
		}
		if (Input.GetKeyUp(KeyCode.RightArrow) && p_state.digit_step < 9)
		{
			p_state.digit_step++;
		}
		if (Input.GetKey(KeyCode.A))
		{
			p_state.money.Mul(2);
		}
		if (Input.GetKey(KeyCode.B))
		{
			p_state.Stone += 100;
		}
		if (Input.GetKey(KeyCode.C))
		{
			p_state.RaidPoint.Add(new BigInt(100000));
		}
		//レイドバトル中の処理専用処理
		if (SingletonMonoBehaviour<BaseSceneManager>.Instance.GetState() == BaseSceneManager.STATE.RAID_BATTLE)
		{
			// The raid battle uses the same timer at a 10-second period and skips money growth
			// entirely.
			timer += Time.deltaTime;
			if (timer < 10.0f)
			{
				return;
			}
			timer = 0.0f;
			//レイド専用セーブ
			AllSave(false);
			return;
		}
		//経過時間で変動
		BigInt a = new BigInt(p_state.attack);
		a.Mul(Time.deltaTime);
		AddMoney(a);

		// 1秒ごとに処理 ******************** 1秒ごとに処理
		timer += Time.deltaTime;
		if (timer < 1.0f)
		{
			return;
		}
		timer = 0.0f;

		AllSave(false);

		//digitが桁変更したかどうか
		if (GetMoney().CheckDigitChange())
		{
			p_state.digit_step++;
			SetAttack();
			//強化中の場合
			if (SingletonMonoBehaviour<BaseSceneManager>.Instance.state == BaseSceneManager.STATE.REINFORCE)
			{
				FindObjectOfType<ReinforceManager>().UpdateAll();
			}
		}

		//攻撃手段が無い場合も、お金は動くように
		if (a.IsEqual(new BigInt()))
		{
			AddMoney(p_state.attack);
		}


	}

	public BigInt GetMoney()
	{
		return p_state.money;
	}

	// --------------------------------------------------------- ゲーム終了の情報の保存
	//アプリ終了時
	public void OnApplicationQuit()
	{
		Debug.Log("アプリ終了");
		//アプリ終了時間を記録 全セーブ
		AllSave(true);
		CheckAndSaveEndTime();
		GoogleIAB.unbindService();              // 作成したアプリとIABとの接続を解除
	}
	// プラットフォームのアクティブなステートに基づいて、アプリケーションがフォーカスを失ってもゲームを一時停止するかどうかを決定
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus == true)
		{
			Debug.Log("バックグラウンドに以降");
			AllSave(true);

			CheckAndSaveEndTime();
		}
		else
		{
			Debug.Log("バックグラウンドから復帰");
		}
	}

	//メッセージ表示
	void AllSave(bool isMes)
	{
		SingletonMonoBehaviour<StateFileManager>.Instance.SavePlayerState(p_state);
		SingletonMonoBehaviour<StateFileManager>.Instance.SaveCharaState();
		SingletonMonoBehaviour<StateFileManager>.Instance.SaveExCharaState();
		SingletonMonoBehaviour<StateFileManager>.Instance.SaveBossState();
		SingletonMonoBehaviour<StateFileManager>.Instance.SaveRaidBossState();
		SingletonMonoBehaviour<StateFileManager>.Instance.SaveProductState();
		SingletonMonoBehaviour<StateFileManager>.Instance.SaveRaidItemState();
		SingletonMonoBehaviour<StateFileManager>.Instance.SaveTutorial(tutorial_state);
		if (isMes)
		{
			Debug.Log("セーブが完了しました");
		}
	}

	//アプリ終了時間のチェック
	private void CheckAndSaveEndTime()
	{
		//前回時刻が未来だったら、不正とみなす
		if (DateTime.Now.Subtract(EndTime).TotalSeconds < -1)
		{
			Debug.Log("時刻が不正です。");
			return;
		}
		EndTime = DateTime.Now;
		SingletonMonoBehaviour<StateFileManager>.Instance.SaveEndTime(EndTime);
	}
}
