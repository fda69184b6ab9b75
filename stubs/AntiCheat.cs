// Stand-in for the Anti-Cheat Toolkit's obscured types: values kept XOR-ed with a random key in
// memory, and prefs kept lightly obscured in PlayerPrefs.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Unlike the Anti-Cheat Toolkit's ObscuredInt, this stub keeps no decoy copy and reports no
    /// tampering to a cheating detector; it only XORs the value with a random key per assignment.
    /// </summary>
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        private readonly int key, hidden;

        private ObscuredInt(int value)
        {
            key = System.Random.Shared.Next(int.MinValue, int.MaxValue);
            hidden = value ^ key;
        }

        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
        public static implicit operator int(ObscuredInt o) => o.hidden ^ o.key;

        public bool Equals(ObscuredInt other) => (int)this == (int)other;
        public override bool Equals(object obj) => obj is ObscuredInt o && Equals(o);
        public override int GetHashCode() => ((int)this).GetHashCode();
        public override string ToString() => ((int)this).ToString();
    }

    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        private readonly int key, hidden;

        private ObscuredBool(bool value)
        {
            key = System.Random.Shared.Next(int.MinValue, int.MaxValue);
            hidden = (value ? 1 : 0) ^ key;
        }

        public static implicit operator ObscuredBool(bool value) => new ObscuredBool(value);
        public static implicit operator bool(ObscuredBool o) => (o.hidden ^ o.key) != 0;

        public bool Equals(ObscuredBool other) => (bool)this == (bool)other;
        public override bool Equals(object obj) => obj is ObscuredBool o && Equals(o);
        public override int GetHashCode() => ((bool)this).GetHashCode();
        public override string ToString() => ((bool)this).ToString();
    }

    public static class ObscuredPrefs
    {
        public static bool HasKey(string key) => PlayerPrefs.HasKey(key);

        public static int GetInt(string key) =>
            int.TryParse(PlayerPrefs.GetString(key, ""), out int stored) ? stored ^ Mask(key) : 0;

        public static void SetInt(string key, int value) => PlayerPrefs.SetString(key, (value ^ Mask(key)).ToString());

        public static bool GetBool(string key) => GetInt(key) != 0;

        public static void SetBool(string key, bool value) => SetInt(key, value ? 1 : 0);

        public static void Save() => PlayerPrefs.Save();

        // Fixed per key (FNV-1a; string.GetHashCode differs between runs).
        private static int Mask(string key)
        {
            uint h = 2166136261;
            foreach (char c in key)
            {
                h = (h ^ c) * 16777619;
            }
            return (int)h;
        }
    }
}
