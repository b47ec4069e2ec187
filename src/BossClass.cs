/*
 * Holds hit-point state for the regular enemy chain and for the raid boss, both built on a shared
 * id plus a max_hp/hp pair of BigInt values. BossStateClass loads its start values from a
 * BossManageClass entry in SetInitEnemy, grows with SetNextEnemy and can be reset with
 * SetNextBoss. RaidBossStateClass starts at 10000 and grows through LevelUp at level-dependent
 * rates. Every method that changes max_hp or heals ends by setting hp to max_hp, so the unit
 * starts again at full health.
 */
using UnityEngine;

[System.Serializable]
public abstract class BaseBossState
{
    public int id { get; set; }
    public BigInt max_hp { get; set; }
    public BigInt hp { get; set; }
}

[System.Serializable]
public class BossStateClass : BaseBossState
{
    public BossStateClass(int _id)
    {
        id = _id;
        max_hp = new BigInt();
        hp = new BigInt();
        img_id = 0;
        // This constructor leaves small_img_id at the int default of 0, while the full constructor
        // sets it to 1.
        small_count = 0;
    }
    public BossStateClass(
        int _id, 
        BigInt _max_hp, 
        BigInt _hp, 
        int _img_id,
        int _small_count)
    {
        id = _id;
        max_hp = new BigInt(_max_hp);
        hp = new BigInt(_hp);
        img_id = _img_id;
        small_count = _small_count;
        small_img_id = 1;
    }

    public int img_id { get; set; }
    public int small_count { get; set; }
    public int small_img_id { get; set; }

    public void SetNextEnemy()
    {
        // Compounds 15 percent per call: a max_hp of 1000 becomes 1150, and the next call scales
        // that new value again.
        max_hp.Mul(1.15f);
        hp.Set(max_hp);
    }
    public void  SetInitEnemy(BossManageClass manage)
    {
        // id moves up by one each time a new set is loaded; the image, start hp and small count
        // come from the given entry.
        id++;
        img_id = manage.img_id;
        max_hp.Set(manage.small_hp);
        hp.Set(max_hp);
        small_count = manage.max_small_count;
    }

    public void SetNextBoss(BigInt _hp)
    {
        max_hp.Set(_hp);
        hp.Set(max_hp);
    } 

}

[System.Serializable]
public class RaidBossStateClass : BaseBossState
{
    public RaidBossStateClass(
        int _id)
    {
        id = _id;
        level = 1;
        max_hp = new BigInt(10000);
        hp = new BigInt(max_hp);
    }

    public int level { get; set; }

    public void  LevelUp()
    {
        // level is raised before the tier test, so the multiplier is picked by the new level. For
        // example, going from 1 to 2 doubles 10000 to 20000, and going from 50 to 51 multiplies by
        // 1.2.
        level++;
        if (level < 51)
        {
            max_hp.Mul(2f);
        }
        else if (level < 101)
        {
            max_hp.Mul(1.2f);
        }
        else if (level < 201)
        {
            max_hp.Mul(1.1f);
        }
        else if (level < 301)
        {
            max_hp.Mul(1.05f);
        }else if (level < 501)
        {
            max_hp.Mul(1.15f);
        }
        else if (level < 1001)
        {
            max_hp.Mul(1.2f);
        }
        else
        {
            max_hp.Mul(1.5f);
        }

        hp.Set(max_hp);
    }
    public void Heal()
    {
        hp.Set(max_hp);
    }
}
