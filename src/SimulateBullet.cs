/*
 * On enable, tweens each bullet to its matching target over one second; on disable, kills those
 * tweens.
 */
using UnityEngine;
using DG.Tweening;

public class SimulateBullet : MonoBehaviour
{
    public RectTransform[] bullets;
    /// <summary>
    /// Indexed in step with bullets, so it needs at least as many entries.
    /// </summary>
    public Vector2[] bulletsPositions;

    void OnEnable()
    {
        SetBullets();
    }

    void OnDisable()
    {
        for (int i = 0; i < bullets.Length; i++)
        {
            bullets[i].DOKill();
        }
    }
    public  void SetBullets()
    {
        for (int i = 0; i < bullets.Length; i++)
        {
            bullets[i].DOAnchorPos(bulletsPositions[i], 1f);
        }
    }


}
