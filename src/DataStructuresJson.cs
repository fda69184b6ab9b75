/*
 * Enums for mixed tower kinds, inventory item kinds and enemy traits, stat flow, boss shot types
 * and boss patterns; only names and ordinals are defined here.
 */
using UnityEngine;



#region Abilities

/// <summary>
/// The trailing comments give each member's ordinal, which follows declaration order since no
/// explicit values are set, so inserting a member shifts every later number.
/// </summary>
public enum MIXED_TOWER_TYPE
{
    LINE_NORMAL, //0
    LINE_ICE, //1
    LINE_SUICIDE, //2
    LINE_CHAINLIGHTNING, //3
    LINE_LASERDOT, //4
    LINE_SPLASH, //5
    TRIANGLE_NUCKBACK, //6
    TRIANGLE_ICE, //7
    TRIANGLE_LASERDOT, //8
    GUIDE_NORMAL, //9
    GUIDE_SUICIDE, //10
    WALL_1x1, //11
    SPRINKLER_SPLASH, //12 
    PLUS_DOTLASER, //13
    BACK_TOWER, //14
    CLOSE_3X3, //15
    CLOSE_1X10, //16
    CLOSE_10X1, //17
    BUFF_ATTACKSPD, //18
    BUFF_DAMAGE  //19
};


#endregion

#region Inventory Types
public enum InventoryItemType
{
    TURRET, //0
    HP, //1
    MANA_MAX, //2
    MANA_RECOVERY, //3
    MANA_START //4
};
#endregion

#region Enemy
public enum Monster_Special_Type
{
    NORMAL, //기본형
    ATTACKSPD,
    DAMAGE,
    HP,
    SPEED
};

public enum ENEMY_Stats_Flow
{
    NORMAL,
    POISON
};

public enum EnemyBossShootType
{
    TYPE_1,
    TYPE_2,
    TYPE_3,
    TYPE_4
}

public enum EnemyBossPattern
{
    TYPE_1,
    TYPE_2,
    TYPE_3,
    TYPE_4,
    TYPE_5
}
#endregion
