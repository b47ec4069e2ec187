/*
 * Owns the state of all regular and rare characters and keeps it across scene loads.
 * LoadCharaState fills both arrays through StateFileManager. ResetCharaState rebuilds them from
 * each character's reinforce table and saves them. Total attack is the sum of every regular
 * character's calculated value, multiplied by one plus all rare characters' x_attack.
 * SetGachaBonus feeds the player's gacha bonus into each calculated value.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharaStateManager : SingletonMonoBehaviour<CharaStateManager>
{
    public CharaState[] chara { get; set; }     //キャラのステート
    public ExCharaState[] ex_chara { get; set; }    //レアキャラのステート

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(this.gameObject);

        // Entries stay null until LoadCharaState swaps in loaded arrays or ResetCharaState fills
        // every slot, and both attack sums read every entry.
        chara = new CharaState[Constants.CHARA_COUNT];
        ex_chara = new ExCharaState[Constants.EXCHARA_COUNT];

    }

    public void LoadCharaState()
    {
        chara = StateFileManager.Instance.LoadCharaState();
        ex_chara = StateFileManager.Instance.LoadExCharaState();
    }

    public void ResetCharaState()
    {
        for (int i = 0; i < Constants.CHARA_COUNT; i++)
        {
            // Table names are 1-based and two digits wide, so index 0 reads chara01 and index 19
            // reads chara20.
            string file = "chara" + (i + 1).ToString("D2");
            CharaState c = new CharaState();
            CharaReinforce[] data = CsvManager.ReadCharaReinforce(file);

            // A zero release price means the character starts owned, at limit 1 with first-row
            // power. Otherwise it starts locked at limit 0, with zero power, zero calculated, and
            // the release price as its price.
            if (data[0].release_price.IsEqual(new BigInt()))
            {
                c.limit = 1;
                c.level = 1;
                c.price = data[0].initial_price;
                c.power = data[0].power_up;
                c.SetCalculated(new BigInt(1));
            }
            else
            {
                c.limit = 0;
                c.level = 1;
                c.price = data[0].release_price;
                c.power = new BigInt();
                c.SetCalculated(new BigInt());
            }

            this.chara[i] = c;
        }
        StateFileManager.Instance.SaveCharaState();

        for (int i = 0; i < Constants.EXCHARA_COUNT; i++)
        {
            this.ex_chara[i] = new ExCharaState(0, 0);
        }
        StateFileManager.Instance.SaveExCharaState();

        Debug.Log("キャラクターステートのリセット完了");

    }

    public BigInt CulAttack()
    {
        BigInt sum = this.CulNormalAttack();
        int magni = 1;
        for (int i = 0; i < Constants.EXCHARA_COUNT; i++)
        {
            // Rare bonuses add together: x_attack values 2 and 3 with the rest at 0 give magni 6,
            // so the normal sum is multiplied by 6.
            magni += ex_chara[i].x_attack;
        }
        sum.Mul(magni);
        return sum;
    }

    public BigInt CulNormalAttack()
    {
        BigInt sum = new BigInt();

        for (int i = 0; i < Constants.CHARA_COUNT; ++i)
        {
            sum.Add(chara[i].calculated);
        }

        return sum;
    }

    public void SetGachaBonus()
    {
        BigInt list_bonus_rate = new BigInt(1, 6);      //ガチャボーナスの境界値
        // Bonuses at or below the boundary are converted through GetInt to a float scaled by 0.01,
        // so 150 becomes 1.5. Larger ones are scaled as BigInt instead.
        if (list_bonus_rate.IsGreaterEqual(GameManager.Instance.p_state.gacha_bonus))     //境界値以下なら、
        {
            float fl = GameManager.Instance.p_state.gacha_bonus.GetInt();
            fl *= 0.01f;        //ガチャボーナスを１００分率にして足す
            foreach (CharaState c in chara)         //キャラの最終攻撃力に追加（パーセンテージなのでそのままかけてもよいが) 一応ガチャに関する部分は分けておく。
            {
                // The rate replaces any earlier bonus, because SetCalculated rebuilds calculated
                // from power each time.
                c.SetCalculated(fl);
            }
        }
        else
        {
            BigInt b = new BigInt(GameManager.Instance.p_state.gacha_bonus);    //境界値超過
            b.Mul(0.01f);
            foreach (CharaState c in chara)         //キャラの最終攻撃力に追加（パーセンテージなのでそのままかけてもよいが) 一応ガチャに関する部分は分けておく。
            {
                c.SetCalculated(b);
            }
        }
    }

    private void Update()
    {

    }
}
