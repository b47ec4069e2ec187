/*
 * Holds the BossManageClass entries, with array length fixed by Constants.BOSS_COUNT.
 */
using UnityEngine;

public class BossManager : MonoBehaviour {

    public BossManageClass[] boss_manage = new BossManageClass[Constants.BOSS_COUNT];
}
