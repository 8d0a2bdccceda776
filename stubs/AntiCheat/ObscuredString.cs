// Stand-in for Anti-Cheat Toolkit's ObscuredString: a string's chars kept XOR-ed with a random per-instance key.
using System;
using Newtonsoft.Json;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>A class, like the plugin's: a null string converts to a null ObscuredString and back.</summary>
    [Serializable]
    [JsonConverter(typeof(ObscuredJsonConverter))]
    public sealed class ObscuredString : IEquatable<ObscuredString>, IComparable<ObscuredString>
    {
        /// <summary>
        /// The toolkit's fake-value check that reports tampering to ObscuredCheatingDetector is
        /// absent from this stub as well.
        /// </summary>
        private readonly char currentCryptoKey;
        private readonly char[] hiddenValue;

        private ObscuredString(string value)
        {
            currentCryptoKey = (char)ObscuredKeys.NextInt();
            hiddenValue = new char[value.Length];
            for (int i = 0; i < value.Length; i++) hiddenValue[i] = (char)(value[i] ^ currentCryptoKey);
        }

        public string GetDecrypted()
        {
            var plain = new char[hiddenValue.Length];
            for (int i = 0; i < plain.Length; i++) plain[i] = (char)(hiddenValue[i] ^ currentCryptoKey);
            return new string(plain);
        }

        public int Length { get { return hiddenValue.Length; } }

        public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
        public static implicit operator string(ObscuredString value) { return value?.GetDecrypted(); }

        public static bool operator ==(ObscuredString a, ObscuredString b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (a is null || b is null) return false;
            return a.GetDecrypted() == b.GetDecrypted();
        }
        public static bool operator !=(ObscuredString a, ObscuredString b) { return !(a == b); }

        public bool Equals(ObscuredString other) { return !(other is null) && GetDecrypted() == other.GetDecrypted(); }
        public bool Equals(ObscuredString other, StringComparison comparison)
        {
            return !(other is null) && string.Equals(GetDecrypted(), other.GetDecrypted(), comparison);
        }
        public override bool Equals(object obj)
        {
            if (obj is ObscuredString o) return Equals(o);
            return obj is string s && GetDecrypted() == s;
        }
        public override int GetHashCode() { return GetDecrypted().GetHashCode(); }
        public int CompareTo(ObscuredString other) { return string.CompareOrdinal(GetDecrypted(), other?.GetDecrypted()); }
        public override string ToString() { return GetDecrypted(); }
    }
}
