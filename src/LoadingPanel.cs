using UnityEngine;

/// <summary>
/// The overlays shown while a purchase or a restore waits for the store.
/// </summary>
public class LoadingPanel : MonoBehaviour
{
    public GameObject PurchaseLoading;
    public GameObject RestoreLoading;

    public void SetPurchaseLoading(bool tru)
    {
        PurchaseLoading.SetActive(tru);
    }

    public void SetRestoreLoading(bool tru)
    {
        RestoreLoading.SetActive(tru);
    }
}
