/*
 * Collects the raid screen's widgets for RaidManager, filled in when the RAID scene is built.
 */
using UnityEngine;
using UnityEngine.UI;

// レイド画面の参照
public class RaidReferManager : MonoBehaviour {

	public Button kaihuku;
	public Button fight_conf;
	public Button muso_conf;
	public Button shop;

	public Text term;
	public Text boss_name;
	public Text desc;
	public Text max_taoseru;
	public Text rank;
	public Text point;
	public Text hp;
	public Text level;
	public Text rest_time;
	public Text[] top_user;

	public Image chara;
	public GageClass gage;
	public GameObject RaidResult;
	public GameObject hosyu_pop;	// ポップアップはこの親の下に作る

	public GameObject[] stamina;

	// スタミナのアイコンをn個表示
	public void StaminaUpdate(int n){
		// With three icons, n = 2 shows the first two and hides the third; n = 0 hides all.
		for(int i = 0; i < stamina.Length; i++){
			stamina[i].SetActive(i < n);
		}
	}
}
