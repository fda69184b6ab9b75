using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The title scene's shop parts that DataManager finds by the object name "TitleManager".
/// </summary>
public class TitleManager : MonoBehaviour
{
    public LoadingPanel loadingPanel;
    public Button NoADSButton;
}
