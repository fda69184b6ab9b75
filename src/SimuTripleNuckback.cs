/*
 * Loops a UI demo of a three-way knockback shot: monsters walk down while bullets fly up, and on
 * impact the monsters flash red and are pushed back up before the cycle repeats. DoBulletAnimation
 * and DOmonstersHitDurataion pass control to each other through DOTween completion callbacks.
 * OnEnable resets positions and starts the loop, OnDisable kills the movement tweens, and Update
 * eases the head's recoil back to rest.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;



public class SimuTripleNuckback : MonoBehaviour
{
    public RectTransform myHead;
    public RectTransform[] myBullets;
    public RectTransform[] monsters;
    public Image[] monstersImage;

    /// <summary>
    /// Monsters start at, and are knocked back to, y 460, and bullets fly to y 500. The x arrays
    /// are indexed by monster and bullet, so each list may hold at most three entries.
    /// </summary>
    float mobUpPos = 460f;
    float missileUpPos = 500f;
    float[] mobXPositions = new float[3] { -128f, 0f, 128f };
    float[] BulletXPositions = new float[3] { -100f, 0f, 100f };

    void OnEnable()
    {
        for (int i = 0; i < monsters.Length; i++)
        {
            monsters[i].anchoredPosition = new Vector2(mobXPositions[i], mobUpPos);
        }

        for (int i = 0; i < myBullets.Length;i++)
        {
            myBullets[i].anchoredPosition = Vector2.zero;
            
        }

        DoBulletAnimation();
    }

    void OnDisable()
    {
        for (int i = 0; i < myBullets.Length; i++)
        {
            myBullets[i].DOKill();
        }
        for (int i = 0; i < monsters.Length; i++)
        {
            monsters[i].DOKill();
        }
    }

    void DoBulletAnimation()
    {
        // Keeps new tweens from starting while the object is inactive.
        if (!gameObject.activeInHierarchy)
            return;
        for (int i = 0; i < monsters.Length; i++)
        {
            monsters[i].DOAnchorPosY(280f, 0.5f).SetEase(Ease.Linear);
        }

        // Recoil: the head drops 20 units, and Update pulls it back toward zero.
        myHead.anchoredPosition = new Vector2(0, -20f);

        for (int i = 0; i < myBullets.Length; i++)
        {
            int index = i;
            // Only bullet 2's arrival triggers the hit, so one callback drives the next step.
            // Monsters and bullets both move for 0.5 s, so they meet together.
            if (index == 2)
            {
                myBullets[index].DOAnchorPos(new Vector2(BulletXPositions[i], missileUpPos), 0.5f).SetEase(Ease.Linear)
               .OnComplete(() =>
               {
                   // On bullet Arrived
                   DOmonstersHitDurataion();
               });
            }
            else //나머지 총알들
            {
                myBullets[index].DOAnchorPos(new Vector2(BulletXPositions[i], missileUpPos), 0.5f).SetEase(Ease.Linear)
               .OnComplete(() =>
               {
                   // On bullet Arrived
               });
            }

        }
    }

   

    void DOmonstersHitDurataion()
    {
        if (!gameObject.activeInHierarchy)
            return;
        for (int i = 0; i < myBullets.Length; i++)
        {
            myBullets[i].anchoredPosition = Vector2.zero;
        }

        for (int i = 0; i < monstersImage.Length; i++)
        {
            int index = i;
            // Only monster 0's knockback completion restarts the shot, which keeps a single loop
            // alive.
            if (index == 0)
            {
                monstersImage[index].DOKill();
                monstersImage[index].color = Color.red; //flashing

                // Speed-based, so 5 is a rate of color change rather than a duration.
                monstersImage[index].DOColor(Color.white, 5f).SetSpeedBased(); //color
                monsters[index].DOAnchorPosY(mobUpPos, 0.5f).SetEase(Ease.OutSine)
                 .OnComplete(() =>
                 {
                     DoBulletAnimation();
                 });
            }
            else
            {
                monstersImage[index].DOKill();
                monstersImage[index].color = Color.red; //flashing

                monstersImage[index].DOColor(Color.white, 5f).SetSpeedBased(); //color
                monsters[index].DOAnchorPosY(mobUpPos, 0.5f).SetEase(Ease.OutSine);
            }

        }
    }

    private void Update()
    {
        if (myHead.anchoredPosition.y != 0f)
            myHead.anchoredPosition = Vector2.Lerp(myHead.anchoredPosition, Vector2.zero, Time.deltaTime * 11f);

    }
}
