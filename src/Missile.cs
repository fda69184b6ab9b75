using System.Linq;
using EZ_Pooling;
using UnityEngine;

/// <summary>
/// A tower's missile (layer 17). The enemy it hits takes its damage by type; lightning and splash
/// missiles deal their own damage to the enemies around.
/// </summary>
public class Missile : MonoBehaviour
{
    public float damage;
    public BulletType myType;
    public float skillValue;

    public void OnHittedEnemy(Enemy enemy)
    {
        Vector2 hitPos = enemy.ReturnMyVector();
        Enemy[] others = StageManager.enemyList.Where(e => e != enemy && e.isAlive).ToArray();

        if (myType == BulletType.LIGHTNING)
        {
            enemy.InstanceDamage(damage);
            // The chain jumps to the skillValue living enemies nearest to the one hit.
            foreach (Enemy e in others.OrderBy(e => Vector2.Distance(e.ReturnMyVector(), hitPos)).Take((int)skillValue))
            {
                e.SetHittedPosAndType(DamageType.LIGHTNING, e.ReturnMyVector());
                e.TakeDamage(damage);
            }
        }
        else if (myType == BulletType.SPLASH)
        {
            foreach (Enemy e in others.Where(e => Vector2.Distance(e.ReturnMyVector(), hitPos) <= skillValue))
            {
                e.SetHittedPosAndType(DamageType.SPLASH, e.ReturnMyVector());
                e.TakeDamage(damage);
            }
        }

        EZ_PoolManager.Despawn(transform);
    }
}
