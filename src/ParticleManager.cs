using EZ_Pooling;
using UnityEngine;

/// <summary>
/// Holds the particle prefabs and spawns hit and breaking-ice particles through the pool while the
/// particles setting is on.
/// </summary>
public class ParticleManager : MonoBehaviour
{
    public static ParticleManager Instance = null;

    public bool ParticleisOn = true;

    public Transform AttackParticle_Normal;
    public Transform AttackParticle_AttackSpd;
    public Transform AttackParticle_Speed;
    public Transform AttackParticle_HP;
    public Transform AttackParticle_Damage;

    public Transform DeadParticle_Normal;
    public Transform DeadParticle_AttackSpd;
    public Transform DeadParticle_Speed;
    public Transform DeadParticle_HP;
    public Transform DeadParticle_Damage;
    public Transform BossDeadParticle;

    // One a DamageType, in its order.
    public Transform[] HittedParticles;
    public Transform BreakingIceParticle;

    void Awake()
    {
        Instance = this;
    }

    public void HittedParticle(Vector2 position, int damageType)
    {
        if (!ParticleisOn) return;
        EZ_PoolManager.Spawn(HittedParticles[damageType], position, Quaternion.identity);
    }

    public void SpawnBreakingIce(Vector3 position, int sortingOrder)
    {
        if (!ParticleisOn) return;
        Transform ice = EZ_PoolManager.Spawn(BreakingIceParticle, position, Quaternion.identity);
        ice.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder;
    }
}
