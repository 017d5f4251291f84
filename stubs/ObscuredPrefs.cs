// A small working replacement for the Anti-Cheat Toolkit's ObscuredPrefs: the same int calls, kept in
// PlayerPrefs under the same key (not obscured).
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        public static int GetInt(string key) { return PlayerPrefs.GetInt(key); }
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
    }
}
