/*
 * Loops a bullet upward to y = 510 in 0.7 s. On arrival the monster turns cyan and an ice overlay
 * appears. A second coroutine clears the ice after 0.5 s, and the next shot follows after the same
 * wait, so one cycle takes about 1.2 s.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SimuIce : MonoBehaviour
{
    public RectTransform myHead;
    public RectTransform myBullet;
    public Image monster;
    public Image IceImage;

    void OnEnable()
    {
        myBullet.anchoredPosition = Vector2.zero;
        // Clears any freeze left from a disable that happened mid-cycle.
        monster.color = Color.white;
        IceImage.enabled = false;
        DoBulletAnimation();
    }

    void OnDisable()
    {
        myBullet.DOKill();
    }

    void DoBulletAnimation()
    {
        if (!gameObject.activeInHierarchy) return;
        // The hit handler is a coroutine, so the callback must start it with StartCoroutine rather
        // than call it directly.
        myBullet.DOAnchorPosY(510f, 0.7f).SetEase(Ease.Linear).OnStart(delegate () { myHead.anchoredPosition = new Vector2(0, -20); }).OnComplete(delegate () { StartCoroutine(DOmonstersHitDurataion()); });
    }

    IEnumerator SetRealeaseIce()
    {
        yield return new WaitForSeconds(0.5f);
        monster.color = Color.white;
        IceImage.enabled = false;
    }

    /// <summary>
    /// Despite the name, this freezes the monster instead of fading it red.
    /// </summary>
    IEnumerator DOmonstersHitDurataion()
    {
        myBullet.anchoredPosition = Vector2.zero;
        monster.color = Color.cyan;
        IceImage.enabled = true;
        // Runs the release separately. Both it and the relaunch wait 0.5 s, so the thaw and the
        // next shot land together.
        StartCoroutine(SetRealeaseIce());
        yield return new WaitForSeconds(0.5f);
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
