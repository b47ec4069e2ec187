/*
 * Data types for production lines. ProductState holds a line's production end time and a status
 * code. ProductRelease holds one table row with the line's level, name, prices, interval, reward,
 * position, image and farm type. FarmLevelRelease holds a farm level's battle count and prices.
 */
using System;
using UnityEngine;

[Serializable]
public class ProductState
{
    public DateTime pre_time { get; set; }       //生産終了の時刻
    public int status { get; set; }

    public ProductState()
    {
        // New states start with an end time one day in the past, so the stored time is already
        // before now.
        this.pre_time = DateTime.Now.AddDays(-1);
        this.status = 0;
    }
}

[System.Serializable]
public class ProductRelease
{
    public int level { get; set; }
    public string product_name { get; set; }
    public BigInt value { get; set; }       //生産ライン値段
    public int value_stone { get; set; } //生産ライン値段（魂石製生産ライン
    public int interval { get; set; }       //生産間隔
    public int reward { get; set; }        //得られる額
    public Vector2 pos { get; set; }
    public string img_name { get; set; }
    public int farmType { get; set; } // farmの種類

    public ProductRelease(int _level, string _name, BigInt _value, int _value_stone, int _interval, int _reward, Vector2 _pos, string _img_name, int _farm_type)
    {
        this.level = _level;
        this.product_name = _name;
        // value is wrapped in a new BigInt instead of keeping the passed object.
        this.value = new BigInt(_value);
        this.value_stone = _value_stone;
        this.interval = _interval;
        this.reward = _reward;
        this.pos = _pos;
        this.img_name = _img_name;
        this.farmType = _farm_type;
    }
}

[System.Serializable]
public class FarmLevelRelease
{
    public int battle_count { get; set; }
    public BigInt value { get; set; }
    public int stone_value { get; set; }

    public FarmLevelRelease(int count, BigInt val, int stone)
    {
        this.battle_count = count;
        this.value = new BigInt(val);
        this.stone_value = stone;
    }

}
