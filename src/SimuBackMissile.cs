/*
 * Loops a bullet straight down from the origin to y = -560 over 0.7 s while the head recoils
 * upward. Each arrival flashes the monster and fires the next shot from the completion callback.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SimuBackMissile : MonoBehaviour
{
    public RectTransform myHead;
    public RectTransform myBullet;
    public Image monster;

    void OnEnable()
    {
        // The bullet starts each enable from the origin, so a run cut off mid-flight does not
        // resume partway.
        myBullet.anchoredPosition = Vector2.zero;
        DoBulletAnimation();
    }

    void OnDisable()
    {
        // Killing the tween stops its OnComplete from firing, which ends the callback chain.
        myBullet.DOKill();
    }

    void DoBulletAnimation()
    {
        // Guards the callback chain from restarting once the panel is inactive.
        if (!gameObject.activeInHierarchy) return;
        myHead.anchoredPosition = new Vector2(0, 20);
        myBullet.DOAnchorPosY(-560f, 0.7f).SetEase(Ease.Linear).OnComplete(delegate () { DOmonstersHitDurataion(); });
    }

    public void DOmonstersHitDurataion()
    {
        // Resets the bullet before the next tween starts, because every tween runs from its
        // current position.
        myBullet.anchoredPosition = Vector2.zero;
        monster.color = Color.red;
        monster.DOKill();
        monster.DOColor(Color.white, 5f).SetSpeedBased();
        DoBulletAnimation();
    }

    void Update()
    {
        if (myHead.anchoredPosition.y != 0)
        {
            myHead.anchoredPosition = Vector2.Lerp(myHead.anchoredPosition, Vector2.zero, Time.deltaTime * 11f);
        }
    }
}
