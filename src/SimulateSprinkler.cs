/*
 * Loops a UI demo of a sprinkler volley: bullets launch one by one toward their end points, three
 * of them set off a frame-by-frame explosion on arrival, and the rest snap back to the origin.
 * Each volley restarts when bullet 11 lands, through DOTween callbacks and coroutines, until
 * OnDisable kills the bullet tweens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SimulateSprinkler : MonoBehaviour
{
    public Image[] BombImages;
    public Sprite[] BombAnimationImages;

    public RectTransform[] myBullets;
    /// <summary>
    /// Matched by index to myBullets.
    /// </summary>
    public Vector2[] BulletsEndPos;
    
    void OnEnable()
    {
        for (int i = 0; i < myBullets.Length; i++)
        {
            myBullets[i].anchoredPosition = Vector2.zero;
        }

        for (int i = 0; i < BombImages.Length;i++)
        {
            BombImages[i].enabled = false;
        }

        // Unity cannot start a coroutine on an inactive object, hence the check.
        if(gameObject.activeInHierarchy)
        StartCoroutine(DoBulletAnimation());
    }

    void OnDisable()
    {
        for (int i = 0; i < myBullets.Length; i++)
        {
            myBullets[i].DOKill();
        }
    }

    IEnumerator DoBulletAnimation()
    {
        if (!gameObject.activeInHierarchy)
            yield break;

        for (int i = 0; i < myBullets.Length; i++)
        {
            int index = i;
            if (index == 0)
            {
                // Speed-based, so 750 is units per second and the time depends on distance: 375
                // units takes 0.5 s. Bullets 0, 4 and 9 fly faster and hand off to explosion slots
                // 0, 1 and 2.
                myBullets[index].DOAnchorPos(BulletsEndPos[index], 750f).SetSpeedBased().SetEase(Ease.Linear)
                 .OnComplete(() =>
                 {
                     StartCoroutine(CustomAnimation(0, index));
                 });
            }
            else if (index == 4)
            {
                myBullets[index].DOAnchorPos(BulletsEndPos[index], 750f).SetSpeedBased().SetEase(Ease.Linear)
                 .OnComplete(() =>
                 {
                     StartCoroutine(CustomAnimation(1, index));
                 });
            }
            else if (index == 9)
            {
                myBullets[index].DOAnchorPos(BulletsEndPos[index], 750f).SetSpeedBased().SetEase(Ease.Linear)
                 .OnComplete(() =>
                 {
                     StartCoroutine(CustomAnimation(2, index));
                 });
            }
            else if (index == 11)
            {
                myBullets[index].DOAnchorPos(BulletsEndPos[index], 500f).SetSpeedBased().SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    myBullets[index].anchoredPosition = Vector2.zero;
                    StartCoroutine(DoBulletAnimation());
                });
            }
            else
            {
                myBullets[index].DOAnchorPos(BulletsEndPos[index], 500f).SetSpeedBased().SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    myBullets[index].anchoredPosition = Vector2.zero;
                });
            }

            // Staggers launches, so the twelfth bullet leaves 1.1 s after the first.
            yield return new WaitForSeconds(0.1f);

        }
    }

    /// <summary>
    /// Resets the bullet and shows one explosion slot, then steps through every sprite at 0.05 s
    /// each before hiding it, so eight frames last 0.4 s.
    /// </summary>
    IEnumerator CustomAnimation(int index, int bulletIndex) //DOTween.  프레임 애니메이션 불가. 스크립트로 제작
    {
        myBullets[bulletIndex].anchoredPosition = Vector2.zero;
        BombImages[index].enabled = true;
        BombImages[index].sprite = BombAnimationImages[0];


        WaitForSeconds delay  = new WaitForSeconds(0.05f);

        for (int i = 0; i < BombAnimationImages.Length; i++)
        {
            BombImages[index].sprite = BombAnimationImages[i];
            yield return delay;
        }

        BombImages[index].enabled = false;
    }
}
