/*
 * Runs a stage in the in-game scene. Awake publishes Instance, empties the static enemyList and
 * fills CastleHP; Start sets GameManager.GameStarted and starts the spawner, which reads
 * DataManager's spawn data and places enemies through the pool, updating the enemy text after
 * each. Boss bullets lower the castle's HP through OnPlayerHitted, and at 0 GameStarted is
 * cleared, which the spawner checks after each wait.
 */
using System.Collections;
using System.Collections.Generic;
using EZ_Pooling;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs a stage: spawns its enemies through the pool along the top row, then its boss, and keeps the
/// castle's HP; the stage ends when the castle falls.
/// </summary>
public class StageManager : MonoBehaviour
{
    public static List<Enemy> enemyList = new List<Enemy>();
    public static StageManager Instance = null;

    public int GridXMax = 5;
    public float TopRowY = 8f;
    public Transform Castle;
    public float CastleMaxHP = 20f;
    public float CastleHP;

    public Transform MobCoin;
    public Transform MobDamageText;

    void Awake()
    {
        Instance = this;
        enemyList.Clear();
        CastleHP = CastleMaxHP;
    }

    void Start()
    {
        GameManager.GameStarted = true;
        StartCoroutine(SpawnStage());
    }

    IEnumerator SpawnStage()
    {
        MonsterSpawnDataBox box = DataManager.Instance.mobSpawnDataBox;
        WaitForSeconds delay = new WaitForSeconds(box.SpawnDelay);

        // Mob i waits SpawnDelay, then takes prefab i % MobPrefabs.Length at column i % GridXMax;
        // with 6 mobs and GridXMax 5, mob 5 goes back to column 0.
        for (int i = 0; i < box.MobCount; i++)
        {
            yield return delay;
            // Checked after each wait, so once the castle has fallen no further enemy is spawned,
            // the boss included.
            if (!GameManager.GameStarted) yield break;
            SpawnEnemy(box.MobPrefabs[i % box.MobPrefabs.Length], new Vector3(i % GridXMax, TopRowY), box.MobHP, box.MobGoldCost);
        }

        yield return delay;
        if (!GameManager.GameStarted) yield break;
        // Integer division centres the boss: GridXMax 5 gives column 2.
        SpawnEnemy(box.BossPrefab, new Vector3(GridXMax / 2, TopRowY), box.BossHP, box.BossGoldCost);
    }

    public Enemy SpawnEnemy(Transform prefab, Vector3 position, int hp, int goldCost)
    {
        Enemy enemy = EZ_PoolManager.Spawn(prefab, position, Quaternion.identity).GetComponent<Enemy>();
        enemy.Init(DataManager.CurrentStageLevelIndex, hp, goldCost);
        UIManager.Instance.SetEnemyText();
        return enemy;
    }

    public void SpawnMobCoin(Vector3 position)
    {
        StartCoroutine(DespawnLater(EZ_PoolManager.Spawn(MobCoin, position, Quaternion.identity)));
    }

    public void SpawnMobDamageText(float damage, Vector3 position)
    {
        Transform text = EZ_PoolManager.Spawn(MobDamageText, position, Quaternion.identity);
        text.GetComponent<Text>().text = damage.ToString();
        StartCoroutine(DespawnLater(text));
    }

    /// <summary>
    /// Coins and damage texts go back to the pool half a second after they appear.
    /// </summary>
    IEnumerator DespawnLater(Transform target)
    {
        yield return new WaitForSeconds(0.5f);
        EZ_PoolManager.Despawn(target);
    }

    public void OnPlayerHitted(float damage)
    {
        CastleHP -= damage;
        // HP is clamped at 0 and GameStarted is cleared, which stops the spawner and makes
        // Program's screen mark the castle FALLEN.
        if (CastleHP <= 0)
        {
            CastleHP = 0;
            GameManager.GameStarted = false;
        }
    }
}
