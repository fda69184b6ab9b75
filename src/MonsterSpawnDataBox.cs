using UnityEngine;

/// <summary>
/// What a stage spawns: MobCount enemies, one every SpawnDelay seconds, then its boss.
/// </summary>
[System.Serializable]
public class MonsterSpawnDataBox
{
    public Transform[] MobPrefabs;
    public Transform BossPrefab;
    public int MobCount;
    public float SpawnDelay;
    public int MobHP;
    public int MobGoldCost;
    public int BossHP;
    public int BossGoldCost;
}
