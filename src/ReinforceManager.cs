/*
 * Fills each character text as Lv., the level, and the price with the money unit, from
 * CharaStateManager; chara_text must not be longer than its chara array.
 */
using UnityEngine;
using UnityEngine.UI;

// 強化画面：キャラごとのレベルと値段
public class ReinforceManager : MonoBehaviour
{
    public Text[] chara_text;

    void Start()
    {
        UpdateAll();
    }

    public void UpdateAll()
    {
        CharaState[] c = SingletonMonoBehaviour<CharaStateManager>.Instance.chara;
        for (int i = 0; i < chara_text.Length; i++)
        {
            chara_text[i].text = "Lv." + c[i].level + " " + c[i].price.GetStr(false, false) + Constants.UNIT_MONEY;
        }
    }
}
