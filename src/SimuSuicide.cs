/*
 * Loops a bullet up to y = 510 in 0.7 s. Each arrival flashes the monster red and relaunches from
 * the completion callback. The head recoil is set in OnStart, when the tween begins.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SimuSuicide : MonoBehaviour
{
    public RectTransform myHead;
    public RectTransform myBullet;
    public Image monster;

    void OnEnable()
    {
        // Starts every enable from the origin so an interrupted flight does not resume.
        myBullet.anchoredPosition = Vector2.zero;
        DoBulletAnimation();
    }

    void OnDisable()
    {
        myBullet.DOKill();
    }

    void DoBulletAnimation()
    {
        if (!gameObject.activeInHierarchy) return;
        // OnStart applies the recoil when the tween starts playing, not when it is built.
        myBullet.DOAnchorPosY(510f, 0.7f).SetEase(Ease.Linear).OnStart(delegate () { myHead.anchoredPosition = new Vector2(0, -20); }).OnComplete(delegate () { DOmonstersHitDurataion(); });
    }

    public void DOmonstersHitDurataion()
    {
        // The reset is required because the next tween moves from the current position.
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
