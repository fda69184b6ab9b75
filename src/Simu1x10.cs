/*
 * Plays a looping one-second attack demo on a UI panel. A coroutine turns the particle on, knocks
 * the head down, and flashes every monster red. Update then eases the head back to the origin. The
 * coroutine is created fresh on each enable and stopped on disable.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Simu1x10 : MonoBehaviour
{

    IEnumerator myCoroutine;
    public Transform myParticle;
    public RectTransform myHead;
    public Image[] monsters;

    void OnEnable()
    {
        // A new enumerator is created on each enable, so a re-enabled panel starts from the top of
        // the loop.
        myCoroutine = DoParticle();
        myParticle.gameObject.SetActive(false);
        StartCoroutine(myCoroutine);
    }

    void OnDisable()
    {
        StopCoroutine(myCoroutine);
    }
    void Update()
    {
        // The head eases toward zero with a factor of deltaTime × 11, which is about 0.18 per
        // frame at 60 fps.
        if (myHead.anchoredPosition.y != 0)
        {
            myHead.anchoredPosition = Vector2.Lerp(myHead.anchoredPosition, Vector2.zero, Time.deltaTime * 11f);
        }
    }

    public void DOmonstersHitDurataion()
    {
        for (int i = 0; i < monsters.Length; ++i)
        {
            // Stops the previous fade before resetting to red, so overlapping hits restart
            // cleanly.
            monsters[i].DOKill();
            monsters[i].color = Color.red;
            monsters[i].DOColor(Color.white, 5f).SetSpeedBased();
        }
    }

    IEnumerator DoParticle()
    {
        WaitForSeconds t = new WaitForSeconds(1f);
        // Each pass lasts one second. The particle is hidden at the end of one pass and shown
        // again at the start of the next.
        while (true)
        {
            myParticle.gameObject.SetActive(true);
            myHead.anchoredPosition = new Vector2(0, -20);
            DOmonstersHitDurataion();
            yield return t;
            myParticle.gameObject.SetActive(false);
        }
    }
}
