/*
 * Holds the scene's UI references, wired per scene, and copies game values into them on request:
 * gold and diamonds from DataManager, the enemy count from StageManager's list, and the boss HP as
 * a fill fraction. Each setter writes only the field it names, so a scene must have wired that
 * field before calling it. Instance is the UIManager that woke last.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene's texts, images and panels, which the scene fills in the inspector.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager Instance = null;

    public LoadingPanel loadingPanel;
    public Text IngameGoldText;
    public Text IngameDiaText;
    public Text TitleDiamondText;
    public Text EnemyText;
    public Image DiaImage;
    public Image BossHPBar;
    public GameObject InappPanel;
    public GameObject[] TitleTogglePanels;

    void Awake()
    {
        Instance = this;
    }

    // The diamond image beside the in-game reward.
    public bool SetDiaImage
    {
        set { DiaImage.enabled = value; }
    }

    public void SetIngameGoldText()
    {
        IngameGoldText.text = DataManager.GOLD.ToString();
    }

    public void SetIngameDiaText()
    {
        IngameDiaText.text = DataManager.DIAMOND.ToString();
    }

    public void SetTitleDiamondText()
    {
        TitleDiamondText.text = DataManager.DIAMOND.ToString();
    }

    public void SetEnemyText()
    {
        EnemyText.text = StageManager.enemyList.Count.ToString();
    }

    public void SetBossHP(float current, float max)
    {
        // The bar fills by current over max, so 50 of 100 HP gives a half-filled bar; max must be
        // above zero.
        BossHPBar.fillAmount = current / max;
    }

    public void SetInappPanel(bool tru)
    {
        InappPanel.SetActive(tru);
    }

    public void SetTitleTogglePanel(int index)
    {
        // Shows only the panel at index and hides the rest; an index outside the array hides them
        // all.
        for (int i = 0; i < TitleTogglePanels.Length; i++)
        {
            TitleTogglePanels[i].SetActive(i == index);
        }
    }
}
