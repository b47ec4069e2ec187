/*
 * Loads text tables from Resources and turns each row into a game data object by column position.
 * Read does the shared splitting, and each Read method maps fixed column indices to a constructor,
 * so a table's column order must match. Numbers use the invariant culture, so a decimal point
 * parses the same on any device.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Reads the tables in Resources/Csv. A table's first line names its columns and is skipped.
/// </summary>
public static class CsvManager
{
    static List<string[]> Read(string path)
    {
        string[] lines = Resources.Load<TextAsset>("Csv/" + path).text.Split('\n');
        // Lines are trimmed, which drops a trailing carriage return, and blank lines are skipped;
        // fields are split at every comma, so a field cannot hold one.
        return lines.Skip(1).Select(l => l.Trim()).Where(l => l != "").Select(l => l.Split(',')).ToList();
    }

    static float F(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    public static CharaReinforce[] ReadCharaReinforce(string file)
    {
        // Columns 0 to 2 are big integers, 3 a float and 4 an int; a row with fewer than five
        // fields throws IndexOutOfRangeException.
        return Read(file).Select(r => new CharaReinforce(new BigInt(r[0]), new BigInt(r[1]), new BigInt(r[2]), F(r[3]), int.Parse(r[4]))).ToArray();
    }

    public static ProductRelease[] ReadProductRelease()
    {
        return Read("product_release").Select(r => new ProductRelease(int.Parse(r[0]), r[1], new BigInt(r[2]), int.Parse(r[3]),
            int.Parse(r[4]), int.Parse(r[5]), new Vector2(F(r[6]), F(r[7])), r[8], int.Parse(r[9]))).ToArray();
    }

    public static BossManageClass[] ReadBossManage()
    {
        return Read("boss_manage").Select(r => new BossManageClass(new BigInt(r[0]), int.Parse(r[1]), int.Parse(r[2]),
            int.Parse(r[3]), int.Parse(r[4]), int.Parse(r[5]), new BigInt(r[6]))).ToArray();
    }

    public static Vector3[] ReadArrangement(string name)
    {
        return Read(name).Select(r => new Vector3(F(r[0]), F(r[1]), F(r[2]))).ToArray();
    }

    public static GachaLevel[] ReadGachaLevel()
    {
        return Read("gacha_level").Select(r => new GachaLevel(int.Parse(r[0]), new BigInt(r[1]), new BigInt(r[2]), new BigInt(r[3]), new BigInt(r[4]))).ToArray();
    }

    public static GachaChara[] ReadGachaChara()
    {
        return Read("gacha_chara").Select(r => new GachaChara(r[0], new BigInt(r[1]), F(r[2]), r[3])).ToArray();
    }

    // 見出し行なし、行番号がメッセージ番号
    public static string[] ReadMessage()
    {
        // Blank lines are kept here so each index still matches its line; a final newline adds an
        // empty last entry.
        return Resources.Load<TextAsset>("Csv/message").text.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
    }

    public static RaidList[] ReadRaidList()
    {
        return Read("raid_list").Select(r => new RaidList(DateTime.Parse(r[0], CultureInfo.InvariantCulture), int.Parse(r[1]))).ToArray();
    }

    public static string[,] ReadStrings(string path)
    {
        List<string[]> rows = Read(path);
        // The array is as wide as the longest row; cells past a shorter row's end stay null, and
        // an empty table gives a 0 by 0 array.
        string[,] s = new string[rows.Count, rows.Count == 0 ? 0 : rows.Max(r => r.Length)];
        for (int i = 0; i < rows.Count; i++)
        {
            for (int j = 0; j < rows[i].Length; j++)
            {
                s[i, j] = rows[i][j];
            }
        }
        return s;
    }

    public static DairantoItem[] ReadRaidItemDairanto()
    {
        return Read("Raid/dairanto").Select(r => new DairantoItem(int.Parse(r[0]))).ToArray();
    }

    public static BombItem[] ReadRaidItemBomb(int n)
    {
        // n picks the file: n = 2 reads Csv/Raid/bomb2.
        return Read("Raid/bomb" + n).Select(r => new BombItem(F(r[0]), F(r[1]), F(r[2]))).ToArray();
    }

    public static SummonItem[] ReadRaidItemSummon()
    {
        return Read("Raid/summon").Select(r => new SummonItem(F(r[0]))).ToArray();
    }
}
