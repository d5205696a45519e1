// Stand-in for Anti-Cheat Toolkit: plain value holders and prefs, nothing obscured.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Values here are plain, and ObscuredPrefs writes plain PlayerPrefs; Anti-Cheat Toolkit
    /// encrypts both in memory and in prefs.
    /// </summary>
    public struct ObscuredInt
    {
        readonly int value;

        public ObscuredInt(int value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredInt(int v) { return new ObscuredInt(v); }
        public static implicit operator int(ObscuredInt v) { return v.value; }
        public override string ToString() { return value.ToString(); }
    }

    public struct ObscuredBool
    {
        readonly bool value;

        public ObscuredBool(bool value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredBool(bool v) { return new ObscuredBool(v); }
        public static implicit operator bool(ObscuredBool v) { return v.value; }
        public override string ToString() { return value.ToString(); }
    }

    public static class ObscuredPrefs
    {
        public static int GetInt(string key, int def) { return PlayerPrefs.GetInt(key, def); }
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
        public static bool GetBool(string key, bool def) { return PlayerPrefs.GetInt(key, def ? 1 : 0) != 0; }
        public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
    }
}
