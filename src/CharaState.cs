/*
 * Tracks per-character progress. Regular characters keep a level, limit, price and base power, and
 * derive their final attack, calculated, as power times evlRate times a bonus rate. Buy, LevelUp
 * and LimitUp change price and power on the existing BigInt objects, then call SetCalculated to
 * rebuild calculated. The overloads differ only in whether the bonus rate is a BigInt or a float.
 * Rare characters keep a limit and an x_attack multiplier instead.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class BaseCharaState
{
    public int limit { get; set; }
    public BigInt sum { get; set; }

    /// <summary>
    /// Adds into the existing sum object. The parameterless CharaState constructor and the
    /// ExCharaState constructor create sum, and the other CharaState constructor does not.
    /// </summary>
    public void SumCul(BigInt power) { sum.Add(power); }
}

[Serializable]
public class CharaState : BaseCharaState
{
    public int level { get; set; }
    public BigInt price { get; set; }
    public BigInt power { get; set; }
    public BigInt calculated { get; set; }
    public bool isEvl { get; set; }
    public float evlRate { get; set; }

    public CharaState()
    {
        this.limit = 0;
        this.level = 0;
        this.price = new BigInt();
        this.power = new BigInt();
        this.sum = new BigInt();
        this.isEvl = false;
        this.evlRate = 1f;
    }

    /// <summary>
    /// Stores the passed BigInt objects directly, and leaves calculated unset until SetCalculated
    /// runs.
    /// </summary>
    public CharaState(int Limit, int Level, BigInt Price, BigInt Power)
    {
        this.limit = Limit;
        this.level = Level;
        this.price = Price;
        this.power = Power;
        this.isEvl = false;
        this.evlRate = 1f;
    }

    public void LevelUp(BigInt power_up, BigInt a)
    {
        this.level += 1;
        // Each level multiplies price by 1.15, so 100 becomes 115 and then about 132.
        this.price.Mul(1.15f);
        this.power.Add(power_up);
        this.SetCalculated(a);
    }

    public void LevelUp(BigInt power_up, float a)
    {
        this.level += 1;
        this.price.Mul(1.15f);
        this.power.Add(power_up);
        this.SetCalculated(a);
    }

    public void LimitUp(float release_up, BigInt init_price, BigInt a)
    {
        this.limit += 1;
        // Releasing a limit resets level and price but keeps power scaled by release_up; for
        // example, power 200 with release_up 1.5 becomes 300.
        this.level = 1;
        this.price.Set(init_price);
        this.power.Mul(release_up);
        this.SetCalculated(a);
    }

    public void LimitUp(float release_up, BigInt init_price, float a)
    {
        this.limit += 1;
        this.level = 1;
        this.price.Set(init_price);
        this.power.Mul(release_up);
        this.SetCalculated(a);
    }

    public void Buy(BigInt init_price, BigInt power_up, BigInt a)
    {
        // Buying sets limit 1 and level 1, with power set to one power_up.
        this.limit = 1;
        this.level = 1;
        this.price.Set(init_price);
        this.power.Set(power_up);
        this.SetCalculated(a);
    }

    public void Buy(BigInt init_price, BigInt power_up, float a)
    {
        this.limit = 1;
        this.level = 1;
        this.price.Set(init_price);
        this.power.Set(power_up);
        this.SetCalculated(a);
    }

    public void SetCalculated(BigInt bonus_rate)
    {
        // Builds a new BigInt from power and multiplies that, leaving power unchanged; power 100,
        // evlRate 1 and bonus 1.2 give 120.
        this.calculated = new BigInt(this.power);
        this.calculated.Mul(evlRate);
        this.calculated.Mul(bonus_rate);
    }

    public void SetCalculated(float bonus_rate)
    {
        this.calculated = new BigInt(this.power);
        this.calculated.Mul(evlRate);
        this.calculated.Mul(bonus_rate);
    }
}

[Serializable]
public class ExCharaState : BaseCharaState
{
    public int x_attack { get; set; }

    public ExCharaState(int Limit, int X_Attack)
    {
        this.limit = Limit;
        this.x_attack = X_Attack;
        this.sum = new BigInt();
    }

    /// <summary>
    /// The new multiplier replaces the old x_attack rather than adding to it, and sum is not
    /// touched.
    /// </summary>
    public void LimitUp(int x)
    {
        this.limit += 1;
        this.x_attack = x;
    }
}
