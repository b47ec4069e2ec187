/*
 * Runs the fighting shared by normal and raid battles: AttackLoop wears a target's HP down at the
 * player's attack per second while stepping the party's attack animation each tick. Both
 * subclasses repeat it forever, the normal battle through small enemies and a boss per stage, the
 * raid battle on one boss that levels up after each defeat.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

//バトルの共通部分：攻撃のループ
public abstract class BaseBattleManager : MonoBehaviour
{
    public bool isBattle { get; private set; }

    //一巡の攻撃にかかる最低時間
    protected abstract float minAttackCycle { get; }
    //攻撃間隔の最低値
    protected abstract float minAttackInterval { get; }

    protected BaseBattleCharaManager party;

    private void Awake()
    {
        party = FindObjectOfType<BaseBattleCharaManager>();
    }

    //HPが0になるまで、解放済みのキャラが順番に攻撃する
    protected IEnumerator AttackLoop(BaseBossState target)
    {
        int count = 0;
        foreach (CharaState c in CharaStateManager.Instance.chara)
        {
            if (c.limit > 0) count++;
        }
        // Ticks are spread so a full round of released characters takes minAttackCycle, but never
        // closer than minAttackInterval; with a 2 s cycle, a 0.3 s minimum and 4 characters the
        // interval is 0.5 s, and with no characters count is taken as 1.
        float interval = Mathf.Max(minAttackInterval, minAttackCycle / Mathf.Max(count, 1));

        isBattle = true;
        // The loop runs while HP is above zero, since zero ≥ HP fails only then.
        while (!new BigInt().IsGreaterEqual(target.hp))
        {
            yield return new WaitForSeconds(interval);
            party.Attack();
            BigInt damage = new BigInt(GameManager.Instance.GetAttack());
            // Damage per tick is attack times the interval, so HP falls by the attack value per
            // second whatever the interval; the else branch keeps HP from going below zero.
            damage.Mul(interval);
            if (target.hp.IsGreaterEqual(damage)) target.hp.Sub(damage);
            else target.hp.Set(new BigInt());
        }
        isBattle = false;
    }
}

//通常バトル：小さい敵をsmall_count体倒すとボス、ボスを倒すと報酬と次のステージ
public abstract class BaseNormalBattleManager : BaseBattleManager
{
    [SerializeField] protected RectTransform enemyRect;
    [SerializeField] protected EnemyClass enemyClass;
    [SerializeField] protected Image warning;

    protected abstract Vector2 enemyDefaultPos { get; }
    //敵が現れてから攻撃を始めるまで
    protected abstract float attackLag { get; }
    protected abstract Vector2 GetPlayerAttackVec();
    protected abstract IEnumerator EmergeMotion();
    protected abstract IEnumerator EmergeBoss();

    private void Start()
    {
        enemyRect.anchoredPosition = enemyDefaultPos;
        warning.gameObject.SetActive(false);
        Sound.PlayBgm("battle");
        StartCoroutine(Battle(CsvManager.ReadBossManage()));
    }

    IEnumerator Battle(BossManageClass[] table)
    {
        //キャラの生成を待つ
        yield return null;
        while (true)
        {
            BossStateClass boss = BossStateManager.Instance.boss_state;
            bool isBoss = boss.small_count <= 0;

            party.Run();
            yield return StartCoroutine(isBoss ? EmergeBoss() : EmergeMotion());
            yield return new WaitForSeconds(attackLag);
            party.Wait();
            yield return StartCoroutine(AttackLoop(boss));

            //倒した敵が吹き飛ぶ
            enemyClass.enabled = false;
            Vector2 vec = GetPlayerAttackVec();
            // Over half a second the enemy moves by vec in total, Time.deltaTime / 0.5 of it per
            // frame.
            for (float t = 0; t < 0.5f; t += Time.deltaTime)
            {
                enemyRect.anchoredPosition += vec * (Time.deltaTime / 0.5f);
                yield return null;
            }

            // Boss ids are 1-based: row id − 1 holds this stage, and row id the next stage's first
            // enemy.
            BossManageClass manage = table[boss.id - 1];
            if (!isBoss)
            {
                boss.small_count--;
                if (boss.small_count > 0) boss.SetNextEnemy();
                else boss.SetNextBoss(manage.max_hp);
            }
            else
            {
                GameManager.Instance.p_state.Stone += manage.reward;
                boss.SetInitEnemy(table[boss.id]);
                // PlayBgm leaves the battle track running if it already plays, so it restarts only
                // if another track replaced it.
                Sound.PlayBgm("battle");
            }
        }
    }
}

//レイドバトル：倒すたびにSPとレベル、プレイヤーが離れるまで続く
public abstract class BaseRaidBattleManager : BaseBattleManager
{
    private void Start()
    {
        StartCoroutine(Battle());
    }

    IEnumerator Battle()
    {
        yield return null;
        party.Wait();
        while (true)
        {
            RaidBossStateClass boss = BossStateManager.Instance.raid_boss_state;
            yield return StartCoroutine(AttackLoop(boss));
            // Each defeat gives 200 + (level − 1) raid points, so 202 at level 3.
            GameManager.Instance.p_state.RaidPoint.Add(new BigInt(200 + (boss.level - 1)));
            boss.LevelUp();
        }
    }
}
