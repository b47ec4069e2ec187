/*
 * Holds the boss, raid boss and raid item state for the whole game and keeps it across scene
 * loads. LoadBossState fills the three fields from StateFileManager. ResetBossState rebuilds them
 * from the first boss table row and fixed values, then saves them.
 */
using UnityEngine;

public class BossStateManager : SingletonMonoBehaviour<BossStateManager>
{
    public BossStateClass boss_state;
    public RaidBossStateClass raid_boss_state;
    public RaidItemState raid_item;

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(this.gameObject);
    }

    public void LoadBossState()
    {
        boss_state = StateFileManager.Instance.LoadBossState();
        raid_boss_state = StateFileManager.Instance.LoadRaidBossState();
        raid_item = StateFileManager.Instance.LoadRaidItemState();
    }

    public void ResetBossState()
    {
        Debug.Log("ボスのリセット");

        //ボスのステートの作り直し
        BossManageClass[] boss_manage = CsvManager.ReadBossManage();
        // Only the first row of the boss table is used, so the table must not be empty.
        BossManageClass manage = boss_manage[0];
        // The boss HP is taken from that row's small_hp, and the same value is passed for both HP
        // arguments.
        BossStateManager.Instance.boss_state = new BossStateClass(1, manage.small_hp, manage.small_hp, manage.img_id, manage.max_small_count);
        StateFileManager.Instance.SaveBossState();

        //レイドボスの作り直し
        raid_boss_state = new RaidBossStateClass(-1);
        // Raid items start from a fresh RaidItemState with no table data.
        raid_item = new RaidItemState();

        //保存
        StateFileManager.Instance.SaveBossState();
        StateFileManager.Instance.SaveRaidBossState();
        StateFileManager.Instance.SaveRaidItemState();
    }

}
