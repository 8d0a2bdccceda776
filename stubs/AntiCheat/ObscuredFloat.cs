// Stand-in for Anti-Cheat Toolkit's ObscuredFloat: a float's bits kept XOR-ed with a random per-instance key.
using System;
using Newtonsoft.Json;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    [JsonConverter(typeof(ObscuredJsonConverter))]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>, IComparable, IFormattable
    {
        /// <summary>
        /// As in ObscuredBool, the toolkit's fake-value check that reports tampering to
        /// ObscuredCheatingDetector is left out.
        /// </summary>
        private int currentCryptoKey;
        private int hiddenValue;

        private ObscuredFloat(float value)
        {
            currentCryptoKey = ObscuredKeys.NextInt();
            hiddenValue = BitConverter.SingleToInt32Bits(value) ^ currentCryptoKey;
        }

        /// <summary>The plain value (default(ObscuredFloat) is 0).</summary>
        public float GetDecrypted() { return BitConverter.Int32BitsToSingle(hiddenValue ^ currentCryptoKey); }

        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
        public static implicit operator float(ObscuredFloat value) { return value.GetDecrypted(); }

        public static ObscuredFloat operator ++(ObscuredFloat input) { return new ObscuredFloat(input.GetDecrypted() + 1f); }
        public static ObscuredFloat operator --(ObscuredFloat input) { return new ObscuredFloat(input.GetDecrypted() - 1f); }

        public bool Equals(ObscuredFloat other) { return GetDecrypted().Equals(other.GetDecrypted()); }
        public override bool Equals(object obj)
        {
            if (obj is ObscuredFloat o) return Equals(o);
            return obj is float f && GetDecrypted().Equals(f);
        }
        public override int GetHashCode() { return GetDecrypted().GetHashCode(); }
        public int CompareTo(ObscuredFloat other) { return GetDecrypted().CompareTo(other.GetDecrypted()); }
        public int CompareTo(object obj)
        {
            if (obj is ObscuredFloat o) return CompareTo(o);
            return GetDecrypted().CompareTo(obj);
        }

        public override string ToString() { return GetDecrypted().ToString(); }
        public string ToString(string format) { return GetDecrypted().ToString(format); }
        public string ToString(IFormatProvider provider) { return GetDecrypted().ToString(provider); }
        public string ToString(string format, IFormatProvider provider) { return GetDecrypted().ToString(format, provider); }
    }
}
