/*
 * Fires several beam images at once every second, with a head recoil. The beams show for 0.1 s
 * while all monsters flash red, then stay hidden for 0.9 s. Each cycle starts a new coroutine
 * through DoBulletAnimation until the panel is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SimuTripleLaser : MonoBehaviour
{
    IEnumerator Coroutine;
    public RectTransform myHead;
    public Image[] myBullets;
    public Image[] monsters;

    void OnEnable()
    {
        // Hides all beams on enable, because a disable during the 0.1 s window would leave them
        // visible.
        for (int i = 0; i < myBullets.Length; ++i)
        {
            myBullets[i].enabled = false;
        }
        DoBulletAnimation();
    }

    void OnDisable()
    {
        for (int i = 0; i < myBullets.Length; ++i)
        {
            myBullets[i].DOKill();
        }
    }

    void DoBulletAnimation()
    {
        // Returns without starting a coroutine when inactive, which ends the loop.
        if (!gameObject.activeInHierarchy) return;
        StartCoroutine(LaserShootCoroutine());
    }

    IEnumerator LaserShootCoroutine()
    {
        // Kicks the head down 20 units. Update eases it back at a factor of deltaTime × 11.
        myHead.anchoredPosition = new Vector2(0, -20);
        for (int i = 0; i < myBullets.Length; ++i)
        {
            myBullets[i].enabled = true;
        }
        DOmonstersHitDurataion();
        // The beams stay visible for this 0.1 s, then hide for 0.9 s, giving one shot per second.
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < myBullets.Length; ++i)
        {
            myBullets[i].enabled = false;
        }
        yield return new WaitForSeconds(0.9f);
        DoBulletAnimation();
    }


    public void DOmonstersHitDurataion()
    {
        for (int i = 0; i < monsters.Length; ++i)
        {
            monsters[i].color = Color.red;
            // Kills the prior fade so the red just set stays until the new fade starts.
            monsters[i].DOKill();
            monsters[i].DOColor(Color.white, 5f).SetSpeedBased();
        }
    }
    void Update()
    {
        // Easing continues every frame while y is not exactly zero.
        if (myHead.anchoredPosition.y != 0)
        {
            myHead.anchoredPosition = Vector2.Lerp(myHead.anchoredPosition, Vector2.zero, Time.deltaTime * 11f);
        }
    }
}
