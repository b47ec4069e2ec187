/*
 * Supplies normal-battle settings to the shared battle base class: the enemy start position,
 * attack timing values and a random player attack vector, plus two entry coroutines. A normal
 * enemy hops in along a one-second arc. A boss lurches forward in bursts for four seconds behind a
 * flashing warning. After that the boss starts its animation, switches the music, and may run a
 * tutorial step before the coroutine ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

//通常バトルでの敵の出現と攻撃を管理するクラス
public class NormalBattleManager : BaseNormalBattleManager
{
    //初期位置
    protected override Vector2 enemyDefaultPos { get { return new Vector2(330, 300); } }

    //攻撃間隔の最低値
    protected override float minAttackCycle { get { return 4.0f; } }

    //攻撃間隔の一回の最低単位
    protected override float minAttackInterval { get { return 0.2f; } }

    //敵から攻撃があるまでのラグ
    protected override float attackLag { get { return 2.0f; } }

    protected override Vector2 GetPlayerAttackVec()
    {
        // Int Random.Range excludes its maximum, so after scaling by 6, x falls in -2220 to -1026
        // and y falls in -900 to 294.
        return new Vector2(Random.Range(-370, -170), Random.Range(-150, 50)) * 6;
    }

    //通常の敵が登場する演出
    protected override IEnumerator EmergeMotion()
    {
        Vector2 initPos = new Vector2(-50, 300);

        // The enemy image and its first child are both reset to opaque white before the entry.
        enemyRect.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        enemyRect.transform.GetChild(0).GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        float timer = 0.0f;
        while (timer <= 1.0f)
        {
            // x moves 350 units in a straight line while y follows half a sine wave, 100 units
            // above the start at timer 0.5.
            enemyRect.anchoredPosition = initPos + new Vector2(350 * timer, Mathf.Sin(Mathf.PI * timer) * 100);
            timer += Time.deltaTime;
            yield return null;
        }
        // Snaps to the exact end point, because the final frame's timer passes 1 by some fraction.
        enemyRect.anchoredPosition = initPos + new Vector2(350, 0);
        enemyClass.StartAnim();
    }

    //ボスキャラが登場する演出
    protected override IEnumerator EmergeBoss()
    {
        warning.gameObject.SetActive(true);

        //バトル中のボスとかと誤解されないためにも、USBと出現場所統一してアイコンの色を初期状態にしといた。
        enemyRect.anchoredPosition = new Vector2(-70, 300);
        enemyRect.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        enemyRect.transform.GetChild(0).GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        Sprite[] war_tex = Resources.LoadAll<Sprite>("Sprites/Battle/Warning");

        float timer = 0.0f;
        while (timer <= 4.0f)
        {
            // sin(timer*10) changes sign about every 0.31 seconds, so the warning alternates
            // between the first two loaded sprites; the Warning folder needs at least two.
            warning.sprite = war_tex[Mathf.Sin(timer * 10) < 0 ? 1 : 0];
            Vector2 vec = enemyRect.anchoredPosition;
            // The boss moves only during the positive half of each one-second sine cycle, at up to
            // 300 units per second, and stands still in the other half.
            float tmp = Mathf.Sin(Mathf.PI * timer * 2);
            if (tmp > 0) vec.x += tmp * 300 * Time.deltaTime;
            enemyRect.anchoredPosition = vec;
            timer += Time.deltaTime;
            yield return null;
        }
        enemyClass.StartAnim();
        warning.gameObject.SetActive(false);
        Sound.PlayBgm("boss_battle");

        // While isT8 is unset, each boss entry opens tutorial step T8 and waits for
        // buttonReceiveT8 to finish.
        if (!GameManager.Instance.tutorial_state.isT8)
        {
            TutorialManager.Instance.OnTutorial(TutorialState.State.T8);
            yield return StartCoroutine(TutorialManager.Instance.buttonReceiveT8());
        }
    }


}
