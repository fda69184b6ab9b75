/*
 * Keeps the player's currency, stage progress, upgrade levels and flags in one scene-persistent
 * object. It loads them from ObscuredPrefs at start and writes them back on quit, after purchases
 * and through targeted save methods. LoadPlayerData fills the named level fields and TurretLevels,
 * then InitUpgradeLists copies them into UpgradeItemsList, whose position i is stored under the
 * key "UpgradeItemsList"+i; later saves and purchase grants work on that list. It also supplies
 * per-tower stat formulas keyed by MIXED_TOWER_TYPE and level. A purchase runs from the store call
 * to its callback, then a server receipt check in a coroutine, then SuccessPurchasePakage, which
 * grants the item and refreshes the UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Text;
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Percent.Event;

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other classes and this one reach the live object through it.
    /// </summary>
    public static DataManager Instance = null;

    /// <summary>
    /// Static, so the balances outlive scene changes; loaded in LoadPlayerData and written by
    /// SaveMoney and SavePlayerAllData.
    /// </summary>
    public static ObscuredInt GOLD = 0;
    public static ObscuredInt DIAMOND = 0;

    /// <summary>
    /// Also forms the key suffix that HasClear uses to remember stage clears.
    /// </summary>
    public static ObscuredInt CurrentStageLevelIndex = 0;//currentstage - 기본수치는 0
    public static ObscuredInt MyBestStage = 0;//current vs best 

    public int[] DEAFULT_TURRET_COST;
    public PlayerDeckStats[] PlayerDeckStats;
    public PlayerDeckStats[] SkillDeckStats;

    [Header("About Player Stats")]
    public ObscuredInt PLAYER_HP_LEVEL;
    public ObscuredInt PLAYER_MANA_RECOVERY_LEVEL;
    public ObscuredInt PLAYER_MANA_START_LEVEL;
    public ObscuredInt PLAYER_MANA_MAX_LEVEL;
    /// <summary>
    /// Levels for 25 turret slots; slot n is saved under list and key index n + 4 (see
    /// returnTurretLevelsIndex).
    /// </summary>
    ObscuredInt[] TurretLevels;

    [HideInInspector]
    public ObscuredInt StartGold = 0;
    [HideInInspector]
    public ObscuredInt GetOnStageGold = 0;

    public int RateusCount = 7;
    public ObscuredBool NOADS;
    public ObscuredBool showedRateUs;
    public ObscuredBool showedTutorial; //튜토리얼 본 순간 바뀜, 아무튼 바뀜

    [Header("TowerStats")]
    public TowerDefaultStats[] TowerSavedStats;

    /// <summary>
    /// Holds the four player stat levels at 0-3, then the 25 turret levels at 4-28. Each position
    /// equals the numeric suffix of its save key, so the order must match LoadPlayerData.
    /// </summary>
    public List<ObscuredInt> UpgradeItemsList = new List<ObscuredInt>();

    public int[] ManaUseData;
    public float[] LifeTimeData;

    public MonsterSpawnDataBox mobSpawnDataBox;

    PercentTracker tracker;
    bool isInTitleScene = false;

    /// <summary>
    /// While this is false, Update ignores the Escape key.
    /// </summary>
    private bool CanQuit = true;

    private int defaultBestStage = 0;
    private int defaultCurrentStage = 0;
    private int defaultGold = 100;
    private int defaultDiamond = 3;
    /// <summary>
    /// The timeScale in effect when the quit popup opened, restored when the popup is cancelled.
    /// </summary>
    private float savedTime;
    /// <summary>
    /// Purchase index kept across the asynchronous purchase and receipt steps; it selects the
    /// loading panel and the grant in SuccessPurchasePakage.
    /// </summary>
    private int savedPurchaseIndex;

    /// <summary>
    /// Validation endpoint for release builds; PostReceipt switches to DevUrl when
    /// Debug.isDebugBuild is true.
    /// </summary>
    private string Url = "https://api.receipts.example/v3/receipt/validation";
    private string DevUrl = "https://dev.receipts.example/v3/receipt/validation";
    private string gameID = "YOUR_GAME_ID";

    /// <summary>
    /// Sent as the uuid form field with the receipt and refreshed at each purchase.
    /// </summary>
    private string uuid = "0000";

    // Use this for initialization
    void Awake()
    {
        // Survives scene loads, so the static balances and this object's lists stay tied to one
        // instance. Awake runs before Start, so the arrays below exist before LoadPlayerData
        // indexes them.
        DontDestroyOnLoad(gameObject);

        Instance = this;

        TurretLevels = new ObscuredInt[25];
        TowerSavedStats = new TowerDefaultStats[25];

        // Analytics component used by SuccessPurchasePakage; every call there is guarded by a null
        // check.
        tracker = gameObject.AddComponent<PercentTracker>();


        // The handler removes itself after the first connection result, so this one subscription
        // matches one Connect call.
        UM_InAppPurchaseManager.Client.OnServiceConnected += OnBillingConnectFinishedAction;
        UM_InAppPurchaseManager.Client.Connect();


    }

    private void Start()
    {
        // Must run before InitUpgradeLists, which copies the loaded field values into the list;
        // swapping the two would copy the values the fields held before loading.
        LoadPlayerData();
        InitUpgradeLists();
    }

    void OnLevelWasLoaded()
    {
        // Read by the restore code to decide whether to update the title screen button or the
        // in-game inapp panel.
        isInTitleScene = SceneManager.GetActiveScene().name.Equals("Title");
    }

    /// <summary>
    /// Appends rather than replaces, so a second call would add another 29 entries after the first
    /// set. It relies on running once, after loading.
    /// </summary>
    void InitUpgradeLists()
    {
        UpgradeItemsList.Add(PLAYER_HP_LEVEL);//0
        UpgradeItemsList.Add(PLAYER_MANA_RECOVERY_LEVEL);//1
        UpgradeItemsList.Add(PLAYER_MANA_START_LEVEL);//2
        UpgradeItemsList.Add(PLAYER_MANA_MAX_LEVEL);//3

        for (int i = 0; i < TurretLevels.Length; i++)
        {
            UpgradeItemsList.Add(TurretLevels[i]);
        }
    }

    /// <summary>
    /// Maps a list or save index to a TurretLevels index: 4 becomes 0 and 28 becomes 24.
    /// </summary>
    int returnTurretLevelsIndex(int i)
    {
        return i - 4;
    }

    private void LoadPlayerData()
    {
        // Each value falls back to its default only when the key is absent; a stored value, even
        // zero, is kept.
        GOLD = (ObscuredPrefs.HasKey ("GOLD")) ? ObscuredPrefs.GetInt("GOLD") : defaultGold;
        DIAMOND = (ObscuredPrefs.HasKey ("DIAMOND")) ? ObscuredPrefs.GetInt ("DIAMOND") : defaultDiamond;
        MyBestStage = (ObscuredPrefs.HasKey ("MyBestStage")) ? ObscuredPrefs.GetInt ("MyBestStage") : defaultBestStage;
        CurrentStageLevelIndex = (ObscuredPrefs.HasKey("CurrentStageLevelIndex")) ? ObscuredPrefs.GetInt("CurrentStageLevelIndex") : defaultCurrentStage;
        NOADS = (ObscuredPrefs.HasKey("NOADS")) ? ObscuredPrefs.GetBool("NOADS") : false;
        showedRateUs = (ObscuredPrefs.HasKey("showedRateUs")) ? ObscuredPrefs.GetBool("showedRateUs") : false;
        showedTutorial = (ObscuredPrefs.HasKey("showedTutorial")) ? ObscuredPrefs.GetBool("showedTutorial") : false;

        // Runs 29 passes: indices 0-3 are the player stat levels and 4-28 the turret levels,
        // matching the 25-slot TurretLevels array.
        for (int i = 0; i < 15 + 14; i++)
        {
            bool hasKey = ObscuredPrefs.HasKey("UpgradeItemsList" + i);
          
            if (i == 0)
            {
                // Player stat levels start at 1 when nothing is stored.
                PLAYER_HP_LEVEL = (hasKey) ? ObscuredPrefs.GetInt("UpgradeItemsList" + i) : 1;
            }
            else if (i == 1)
            {
                PLAYER_MANA_RECOVERY_LEVEL = (hasKey) ? ObscuredPrefs.GetInt("UpgradeItemsList" + i) : 1;
            }
            else if (i == 2)
            {
                PLAYER_MANA_START_LEVEL = (hasKey) ? ObscuredPrefs.GetInt("UpgradeItemsList" + i) : 1;
            }
            else if (i == 3)
            {
                PLAYER_MANA_MAX_LEVEL = (hasKey) ? ObscuredPrefs.GetInt("UpgradeItemsList" + i) : 1;
            }
            else
            {
                int index = returnTurretLevelsIndex(i);
                if (!hasKey)
                {
                    // With no saved value, only the first turret (key index 4) starts at level 1;
                    // every other turret starts at 0.
                    if (index == 0)
                    {
                        TurretLevels[index] = 1;
                    }
                    else
                    {
                        TurretLevels[index] = 0;
                    }
                }
                else
                {
                    TurretLevels[index] = ObscuredPrefs.GetInt("UpgradeItemsList" + i);
                }
            }
        }
    }

    /// <summary>
    /// Writes the list entries, not the named fields or TurretLevels, so a change must go into
    /// UpgradeItemsList to be saved. showedRateUs and showedTutorial are not written here; their
    /// setters save them at once.
    /// </summary>
    public void SavePlayerAllData()
    {
        ObscuredPrefs.SetInt ("GOLD", GOLD);
        ObscuredPrefs.SetInt ("DIAMOND", DIAMOND);
        ObscuredPrefs.SetInt ("MyBestStage", MyBestStage);
        ObscuredPrefs.SetInt("CurrentStageLevelIndex", CurrentStageLevelIndex);
        ObscuredPrefs.SetBool("NOADS", NOADS);

        for (int i = 0; i < UpgradeItemsList.Count; i++)
        {
            ObscuredPrefs.SetInt("UpgradeItemsList" + i, UpgradeItemsList[i]);
        }

    }

    /// <summary>
    /// Writes the flag immediately, so it persists even without a full save.
    /// </summary>
    public void SetRateUs()
    {
        Instance.showedRateUs = true;
        ObscuredPrefs.SetBool("showedRateUs", true);
    }

    /// <summary>
    /// index is a list position: 0-3 are player stats and 4-28 turrets. An index past the end of
    /// the list throws.
    /// </summary>
    public void OnPurchaseSave(int index)
    {
        SaveMoney();
        ObscuredPrefs.SetInt("UpgradeItemsList" + index, UpgradeItemsList[index]);
    }

    public void OnPurcahseNoAds()
    {
        ObscuredPrefs.SetBool("NOADS", NOADS);
    }

    public void SaveMoney()
    {
        ObscuredPrefs.SetInt("GOLD", GOLD);
        ObscuredPrefs.SetInt("DIAMOND", DIAMOND);
    }



    /// <summary>
    /// Saves progress and balances after a stage clear without rewriting the upgrade keys.
    /// </summary>
    public void OnClearSave()
    {
        ObscuredPrefs.SetInt("MyBestStage", MyBestStage);
        ObscuredPrefs.SetInt("CurrentStageLevelIndex", CurrentStageLevelIndex);
        SaveMoney();
    }

    /// <summary>
    /// Unity message; this full save covers values that the targeted save methods have not already
    /// written.
    /// </summary>
    public void OnApplicationQuit()
    {
        SavePlayerAllData();
    }

    /// <summary>
    /// Linear: level 5 gives 0.5.
    /// </summary>
    public float returnManaRecovery(int lev)
    {
        return lev * 0.1f;
    }

    /// <summary>
    /// Base damage by tower family. Close towers gain 3 per level (level 4 gives 12); laser dots
    /// give 1 + 0.1 per level (level 5 gives 1.5); chain lightning gives 1 plus one per two whole
    /// levels (level 5 gives 3). Buff, suicide and wall types deal none, and every other type uses
    /// the level itself.
    /// </summary>
    public float returnDamage(MIXED_TOWER_TYPE type, int level)
    {
        float f = 0f;
        if (type == MIXED_TOWER_TYPE.CLOSE_3X3 || type == MIXED_TOWER_TYPE.CLOSE_1X10 || type == MIXED_TOWER_TYPE.CLOSE_10X1)
        {
            f = 3 * level;
        }
        else if (type == MIXED_TOWER_TYPE.LINE_LASERDOT || type == MIXED_TOWER_TYPE.PLUS_DOTLASER || type == MIXED_TOWER_TYPE.TRIANGLE_LASERDOT)
        {
            f = 1f + level * 0.1f;
        }
        else if (type == MIXED_TOWER_TYPE.GUIDE_NORMAL)
        {
            f = level;
        }
        else if (type == MIXED_TOWER_TYPE.LINE_CHAINLIGHTNING)
        {
            f = 1f + returnInvide(level, 2);
        }
        else if (type == MIXED_TOWER_TYPE.BUFF_ATTACKSPD || type == MIXED_TOWER_TYPE.BUFF_DAMAGE || type == MIXED_TOWER_TYPE.GUIDE_SUICIDE || type == MIXED_TOWER_TYPE.LINE_SUICIDE || type == MIXED_TOWER_TYPE.WALL_1x1)
        {
            f = 0f;
        }
        else
        {
            f = level;
        }
        return f;
    }

    /// <summary>
    /// Integer quotient by repeated subtraction: (7, 2) gives 3. A negative lev gives 0.
    /// invideCount must be positive: with zero or below, and lev not under it, the loop never ends.
    /// </summary>
    float returnInvide(int lev, int invideCount)
    {
        int x = lev;
        int result = 0;
        while (x >= invideCount)
        {
            x = x - invideCount;
            result++;
        }
        return result;
    }

    /// <summary>
    /// Same repeated-subtraction quotient as returnInvide, but static and returning int, so other
    /// classes can call it without an instance.
    /// </summary>
    public static int returnInvideIndex(int level, int invideLev)
    {
        int x = level;
        int result = 0;
        while (x >= invideLev)
        {
            x = x - invideLev;
            result++;
        }
        return result;
    }

    /// <summary>
    /// Attack interval by tower family, mostly falling by 0.01 or 0.005 per level, then floored at
    /// 0.125. For example, GUIDE_NORMAL at level 80 gives 0.5 - 0.4 = 0.1, which is raised to
    /// 0.125; chain lightning at level 10 gives 0.9.
    /// </summary>
    public float returnAttackSpeed(MIXED_TOWER_TYPE type, int level)
    {
        float f = 0f;
        if (type == MIXED_TOWER_TYPE.LINE_CHAINLIGHTNING || type == MIXED_TOWER_TYPE.LINE_SPLASH)
        {
            f = 1f - level * 0.01f;
        }
        else if (type == default(MIXED_TOWER_TYPE) || type == MIXED_TOWER_TYPE.GUIDE_NORMAL || type == MIXED_TOWER_TYPE.BACK_TOWER)
        {
            // The enum's zero value shares this formula with GUIDE_NORMAL and BACK_TOWER.
            f = 0.5f - level * 0.005f;
        }
        else if (type == MIXED_TOWER_TYPE.LINE_LASERDOT || type == MIXED_TOWER_TYPE.PLUS_DOTLASER)
        {
            f = 0.02f;
        }
        else if (type == MIXED_TOWER_TYPE.TRIANGLE_LASERDOT)
        {
            f = 0.3f;
        }
        else if (type == MIXED_TOWER_TYPE.CLOSE_3X3 || type == MIXED_TOWER_TYPE.CLOSE_1X10 || type == MIXED_TOWER_TYPE.CLOSE_10X1)
        {
            f = 1f - level * 0.01f;
        }
        else if (type == MIXED_TOWER_TYPE.LINE_ICE || type == MIXED_TOWER_TYPE.TRIANGLE_NUCKBACK || type == MIXED_TOWER_TYPE.TRIANGLE_ICE)
        {
            f = 2f - level * 0.01f;
        }
        else if (type == MIXED_TOWER_TYPE.SPRINKLER_SPLASH)
        {
            f = 4f;
        }
        else
        {
            f = 3f;
        }

        // The floor stops high levels from producing a zero or negative interval.
        if (f <= 0.125f)
        {
            f = 0.125f;
        }
        return f;
    }

    /// <summary>
    /// Direct array read; an index outside ManaUseData throws.
    /// </summary>
    public int returnManaUse(int index)
    {
        return ManaUseData[index];
    }

    /// <summary>
    /// Walls last 50 plus the level (level 3 gives 53); every other type lasts 10 plus the level.
    /// </summary>
    public float returnLifeTime(MIXED_TOWER_TYPE type, int level)
    {
        if (type == MIXED_TOWER_TYPE.WALL_1x1)
        {
            return (50 + level);
        }
        else
        {
            return (10 + level);
        }
    }

    /// <summary>
    /// Returns a type-specific effect value, or 0 for types without one.
    /// </summary>
    public float returnSkillValue(MIXED_TOWER_TYPE type, int level)
    {
        float f = 0f;
        if (type == MIXED_TOWER_TYPE.LINE_SPLASH || type == MIXED_TOWER_TYPE.SPRINKLER_SPLASH)
        {
            // Reaches the cap of 4 at level 11 (1.8 + 2.2); higher levels stay at 4.
            f = 1.8f + level * 0.2f;
            if (f > 4f)
            {
                f = 4f;
            }
        }
        else if (type == MIXED_TOWER_TYPE.LINE_CHAINLIGHTNING)
        {
            // Gains one per five whole levels: level 12 gives 2 + 2 = 4.
            f = 2f + returnInvide(level, 5);
        }
        else if (type == MIXED_TOWER_TYPE.LINE_ICE || type == MIXED_TOWER_TYPE.TRIANGLE_ICE)
        {
            // Level 1 gives 2.0, and each further level adds 0.1.
            f = 1.9f + level * 0.1f;
        }
        else if (type == MIXED_TOWER_TYPE.TRIANGLE_NUCKBACK)
        {
            f = 0.9f + level * 0.1f;
        }
        else
        {
            f = 0f;
        }
        return f;

    }

    private void Update()
    {
        if (!CanQuit) return;

        // Unity also reports the Android back button as Escape, so either one opens the quit
        // popup.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SetQuitPopup();
        }
    }

    public void SetQuitPopup()
    {
        // Stores the current scale before pausing, so cancelling restores whatever speed was
        // active rather than forcing 1.
        savedTime = Time.timeScale;
        Time.timeScale = 0;
        // Saves before the popup appears, so the data is already stored before the player can
        // choose to leave.
        Instance.SavePlayerAllData();

        MNPopup popup = new MNPopup("Quit To:War?", "Are you Handsome?");

        popup.AddAction("YES", delegate
        {
            OnQuitCancle();
        });

        popup.AddAction("NO", delegate
        {
            OnQuit();
        });

        // Closing the popup without choosing also restores the time scale, so the game is not left
        // frozen.
        popup.AddDismissListener(delegate
        {
            OnQuitCancle();
        });

        popup.Show();
    }

    void OnQuit()
    {
        Application.Quit();
    }

    void OnQuitCancle()
    {
        Time.timeScale = savedTime;
    }

    public void SetShowedTutorial()
    {
        showedTutorial = true;
        ObscuredPrefs.SetBool("showedTutorial", true);
    }



    /// <summary>
    /// Entry point for buying item index 0-10. The index goes into savedPurchaseIndex because the
    /// later callback and coroutine read it from there.
    /// </summary>
    public void PurchaseInapplItems(int index)
    {
        savedPurchaseIndex = index;

        SoundManager.Instance.OnButtonClicked();
        // The loading panel is chosen by savedPurchaseIndex, so the index must be stored before
        // this call.
        SetPurchaseLoading(true);

        if (!UM_InAppPurchaseManager.Client.IsConnected)
        {
            UM_InAppPurchaseManager.Client.OnServiceConnected += OnBillingConnectFinishedAction;
            UM_InAppPurchaseManager.Client.Connect();
        }

        // Reset before each purchase, so a UUID from an earlier purchase is not reused when the
        // loader has none.
        uuid = "0000";
        if (Percent.UUIDLoader.hasUUID())
        {
            uuid = Percent.UUIDLoader.tryGetUUID();
        }

        // Subscribed on each purchase; OnPurchaseFlowFinishedAction removes itself, which keeps
        // one handler per pending purchase.
        UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
        UM_InAppPurchaseManager.Client.Purchase(returnPurchaseStringName(index));
    }

    /// <summary>
    /// Maps a purchase index to its store product id; any index outside 0-10 yields an empty
    /// string.
    /// </summary>
    string returnPurchaseStringName(int index)
    {
        string str = string.Empty;
        switch (index)
        {
            case 0: str = "noads"; break;
            case 1: str = "dia_1"; break;
            case 2: str = "dia_2"; break;
            case 3: str = "dia_3"; break;
            case 4: str = "dia_4"; break;
            case 5: str = "new_tower_buffspd"; break;
            case 6: str = "new_tower_buffdmg"; break;
            case 7: str = "new_tower_suicide"; break;
            case 8: str = "pakage_normal"; break;
            case 9: str = "pakage_special"; break;
            case 10: str = "pakage_user"; break;
        }
        return str;
    }

    /// <summary>
    /// Returns true if this stage's clear was already recorded; otherwise it records the clear and
    /// returns false. So the first call for a stage gives false and later calls give true. For
    /// example, with CurrentStageLevelIndex 3 the first call writes "clearboss3" and returns false.
    /// </summary>
    public bool HasClear()
    {
        int index = CurrentStageLevelIndex;
        bool tru = false;

        if (ObscuredPrefs.HasKey("clearboss" + index))
        {
            tru = true;
        }
        else
        {
            ObscuredPrefs.SetBool("clearboss" + index, true);
            tru = false;
        }
        return tru;
    }

    void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
    {
        // Removed first so that handlers do not pile up across purchases.
        UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;

        if (result.isSuccess)
        {
            Debug.Log("Start Check Billing~!~!~!~!~!");
            // A store success still needs the server receipt check before anything is granted.
            StartCoroutine(PostReceipt(result));
        }
        else
        {
            Debug.Log("Purchase Failed\t\t\t\tTTTTTTTTT");
            SetPurchaseLoading(false);
        }
    }

    /// <summary>
    /// Index 0 (no ads) uses the title screen's loading panel, found by object name, so a
    /// TitleManager object must exist in the scene at that point. Other indices use
    /// UIManager.Instance.
    /// </summary>
    void SetPurchaseLoading(bool tru)
    {
        if (savedPurchaseIndex == 0)
        {
            TitleManager titleManager = GameObject.Find("TitleManager").GetComponent<TitleManager>();
            titleManager.loadingPanel.SetPurchaseLoading(tru);
        }
        else
        {
            UIManager.Instance.loadingPanel.SetPurchaseLoading(tru);
        }
    }

    void OnBillingConnectFinishedAction(UM_BillingConnectionResult result)
    {
        // One-shot handler; the result is only logged.
        UM_InAppPurchaseManager.Client.OnServiceConnected -= OnBillingConnectFinishedAction;
        Debug.Log(result.isSuccess ? "Connected" : "Failed to connect");
    }





    #region Restore
    /// <summary>
    /// On Android, ownership of the no-ads product is read directly from the billing client and the
    /// restore finishes synchronously. Other platforms restore asynchronously and finish in
    /// OnRestoreFinished.
    /// </summary>
    public void RestorePurchase()
    {
        SetRestoreLoadingPanel(true);

        if (GameManager.isAndroid)
        {
            Debug.Log("Called RestorePurchase In Android");

            bool hasNoAds = UM_InAppPurchaseManager.Client.IsProductPurchased("noads");

            if (hasNoAds)
            {
                Debug.Log("Restore NoAds");

                NOADS = true;
                ObscuredPrefs.SetBool("NOADS", true);

                if(isInTitleScene)
                {
                    TitleManager titleManager = GameObject.Find("TitleManager").GetComponent<TitleManager>();
                    titleManager.NoADSButton.gameObject.SetActive(false);
                }
            }

            // Outside the title scene, the inapp panel is closed whether or not anything was
            // restored.
            if(!isInTitleScene)
            {
                UIManager.Instance.SetInappPanel(false);
            }

            SetRestoreLoadingPanel(false);
        }
        else
        {
            UM_InAppPurchaseManager.Client.OnRestoreFinished += OnRestoreFinished;
            UM_InAppPurchaseManager.Client.RestorePurchases();
        }
    }

    /// <summary>
    /// Always uses the title screen's TitleManager, so a restore must start where an object of that
    /// name exists.
    /// </summary>
    void SetRestoreLoadingPanel(bool tru)
    {
        TitleManager titleManager = GameObject.Find("TitleManager").GetComponent<TitleManager>();
        titleManager.loadingPanel.SetRestoreLoading(tru);
    }

    /// <summary>
    /// Mirrors the Android branch of RestorePurchase; the loading panel is hidden on success and on
    /// failure alike.
    /// </summary>
    private void OnRestoreFinished(UM_BaseResult result)
    {
        if (result.IsSucceeded)
        {
            Debug.Log("Restore Fnished Successfully\t\t\t*******");

            SoundManager.Instance.OnCoinRinging();

            bool hasNoAds = UM_InAppPurchaseManager.Client.IsProductPurchased("noads");

            if (hasNoAds)
            {
                Debug.Log("Restore NoAds");

                NOADS = true;
                ObscuredPrefs.SetBool("NOADS", true);

                if (isInTitleScene)
                {
                    TitleManager titleManager = GameObject.Find("TitleManager").GetComponent<TitleManager>();
                    titleManager.NoADSButton.gameObject.SetActive(false);
                }
            }

            if (!isInTitleScene)
            {
                UIManager.Instance.SetInappPanel(false);
            }
        }
        else
        {
            Debug.Log("Restore Fnished with error\t\t\t********");
        }
        SetRestoreLoadingPanel(false);
    }
    #endregion

    /// <summary>
    /// Sends the Google purchase data to the validation server and grants the item only if the
    /// response body is exactly "true". The payload is JSON built by concatenation from the package
    /// name, SKU and token. It travels in the payload form field alongside os, gameId and uuid.
    /// </summary>
    IEnumerator PostReceipt(UM_PurchaseResult result)
    {
        Debug.Log("영수증 검증 시작");
        string os = "android";

        StringBuilder sb = new StringBuilder();
        sb.Append("{\"packageName\":\"" + result.Google_PurchaseInfo.PackageName);
        sb.Append("\",\"productId\":\"" + result.Google_PurchaseInfo.SKU);
        sb.Append("\",\"token\":\"" + result.Google_PurchaseInfo.Token + "\"}");

        string payload = sb.ToString();

        //create form
        WWWForm data = new WWWForm();
        data.AddField("os", os);
        data.AddField("gameId", gameID);
        data.AddField("uuid", uuid);
        data.AddField("payload", payload);

        string url = Url;
        if (Debug.isDebugBuild)
        {
            url = DevUrl;
        }

        WWW www = new WWW(url, data);

        // Manual timeout: once more than 10 of accumulated Time.deltaTime has passed, the request
        // is dropped and the loading panel hidden, with no grant.
        float timer = 0;

        while (!www.isDone)
        {
            if (timer > 10)
            {
                Debug.Log("시간 초과");
                SetPurchaseLoading(false);
                www.Dispose();
                yield break;
            }
            timer += Time.deltaTime;
            yield return null;
        }

        // The request has already finished here; yielding the WWW simply continues with it.
        yield return www;

        // A transport error and any body other than "true" both count as failure.
        if (string.IsNullOrEmpty(www.error) && www.text.Equals("true"))
        {
            Debug.Log("영수증 일치");
        }
        else
        {
            Debug.Log("영수증 비일치");
            SetPurchaseLoading(false);
            www.Dispose();
            yield break;

        }

        SetPurchaseLoading(false);
        // Grants by the index stored when the purchase began, not by anything in the result.
        SuccessPurchasePakage(savedPurchaseIndex);
        www.Dispose();
    }

    /// <summary>
    /// Grants purchase index 0-10 in memory, writes only the changed keys, fires the analytics
    /// event, refreshes the UI, then flushes with ObscuredPrefs.Save. Grants change
    /// UpgradeItemsList entries, not the named level fields or TurretLevels.
    /// </summary>
    public void SuccessPurchasePakage(int index)
    {
        Debug.Log("purcahse SUCCESS\t" + returnPurchaseStringName(index));

        switch (index)
        {
            case 0:
                Instance.NOADS = true;
                ObscuredPrefs.SetBool("NOADS", true);
                TitleManager manager = GameObject.Find("TitleManager").GetComponent<TitleManager>();
                manager.NoADSButton.gameObject.SetActive(false);
                if(tracker != null)
                {
                    tracker.triggerInAppPurchase("noads");
                }
                break;

            case 1:
                // Diamond packs 1-4 add 10, 22, 35 and 50 diamonds.
                DIAMOND += 10;
                ObscuredPrefs.SetInt("DIAMOND", DIAMOND);
                InventoryManager.Instance.SetInappDiaText();

                if (tracker != null)
                {
                    tracker.triggerInAppPurchase("dia_1");
                }
                break;

            case 2:
                DIAMOND += 22;
                ObscuredPrefs.SetInt("DIAMOND", DIAMOND);
                InventoryManager.Instance.SetInappDiaText();

                if (tracker != null)
                {
                    tracker.triggerInAppPurchase("dia_2");
                }
                break;

            case 3:
                DIAMOND += 35;
                ObscuredPrefs.SetInt("DIAMOND", DIAMOND);
                InventoryManager.Instance.SetInappDiaText();

                if (tracker != null)
                {
                    tracker.triggerInAppPurchase("dia_3");
                }
                break;

            case 4:
                DIAMOND += 50;
                ObscuredPrefs.SetInt("DIAMOND", DIAMOND);
                InventoryManager.Instance.SetInappDiaText();

                if (tracker != null)
                {
                    tracker.triggerInAppPurchase("dia_4");
                }
                break;

            case 5:
                // Each tower unlock sets one list entry to 1: index 22 here, 23 for case 6 and 6
                // for case 7. These are turret slots 18, 19 and 2.
                UpgradeItemsList[22] = 1;
                ObscuredPrefs.SetInt("UpgradeItemsList22", UpgradeItemsList[22]);
                UIManager.Instance.SetTitleTogglePanel(1);
                if (tracker != null)
                {
                    tracker.triggerInAppPurchase("new_tower_buffspd");
                }
                break;

            case 6:
                UpgradeItemsList[23] = 1;
                ObscuredPrefs.SetInt("UpgradeItemsList23", UpgradeItemsList[23]);
                UIManager.Instance.SetTitleTogglePanel(1);
                if (tracker != null)
                {
                    tracker.triggerInAppPurchase("new_tower_buffdmg");
                }
                break;

            case 7:
                UpgradeItemsList[6] = 1;
                ObscuredPrefs.SetInt("UpgradeItemsList6", UpgradeItemsList[6]);
                UIManager.Instance.SetTitleTogglePanel(1);
                if (tracker != null)
                {
                    tracker.triggerInAppPurchase("new_tower_suicide");
                }
                break;

            case 8:
                // Adds 5 levels to ten turret entries. The key for entry 6 is also written,
                // storing its unchanged current value.
                UpgradeItemsList[4] += 5;
                UpgradeItemsList[5] += 5;
                UpgradeItemsList[7] += 5;
                UpgradeItemsList[8] += 5;
                UpgradeItemsList[9] += 5;
                UpgradeItemsList[10] += 5;
                UpgradeItemsList[11] += 5;
                UpgradeItemsList[12] += 5;
                UpgradeItemsList[13] += 5;
                UpgradeItemsList[18] += 5;

                ObscuredPrefs.SetInt("UpgradeItemsList4", UpgradeItemsList[4]);
                ObscuredPrefs.SetInt("UpgradeItemsList5", UpgradeItemsList[5]);
                ObscuredPrefs.SetInt("UpgradeItemsList6", UpgradeItemsList[6]);
                ObscuredPrefs.SetInt("UpgradeItemsList7", UpgradeItemsList[7]);
                ObscuredPrefs.SetInt("UpgradeItemsList8", UpgradeItemsList[8]);
                ObscuredPrefs.SetInt("UpgradeItemsList9", UpgradeItemsList[9]);
                ObscuredPrefs.SetInt("UpgradeItemsList10", UpgradeItemsList[10]);
                ObscuredPrefs.SetInt("UpgradeItemsList11", UpgradeItemsList[11]);
                ObscuredPrefs.SetInt("UpgradeItemsList12", UpgradeItemsList[12]);
                ObscuredPrefs.SetInt("UpgradeItemsList13", UpgradeItemsList[13]);
                ObscuredPrefs.SetInt("UpgradeItemsList18", UpgradeItemsList[18]);

                
                UIManager.Instance.SetTitleTogglePanel(0);
                if (tracker != null)
                {
                    tracker.triggerInAppPurchase("pakage_normal");
                }
                break;

            case 9:
                // Adds 5 levels to six other turret entries.
                UpgradeItemsList[15] += 5;
                UpgradeItemsList[16] += 5;
                UpgradeItemsList[17] += 5;
                UpgradeItemsList[19] += 5;
                UpgradeItemsList[20] += 5;
                UpgradeItemsList[21] += 5;

                ObscuredPrefs.SetInt("UpgradeItemsList15", UpgradeItemsList[15]);
                ObscuredPrefs.SetInt("UpgradeItemsList16", UpgradeItemsList[16]);
                ObscuredPrefs.SetInt("UpgradeItemsList17", UpgradeItemsList[17]);
                ObscuredPrefs.SetInt("UpgradeItemsList19", UpgradeItemsList[19]);
                ObscuredPrefs.SetInt("UpgradeItemsList20", UpgradeItemsList[20]);
                ObscuredPrefs.SetInt("UpgradeItemsList21", UpgradeItemsList[21]);

                UIManager.Instance.SetTitleTogglePanel(1);
                if (tracker != null)
                {
                    tracker.triggerInAppPurchase("pakage_special");
                }
                break;

            case 10:
                // Adds 10 levels to each of the four player stat entries at 0-3.
                UpgradeItemsList[0] += 10;
                UpgradeItemsList[1] += 10;
                UpgradeItemsList[2] += 10;
                UpgradeItemsList[3] += 10;
                

                ObscuredPrefs.SetInt("UpgradeItemsList0", UpgradeItemsList[0]);
                ObscuredPrefs.SetInt("UpgradeItemsList1", UpgradeItemsList[1]);
                ObscuredPrefs.SetInt("UpgradeItemsList2", UpgradeItemsList[2]);
                ObscuredPrefs.SetInt("UpgradeItemsList3", UpgradeItemsList[3]);
                
                UIManager.Instance.SetTitleTogglePanel(2);
                if (tracker != null)
                {
                    tracker.triggerInAppPurchase("pakage_user");
                }
                break;
        }

        //inapp stuffs
        if (index == 0)//noads
        {
            // stuff in noads function
        }
        else if (index == 1 || index == 2 || index == 3 || index == 4)//dias
        {
            // Diamond packs refresh the displayed balance. Every index other than 0-4, including
            // out-of-range ones, takes the package branch below.
            UIManager.Instance.SetTitleDiamondText();
            UIManager.Instance.SetInappPanel(false);
        }
        else//pakage
        {
            InventoryManager.Instance.ResetOnPurchase();
            InventoryManager.Instance.SetAllPakageTexts();
            UIManager.Instance.SetInappPanel(false);
        }

        // Flushes the keys written above to storage.
        ObscuredPrefs.Save();
        SoundManager.Instance.OnCoinRinging();
    }
}
