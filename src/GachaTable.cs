/*
 * Rows of the gacha level and gacha character tables, built by CsvManager in column order; a level
 * holds its count and four big-integer bonus values, and a character carries pt and rate alongside
 * its names after and before evolution.
 */
using System;

[Serializable]
public class GachaLevel
{
    public int count { get; set; }      //次のレベルまでの回数
    public BigInt big { get; set; }     //ボーナス（百分率）
    public BigInt large { get; set; }
    public BigInt middle { get; set; }
    public BigInt small { get; set; }

    public GachaLevel(int _count, BigInt _big, BigInt _large, BigInt _middle, BigInt _small)
    {
        count = _count;
        big = _big;
        large = _large;
        middle = _middle;
        small = _small;
    }
}

[Serializable]
public class GachaChara
{
    public string names { get; set; }       //進化後の名前
    public BigInt pt { get; set; }
    public float rate { get; set; }
    public string pre_names { get; set; }   //進化前の名前

    public GachaChara(string _names, BigInt _pt, float _rate, string _pre_names)
    {
        names = _names;
        pt = _pt;
        rate = _rate;
        pre_names = _pre_names;
    }
}
