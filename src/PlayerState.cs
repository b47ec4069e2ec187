/*
 * Holds the player's saved values and their starting defaults. Stamina is spent through
 * UseStamina, which pushes the full-recovery time StaminaDate forward, and IsPopUpReview counts
 * launches to decide when to ask for a review.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerState
{
    public BigInt money { get; set; }
    public BigInt attack { get; set; }
    public Dictionary<DateTime, BigInt> daily { get; set; }    //日毎の獲得額
    public int Stone { get; set; }
    public BigInt RaidPoint { get; set; }
    public int digit_step { get; set; }
    public BigInt gacha_bonus { get; set; }     //百分率
    public int gacha_limit { get; set; }
    public int gacha_count { get; set; }
    public int Stamina { get; set; }
    public DateTime StaminaDate { get; set; }   //スタミナ全回復の時刻
    public int RaidOldCount { get; set; }
    public bool IsRaidResult { get; set; }
    public string UUID { get; set; }
    public int LaunchCount { get; set; }
    public int continue_minutes { get; set; }
    public int FarmLevel { get; set; }

    public PlayerState()
    {
        money = new BigInt();
        attack = new BigInt();
        daily = new Dictionary<DateTime, BigInt>();
        Stone = 0;
        RaidPoint = new BigInt();
        digit_step = 0;
        // A bonus of 100 percent.
        gacha_bonus = new BigInt(100);
        gacha_limit = 0;
        gacha_count = 0;
        // Three stamina, matching the three stamina icons of the raid screen.
        Stamina = 3;
        StaminaDate = DateTime.Now;
        RaidOldCount = 0;
        IsRaidResult = false;
        UUID = Guid.NewGuid().ToString();
        LaunchCount = 0;
        continue_minutes = 30;
        FarmLevel = 0;
    }

    /// <summary>
    /// One stamina takes 180 seconds to come back, counted from now or from the pending recovery.
    /// </summary>
    public void UseStamina()
    {
        Stamina--;
        DateTime now = DateTime.Now;
        // With recovery pending 100 s ahead, the new time is 280 s ahead; with none pending it is
        // 180 s from now.
        StaminaDate = (StaminaDate > now ? StaminaDate : now).AddSeconds(180);
    }

    /// <summary>
    /// Counts this return; true from the fifth on, until a review button sets LaunchCount to 999.
    /// </summary>
    public bool IsPopUpReview()
    {
        if (LaunchCount >= 999) return false;
        LaunchCount++;
        // Calls one to four return false and every later call true, as LaunchCount reaches 5.
        return LaunchCount >= 5;
    }
}
