using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fires an instant beam once per second: the beam image shows for 0.1 s while all monsters flash
/// red, then stays hidden for 0.9 s. Each cycle starts a new coroutine, and the current coroutine
/// then ends.
/// </summary>
public class SimuLaser : MonoBehaviour
{
    IEnumerator Coroutine;
    public RectTransform myHead;
    public Image myBullet;
    public Image[] monsters;

    void OnEnable()
    {
        DoBulletAnimation();
    }

    void OnDisable()
    {
        myBullet.DOKill();
    }

    void DoBulletAnimation()
    {
        // Stops the chain of new coroutines once the panel is inactive.
        if (!gameObject.activeInHierarchy) return;
        StartCoroutine(LaserShootCoroutine());
    }

    IEnumerator LaserShootCoroutine()
    {
        // Kicks the head down 20 units, which Update eases back.
        myHead.anchoredPosition = new Vector2(0, -20);
        myBullet.enabled = true;
        DOmonstersHitDurataion();
        yield return new WaitForSeconds(0.1f);
        myBullet.enabled = false;
        yield return new WaitForSeconds(0.9f);
        // Starts a fresh coroutine for the next shot, and this one finishes, so only one runs at a
        // time.
        DoBulletAnimation();
    }


    public void DOmonstersHitDurataion()
    {
        for (int i = 0; i < monsters.Length; ++i)
        {
            monsters[i].color = Color.red;
            monsters[i].DOKill();
            // SetSpeedBased makes 5 a speed, so the fade time depends on the color distance.
            monsters[i].DOColor(Color.white, 5f).SetSpeedBased();
        }
    }

    void Update()
    {
        if (myHead. anchoredPosition.y != 0)
        {
            myHead.anchoredPosition = Vector2.Lerp(myHead.anchoredPosition, Vector2.zero, Time.deltaTime * 11f);
        }
    }
}
