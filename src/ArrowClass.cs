using UnityEngine;

public class ArrowClass : MonoBehaviour {
    float timer;
    private RectTransform rect;
	// Use this for initialization
	void Start () {
        rect = GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () {
        rect = GetComponent<RectTransform>();
        timer += Time.deltaTime;
        // Adds to the position each frame; one full cycle takes about 0.63 seconds.
        rect.position += new Vector3(0.0f, Mathf.Sin(timer * 10f) * 2);
    }
}
