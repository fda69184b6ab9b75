/*
 * Checks that a new DataManager starts a player with default currencies, stage and upgrade levels,
 * and that gold set before quitting is read back after a restart on the same prefs folder.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerDataTests : GameTest
{
    [Fact]
    public void NewPlayerGetsDefaultsAndQuitKeepsTheGold()
    {
        DataManager data = new GameObject("DataManager").AddComponent<DataManager>();
        Host.Run(0.1f);

        Assert.Equal(100, (int)DataManager.GOLD);
        Assert.Equal(3, (int)DataManager.DIAMOND);
        Assert.Equal(0, (int)DataManager.CurrentStageLevelIndex);
        // There are twenty-nine upgrade levels: the first five at 1, the other 24 at 0.
        int[] expected = new[] { 1, 1, 1, 1, 1 }.Concat(Enumerable.Repeat(0, 24)).ToArray();
        Assert.Equal(expected, data.UpgradeItemsList.Select(level => (int)level));

        DataManager.GOLD = 250;
        Application.Quit();
        Restart();
        new GameObject("DataManager").AddComponent<DataManager>();
        Host.Run(0.1f);

        Assert.Equal(250, (int)DataManager.GOLD);
    }
}
