/*
 * Persistent tab bar whose button indices map directly to BaseSceneManager states. A click,
 * throttled to one per half second, plays the Enter sound and changes state. Each state change
 * redraws the tabs and toggles the attack-per-second display.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class TabManager : SingletonMonoBehaviour<TabManager> {
	public Sprite[] off_tex;
	public Sprite[] on_tex;

	public Button[] btn;

	public GameObject attack_per_second;

	public bool isChanging { get; set;}

	void Start () {
		DontDestroyOnLoad (gameObject);
		for(int i=0;i<btn.Length;i++){
			// Copied so that each lambda captures its own index instead of the shared loop
			// variable.
			var tmp = i;
			btn[tmp].OnClickAsObservable().ThrottleFirst(TimeSpan.FromSeconds(0.5f)).Subscribe(x => {
				Sound.PlaySe("Enter");
				BaseSceneManager.ChangeState((BaseSceneManager.STATE)tmp);
			});
		}

		BaseSceneManager.state_change.Subscribe(x => ChangeTabDisplay(x));
	}

	void ChangeTabDisplay(BaseSceneManager.STATE state){
		for(int i=0;i<btn.Length;i++){
			btn[i].GetComponent<Image>().sprite = off_tex[i];
		}
		int tmp_state = (int)state;
		// RAID_BATTLE has no tab of its own, so it lights the BATTLE tab.
		if(state == BaseSceneManager.STATE.RAID_BATTLE){
			tmp_state = (int)BaseSceneManager.STATE.BATTLE;
		}

		btn[tmp_state].GetComponent<Image>().sprite = on_tex[tmp_state];
		
		if(state == BaseSceneManager.STATE.BATTLE || state == BaseSceneManager.STATE.REINFORCE || state == BaseSceneManager.STATE.SHOP){
			attack_per_second.SetActive(true);
		}
		else{
			attack_per_second.SetActive(false);
		}

	}

}
