/*
 * One row of the gacha result display, holding the count and percent labels that
 * GachaResultManager fills.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GachaResultBoard : MonoBehaviour {

	public Text count;
	public Text percent;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
