// Stand-in for Anti-Cheat Toolkit: ObscuredLong, a long kept XOR-ed with a random key (global namespace, as PlayerMessage sees it without a using).
using System;

[Serializable]
public struct ObscuredLong : IEquatable<ObscuredLong>
{
    static readonly Random rng = new Random();
    long currentCryptoKey;
    long hiddenValue;

    ObscuredLong(long value)
    {
        lock (rng) currentCryptoKey = rng.NextInt64();
        hiddenValue = value ^ currentCryptoKey;
    }

    public long GetDecrypted() => hiddenValue ^ currentCryptoKey;

    public static implicit operator ObscuredLong(long value) => new ObscuredLong(value);
    public static implicit operator long(ObscuredLong value) => value.GetDecrypted();

    public bool Equals(ObscuredLong other) => GetDecrypted() == other.GetDecrypted();
    public override bool Equals(object obj) => obj is ObscuredLong o ? Equals(o) : obj is long l && GetDecrypted() == l;
    public override int GetHashCode() => GetDecrypted().GetHashCode();
    public override string ToString() => GetDecrypted().ToString();
}
