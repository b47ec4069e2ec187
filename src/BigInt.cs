using System;
using System.Numerics;

/// <summary>
/// Whole number of any size. digit is the count of decimal digits at creation or at the last
/// CheckDigitChange.
/// </summary>
[Serializable]
public class BigInt
{
    private BigInteger value;
    private int digit;

    public BigInt() : this(BigInteger.Zero) { }
    public BigInt(int v) : this(new BigInteger(v)) { }
    public BigInt(BigInt a) : this(a.value) { }
    // v × 10^e
    public BigInt(int v, int e) : this(v * BigInteger.Pow(10, e)) { }
    public BigInt(string s) : this(BigInteger.Parse(s)) { }

    private BigInt(BigInteger v)
    {
        value = v;
        digit = Digit();
    }

    private int Digit()
    {
        return BigInteger.Abs(value).ToString().Length;
    }

    public void Set(BigInt a) { value = a.value; }
    public void Add(BigInt a) { value += a.value; }
    public void Sub(BigInt a) { value -= a.value; }
    public void Mul(int a) { value *= a; }
    public void Mul(BigInt a) { value *= a.value; }

    // The float goes through decimal ((decimal)1.15f is 1.15) and the fraction is dropped.
    public void Mul(float a)
    {
        decimal d = (decimal)a;
        BigInteger p = BigInteger.Pow(10, d.Scale);
        value = value * new BigInteger(d * (decimal)p) / p;
    }

    public bool IsEqual(BigInt a) { return value == a.value; }
    public bool IsGreaterEqual(BigInt a) { return value >= a.value; }

    public int GetInt()
    {
        return value > int.MaxValue ? int.MaxValue : (int)value;
    }

    // part / this, 0 when this is 0
    public float GetRate(BigInt part)
    {
        if (value.IsZero) return 0f;
        return (float)((double)(part.value * 1000000 / value) / 1000000);
    }

    public bool CheckDigitChange()
    {
        int d = Digit();
        if (d == digit) return false;
        digit = d;
        return true;
    }

    /// <summary>
    /// Top part with its unit (each unit is 10^12 more); next adds the following part with its
    /// unit, br puts a line break between them. Below 10^12 the plain number.
    /// </summary>
    public string GetStr(bool next = true, bool br = true)
    {
        int k = Math.Min((Digit() - 1) / 12, Constants.UNIT.Count - 1);
        if (k == 0) return value.ToString();
        BigInteger unit = BigInteger.Pow(10, 12 * k);
        string str = (value / unit).ToString() + Constants.UNIT[k];
        if (next)
        {
            str += (br ? "\n" : "") + (value % unit / (unit / 1000000000000)).ToString() + Constants.UNIT[k - 1];
        }
        return str;
    }
}
