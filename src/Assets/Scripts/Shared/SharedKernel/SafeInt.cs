/// <summary>
/// Int kept masked in memory: stored xor-ed with a random per-instance key
/// </summary>
[System.Serializable]
public struct SafeInt
{
    private static readonly System.Random m_random = new System.Random();

    private int m_key;
    private int m_masked;

    public SafeInt(int value)
    {
        // Every constructed value, including each operator result, gets a fresh key; Next excludes
        // the upper bound, so the key is never int.MaxValue. default(SafeInt) has key and mask
        // zero and reads as 0.
        m_key = m_random.Next(int.MinValue, int.MaxValue);
        m_masked = value ^ m_key;
    }

    /// <summary>
    /// The real value
    /// </summary>
    public int Value
    {
        get { return m_masked ^ m_key; }
    }

    public static SafeInt operator +(SafeInt a, SafeInt b)
    {
        return new SafeInt(a.Value + b.Value);
    }

    public static SafeInt operator -(SafeInt a, SafeInt b)
    {
        return new SafeInt(a.Value - b.Value);
    }

    public static SafeInt operator ++(SafeInt a)
    {
        return new SafeInt(a.Value + 1);
    }

    /// <summary>
    /// Compares the unmasked values, because equal numbers usually carry different keys and masks.
    /// </summary>
    public static bool operator ==(SafeInt a, SafeInt b)
    {
        return a.Value == b.Value;
    }

    public static bool operator !=(SafeInt a, SafeInt b)
    {
        return a.Value != b.Value;
    }

    public override bool Equals(object obj)
    {
        return obj is SafeInt && ((SafeInt)obj).Value == Value;
    }

    public override int GetHashCode()
    {
        return Value.GetHashCode();
    }

    public override string ToString()
    {
        return Value.ToString();
    }
}
