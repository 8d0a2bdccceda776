// Stand-in for Anti-Cheat Toolkit's ObscuredInt: an int kept XOR-ed with a random per-instance key.
using System;
using Newtonsoft.Json;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    [JsonConverter(typeof(ObscuredJsonConverter))]
    public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>, IComparable, IFormattable
    {
        /// <summary>
        /// The toolkit's fake-value check that reports tampering to ObscuredCheatingDetector is
        /// left out here, unlike the real ObscuredInt.
        /// </summary>
        private int currentCryptoKey;
        private int hiddenValue;

        private ObscuredInt(int value)
        {
            currentCryptoKey = ObscuredKeys.NextInt();
            hiddenValue = value ^ currentCryptoKey;
        }

        public static int Encrypt(int value, int key) { return value ^ key; }
        public static int Decrypt(int value, int key) { return value ^ key; }

        /// <summary>The plain value (default(ObscuredInt) is 0).</summary>
        public int GetDecrypted() { return hiddenValue ^ currentCryptoKey; }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.GetDecrypted(); }

        public static ObscuredInt operator ++(ObscuredInt input) { return new ObscuredInt(input.GetDecrypted() + 1); }
        public static ObscuredInt operator --(ObscuredInt input) { return new ObscuredInt(input.GetDecrypted() - 1); }
        public static bool operator ==(ObscuredInt a, ObscuredInt b) { return a.GetDecrypted() == b.GetDecrypted(); }
        public static bool operator !=(ObscuredInt a, ObscuredInt b) { return a.GetDecrypted() != b.GetDecrypted(); }

        public bool Equals(ObscuredInt other) { return GetDecrypted() == other.GetDecrypted(); }
        public override bool Equals(object obj)
        {
            if (obj is ObscuredInt o) return Equals(o);
            return obj is int i && GetDecrypted() == i;
        }
        public override int GetHashCode() { return GetDecrypted().GetHashCode(); }
        public int CompareTo(ObscuredInt other) { return GetDecrypted().CompareTo(other.GetDecrypted()); }
        public int CompareTo(object obj)
        {
            if (obj is ObscuredInt o) return CompareTo(o);
            return GetDecrypted().CompareTo(obj);
        }

        public override string ToString() { return GetDecrypted().ToString(); }
        public string ToString(string format) { return GetDecrypted().ToString(format); }
        public string ToString(IFormatProvider provider) { return GetDecrypted().ToString(provider); }
        public string ToString(string format, IFormatProvider provider) { return GetDecrypted().ToString(format, provider); }
    }
}
