/*
 * Tests enemy behaviour in the running game, driven frame by frame through Host. Each test loads
 * the title scene, sets the stage level, then loads the in-game scene. It places enemies directly
 * with StageManager.SpawnEnemy, runs time forward with Host.Run or Host.RunFrame, and asserts on
 * position, movement state, health, currencies, sounds and UI text. Play pushes the stage
 * spawner's delay far out so only the test's own enemies appear. Hit places a missile on an enemy
 * and checks that it is spent within one frame. NextSpawn instead waits for the stage spawner's
 * own enemies.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EnemyTests : GameTest
{
    /// <summary>
    /// These are the spawn settings the stage spawner reads. Tests change them after the title
    /// scene and before LoadInGame, so the in-game scene starts with the changed values.
    /// </summary>
    static MonsterSpawnDataBox Box => DataManager.Instance.mobSpawnDataBox;

    static void Title(int level)
    {
        Scenes.LoadTitle();
        Host.RunFrame();
        // The level index is written after the title scene has run a frame and before the in-game
        // scene loads. Stage-dependent results follow it, such as the first boss on stage 3 paying
        // diamonds.
        DataManager.CurrentStageLevelIndex = level;
    }

    static void Play(int level = 0)
    {
        Title(level);
        // A 1000-second delay is far longer than any test runs, so the enemies present are the
        // ones the test spawns itself.
        Box.SpawnDelay = 1000f;
        Scenes.LoadInGame();
        Host.RunFrame();
    }

    /// <summary>
    /// Places an enemy of the given prefab straight into the stage with health hp and a fixed fifth
    /// argument of 5. The default hp of 10 is the amount the regular-mob tests count down from.
    /// </summary>
    static Enemy Spawn(Transform prefab, float x, float y, int hp = 10) =>
        StageManager.Instance.SpawnEnemy(prefab, new Vector3(x, y), hp, 5);

    static void Hit(BulletType type, Enemy e, float damage, float skill = 0f)
    {
        // The missile sits on the enemy's own position, so the single frame that follows is enough
        // for it to hit. Its being inactive afterwards shows it was spent.
        Missile m = Scenes.PlaceMissile(type, e.ReturnMyVector(), damage, skill);
        Host.RunFrame();
        Assert.False(m.gameObject.activeSelf);
    }

    static float X(Enemy e) => e.ReturnMyVector().x;

    static float Y(Enemy e) => e.ReturnMyVector().y;

    static Color Body(Enemy e) => e.transform.Find("Body").GetComponent<SpriteRenderer>().color;

    static bool Shown(string name) => GameObject.Find(name) != null;

    static int Played(System.Func<SoundManager, AudioClip> clip) =>
        SoundManager.Instance.Source.played.Count(c => c == clip(SoundManager.Instance));

    /// <summary>
    /// Counts enemyList, runs up to 200 frames until the list grows, then returns the entry at the
    /// old count. If nothing spawns in time, that index is out of range and the test fails instead
    /// of hanging.
    /// </summary>
    static Enemy NextSpawn()
    {
        int n = StageManager.enemyList.Count;
        for (int i = 0; i < 200 && StageManager.enemyList.Count == n; i++)
        {
            Host.RunFrame();
        }
        return StageManager.enemyList[n];
    }

    [Fact]
    public void StageSpawnsTheBoxEnemiesOnTheTopRowThenTheBoss()
    {
        // Stage 5 runs with an HP-special prefab appended, three mobs and a one-second delay. It
        // places mobs at x = 0, 1, 2 on row y = 8, then the boss at x = 2, with health 10, 10, 15
        // and 100. The boss starts idle and nearly invisible, and the counter shows all four.
        Title(5);
        Box.MobPrefabs = Box.MobPrefabs.Append(Scenes.EnemyPrefab("MobHP", EnemyType.NORMAL, Monster_Special_Type.HP)).ToArray();
        Box.MobCount = 3;
        Box.SpawnDelay = 1f;
        Scenes.LoadInGame();
        Host.RunFrame();

        Enemy[] spawned = new[] { 0, 1, 2, 2 }.Select(x =>
        {
            Enemy e = NextSpawn();
            Assert.Equal(new Vector2(x, 8), e.ReturnMyVector());
            return e;
        }).ToArray();
        Enemy boss = spawned[3];
        Assert.Equal(new[] { 10f, 10f, 15f, 100f }, spawned.Select(e => e.health));
        Assert.Equal(EnemyType.BOSS, boss.myEnemyType);
        Assert.Equal(Enemy_Movement_Flow.IDLE, boss.CurrentMovementStats);
        Assert.True(boss.transform.localScale.x < 0.1f);
        Assert.Equal("4", UIManager.Instance.EnemyText.text);

        // After 1.1 s the boss attacks while the mobs walk. Over the next second the mobs drop
        // 0.32, 0.48 and 0.32 units and the boss keeps its row.
        Host.Run(1.1f);
        Assert.Equal(Enemy_Movement_Flow.ATTACKING, boss.CurrentMovementStats);
        Assert.All(spawned.Take(3), e => Assert.Equal(Enemy_Movement_Flow.WALKING, e.CurrentMovementStats));
        float[] before = spawned.Select(Y).ToArray();
        Host.Run(1f);
        Assert.Equal(new[] { 0.32f, 0.48f, 0.32f, 0f }, spawned.Select((e, i) => (float)System.Math.Round(before[i] - Y(e), 3)));

        // Removing one mob outright lowers the enemy counter from 4 to 3.
        spawned[0].InstanceDie(false);
        Assert.Equal("3", UIManager.Instance.EnemyText.text);
    }

    [Fact]
    public void WalkersSwellAtTheCastleThenHitItAndTheFallenCastleEndsTheStage()
    {
        // The castle starts at 3 HP. mob and strong walk toward it, idle waits far up at y = 6,
        // and killed is removed before it arrives.
        Play();
        StageManager.Instance.CastleHP = 3;
        Enemy mob = Spawn(Box.MobPrefabs[0], 0, 2);
        Enemy strong = Spawn(Scenes.EnemyPrefab("MobDamage", EnemyType.NORMAL, Monster_Special_Type.DAMAGE), 1, 2.5f);
        Enemy idle = Spawn(Box.MobPrefabs[0], 3, 6);
        Enemy killed = Spawn(Box.MobPrefabs[0], 2, 2);
        Host.Run(2f);
        // Two seconds in, mob has dropped from y = 2 to about 1.7.
        Assert.Equal(1.7f, Y(mob), 0.01f);

        Host.Run(3f);
        Assert.True(mob.transform.localScale.x > 1.1f);
        float swellY = Y(mob);
        // A knockback during the swell does not move it: its Y is still swellY after it has hit.
        mob.InstanceNuckBack(1f);
        killed.TakeDamage(10);
        // The two start clips come from mob and strong. killed died before arriving, and the
        // castle is not hurt until a swell ends.
        Assert.Equal(2, Played(s => s.MonsterHitCastleStartClip));
        Assert.Equal(3f, StageManager.Instance.CastleHP);
        Host.Run(0.5f);
        // Half a second later mob's hit takes the castle from 3 to 2, and mob is deactivated where
        // it stood.
        Assert.Equal(2f, StageManager.Instance.CastleHP);
        Assert.False(mob.gameObject.activeSelf);
        Assert.Equal(swellY, Y(mob));
        Assert.Equal(1, Played(s => s.MonsterHitCastleClip));
        Assert.True(GameManager.GameStarted);

        Host.Run(2f);
        // strong's hit brings the castle from 2 to 0, which ends the game. Gold is 105, the
        // starting 100 plus 5 for killed. idle then stops moving.
        Assert.Equal(0f, StageManager.Instance.CastleHP);
        Assert.False(strong.gameObject.activeSelf);
        Assert.False(GameManager.GameStarted);
        Assert.Equal(105, (int)DataManager.GOLD);
        float y = Y(idle);
        Host.Run(1f);
        Assert.Equal(y, Y(idle));
    }

    [Fact]
    public void MissilesFreezeKnockBackKillAndHurtARegularEnemy()
    {
        Play();
        Enemy mob = Spawn(Box.MobPrefabs[0], 0, 6);
        Host.Run(1.1f);
        Transform ice = mob.transform.Find("FreezeImage");

        Hit(BulletType.NORMAL, mob, 0);
        // This is a freeze with skill 1. After 0.3 s the mob is frozen, cyan, shows its ice, and
        // the freeze sound has played once.
        Hit(BulletType.FREEZING, mob, 0, 1f);
        Host.Run(0.3f);
        Assert.Equal(Enemy_Movement_Flow.FREEZING, mob.CurrentMovementStats);
        Assert.Equal(Color.cyan, Body(mob));
        Assert.True(ice.gameObject.activeSelf);
        Assert.Equal(1, Played(s => s.FreezeClip));
        float y = Y(mob);
        // While frozen, a knockback of 2 leaves Y unchanged 0.5 s later.
        Hit(BulletType.NUCKBACK, mob, 0, 2f);
        Host.Run(0.5f);
        Assert.Equal(y, Y(mob));

        // 1.1 s after the freeze hit the mob has thawed: walking, white, ice hidden, and the
        // breaking-ice particle shown. A knockback of 2 now lifts it by 1.9 to 2 units.
        Host.Run(0.3f);
        Assert.Equal(Enemy_Movement_Flow.WALKING, mob.CurrentMovementStats);
        Assert.Equal(Color.white, Body(mob));
        Assert.False(ice.gameObject.activeSelf);
        Assert.True(Shown("BreakingIceParticle"));
        Hit(BulletType.NUCKBACK, mob, 0, 2f);
        Host.Run(0.3f);
        Assert.InRange(Y(mob), y + 1.9f, y + 2f);

        // A SUICIDE hit of only 1 damage still removes a mob with 10 health.
        Hit(BulletType.FREEZING, mob, 0, 10f);
        Hit(BulletType.SUICIDE, mob, 1);
        Assert.False(mob.gameObject.activeSelf);

        // Spawn hands back the same removed object, reused.
        Assert.Same(mob, Spawn(Box.MobPrefabs[0], 0, 6));
        Host.Run(1.1f);
        // The full HP bar is 4.26 wide. 4 damage leaves 6 of 10 health, so the bar shrinks to 4.26
        // × 0.6 ≈ 2.556, the body turns red-tinted, and the damage text reads 4.
        Assert.Equal(4.26f, mob.HPProgressBar.localScale.x, 0.001f);
        Hit(BulletType.NORMAL, mob, 4);
        Assert.Equal(6f, mob.health);
        Assert.Equal(4.26f * 0.6f, mob.HPProgressBar.localScale.x, 0.001f);
        Assert.True(Body(mob).g < 0.5f);
        Assert.Equal("4", GameObject.Find("MobDamageText").GetComponent<Text>().text);
        // There are seven hit sounds, one per missile in this test: NORMAL, FREEZING, NUCKBACK
        // twice, FREEZING, SUICIDE and NORMAL.
        Assert.Equal(7, Played(s => s.MonsterHittedClip));
        Assert.True(Shown("Hitted_NORMAL"));
    }

    [Fact]
    public void LethalHitsPayOnceLeaveNoIceAndHitsDuringTheScaleInLastTheirFullTime()
    {
        Play();
        // A lethal freezing hit kills the mob. The next mob spawned is not cyan, so no ice carries
        // over.
        Hit(BulletType.FREEZING, Spawn(Box.MobPrefabs[0], 0, 6), 10, 3f);
        Enemy mob = Spawn(Box.MobPrefabs[0], 0, 6);
        Assert.NotEqual(Color.cyan, Body(mob));
        Hit(BulletType.SUICIDE, mob, 10);
        // Gold is 110: 100 plus 5 for each of the two kills, each paid once.
        Assert.Equal(110, (int)DataManager.GOLD);

        // These three mobs are hit during their first second, while the other tests wait 1.1 s.
        // They get a three-second freeze, a blackhole and a knockback of 1.
        Enemy frozen = Spawn(Box.MobPrefabs[0], 0, 6);
        Enemy held = Spawn(Box.MobPrefabs[0], 3, 6);
        Enemy pushed = Spawn(Box.MobPrefabs[0], 6, 6);
        Hit(BulletType.FREEZING, frozen, 0, 3f);
        Scenes.PlaceBlackhole(held.ReturnMyVector());
        Hit(BulletType.NUCKBACK, pushed, 0, 1f);
        Host.Run(2.8f);
        // At 2.8 s frozen has not moved, held is still in the hole, and pushed sits between 6 and
        // 6.5, so its knockback still took effect.
        Assert.Equal(6f, Y(frozen));
        Assert.Equal(Enemy_Movement_Flow.BLACKHOLE, held.CurrentMovementStats);
        Assert.InRange(Y(pushed), 6f, 6.5f);

        // By 3.1 s both the freeze and the hole have ended: both mobs walk, with no ice.
        Host.Run(0.3f);
        Assert.Equal(Enemy_Movement_Flow.WALKING, frozen.CurrentMovementStats);
        Assert.False(frozen.transform.Find("FreezeImage").gameObject.activeSelf);
        Assert.Equal(Enemy_Movement_Flow.WALKING, held.CurrentMovementStats);
    }

    [Fact]
    public void LightningChainsAndSplashReachesTheEnemiesAround()
    {
        Play();
        Enemy hit = Spawn(Box.MobPrefabs[0], 0, 6);
        Enemy near = Spawn(Box.MobPrefabs[0], 1, 6);
        Enemy far = Spawn(Box.MobPrefabs[0], 3, 6);
        Host.Run(1.1f);

        // LIGHTNING for 3 with skill 1 reaches the neighbour one unit away but not the mob three
        // away: health goes 10 → 7, 7, 10.
        Hit(BulletType.LIGHTNING, hit, 3, 1f);
        Assert.Equal(new[] { 7f, 7f, 10f }, new[] { hit.health, near.health, far.health });
        Assert.True(Shown("Hitted_LIGHTNING"));

        // SPLASH for 2 with skill 1.5 covers the same two: 7 → 5.
        Hit(BulletType.SPLASH, hit, 2, 1.5f);
        Assert.Equal(new[] { 5f, 5f, 10f }, new[] { hit.health, near.health, far.health });
        Assert.True(Shown("Hitted_SPLASH"));
    }

    [Fact]
    public void DeadEnemiesPayGoldAndTheBossPaysDiamondsThenGold()
    {
        // On stage 3, a 10-damage hit kills a 10-health mob: gold goes 100 → 105, stage gold reads
        // 5, and the coin and death particle show.
        Play(3);
        Enemy mob = Spawn(Box.MobPrefabs[0], 0, 6);
        Hit(BulletType.NORMAL, mob, 10);
        Assert.False(mob.gameObject.activeSelf);
        Assert.Equal(105, (int)DataManager.GOLD);
        Assert.Equal(5, (int)DataManager.Instance.GetOnStageGold);
        Assert.Equal("105", UIManager.Instance.IngameGoldText.text);
        Assert.True(Shown("MobCoin"));
        Assert.True(Shown("DeadParticle_Normal"));

        // The boss lingers after the lethal hit: still active at 0.9 s with diamonds at 3, gone by
        // 1.1 s with diamonds at 8.
        Enemy boss = Spawn(Box.BossPrefab, 2, 8, 100);
        Hit(BulletType.NORMAL, boss, 100);
        Host.Run(0.9f);
        Assert.True(boss.gameObject.activeSelf);
        Assert.Equal(3, (int)DataManager.DIAMOND);
        Host.Run(0.2f);
        Assert.False(boss.gameObject.activeSelf);
        Assert.Equal(8, (int)DataManager.DIAMOND);
        Assert.Equal("8", UIManager.Instance.IngameDiaText.text);
        Assert.True(UIManager.Instance.DiaImage.enabled);

        // A second boss on the same stage pays gold instead, 105 → 405. It leaves diamonds at 8
        // and hides the diamond image.
        Hit(BulletType.NORMAL, Spawn(Box.BossPrefab, 2, 8, 100), 100);
        Host.Run(1.1f);
        Assert.Equal(405, (int)DataManager.GOLD);
        Assert.Equal(8, (int)DataManager.DIAMOND);
        Assert.False(UIManager.Instance.DiaImage.enabled);

        // With particles off and gold set to 1,999,999,998, a kill leaves gold at exactly
        // 2,000,000,000 and shows no death particle.
        ParticleManager.Instance.ParticleisOn = false;
        DataManager.GOLD = 1999999998;
        Hit(BulletType.NORMAL, Spawn(Box.MobPrefabs[1], 0, 6), 10);
        Assert.Equal(2000000000, (int)DataManager.GOLD);
        Assert.False(Shown("DeadParticle_Speed"));
    }

    [Fact]
    public void EnemyHitsATowerEveryScaledIntervalThenWalksOn()
    {
        // Stage 70 places a tower with 10 health at (0, 6) and an attack-speed mob 1.5 units above
        // it. The loop records the time and mob Y of each frame where tower health drops.
        Play(70);
        PlayerTower tower = Scenes.PlaceTower(new Vector2(0, 6), 10);
        Enemy mob = Spawn(Scenes.EnemyPrefab("MobAtkSpd", EnemyType.NORMAL, Monster_Special_Type.ATTACKSPD), 0, 7.5f);
        var hits = new List<(float t, float y)>();
        for (float t = 0; t < 5; t += 0.02f)
        {
            float hp = tower.health;
            Host.RunFrame();
            if (tower.health < hp)
            {
                hits.Add((t, Y(mob)));
            }
        }

        // The tower takes five hits, 0.44 to 0.5 s apart, with the mob holding within 0.1 units
        // meanwhile. The fifth removes the tower, and the mob then walks on more than 0.3 units.
        Assert.Equal(5, hits.Count);
        Assert.All(hits.Skip(1).Select((h, i) => h.t - hits[i].t), gap => Assert.InRange(gap, 0.44f, 0.5f));
        Assert.InRange(hits[0].y - hits[4].y, 0f, 0.1f);
        Assert.Equal(5, Played(s => s.EnemyHitTurretClip));
        Assert.False(tower.gameObject.activeSelf);
        Assert.True(Y(mob) < hits[4].y - 0.3f);
    }

    [Fact]
    public void BlackholeHoldsRegularEnemiesUntilItReleasesButNotTheBoss()
    {
        Play();
        Enemy mob = Spawn(Box.MobPrefabs[0], 0, 6);
        Enemy boss = Spawn(Box.BossPrefab, 1, 6, 100);
        Host.Run(1.1f);
        // The hole at (0.5, 5.5) lies between the mob at x = 0 and the boss at x = 1.
        Blackhole hole = Scenes.PlaceBlackhole(new Vector2(0.5f, 5.5f));
        Host.Run(1f);
        // After a second the mob sits within 0.05 of the hole's centre, while the boss keeps
        // attacking at y = 6.
        Assert.Equal(Enemy_Movement_Flow.BLACKHOLE, mob.CurrentMovementStats);
        Assert.True(Vector2.Distance(mob.ReturnMyVector(), hole.transform.position) < 0.05f);
        Assert.Equal(Enemy_Movement_Flow.ATTACKING, boss.CurrentMovementStats);
        Assert.Equal(6f, Y(boss));

        // 3.5 s after placement the hole is gone and the mob walks on below 5.4.
        Host.Run(2.5f);
        Assert.False(hole.gameObject.activeSelf);
        Assert.Equal(Enemy_Movement_Flow.WALKING, mob.CurrentMovementStats);
        Assert.True(Y(mob) < 5.4f);

        Scenes.PlaceBlackhole(mob.ReturnMyVector());
        Host.Run(0.1f);
        Assert.Equal(Enemy_Movement_Flow.BLACKHOLE, mob.CurrentMovementStats);
        // Killed while held and respawned as the same object, the mob can still be caught by a
        // later hole.
        mob.TakeDamage(10);
        Assert.Same(mob, Spawn(Box.MobPrefabs[0], 3, 3));
        Host.Run(1.1f);
        Scenes.PlaceBlackhole(mob.ReturnMyVector());
        Host.Run(0.1f);
        Assert.Equal(Enemy_Movement_Flow.BLACKHOLE, mob.CurrentMovementStats);

        // Frozen in the new hole: the first hole's release passes it by, the new one's keeps the ice.
        Hit(BulletType.FREEZING, mob, 0, 4f);
        // With a freeze of 4, it is still frozen at 2.1 s and 3.1 s, and walking and white again
        // by 4.2 s.
        Host.Run(2.1f);
        Assert.Equal(Enemy_Movement_Flow.FREEZING, mob.CurrentMovementStats);
        Host.Run(1f);
        Assert.Equal(Enemy_Movement_Flow.FREEZING, mob.CurrentMovementStats);
        Host.Run(1.1f);
        Assert.Equal(Enemy_Movement_Flow.WALKING, mob.CurrentMovementStats);
        Assert.Equal(Color.white, Body(mob));
    }

    [Fact]
    public void BossPatrolsShootsOnColumnsSpawnsMinionsAndShowsItsHP()
    {
        // Stage 10 uses columns up to GridXMax 3. Over 10 s the loop tracks the boss's X range and
        // the time and X of each new attack sound.
        Play(10);
        StageManager.Instance.GridXMax = 3;
        Enemy boss = Spawn(Box.BossPrefab, 1, 8, 100);
        var attacks = new List<(float t, float x)>();
        float minX = 1, maxX = 1;
        for (float t = 0; t < 10; t += 0.02f)
        {
            Host.RunFrame();
            minX = Mathf.Min(minX, X(boss));
            maxX = Mathf.Max(maxX, X(boss));
            if (Played(s => s.BossAttackClip) > attacks.Count)
            {
                attacks.Add((t, X(boss)));
            }
        }

        // The boss patrols from x = 0 to x = 2 and attacks within 0.21 of a whole column, roughly
        // a second or more apart.
        Assert.InRange(minX, -0.02f, 0.01f);
        Assert.InRange(maxX, 1.99f, 2.02f);
        Assert.All(attacks, a => Assert.InRange(a.x - Mathf.Round(a.x), -0.21f, 0.21f));
        float[] gaps = attacks.Skip(1).Select((a, i) => a.t - attacks[i].t).ToArray();
        Assert.InRange(gaps.Min(), 0.99f, 1.05f);
        Assert.Equal("Boss1_Attack", boss.transform.Find("Body").GetComponent<Animator>().currentState);
        // Castle HP equals 20 minus the attacks made before 8.6 s. The boss has spawned three
        // minions.
        Assert.Equal(20 - attacks.Count(a => a.t < 8.6f), StageManager.Instance.CastleHP);
        Assert.Equal(3, StageManager.enemyList.Count(e => e.myEnemyType == EnemyType.BOSS_SPAWNED));

        Assert.Equal(1f, UIManager.Instance.BossHPBar.fillAmount);
        // SUICIDE for 25 does not kill the boss: 100 → 75 health, fill 0.75. The freeze that
        // follows leaves it attacking.
        Hit(BulletType.SUICIDE, boss, 25);
        Hit(BulletType.FREEZING, boss, 0, 5f);
        Assert.True(boss.isAlive);
        Assert.Equal(0.75f, UIManager.Instance.BossHPBar.fillAmount);
        Assert.Equal(Enemy_Movement_Flow.ATTACKING, boss.CurrentMovementStats);
    }

    [Fact]
    public void InstantEffectsSkipTheBossAndTheHitFeedback()
    {
        Play();
        Enemy mob = Spawn(Box.MobPrefabs[0], 0, 6);
        Enemy boss = Spawn(Box.BossPrefab, 3, 8, 100);
        Host.Run(1.1f);

        // InstanceDamage takes 3 health (10 → 7) with no tint or damage text.
        mob.InstanceDamage(3);
        Host.RunFrame();
        Assert.Equal(7f, mob.health);
        Assert.Equal(Color.white, Body(mob));
        Assert.False(Shown("MobDamageText"));

        // The boss ignores freeze and knockback and stays at y = 8. The frozen mob does not move
        // either.
        mob.InstanceFreeze(0.5f);
        boss.InstanceFreeze(5f);
        mob.InstanceNuckBack(2f);
        boss.InstanceNuckBack(2f);
        float y = Y(mob);
        Host.Run(0.3f);
        Assert.Equal(Enemy_Movement_Flow.FREEZING, mob.CurrentMovementStats);
        Assert.Equal(Enemy_Movement_Flow.ATTACKING, boss.CurrentMovementStats);
        Assert.Equal(y, Y(mob));
        Assert.Equal(8f, Y(boss));

        // After 0.6 s the 0.5 s freeze is over, and a knockback of 1 lifts the mob by 0.9 to 1
        // unit.
        Host.Run(0.3f);
        mob.InstanceNuckBack(1f);
        Host.Run(0.2f);
        Assert.InRange(Y(mob), y + 0.9f, y + 1f);

        // InstanceDie(false) removes the mob with no particle, and InstanceDie(true) shows one.
        // Neither pays gold, which stays at 100.
        mob.InstanceDie(false);
        Assert.False(mob.gameObject.activeSelf);
        Assert.False(Shown("DeadParticle_Normal"));
        Spawn(Box.MobPrefabs[0], 0, 6).InstanceDie(true);
        Assert.True(Shown("DeadParticle_Normal"));
        Assert.Equal(100, (int)DataManager.GOLD);
    }
}
