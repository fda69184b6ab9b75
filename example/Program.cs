// The start: does Unity's part for the game's scripts. It loads the title scene, then reads one
// command a line and prints what the player would see after it. See README.md for the commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        // The first argument, when given, is the prefs folder; otherwise a "prefs" folder under
        // the working directory is used, and the closing line prints whichever it was.
        Host.PrefsFolder = args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "prefs");
        Scenes.LoadTitle();
        Host.RunFrame();
        Console.WriteLine(Screen());
        string line;
        // Reading stops once a command has asked to quit or standard input ends, where ReadLine
        // gives null; the quit check comes first, so no further line is read after a quit.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Splitting on spaces with empty entries dropped makes repeated spaces harmless, and a
            // blank line is skipped without printing a screen.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            try
            {
                Command(words[0].ToLowerInvariant(), words.Skip(1).ToArray());
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                // A bad line prints "?" and the line instead of a screen. A missing argument gives
                // IndexOutOfRangeException, a number that doesn't parse gives FormatException, and
                // an unknown verb, enum name or popup label gives ArgumentException. For example,
                // "wait x" prints "? wait x".
                Console.WriteLine("? " + line);
                continue;
            }
            Console.WriteLine(Screen());
        }
        // If input ran out before any quit was asked for, Application.Quit is called here, so the
        // game still quits before the closing line.
        if (!Host.QuitRequested)
        {
            Application.Quit();
        }
        Console.WriteLine("quit: saved to " + Host.PrefsFolder);
    }

    /// <summary>
    /// Holds the one preview kept at a time; each preview command hides the last one and replaces
    /// it, and Screen describes it only while its object is active.
    /// </summary>
    static MonoBehaviour preview;

    static void Hide()
    {
        if (preview != null)
        {
            preview.gameObject.SetActive(false);
        }
    }

    // A preview's images: positions, colours, and what is shown or hidden.
    static string Describe(object value) => value switch
    {
        Array array when array.Length > 0 && Describe(array.GetValue(0)) != null => "[" + string.Join(", ", array.Cast<object>().Select(Describe)) + "]",
        RectTransform r => r.anchoredPosition.ToString(),
        Image i => i.enabled ? i.color.ToString() : "hidden",
        Behaviour b => b.enabled ? "shown" : "hidden",
        Transform t => t.gameObject.activeSelf ? "shown" : "hidden",
        _ => null,
    };

    /// <summary>
    /// Parses with the invariant culture, so "1.5" reads as one and a half under any system locale.
    /// </summary>
    static float F(string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>
    /// The arguments follow the verb. For example, "missile splash 1 2 5 1.5" places a SPLASH
    /// missile at (1, 2) with damage 5 and skillValue 1.5, and leaving out the fifth argument makes
    /// skillValue 0.
    /// </summary>
    static void Command(string verb, string[] a)
    {
        switch (verb)
        {
            case "wait": Host.Run(F(a[0])); break;
            case "key": Host.PressKey(a[0].ToLowerInvariant() == "escape" ? KeyCode.Escape : throw new ArgumentException()); Host.RunFrame(); break;
            // A tap fails, and so prints "?", when no popup is shown or none of its buttons has
            // exactly that label.
            case "tap": if (!MNPopup.Tap(a[0])) throw new ArgumentException(); break;
            case "dismiss": MNPopup.Dismiss(); break;
            case "buy": DataManager.Instance.PurchaseInapplItems(int.Parse(a[0])); break;
            case "restore": DataManager.Instance.RestorePurchase(); break;
            case "play": Scenes.LoadInGame(); Host.RunFrame(); break;
            case "missile": Scenes.PlaceMissile(Enum.Parse<BulletType>(a[0], true), new Vector2(F(a[1]), F(a[2])), F(a[3]), a.Length > 4 ? F(a[4]) : 0f); Host.RunFrame(); break;
            case "tower": Scenes.PlaceTower(new Vector2(F(a[0]), F(a[1])), 10); break;
            case "blackhole": Scenes.PlaceBlackhole(new Vector2(F(a[0]), F(a[1]))); break;
            case "preview":
                Hide();
                // The first argument is a full type name looked up in the assembly that holds
                // Enemy; the optional second sets how many entries each array field gets, 3 by
                // default.
                preview = Scenes.ShowPreview(typeof(Enemy).Assembly.GetType(a[0], true), a.Length > 1 ? int.Parse(a[1]) : 3);
                break;
            case "hide": Hide(); break;
            default: throw new ArgumentException();
        }
    }

    static string Screen()
    {
        string s = $"[{Host.ActiveScene}] gold {(int)DataManager.GOLD} | diamonds {(int)DataManager.DIAMOND} | time x{Time.timeScale}";
        if (Host.ActiveScene == Scenes.InGame && StageManager.Instance != null)
        {
            // Each enemy shows as BOSS or mob, with its position to one decimal and its HP
            // rounded, e.g. "mob(1.0,8.0) hp 10".
            var enemies = StageManager.enemyList.Select(e => $"{(e.myEnemyType == EnemyType.BOSS ? "BOSS" : "mob")}({e.ReturnMyVector().x:0.0},{e.ReturnMyVector().y:0.0}) hp {e.health:0}");
            s += $" | castle HP {StageManager.Instance.CastleHP:0}/{StageManager.Instance.CastleMaxHP:0}{(GameManager.GameStarted ? "" : " FALLEN")}";
            s += $" | enemies {StageManager.enemyList.Count}: {string.Join(", ", enemies)}";
        }
        // Both the TitleManager's panel and the UIManager's panel are checked; one that is missing
        // in the current scene is null and skipped.
        foreach (LoadingPanel panel in new[] { GameObject.Find("TitleManager")?.GetComponent<TitleManager>().loadingPanel, UIManager.Instance?.loadingPanel })
        {
            if (panel != null && panel.PurchaseLoading.activeSelf) s += " | purchase loading...";
            if (panel != null && panel.RestoreLoading.activeSelf) s += " | restore loading...";
        }
        if (preview != null && preview.gameObject.activeSelf)
        {
            var fields = preview.GetType().GetFields().Select(f => (f.Name, text: Describe(f.GetValue(preview)))).Where(f => f.text != null);
            s += $" | {preview.GetType().Name}: " + string.Join(" ", fields.Select(f => f.Name + " " + f.text));
        }
        if (MNPopup.Shown != null)
        {
            s += $" | popup \"{MNPopup.Shown.title}\" {MNPopup.Shown.message} [{string.Join("] [", MNPopup.Shown.Buttons)}]";
        }
        return s;
    }
}
