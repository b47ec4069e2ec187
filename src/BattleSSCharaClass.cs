/*
 * Maps the run, wait and attack hooks onto animation indices 2, 1 and 0, and sets the starting
 * scale to 0.8.
 */
using UnityEngine;

public class BattleSSCharaClass : BattleBaseSSCharaClass
{
    protected override float initScale { get { return 0.8f; } }

    protected override void RunAnim()
    {
        scriptRoot.AnimationPlay(2);
    }

    protected override void WaitAnim()
    {
        scriptRoot.AnimationPlay(1);
    }

    protected override void AttackAnim()
    {
        scriptRoot.AnimationPlay(0, 1);
    }
}
