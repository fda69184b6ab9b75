/*
 * Fires three bullets side by side to y = 530 in 0.6 s. On arrival it freezes three monsters cyan
 * with ice overlays. After 0.5 s the ice is cleared and the next volley fires. The arrays are
 * paired by index, so bullet i hits monster i and ice image i.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SimuTripleIce : MonoBehaviour
{
    public RectTransform myHead;
    public RectTransform[] myBullets;
    public Image[] monsters;
    public Image[] IceImages;
    /// <summary>
    /// Target x offsets for the three lanes. The length must be at least missileMax.
    /// </summary>
    float[] BulletXPositions = { -100f, 0f, 100f };
    /// <summary>
    /// Fixes the loop counts. myBullets, monsters and IceImages each need at least 3 elements.
    /// </summary>
    int missileMax = 3;
    void OnEnable()
    {
        for (int i = 0; i < missileMax; ++i)
        {
            myBullets[i].anchoredPosition = Vector2.zero;
            monsters[i].color = Color.white;
            IceImages[i].enabled = false;
        }

        DoBulletAnimation();
    }

    void OnDisable()
    {
        for (int i = 0; i < missileMax; ++i)
        {
            myBullets[i].DOKill();
        }
    }

    void DoBulletAnimation()
    {
        if (!gameObject.activeInHierarchy) return;
        myHead.anchoredPosition = new Vector2(0, -20);
        for (int i = 0; i < missileMax; ++i)
        {
            // Copies the loop variable for the lambda. In the index-2 case it is only compared,
            // not captured.
            int thisIndex = i;
            // All three tweens have the same duration and start together, so only the last one
            // needs to trigger the hit and relaunch the volley.
            if (thisIndex == 2)
            {
                myBullets[thisIndex].DOAnchorPos(new Vector2(BulletXPositions[thisIndex], 530f), 0.6f).SetEase(Ease.Linear).OnComplete(delegate () { StartCoroutine(DOmonstersHitDurataion()); });
            }
            else
            {
                myBullets[thisIndex].DOAnchorPos(new Vector2(BulletXPositions[thisIndex], 530f), 0.6f).SetEase(Ease.Linear);
            }
        }
    }



    IEnumerator SetRealeaseIce()
    {
        yield return new WaitForSeconds(0.5f);
        // Thaws every lane together after 0.5 s.
        for (int i = 0; i < missileMax; ++i)
        {
            monsters[i].color = Color.white;
            IceImages[i].enabled = false;
        }
    }

    IEnumerator DOmonstersHitDurataion()
    {
        for (int i = 0; i < missileMax; ++i)
        {
            // Returns each bullet to the origin, so the next DOAnchorPos flies from the start
            // again.
            myBullets[i].anchoredPosition = Vector2.zero;
            monsters[i].color = Color.cyan;
            IceImages[i].enabled = true;
        }
        StartCoroutine(SetRealeaseIce());
        // The wait matches the thaw delay, so the freeze clears just as the next volley leaves.
        // Flight plus wait gives a cycle of about 1.1 s.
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
