/*
 * Repeatedly launches a bullet upward to y = 510. On impact it shows an explosion image that steps
 * through its sprite frames. All monsters flash red, and the next launch waits until the frames
 * have finished. The chain of tween callback, hit handler, coroutine and relaunch runs until the
 * panel is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SimuBomb : MonoBehaviour
{
    public RectTransform myHead;
    public RectTransform myBullet;
    public Image SimuBombParticle;
    public Sprite[] SimuBombImages;
    public Image[] monsters;

    void OnEnable()
    {
        myBullet.anchoredPosition = Vector2.zero;
        // Hides the explosion image in case a disable happened mid-animation.
        SimuBombParticle.enabled = false;
        DoBulletAnimation();
    }

    void OnDisable()
    {
        myBullet.DOKill();
    }

    void DoBulletAnimation()
    {
        if (!gameObject.activeInHierarchy) return;
        // The head kick runs in OnStart, so it fires when the tween actually begins, not when it
        // is created.
        myBullet.DOAnchorPosY(510f, 0.7f).SetEase(Ease.Linear).OnStart(delegate () { myHead.anchoredPosition = new Vector2(0, -20f); }).OnComplete(delegate () { OnBombHitted(); });
    }

    void OnBombHitted()
    {
        SimuBombParticle.enabled = true;
        myBullet.anchoredPosition = Vector2.zero;
        DOmonstersHitDurataion();
        // The next launch is deferred to the coroutine. With 10 sprites there are about 0.5 s of
        // frames before it.
        StartCoroutine(CustomAnimation());
    }

    IEnumerator CustomAnimation()
    {
        WaitForSeconds t = new WaitForSeconds(0.05f);
        // Shows each frame for 0.05 s. With an empty array the image hides and relaunches in the
        // same frame.
        for (int i = 0; i < SimuBombImages.Length; i++)
        {
            SimuBombParticle.sprite = SimuBombImages[i];
            yield return t;
        }
        SimuBombParticle.enabled = false;
        DoBulletAnimation();
    }

    public void DOmonstersHitDurataion()
    {
        for (int i = 0; i < monsters.Length; ++i)
        {
            // The fade back to white uses 5 as a speed because of SetSpeedBased.
            monsters[i].color = Color.red;
            monsters[i].DOKill();
            monsters[i].DOColor(Color.white, 5f).SetSpeedBased();
        }
    }

    void Update()
    {
        if (myHead.anchoredPosition.y != 0)
        {
            myHead.anchoredPosition = Vector2.Lerp(myHead.anchoredPosition, Vector2.zero, Time.deltaTime * 11f);
        }
    }
}
