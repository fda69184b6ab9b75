/*
 * Tracks health for a damageable unit. Init sets both current and starting health. TakeDamage
 * subtracts and calls the virtual Die once health reaches zero while alive, and Die despawns the
 * object to the pool.
 */
using EZ_Pooling;
using UnityEngine;

public class LivingEntity : MonoBehaviour, IDamageable
{
    public float startingHealth { get; protected set; }

    public float health { get; protected set; }

    public bool isAlive;

    public virtual void Init(int lev, int hp, int MobGoldCost)
    {
        startingHealth = hp;
        health = startingHealth;

        isAlive = true;
    }

    public virtual void TakeDamage(float damage)
    {
        health -= damage;

        if (health <= 0 && isAlive)
        {
            Die();
        }
    }

    [ContextMenu("Self Destruct")]
    public virtual void Die()
    {
        isAlive = false;
        EZ_PoolManager.Despawn(transform);
    }
}
