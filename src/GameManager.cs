using UnityEngine;

/// <summary>
/// Game-wide flags: whether a stage is running, and whether the game runs on Android.
/// </summary>
public static class GameManager
{
    // Enemies move and take hits only while a stage runs.
    public static bool GameStarted = false;

    public static bool isAndroid
    {
        get { return Application.platform == RuntimePlatform.Android; }
    }
}
