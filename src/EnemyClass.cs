/*
 * Bobs the enemy image: each frame while enabled it adds sin(10·t)·2 to the anchored y, with t
 * counting from StartAnim; Awake leaves it disabled.
 */
using UnityEngine;

//敵の待機モーション（上下にゆれる）、StartAnimで始まり無効にすると止まる
public class EnemyClass : MonoBehaviour
{
    float timer;
    RectTransform rect;

    void Awake()
    {
        rect = GetComponent<RectTransform>();
        enabled = false;
    }

    public void StartAnim()
    {
        timer = 0.0f;
        enabled = true;
    }

    void Update()
    {
        timer += Time.deltaTime;
        rect.anchoredPosition += new Vector2(0.0f, Mathf.Sin(timer * 10f) * 2);
    }
}
