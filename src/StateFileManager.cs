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
	/// Stores the serialized object as Base64, since PlayerPrefs holds only strings. Returns false
	/// only when PlayerPrefs rejects the write.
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
		// A missing key yields default(T): null for classes and arrays, false for bool,
		// DateTime.MinValue for DateTime.
		if( !PlayerPrefs.HasKey(prefKey) ) {
			return default(T);
		}

		BinaryFormatter binaryFormatter = new BinaryFormatter();
		string base64String = PlayerPrefs.GetString(prefKey);
		MemoryStream memoryStream = new MemoryStream(System.Convert.FromBase64String(base64String));
		// The cast throws if the stored type differs from T, so each key must always hold one
		// type.
		T serializableObject = (T)binaryFormatter.Deserialize(memoryStream);
		return serializableObject;
	}

	/*---アプリバージョン管理---*/
	public void SaveAppVersion(string data){
		// Save only updates PlayerPrefs in memory; PlayerPrefs.Save writes it to disk so it
		// survives the app being killed.
		Save ("version", data);
		PlayerPrefs.Save ();
	}

	public string LoadAppVersion(){
		string app_version = Load<string>("version");
		if (app_version != null) {
			return app_version;
		} else {
			return null;
		}
	}

	/*---リストア判定---*/
	public void SaveRestoreState(bool isRestored){
		Save ("restore_test", isRestored);
		PlayerPrefs.Save ();
	}

	public bool LoadRestoreState(){
		bool isRestored = Load<bool> ("restore_test");
		return isRestored;
	}
	/*----------*/

	/*---終了時間管理---*/
	public void SaveEndTime(DateTime data){
		Save ("end_time", data);
		PlayerPrefs.Save ();
	}
	
	public DateTime LoadEndTime(){
		// On first launch this returns DateTime.MinValue rather than a real end time.
		DateTime end_time = Load<DateTime> ("end_time");
		return end_time;
	}
	/*-------*/

	/*---チュートリアル管理---*/
	public void SaveTutorial(TutorialState data){
		Save ("tutorial", data);
		PlayerPrefs.Save ();
	}

	public TutorialState LoadTutorial(){
		TutorialState state = Load<TutorialState> ("tutorial");
		return state;
	}
	/*-----------*/

	/*---プレイヤー情報管理---*/
	public void SavePlayerState(PlayerState data){
		// Player state lives under the key "money"; renaming any key here leaves data saved under
		// the old key unread.
		Save ("money", data);
		PlayerPrefs.Save ();
	}

	public PlayerState LoadPlayerState(){
		PlayerState player = Load<PlayerState> ("money");
		if (player != null) {
			return player;
		} else {
			return null;
		}
	}
	/*----------*/

	//キャラ状態を呼び出して上書き更新
	public void SaveCharaState(){
		// CharaStateManager must exist in a loaded scene, or reading its Instance here throws.
		Save ("chara_state", SingletonMonoBehaviour<CharaStateManager>.Instance.chara);
		PlayerPrefs.Save ();
	}
	
	public CharaState[] LoadCharaState(){
		CharaState[] chara_state = Load<CharaState[]> ("chara_state");
		if (chara_state != null) {
			return chara_state;
		}
		else {
			return null;
		}
	}

	//特別キャラ状態を呼び出して上書き更新
	public void SaveExCharaState(){
		Save ("ex_chara_state", SingletonMonoBehaviour<CharaStateManager>.Instance.ex_chara);
		PlayerPrefs.Save ();
	}
	
	public ExCharaState[] LoadExCharaState(){
		ExCharaState[] excharastate = Load<ExCharaState[]> ("ex_chara_state");
		if (excharastate != null) {
			return excharastate;
		}
		else {
			return null;
		}
	}

	/*---ボス状態管理---*/
	public void SaveBossState(){
		Save ("boss_state", SingletonMonoBehaviour<BossStateManager>.Instance.boss_state);
		PlayerPrefs.Save ();
	}

	public BossStateClass LoadBossState(){
		BossStateClass boss_state = Load<BossStateClass> ("boss_state");
		if (boss_state != null) {
			return boss_state;
		} else {
			return null;
		}
	}
	/*---------*/

	/*---レイドボス状態管理---*/
	public void SaveRaidBossState(){
		Save ("raid_boss_state", SingletonMonoBehaviour<BossStateManager>.Instance.raid_boss_state);
		PlayerPrefs.Save ();
	}

	public RaidBossStateClass LoadRaidBossState(){
		RaidBossStateClass raid_boss_state = Load<RaidBossStateClass> ("raid_boss_state");
		if (raid_boss_state != null) {
			return raid_boss_state;
		} else {
			return null;
		}
	}
	/*---------*/

	/*---商品状態管理---*/
	public void SaveProductState(){
		Save ("product_state", SingletonMonoBehaviour<ProductStateManager>.Instance.product);
		PlayerPrefs.Save ();
	}

	public ProductState[] LoadProductState(){
		ProductState[] product_state = Load<ProductState[]> ("product_state");
		if (product_state != null) {
			return product_state;
		} else {
			return null;
		}
	}
	/*---------*/

	/*---レイドアイテム状態管理---*/
	public void SaveRaidItemState(){
		Save ("raid_item_state", SingletonMonoBehaviour<BossStateManager>.Instance.raid_item);
		PlayerPrefs.Save ();
	}

	public RaidItemState LoadRaidItemState(){
		RaidItemState raid_item_state = Load<RaidItemState> ("raid_item_state");
		if (raid_item_state != null) {
			return raid_item_state;
		} else {
			return null;
		}
	}
	/*---------*/
}
