/*
 * Fires a set of beam images together once per second. They show for 0.1 s while all monsters
 * flash red, then stay hidden for 0.9 s. The panel has no head recoil, and each cycle starts a
 * fresh coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SimuPlusLaser : MonoBehaviour
{
    IEnumerator Coroutine;
    public Image[] myBullets;
    public Image[] monsters;

    void OnEnable()
    {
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
        // Ends the repeating cycle once the panel is inactive.
        if (!gameObject.activeInHierarchy) return;
        StartCoroutine(LaserShootCoroutine());
    }

    IEnumerator LaserShootCoroutine()
    {
        // All beams switch together, and any number of them works, including zero.
        for (int i = 0; i < myBullets.Length; ++i)
        {
            myBullets[i].enabled = true;
        }
        DOmonstersHitDurataion();
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < myBullets.Length; ++i)
        {
            myBullets[i].enabled = false;
        }
        yield return new WaitForSeconds(0.9f);
        // Queues the next one-second cycle as a new coroutine, and this one then ends.
        DoBulletAnimation();
    }


    public void DOmonstersHitDurataion()
    {
        for (int i = 0; i < monsters.Length; ++i)
        {
            monsters[i].color = Color.red;
            // Kills any running fade so the new red flash restarts the 5-speed fade from red.
            monsters[i].DOKill();
            monsters[i].DOColor(Color.white, 5f).SetSpeedBased();
        }
    }
}
