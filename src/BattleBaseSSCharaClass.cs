/*
 * Switches a battle character's animations: Start scales the animation root once by the subclass's
 * initScale, and Run, Wait and Attack forward to the subclass's animation methods.
 */
using UnityEngine;

//バトルのキャラ（SpriteStudio）のアニメーション切り替え
public abstract class BattleBaseSSCharaClass : MonoBehaviour
{
    [SerializeField] protected Script_SpriteStudio_Root scriptRoot;

    protected abstract float initScale { get; }
    protected abstract void RunAnim();
    protected abstract void WaitAnim();
    protected abstract void AttackAnim();

    private void Start()
    {
        scriptRoot.transform.localScale = scriptRoot.transform.localScale * initScale;
    }

    public void Run() { RunAnim(); }
    public void Wait() { WaitAnim(); }
    public void Attack() { AttackAnim(); }
}
