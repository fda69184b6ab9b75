// Stand-in for the store-billing plug-in (UM_InAppPurchaseManager and its results) and the native
// popup (MNPopup). Billing answers UNPAID, on the next frame; only tests can mark a product paid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UM_BaseResult
{
    public bool IsSucceeded { get; internal set; }
}

public class UM_BillingConnectionResult
{
    public bool isSuccess { get; internal set; }
}

public class UM_PurchaseInfo
{
    public string PackageName { get; internal set; }
    public string SKU { get; internal set; }
    public string Token { get; internal set; }
}

public class UM_PurchaseResult
{
    public bool isSuccess { get; internal set; }
    public UM_PurchaseInfo Google_PurchaseInfo { get; internal set; }
}

public class UM_InAppPurchaseManager
{
    private const string AppId = "com.example.towerdefense";
    private static UM_InAppPurchaseManager client;
    private static readonly HashSet<string> paid = new HashSet<string>();
    private static readonly List<Action> answers = new List<Action>();
    private static Runner runner;

    private sealed class Runner : MonoBehaviour
    {
        private void Update()
        {
            Action[] due = answers.ToArray();
            answers.Clear();
            foreach (Action answer in due)
            {
                answer();
            }
        }
    }

    public static UM_InAppPurchaseManager Client => client ??= new UM_InAppPurchaseManager();

    public bool IsConnected { get; private set; }

    public event Action<UM_BillingConnectionResult> OnServiceConnected;
    public event Action<UM_PurchaseResult> OnPurchaseFinished;
    public event Action<UM_BaseResult> OnRestoreFinished;

    /// <summary>
    /// Unlike a real store connection, this always succeeds, one frame later, and sets IsConnected
    /// only then.
    /// </summary>
    public void Connect()
    {
        Answer(() =>
        {
            IsConnected = true;
            OnServiceConnected?.Invoke(new UM_BillingConnectionResult { isSuccess = true });
        });
    }

    public void Purchase(string productId)
    {
        var result = new UM_PurchaseResult();
        if (paid.Contains(productId))
        {
            result.isSuccess = true;
            result.Google_PurchaseInfo = new UM_PurchaseInfo { PackageName = AppId, SKU = productId, Token = Guid.NewGuid().ToString() };
        }
        Answer(() => OnPurchaseFinished?.Invoke(result));
    }

    public bool IsProductPurchased(string productId) => paid.Contains(productId);

    /// <summary>
    /// Always reports success one frame later without restoring or marking any product, where a
    /// store would look up past purchases.
    /// </summary>
    public void RestorePurchases()
    {
        Answer(() => OnRestoreFinished?.Invoke(new UM_BaseResult { IsSucceeded = true }));
    }

    internal static void MarkPaidForTest(string productId) => paid.Add(productId);

    internal static void HostReset()
    {
        paid.Clear();
        answers.Clear();
        client = null;
        runner = null;
    }

    private static void Answer(Action answer)
    {
        if (runner == null)
        {
            var go = new GameObject("[Billing]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<Runner>();
        }
        answers.Add(answer);
    }
}

public class MNPopup
{
    public static MNPopup Shown { get; private set; }

    public string title;
    public string message;
    private readonly List<(string label, Action action)> actions = new List<(string, Action)>();
    private readonly List<Action> dismissListeners = new List<Action>();

    public MNPopup(string title, string message)
    {
        this.title = title;
        this.message = message;
    }

    public IEnumerable<string> Buttons => actions.Select(a => a.label);

    public void AddAction(string label, Action action) => actions.Add((label, action));

    public void AddDismissListener(Action action) => dismissListeners.Add(action);

    /// <summary>
    /// Only records the popup as Shown for Tap and Dismiss; unlike the native popup, nothing is
    /// displayed, and a second Show replaces the first.
    /// </summary>
    public void Show() => Shown = this;

    public static bool Tap(string label)
    {
        MNPopup popup = Shown;
        if (popup == null)
        {
            return false;
        }
        foreach ((string l, Action action) in popup.actions)
        {
            if (l == label)
            {
                Shown = null;
                action?.Invoke();
                return true;
            }
        }
        return false;
    }

    public static bool Dismiss()
    {
        MNPopup popup = Shown;
        if (popup == null)
        {
            return false;
        }
        Shown = null;
        foreach (Action listener in popup.dismissListeners)
        {
            listener?.Invoke();
        }
        return true;
    }

    internal static void HostReset() => Shown = null;
}
