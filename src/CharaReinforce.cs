/*
 * Holds one row of a character's reinforce table: release and initial prices, power added per
 * level, the multiplier CharaState.LimitUp applies to power, and a level cap.
 */
using UnityEngine;

public class CharaReinforce
{
    public BigInt release_price { get; set; }
    public BigInt initial_price { get; set; }
    public BigInt power_up { get; set; }
    public float release_up { get; set; }
    public int max_level { get; set; }

    public CharaReinforce(BigInt ReleasePrice, BigInt InitialPrice, BigInt PowerUp, float ReleaseUp, int MaxLevel)
    {
        this.release_price = ReleasePrice;
        this.initial_price = InitialPrice;
        this.power_up = PowerUp;
        this.release_up = ReleaseUp;
        this.max_level = MaxLevel;
    }

}
