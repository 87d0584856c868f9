// Stand-in for Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes, an asset-store package): the obscured
// value types with the conversions the game uses, and ObscuredPrefs as a key-value store in memory.
using System.Collections.Generic;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        /// <summary>
        /// Kept in plain form here; the toolkit's ObscuredInt holds its value encrypted in memory
        /// and decrypts it when read.
        /// </summary>
        readonly int value;

        ObscuredInt(int value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.value; }
    }

    public struct ObscuredString
    {
        readonly string value;

        ObscuredString(string value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredString(string value) { return new ObscuredString(value); }
        public static implicit operator string(ObscuredString value) { return value.value; }
    }

    public struct ObscuredBool
    {
        readonly bool value;

        ObscuredBool(bool value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
        public static implicit operator bool(ObscuredBool value) { return value.value; }
    }

    public static class ObscuredPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static T Get<T>(string key, T defaultValue)
        {
            return values.TryGetValue(key, out object value) && value is T typed ? typed : defaultValue;
        }

        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static bool GetBool(string key, bool defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void SetBool(string key, bool value) { values[key] = value; }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }
}
