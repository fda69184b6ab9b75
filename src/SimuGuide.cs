/*
 * Loops a homing-style shot from the origin to (620, 440) over one second while the head recoils
 * diagonally. Each arrival flashes the monster and fires again from the tween's completion
 * callback.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SimuGuide : MonoBehaviour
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
        myBullet.DOKill();
    }

    void DoBulletAnimation()
    {
        // Stops the callback chain once the panel is no longer active in the hierarchy.
        if (!gameObject.activeInHierarchy) return;
        myHead.anchoredPosition = new Vector2(-20, -20);
        // Ease.InBack pulls the bullet slightly backward before it accelerates toward the target.
        myBullet.DOAnchorPos(new Vector2(620, 440), 1f).SetEase(Ease.InBack).OnComplete(delegate () { DOmonstersHitDurataion(); });
    }

    public void DOmonstersHitDurataion()
    {
        // The bullet must return to the origin here, because the next tween starts from its
        // current position.
        myBullet.anchoredPosition = Vector2.zero;
        monster.color = Color.red;
        monster.DOKill();
        monster.DOColor(Color.white, 5f).SetSpeedBased();
        DoBulletAnimation();
    }

    void Update()
    {
        // The y test gates both axes, so the x offset of -20 eases back while y is nonzero. The
        // rate is 7, slower than the other panels' 11.
        if (myHead.anchoredPosition.y != 0)
        {
            myHead.anchoredPosition = Vector2.Lerp(myHead.anchoredPosition, Vector2.zero, Time.deltaTime * 7f);
        }
    }
}
