/*
 * Builds one battle character for each character whose limit is above zero and drives them
 * together: Run and Wait switch all of them, while Attack lets one attack at a time in turn. The
 * concrete subclass supplies the prefab through GeneratePrefab.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

//バトルに並ぶキャラ：解放済みのキャラを生成し、走る・待つ・順番に攻撃する
public abstract class BaseBattleCharaManager : MonoBehaviour
{
    [SerializeField] protected Transform parent;
    [SerializeField] protected BaseBattleManager battleManager;

    List<BattleBaseSSCharaClass> charas = new List<BattleBaseSSCharaClass>();
    int turn = 0;

    protected abstract GameObject GeneratePrefab(int chara_id, int pos_id);

    private void Start()
    {
        CharaState[] chara = CharaStateManager.Instance.chara;
        for (int i = 0; i < chara.Length; i++)
        {
            if (chara[i].limit > 0)
            {
                // The second argument is the slot among created characters, not the character
                // index; with limits 1, 0, 2 the calls are (0, 0) and (2, 1).
                charas.Add(GeneratePrefab(i, charas.Count).GetComponent<BattleBaseSSCharaClass>());
            }
        }
    }

    public void Run()
    {
        foreach (var c in charas) c.Run();
    }

    public void Wait()
    {
        foreach (var c in charas) c.Wait();
    }

    //前に攻撃したキャラは待機に戻り、次のキャラが攻撃
    public void Attack()
    {
        if (charas.Count == 0) return;
        // With three characters, turn 4 makes character 0 wait and character 1 attack.
        if (turn > 0) charas[(turn - 1) % charas.Count].Wait();
        charas[turn % charas.Count].Attack();
        turn++;
    }

    //下にいるキャラほど手前に描く（後の兄弟が手前）
    protected void SortChara()
    {
        var list = Enumerable.Range(0, parent.childCount).Select(parent.GetChild).OrderByDescending(t => t.localPosition.y).ToList();
        foreach (Transform t in list)
        {
            //付け直すと末尾（手前）に並ぶ
            t.SetParent(null);
            t.SetParent(parent);
        }
    }
}
