/*
 * Persists game state in PlayerPrefs. Each Save method serializes a value with BinaryFormatter,
 * stores it as a Base64 string under a fixed key, then flushes PlayerPrefs to disk, and each Load
 * method reads the key back and deserializes it. The private generic Save and Load helpers are
 * shared by every typed pair. Several Save methods take no argument and read the current data from
 * the CharaStateManager, BossStateManager or ProductStateManager singletons, so those must be
 * findable when called. The object survives scene loads.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class StateFileManager : SingletonMonoBehaviour<StateFileManager>
{	
	protected override void Awake(){
		base.Awake ();
		DontDestroyOnLoad (gameObject);
	}

	/// <summary>
	/// Returns false only if PlayerPrefs.SetString throws PlayerPrefsException; serialization
	/// errors are not caught and reach the caller. The public callers discard this result.
	/// </summary>
	bool Save<T>( string prefKey, T serializableObject ) {
		MemoryStream memoryStream = new MemoryStream();
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		binaryFormatter.Serialize(memoryStream, serializableObject);
		string base64String = System.Convert.ToBase64String(memoryStream.ToArray());
		try {
			PlayerPrefs.SetString(prefKey, base64String);
		} catch (PlayerPrefsException) {
			return false;
		}
		return true;
	}

	/// <summary>string型で保存されたオブジェクトを、BinaryFormatterで復元します。</summary>
	/// <param name="prefKey">タグ</param>
	T Load<T>( string prefKey ) {
		// A missing key yields default(T): null for the string and array results, false for
		// LoadRestoreState and DateTime.MinValue for LoadEndTime.
		if( !PlayerPrefs.HasKey(prefKey) ) {
			return default(T);
		}

		BinaryFormatter binaryFormatter = new BinaryFormatter();
		string base64String = PlayerPrefs.GetString(prefKey);
		MemoryStream memoryStream = new MemoryStream(System.Convert.FromBase64String(base64String));
		// The cast assumes the bytes were written by Save with the same T; data stored under
		// another type throws InvalidCastException here.
		T serializableObject = (T)binaryFormatter.Deserialize(memoryStream);
		return serializableObject;
	}

	/*---アプリバージョン管理---*/
	public void SaveAppVersion(string data){
		// Each key string must match its Load counterpart, and renaming one leaves earlier saves
		// unreadable under the new key.
		Save ("version", data);
		PlayerPrefs.Save ();
	}

	public string LoadAppVersion(){
		return Load<string>("version");
	}

	/*---リストア判定---*/
	public void SaveRestoreState(bool isRestored){
		Save ("restore_test", isRestored);
		PlayerPrefs.Save ();
	}

	public bool LoadRestoreState(){
		return Load<bool> ("restore_test");
	}
	/*----------*/

	/*---終了時間管理---*/
	public void SaveEndTime(DateTime data){
		Save ("end_time", data);
		PlayerPrefs.Save ();
	}
	
	public DateTime LoadEndTime(){
		return Load<DateTime> ("end_time");
	}
	/*-------*/

	/*---チュートリアル管理---*/
	public void SaveTutorial(TutorialState data){
		Save ("tutorial", data);
		PlayerPrefs.Save ();
	}

	public TutorialState LoadTutorial(){
		return Load<TutorialState> ("tutorial");
	}
	/*-----------*/

	/*---プレイヤー情報管理---*/
	public void SavePlayerState(PlayerState data){
		// Player state is stored under the key "money", which LoadPlayerState reads back.
		Save ("money", data);
		PlayerPrefs.Save ();
	}

	public PlayerState LoadPlayerState(){
		return Load<PlayerState> ("money");
	}
	/*----------*/

	//キャラ状態を呼び出して上書き更新
	public void SaveCharaState(){
		Save ("chara_state", SingletonMonoBehaviour<CharaStateManager>.Instance.chara);
		PlayerPrefs.Save ();
	}
	
	public CharaState[] LoadCharaState(){
		return Load<CharaState[]> ("chara_state");
	}

	//特別キャラ状態を呼び出して上書き更新
	public void SaveExCharaState(){
		Save ("ex_chara_state", SingletonMonoBehaviour<CharaStateManager>.Instance.ex_chara);
		PlayerPrefs.Save ();
	}
	
	public ExCharaState[] LoadExCharaState(){
		return Load<ExCharaState[]> ("ex_chara_state");
	}

	/*---ボス状態管理---*/
	public void SaveBossState(){
		Save ("boss_state", SingletonMonoBehaviour<BossStateManager>.Instance.boss_state);
		PlayerPrefs.Save ();
	}

	public BossStateClass LoadBossState(){
		return Load<BossStateClass> ("boss_state");
	}
	/*---------*/

	/*---レイドボス状態管理---*/
	public void SaveRaidBossState(){
		Save ("raid_boss_state", SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state);
		PlayerPrefs.Save ();
	}

	public RaidBossStateClass LoadRaidBossState(){
		return Load<RaidBossStateClass> ("raid_boss_state");
	}
	/*---------*/

	/*---商品状態管理---*/
	public void SaveProductState(){
		Save ("product_state", SingletonMonoBehaviour<ProductStateManager>.Instance.product);
		PlayerPrefs.Save ();
	}

	public ProductState[] LoadProductState(){
		return Load<ProductState[]> ("product_state");
	}
	/*---------*/

	/*---レイドアイテム状態管理---*/
	public void SaveRaidItemState(){
		Save ("raid_item_state", SingletonMonoBehaviour<BossStateManager>.Instance.raid_item);
		PlayerPrefs.Save ();
	}

	public RaidItemState LoadRaidItemState(){
		return Load<RaidItemState> ("raid_item_state");
	}
	/*---------*/
}
