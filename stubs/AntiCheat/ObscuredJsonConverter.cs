// Stand-in support for Anti-Cheat Toolkit's obscured types: Newtonsoft.Json reads and writes them as their plain values.
using System;
using Newtonsoft.Json;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public sealed class ObscuredJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type t)
        {
            return t == typeof(ObscuredInt) || t == typeof(ObscuredFloat) || t == typeof(ObscuredBool) || t == typeof(ObscuredString);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            switch (value)
            {
                case ObscuredInt i: writer.WriteValue((int)i); break;
                case ObscuredFloat f: writer.WriteValue((float)f); break;
                case ObscuredBool b: writer.WriteValue((bool)b); break;
                case ObscuredString s: writer.WriteValue((string)s); break;
                default: writer.WriteNull(); break;
            }
        }

        public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer serializer)
        {
            Type u = Nullable.GetUnderlyingType(t) ?? t;
            if (reader.TokenType == JsonToken.Null)
                return u == typeof(ObscuredString) ? null : Activator.CreateInstance(u);
            if (u == typeof(ObscuredInt)) return (ObscuredInt)serializer.Deserialize<int>(reader);
            if (u == typeof(ObscuredFloat)) return (ObscuredFloat)serializer.Deserialize<float>(reader);
            if (u == typeof(ObscuredBool)) return (ObscuredBool)serializer.Deserialize<bool>(reader);
            return (ObscuredString)serializer.Deserialize<string>(reader);
        }
    }

    /// <summary>The random keys the obscured types encode with.</summary>
    internal static class ObscuredKeys
    {
        public static int NextInt() { return Random.Shared.Next(1, int.MaxValue); }
    }
}
