/*
 * Exercises DataManager through the simulated host: each test opens the title scene, drives
 * saving, tower formulas, the back key, in-app purchases, restores or boss clears, then checks the
 * static values, saved prefs, UI objects, played clips and host logs left behind. Persistence is
 * checked by writing values, calling PlayerPrefs.Save where needed, then restarting through Reopen
 * and reading the new DataManager. A purchase counts as paid only when
 * UM_InAppPurchaseManager.MarkPaidForTest names its product first. Loading panels are shown by a
 * call and hidden on a later frame, so several tests step frames with Host.RunFrame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class DataManagerTests : GameTest
{
    /// <summary>
    /// Lets 0.04 seconds of simulated time pass so the title's start-up work has run before the
    /// singleton is handed back.
    /// </summary>
    static DataManager Title()
    {
        Scenes.LoadTitle();
        Host.Run(0.04f);
        return DataManager.Instance;
    }

    /// <summary>
    /// Used after saving, so the values read next are the ones a fresh start loads.
    /// </summary>
    DataManager Reopen()
    {
        Restart();
        return Title();
    }

    static TitleManager TitleObject() => GameObject.Find("TitleManager").GetComponent<TitleManager>();

    static bool NoAdsButtonShown() => TitleObject().NoADSButton.gameObject.activeSelf;

    /// <summary>
    /// Every clip played so far, in order, used to count button and coin sounds.
    /// </summary>
    static List<string> Played() => SoundManager.Instance.Source.played.Select(clip => clip.name).ToList();

    /// <summary>
    /// Purchase reports from the host log with the prefix cut off, leaving only the product name.
    /// </summary>
    static IEnumerable<string> Reported() =>
        Host.Logs.Where(l => l.StartsWith("IN_APP_PURCHASE ")).Select(l => l.Substring("IN_APP_PURCHASE ".Length));

    static int[] Levels(DataManager data) => data.UpgradeItemsList.Select(level => (int)level).ToArray();

    /// <summary>
    /// Three decimals let float results from the formulas be compared exactly by Assert.Equal.
    /// </summary>
    static float[] Round(params float[] values) => values.Select(v => MathF.Round(v, 3)).ToArray();

    /// <summary>
    /// The frame after the key press lets the key handler run before the popup is inspected.
    /// </summary>
    static void PressEscape()
    {
        Host.PressKey(KeyCode.Escape);
        Host.RunFrame();
    }

    /// <summary>
    /// OnPurchaseSave and OnClearSave are each expected to write the current gold too, 150 and then
    /// 160; the second half relies on SavePlayerAllData alone and expects NOADS to come back false.
    /// </summary>
    [Fact]
    public void EachSaveKeepsWhatItSavesAcrossARestart()
    {
        DataManager data = Title();
        DataManager.GOLD = 150;
        data.UpgradeItemsList[7] = 4;
        data.OnPurchaseSave(7);
        Assert.Equal(150, ObscuredPrefs.GetInt("GOLD"));
        DataManager.GOLD = 160;
        DataManager.MyBestStage = 5;
        DataManager.CurrentStageLevelIndex = 4;
        data.OnClearSave();
        Assert.Equal(160, ObscuredPrefs.GetInt("GOLD"));
        DataManager.GOLD = 170;
        DataManager.DIAMOND = 9;
        data.SaveMoney();
        data.SetRateUs();
        data.SetShowedTutorial();
        data.NOADS = true;
        data.OnPurcahseNoAds();
        PlayerPrefs.Save();

        data = Reopen();
        Assert.Equal((170, 9, 5, 4, 4), ((int)DataManager.GOLD, (int)DataManager.DIAMOND, (int)DataManager.MyBestStage, (int)DataManager.CurrentStageLevelIndex, (int)data.UpgradeItemsList[7]));
        Assert.True(data.showedRateUs && data.showedTutorial && data.NOADS);

        DataManager.GOLD = 180;
        DataManager.DIAMOND = 11;
        DataManager.MyBestStage = 6;
        DataManager.CurrentStageLevelIndex = 5;
        data.NOADS = false;
        data.UpgradeItemsList[28] = 2;
        data.SavePlayerAllData();
        PlayerPrefs.Save();

        data = Reopen();
        Assert.Equal((180, 11, 6, 5, 2), ((int)DataManager.GOLD, (int)DataManager.DIAMOND, (int)DataManager.MyBestStage, (int)DataManager.CurrentStageLevelIndex, (int)data.UpgradeItemsList[28]));
        Assert.False(data.NOADS);
    }

    /// <summary>
    /// Pins a few members of each tower group per formula at fixed levels; for example CLOSE_10X1
    /// at level 95 is expected to give the same attack speed, 0.125, as LINE_LASERDOT at level 10.
    /// </summary>
    [Fact]
    public void TowerFormulasFollowTheirTowerGroups()
    {
        DataManager data = Title();

        Assert.Equal(new[] { 30f, 2f, 10f, 6f, 0f, 10f }, Round(
            data.returnDamage(MIXED_TOWER_TYPE.CLOSE_1X10, 10),
            data.returnDamage(MIXED_TOWER_TYPE.PLUS_DOTLASER, 10),
            data.returnDamage(MIXED_TOWER_TYPE.GUIDE_NORMAL, 10),
            data.returnDamage(MIXED_TOWER_TYPE.LINE_CHAINLIGHTNING, 10),
            data.returnDamage(MIXED_TOWER_TYPE.BUFF_DAMAGE, 10),
            data.returnDamage(MIXED_TOWER_TYPE.LINE_ICE, 10)));
        Assert.Equal(new[] { 0.9f, 0.45f, 0.125f, 0.3f, 0.9f, 0.125f, 1.9f, 4f, 3f }, Round(
            data.returnAttackSpeed(MIXED_TOWER_TYPE.LINE_SPLASH, 10),
            data.returnAttackSpeed(MIXED_TOWER_TYPE.LINE_NORMAL, 10),
            data.returnAttackSpeed(MIXED_TOWER_TYPE.LINE_LASERDOT, 10),
            data.returnAttackSpeed(MIXED_TOWER_TYPE.TRIANGLE_LASERDOT, 10),
            data.returnAttackSpeed(MIXED_TOWER_TYPE.CLOSE_3X3, 10),
            data.returnAttackSpeed(MIXED_TOWER_TYPE.CLOSE_10X1, 95),
            data.returnAttackSpeed(MIXED_TOWER_TYPE.TRIANGLE_ICE, 10),
            data.returnAttackSpeed(MIXED_TOWER_TYPE.SPRINKLER_SPLASH, 10),
            data.returnAttackSpeed(MIXED_TOWER_TYPE.WALL_1x1, 10)));
        Assert.Equal(new[] { 2.8f, 4f, 4f, 2.4f, 1.4f, 0f }, Round(
            data.returnSkillValue(MIXED_TOWER_TYPE.LINE_SPLASH, 5),
            data.returnSkillValue(MIXED_TOWER_TYPE.SPRINKLER_SPLASH, 20),
            data.returnSkillValue(MIXED_TOWER_TYPE.LINE_CHAINLIGHTNING, 10),
            data.returnSkillValue(MIXED_TOWER_TYPE.LINE_ICE, 5),
            data.returnSkillValue(MIXED_TOWER_TYPE.TRIANGLE_NUCKBACK, 5),
            data.returnSkillValue(MIXED_TOWER_TYPE.GUIDE_NORMAL, 5)));
        Assert.Equal(new[] { 53f, 13f, 0.7f }, Round(
            data.returnLifeTime(MIXED_TOWER_TYPE.WALL_1x1, 3),
            data.returnLifeTime(MIXED_TOWER_TYPE.LINE_NORMAL, 3),
            data.returnManaRecovery(7)));
        Assert.Equal((6, 3, 0), (data.returnManaUse(3), DataManager.returnInvideIndex(15, 5), DataManager.returnInvideIndex(4, 5)));
    }

    [Fact]
    public void BackKeyAsksToQuitStopsTimeAndSaves()
    {
        Title();
        // A scale of 2 rather than 1 lets the test tell that YES puts back the earlier scale.
        Time.timeScale = 2f;
        DataManager.GOLD = 140;
        PressEscape();

        Assert.Equal("Quit To:War?", MNPopup.Shown.title);
        Assert.Equal(new[] { "YES", "NO" }, MNPopup.Shown.Buttons);
        Assert.Equal(0f, Time.timeScale);
        // Gold is saved as soon as the popup opens, before any answer.
        Assert.Equal(140, ObscuredPrefs.GetInt("GOLD"));
        MNPopup.Tap("YES");
        Assert.Equal(2f, Time.timeScale);

        Time.timeScale = 0.5f;
        PressEscape();
        // Dismissing without an answer restores the scale the popup found, 0.5 here, and does not
        // quit.
        MNPopup.Dismiss();
        Assert.Equal(0.5f, Time.timeScale);
        Assert.False(Host.QuitRequested);

        PressEscape();
        // Gold changed while the popup is open is still saved when NO quits, as the 190 read after
        // the restart shows.
        DataManager.GOLD = 190;
        MNPopup.Tap("NO");
        Assert.True(Host.QuitRequested);
        Reopen();
        Assert.Equal(190, (int)DataManager.GOLD);
    }

    [Fact]
    public void UnpaidPurchaseShowsThenHidesTheLoadingAndGrantsNothing()
    {
        // No frames run before the purchase, and no product is marked paid, so each attempt only
        // shows and then hides its loading panel.
        Scenes.LoadTitle();
        DataManager.Instance.PurchaseInapplItems(0);
        GameObject titleLoading = TitleObject().loadingPanel.PurchaseLoading;
        Assert.True(titleLoading.activeSelf);
        Host.RunFrame();
        Assert.False(titleLoading.activeSelf);
        Assert.Equal(2, Host.Logs.Count(l => l == "Connected"));

        // Index 3 uses the shop's loading panel where index 0 used the title's; the connection
        // count staying at 2 means this attempt logs no new connection.
        DataManager.Instance.PurchaseInapplItems(3);
        GameObject shopLoading = UIManager.Instance.loadingPanel.PurchaseLoading;
        Assert.True(shopLoading.activeSelf);
        Host.RunFrame();
        Assert.False(shopLoading.activeSelf);

        Assert.Equal(2, Host.Logs.Count(l => l == "Connected"));
        // Each failed attempt plays only the button clip and grants nothing: diamonds stay at 3
        // and the no-ads button stays visible.
        Assert.Equal(new[] { "ButtonClip", "ButtonClip" }, Played());
        Assert.Equal(3, (int)DataManager.DIAMOND);
        Assert.False(DataManager.Instance.NOADS);
        Assert.True(NoAdsButtonShown());
        Assert.Null(Host.LastRequest);
    }

    [Fact]
    public void PaidPurchaseSendsItsReceiptAndUnconfirmedGrantsNothing()
    {
        DataManager data = Title();
        // Marking dia_2 as paid lets PurchaseInapplItems(2) go as far as sending the receipt for
        // validation.
        UM_InAppPurchaseManager.MarkPaidForTest("dia_2");
        data.PurchaseInapplItems(2);
        GameObject loading = UIManager.Instance.loadingPanel.PurchaseLoading;
        // The 1000-frame cap makes a panel that never closes fail the asserts instead of hanging
        // the test.
        for (int frame = 0; frame < 1000 && loading.activeSelf; frame++)
        {
            Host.RunFrame();
        }

        Assert.False(loading.activeSelf);
        Assert.Equal("https://api.receipts.example/v3/receipt/validation", Host.LastRequest.url);
        Dictionary<string, string> form = Host.LastRequest.form.fields.ToDictionary(f => f.Key, f => f.Value);
        // The uuid must match what the UUID loader returns, and the payload is JSON carrying the
        // package name, product id and a non-empty token.
        Assert.Equal(("android", "YOUR_GAME_ID", Percent.UUIDLoader.tryGetUUID()), (form["os"], form["gameId"], form["uuid"]));
        JsonElement payload = JsonDocument.Parse(form["payload"]).RootElement;
        Assert.Equal("com.example.towerdefense", payload.GetProperty("packageName").GetString());
        Assert.Equal("dia_2", payload.GetProperty("productId").GetString());
        Assert.NotEmpty(payload.GetProperty("token").GetString());
        // With the validation never confirmed, diamonds stay at 3, nothing is reported and no coin
        // clip plays.
        Assert.Equal(3, (int)DataManager.DIAMOND);
        Assert.Empty(Reported());
        Assert.DoesNotContain("CoinClip", Played());
    }

    [Fact]
    public void NoAdsAndDiamondPacksAreGrantedSavedAndShown()
    {
        DataManager data = Title();
        // Package 0 sets NOADS and hides the title's no-ads button.
        data.SuccessPurchasePakage(0);
        Assert.True(data.NOADS);
        Assert.False(NoAdsButtonShown());

        GameObject shop = UIManager.Instance.InappPanel;
        var seen = new List<string>();
        // The shop is reopened before each pack so the test can see each grant close it.
        for (int pack = 1; pack <= 4; pack++)
        {
            shop.SetActive(true);
            data.SuccessPurchasePakage(pack);
            seen.Add($"{(int)DataManager.DIAMOND} {ObscuredPrefs.GetInt("DIAMOND")} {UIManager.Instance.TitleDiamondText.text} {InventoryManager.Instance.InappDiaText.text} {shop.activeSelf}");
        }

        // From 3 diamonds the totals mean packs 1 to 4 add 10, 22, 35 and 50; the field, the saved
        // pref and both diamond texts must agree after each.
        Assert.Equal(new[] { "13 13 13 13 False", "35 35 35 35 False", "70 70 70 70 False", "120 120 120 120 False" }, seen);
        Assert.Equal(new[] { "noads", "dia_1", "dia_2", "dia_3", "dia_4" }, Reported());
        // One coin clip per granted package, five counting the no-ads one.
        Assert.Equal(5, Played().Count(clip => clip == "CoinClip"));
        data = Reopen();
        Assert.True(data.NOADS);
        Assert.Equal(120, (int)DataManager.DIAMOND);
    }

    [Fact]
    public void TowerUnlocksAndLevelPackagesAreGrantedSavedAndShown()
    {
        DataManager data = Title();
        GameObject[] tabs = UIManager.Instance.TitleTogglePanels;
        var seen = new List<string>();
        for (int package = 5; package <= 10; package++)
        {
            UIManager.Instance.InappPanel.SetActive(true);
            data.SuccessPurchasePakage(package);
            // Records the index of the active title tab, or -1 if none, and whether the shop
            // closed.
            seen.Add(Array.FindIndex(tabs, tab => tab.activeSelf) + " " + UIManager.Instance.InappPanel.activeSelf);
        }

        // Packages 5 to 7 and 9 leave tab 1 open, package 8 switches to tab 0 and package 10 to
        // tab 2.
        Assert.Equal(new[] { "1 False", "1 False", "1 False", "0 False", "1 False", "2 False" }, seen);
        // Expected levels of all 29 upgrade items after the six grants; the inventory texts must
        // show the same values and a restart must keep them.
        int[] levels = { 11, 11, 11, 11, 6, 5, 1, 5, 5, 5, 5, 5, 5, 5, 0, 5, 5, 5, 5, 5, 5, 5, 1, 1, 0, 0, 0, 0, 0 };
        Assert.Equal(levels, Levels(data));
        Assert.Equal(levels.Select(l => l.ToString()), InventoryManager.Instance.LevelTexts.Select(text => text.text));
        Assert.Equal(new[] { "new_tower_buffspd", "new_tower_buffdmg", "new_tower_suicide", "pakage_normal", "pakage_special", "pakage_user" }, Reported());
        Assert.Equal(6, Played().Count(clip => clip == "CoinClip"));
        Assert.Equal(levels, Levels(Reopen()));
    }

    [Fact]
    public void RestoreGivesBackAnOwnedNoAdsOnAndroidAndElsewhere()
    {
        DataManager data = Title();
        GameObject loading = TitleObject().loadingPanel.RestoreLoading;
        (bool, bool, bool, bool, bool) Restore(RuntimePlatform platform)
        {
            Application.platform = platform;
            data.RestorePurchase();
            // Read before a frame runs, because the panel closes on the next frame; the tuple then
            // adds the NOADS field, the saved pref and the button's visibility.
            bool shown = loading.activeSelf;
            Host.RunFrame();
            return (shown, loading.activeSelf, data.NOADS, ObscuredPrefs.GetBool("NOADS"), NoAdsButtonShown());
        }

        // Android shows no loading panel and iPhone shows one for a single frame; nothing is
        // restored until noads is marked paid.
        Assert.Equal((false, false, false, false, true), Restore(RuntimePlatform.Android));
        Assert.Equal((true, false, false, false, true), Restore(RuntimePlatform.IPhonePlayer));
        UM_InAppPurchaseManager.MarkPaidForTest("noads");
        Assert.Equal((false, false, true, true, false), Restore(RuntimePlatform.Android));

        // Clearing the field, the pref and the button by hand makes the iPhone path grant no-ads
        // again rather than find it already set.
        data.NOADS = false;
        ObscuredPrefs.SetBool("NOADS", false);
        TitleObject().NoADSButton.gameObject.SetActive(true);
        Assert.Equal((true, false, true, true, false), Restore(RuntimePlatform.IPhonePlayer));
    }

    [Fact]
    public void BossClearIsNewOnlyTheFirstTimeForAStageAndKept()
    {
        DataManager data = Title();
        // The first check for a stage reports a new clear and the next reports it known; stage 1
        // then starts new.
        Assert.False(data.HasClear());
        Assert.True(data.HasClear());
        DataManager.CurrentStageLevelIndex = 1;
        Assert.False(data.HasClear());
        // After quitting and restarting, stages 0 and 1 read as already cleared and stage 2 as
        // new.
        Application.Quit();

        data = Reopen();
        Assert.True(data.HasClear());
        DataManager.CurrentStageLevelIndex = 0;
        Assert.True(data.HasClear());
        DataManager.CurrentStageLevelIndex = 2;
        Assert.False(data.HasClear());
    }
}
