/*
 * Loops a bullet upward to y = 510 over one second. On arrival a line renderer bolt shows for 0.1
 * s, all monsters flash red, and the next shot fires. One cycle therefore takes about 1.1 s and
 * continues until disable.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SimuLightning : MonoBehaviour
{
    public RectTransform myHead;
    public RectTransform myBullet;
    public LineRenderer myLineRenderer;
    public Image[] monsters;

    void OnEnable()
    {
        myBullet.anchoredPosition = Vector2.zero;
        // Hides the bolt in case the panel was disabled while it was shown.
        myLineRenderer.enabled = false;
        DoBulletAnimation();
    }

    void OnDisable()
    {
        myBullet.DOKill();
    }

    void DoBulletAnimation()
    {
        if (!gameObject.activeInHierarchy) return;
        // The completion callback starts a coroutine, because the bolt needs a timed wait before
        // the relaunch.
        myBullet.DOAnchorPosY(510f, 1f).SetEase(Ease.Linear).OnStart(delegate () { myHead.anchoredPosition = new Vector2(0, -20); }).OnComplete(delegate () { StartCoroutine(DoLineRenderer()); });
    }

    IEnumerator DoLineRenderer()
    {
        // Resets the bullet first, because the next DOAnchorPosY starts from the current position.
        myBullet.anchoredPosition = Vector2.zero;
        DOmonstersHitDurataion();
        myLineRenderer.enabled = true;
        yield return new WaitForSeconds(0.1f);
        myLineRenderer.enabled = false;
        DoBulletAnimation();
    }

    public void DOmonstersHitDurataion()
    {
        for (int i = 0; i < monsters.Length; ++i)
        {
            monsters[i].color = Color.red;
            // Kills the old fade before restarting it, so the red set above is not overwritten.
            monsters[i].DOKill();
            monsters[i].DOColor(Color.white, 5f).SetSpeedBased();
        }
    }

    void Update()
    {
        if (myHead. anchoredPosition.y != 0)
        {
            myHead. anchoredPosition = Vector2.Lerp(myHead.anchoredPosition, Vector2.zero, Time.deltaTime * 11f);
        }
    }
}
