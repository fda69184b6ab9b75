/*
 * Shared gameplay data: a serializable struct of a tower's base stats, plus enums naming damage,
 * bullet, tower, enemy, enemy movement and scene kinds, with no behavior of their own.
 */
using UnityEngine;

/// <summary>
/// Serializable so Unity can show and store these stats in the Inspector when they sit in a
/// serialized field.
/// </summary>
[System.Serializable]
public struct TowerDefaultStats
{
    public int ManaUse;
    public float LifeTime;
    public float Damage;

    public float SkillDamage;

    public float AttackSpeed;
}

public enum DamageType
{
    NORMAL,
    LASER,
    LIGHTNING,
    SPLASH,
    SUICIDE,
    NUCKBACK,
    ICE,
    CLOSE
}

public enum BulletType
{
    NORMAL,
    NUCKBACK,
    FREEZING,
    LASER_DOT,
    SUICIDE,
    LIGHTNING,
    SPLASH
}

public enum TowerType
{
    BASIC,
    THREE,
    GUIDE,
    CLOSE_3X3,
    CLOSE_1X10,
    CLOSE_10X1,
    WALL,
    SPRINKLER,
    PLUS,
    BACK,
    BUFF_DAMAGE,
    BUFF_ATTACKSPD
}

public enum EnemyType
{
    NORMAL,
    BOSS,
    BOSS_SPAWNED
}

public enum Enemy_Movement_Flow
{
    IDLE,
    WALKING,
    NUCKBACK,
    FREEZING,
    BOSS,
    ATTACKING,
    BLACKHOLE
}

public enum CurrentSceneStats
{
    TITLE,
    INGAME,
    ENDING
}
