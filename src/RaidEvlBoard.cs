/*
 * One character row on the gacha screen. Its buy button calls GachaManager.Buy with the index set
 * in SetButton, and flg marks the character as evolved.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class RaidEvlBoard : MonoBehaviour {

	public bool flg { get; set; }
	public int id;

	public GachaManager gm;
	public Text names;
	public Text desc;
	public Text stone;
	public Button buy;

	public Image[] chara;

	public void SetButton(int i){
		id = i;
		buy.onClick.AddListener (() => gm.Buy(id));
	}
}
