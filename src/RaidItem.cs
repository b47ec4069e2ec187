/*
 * Rows of the raid item tables, built by CsvManager in column order: dairanto from Raid/dairanto,
 * bomb from Raid/bomb plus a number, and summon from Raid/summon.
 */
using System;

[Serializable]
public class DairantoItem
{
    public int count { get; set; }      //無双の回数

    public DairantoItem(int _count)
    {
        count = _count;
    }
}

[Serializable]
public class BombItem
{
    public float powerup { get; set; }
    public float percent { get; set; }
    public float damage { get; set; }

    public BombItem(float _powerup, float _percent, float _damage)
    {
        powerup = _powerup;
        percent = _percent;
        damage = _damage;
    }
}

[Serializable]
public class SummonItem
{
    public float percent { get; set; }

    public SummonItem(float _percent)
    {
        percent = _percent;
    }
}
