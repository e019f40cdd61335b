using UnityEngine;

namespace GameManager.DB
{
    /// <summary>
    /// Local storage over PlayerPrefs; a long is kept as its text. A key never saved reads as 0 or "".
    /// </summary>
    public class DataBaseLocal
    {
        public static int GetInt(string key)
        {
            return PlayerPrefs.GetInt(key);
        }

        public static void SaveInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static string GetString(string key)
        {
            return PlayerPrefs.GetString(key);
        }

        public static void SaveString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public static long Getlong(string key)
        {
            long value;
            long.TryParse(GetString(key), out value);
            return value;
        }

        public static void SaveLong(string key, long value)
        {
            SaveString(key, value.ToString());
        }
    }
}
