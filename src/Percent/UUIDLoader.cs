/*
 * Creates a random GUID on the first call and keeps it in PlayerPrefs under one key, so later
 * calls and app restarts return the same string.
 */
using UnityEngine;

namespace Percent
{
    /// <summary>
    /// The install's UUID, made once and kept in PlayerPrefs.
    /// </summary>
    public static class UUIDLoader
    {
        const string Key = "PercentUUID";

        public static bool hasUUID()
        {
            return PlayerPrefs.HasKey(Key);
        }

        public static string tryGetUUID()
        {
            if (!hasUUID())
            {
                PlayerPrefs.SetString(Key, System.Guid.NewGuid().ToString());
                // Saving at once writes the new UUID to disk rather than waiting for the app to
                // quit.
                PlayerPrefs.Save();
            }
            return PlayerPrefs.GetString(Key);
        }
    }
}
