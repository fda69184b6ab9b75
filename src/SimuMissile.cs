/*
 * Loops a missile straight up to y = 510 in 0.7 s while the head recoils downward. Each arrival
 * flashes the monster red and chains the next launch from the completion callback.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SimuMissile : MonoBehaviour
{
    public RectTransform myHead;
    public RectTransform myBullet;
    public Image monster;

    void OnEnable()
    {
        myBullet.anchoredPosition = Vector2.zero;
        DoBulletAnimation();
    }

    void OnDisable()
    {
        // Killing the tween before its completion prevents the relaunch callback from running.
        myBullet.DOKill();
    }

    void DoBulletAnimation()
    {
        // Stops the chain once the panel is inactive in the hierarchy.
        if (!gameObject.activeInHierarchy) return;
        myHead.anchoredPosition = new Vector2(0, -20);
        myBullet.DOAnchorPosY(510f, 0.7f).SetEase(Ease.Linear).OnComplete(delegate () { DOmonstersHitDurataion(); });
    }

    public void DOmonstersHitDurataion()
    {
        // Returns the missile to the origin, because the next tween starts from wherever it sits.
        myBullet.anchoredPosition = Vector2.zero;
        monster.color = Color.red;
        monster.DOKill();
        // The fade uses 5 as a speed rather than a duration.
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
