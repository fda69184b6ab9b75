/*
 * Toggles a particle object while enabled: each loop pass activates it, waits one second, then
 * deactivates it before the next pass activates it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Simu_BuffDmg : MonoBehaviour
{
    /// <summary>
    /// Stored so OnDisable stops this exact coroutine instance.
    /// </summary>
    IEnumerator myCoroutine;
    public Transform myParticle;

    void OnEnable()
    {
        myCoroutine = DoParticle();
        myParticle.gameObject.SetActive(false);
        StartCoroutine(myCoroutine);
    }

    void OnDisable()
    {
        StopCoroutine(myCoroutine);
    }

    IEnumerator DoParticle()
    {
        WaitForSeconds delay = new WaitForSeconds(1f);
        while (true)
        {
            myParticle.gameObject.SetActive(true);
            yield return delay;
            myParticle.gameObject.SetActive(false);
        }
    }


}
