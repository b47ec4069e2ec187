/*
 * Sets raid attack timing: a 4-second minimum cycle built from 0.2-second steps.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaidBattleManager : BaseRaidBattleManager
{
    //攻撃間隔の最低値
    protected override float minAttackCycle { get { return 4.0f; } }

    //攻撃間隔の一回の最低単位
    protected override float minAttackInterval { get { return 0.2f; } }
}
