// Stand-in for Anti-Cheat Toolkit's ObscuredBool: a bool kept XOR-ed with a random per-instance key.
using System;
using Newtonsoft.Json;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    [JsonConverter(typeof(ObscuredJsonConverter))]
    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        /// <summary>
        /// Unlike the toolkit's type, this stub keeps no decoy copy, so ObscuredCheatingDetector is
        /// never told of tampered memory.
        /// </summary>
        private byte currentCryptoKey;
        private byte hiddenValue;

        private ObscuredBool(bool value)
        {
            currentCryptoKey = (byte)ObscuredKeys.NextInt();
            hiddenValue = (byte)((value ? 1 : 0) ^ currentCryptoKey);
        }

        /// <summary>The plain value (default(ObscuredBool) is false).</summary>
        public bool GetDecrypted() { return (hiddenValue ^ currentCryptoKey) != 0; }

        public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
        public static implicit operator bool(ObscuredBool value) { return value.GetDecrypted(); }

        public bool Equals(ObscuredBool other) { return GetDecrypted() == other.GetDecrypted(); }
        public override bool Equals(object obj)
        {
            if (obj is ObscuredBool o) return Equals(o);
            return obj is bool b && GetDecrypted() == b;
        }
        public override int GetHashCode() { return GetDecrypted().GetHashCode(); }
        public override string ToString() { return GetDecrypted().ToString(); }
    }
}
