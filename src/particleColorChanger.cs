/*
 * Every frame, in the editor too, copies each entry's gradient into the color-over-lifetime module
 * of every one of its particle systems.
 */
using UnityEngine;

[ExecuteInEditMode]
public class particleColorChanger : MonoBehaviour
{
    [System.Serializable]
    public class colorChange
    {
        public string Name;
        public ParticleSystem[] colored_ParticleSystem;
        public Gradient customer_Gradient;

    }

  
    public colorChange[] colorChangeList;

    void Update()
    {
        for (int i = 0; i < colorChangeList.Length; i++)
        {
            for (int j = 0; j < colorChangeList[i].colored_ParticleSystem.Length; j++)
            {
                // The module is a struct handle, and setting color on this copy still writes
                // through to the particle system.
                ParticleSystem.ColorOverLifetimeModule overLifeTimeModule = colorChangeList[i].colored_ParticleSystem[j].colorOverLifetime;
                overLifeTimeModule.color = colorChangeList[i].customer_Gradient;
            }
        }
    }
}
