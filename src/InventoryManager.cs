/*
 * Copies DataManager's upgrade levels into its own array on ResetOnPurchase, then later writes
 * them, and the diamond count, into the shop's texts. SetAllPakageTexts shows only that copy, so
 * until ResetOnPurchase is first called it writes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The inventory and shop texts: the diamonds and the level of each UpgradeItemsList entry.
/// </summary>
public class InventoryManager : MonoBehaviour
{
    public static InventoryManager Instance = null;

    public Text InappDiaText;
    public Text[] LevelTexts;
    int[] levels = new int[0];

    void Awake()
    {
        Instance = this;
    }

    public void SetInappDiaText()
    {
        InappDiaText.text = DataManager.DIAMOND.ToString();
    }

    public void ResetOnPurchase()
    {
        levels = new int[DataManager.Instance.UpgradeItemsList.Count];
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i] = DataManager.Instance.UpgradeItemsList[i];
        }
    }

    public void SetAllPakageTexts()
    {
        // Stops at the shorter of the two arrays: 29 texts and 20 levels fill only the first 20
        // texts.
        for (int i = 0; i < LevelTexts.Length && i < levels.Length; i++)
        {
            LevelTexts[i].text = levels[i].ToString();
        }
    }
}
