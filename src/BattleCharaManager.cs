/*
 * Spawns a battle character's SpriteStudio prefab under the shared parent, at a position read from
 * the arrangement table, and re-sorts the characters every frame while a battle runs.
 */
using UnityEngine;

public class BattleCharaManager : BaseBattleCharaManager
{
    private Vector3[] arranges;

    private void Awake()
    {
        arranges = CsvManager.ReadArrangement("arrangement");
    }

    protected override GameObject GeneratePrefab(int chara_id, int pos_id)
    {
        string path = "SpriteStudio/Controller/";
        // Prefab numbers are 1-based, so chara_id 0 loads Controller/1.
        path += (chara_id + 1).ToString();
        var prefab = Resources.Load<GameObject>(path);
        GameObject clone = Instantiate(prefab);
        Transform cTr = clone.transform;
        cTr.SetParent(parent);
        // pos_id must be a valid index into the arrangement read in Awake.
        cTr.localPosition = arranges[pos_id];
        //正12角形で敵が一番大きくなるように
        cTr.localScale = Vector3.one * Constants.CHARA_SCALE;

        return clone;
    }

    private void Update()
    {
        if (!battleManager.isBattle) return;

        SortChara();
    }
}
