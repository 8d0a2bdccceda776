// Stand-in for Anti-Cheat Toolkit's ObscuredPrefs: values go through UnityEngine.PlayerPrefs, encoded (XOR + base64), not plain.
using System;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        private const string Marker = "obscured:";

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, Marker + Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(value ?? ""), key)));
        }

        public static string GetString(string key, string defaultValue)
        {
            string stored = PlayerPrefs.GetString(key, null);
            if (stored == null || !stored.StartsWith(Marker)) return defaultValue;
            try { return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(stored.Substring(Marker.Length)), key)); }
            catch (FormatException) { return defaultValue; }
        }

        // The pad comes from the pref's key name, so the same key reads back what it wrote.
        private static byte[] Xor(byte[] data, string key)
        {
            byte[] pad = Encoding.UTF8.GetBytes("pad:" + key);
            for (int i = 0; i < data.Length; i++) data[i] ^= pad[i % pad.Length];
            return data;
        }
    }
}
