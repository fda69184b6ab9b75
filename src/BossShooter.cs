using DG.Tweening;
using EZ_Pooling;
using UnityEngine;

/// <summary>
/// A boss's gun (its child "BossShooter"): shoots straight down its column at the castle and spawns
/// the boss's minions on its row.
/// </summary>
public class BossShooter : MonoBehaviour
{
    public Transform Bullet;
    public Transform SpawnedMob;
    public float BulletSpeed = 6f;
    public float BulletDamage = 1f;

    Enemy boss;

    public void Init(Enemy enemy)
    {
        boss = enemy;
    }

    public void Shoot()
    {
        Transform bullet = EZ_PoolManager.Spawn(Bullet, transform.position, Quaternion.identity);
        bullet.DOMoveY(StageManager.Instance.Castle.position.y, BulletSpeed).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() =>
        {
            EZ_PoolManager.Despawn(bullet);
            StageManager.Instance.OnPlayerHitted(BulletDamage);
        });
    }

    public void RandomSpawn()
    {
        MonsterSpawnDataBox box = DataManager.Instance.mobSpawnDataBox;
        Vector3 position = new Vector3(Random.Range(0, StageManager.Instance.GridXMax), boss.ReturnMyVector3().y);
        StageManager.Instance.SpawnEnemy(SpawnedMob, position, box.MobHP, box.MobGoldCost);
    }
}
