// The host's part of the start: builds in code the objects that the "Title" and in-game scenes
// hold, with their inspector values. Art and sound are blank placeholders.
using System;
using System.Linq;
using System.Reflection;
using EZ_Pooling;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Scene names passed to Host.LoadScene; Program.Screen compares Host.ActiveScene with InGame
    /// to decide whether to show the stage.
    /// </summary>
    public const string Title = "Title";
    public const string InGame = "InGame";

    public static void LoadTitle() => Host.LoadScene(Title, BuildTitle);

    public static void LoadInGame() => Host.LoadScene(InGame, BuildInGame);

    /// <summary>
    /// Makes a new object and parents it under parent's transform, so it moves with its parent and
    /// is inactive in the hierarchy whenever the parent is.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        var g = new GameObject(name);
        g.transform.parent = parent.transform;
        return g;
    }

    static GameObject Hidden(GameObject parent, string name)
    {
        GameObject g = Child(parent, name);
        g.SetActive(false);
        return g;
    }

    static Text NewText(GameObject parent, string name) => Child(parent, name).AddComponent<Text>();

    static LoadingPanel NewLoadingPanel(GameObject parent)
    {
        LoadingPanel panel = Child(parent, "LoadingPanel").AddComponent<LoadingPanel>();
        panel.PurchaseLoading = Hidden(panel.gameObject, "PurchaseLoading");
        panel.RestoreLoading = Hidden(panel.gameObject, "RestoreLoading");
        return panel;
    }

    /// <summary>
    /// Every public AudioClip field of SoundManager gets a blank clip named after the field, so a
    /// clip field added to SoundManager is filled here with no change to this code.
    /// </summary>
    static void NewSoundManager()
    {
        SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.Source = sound.gameObject.AddComponent<AudioSource>();
        foreach (var field in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            field.SetValue(sound, new AudioClip { name = field.Name });
        }
    }

    // A prefab with a blank sprite, for particles, coins and texts.
    static Transform Placeholder(string name)
    {
        GameObject g = Host.Prefab(name);
        g.AddComponent<SpriteRenderer>();
        return g.transform;
    }

    /// <summary>
    /// Builds an enemy prefab on layer 8 with a 0.4 radius collider, a Rigidbody2D, an Enemy of the
    /// given type and trait, and Body and HPProgressBar children. A boss also gets an Animator,
    /// myBossIndex 1 and a BossShooter; other enemies get a FreezeImage.
    /// </summary>
    public static Transform EnemyPrefab(string name, EnemyType type, Monster_Special_Type trait)
    {
        GameObject root = Host.Prefab(name);
        root.layer = 8;
        root.AddComponent<CircleCollider2D>().radius = 0.4f;
        root.AddComponent<Rigidbody2D>();
        Enemy enemy = root.AddComponent<Enemy>();
        enemy.myEnemyType = type;
        enemy.MonsterSpecialType = trait;
        GameObject body = Child(root, "Body");
        body.AddComponent<SpriteRenderer>();
        enemy.HPProgressBar = Child(root, "HPProgressBar").transform;
        if (type == EnemyType.BOSS)
        {
            body.AddComponent<Animator>();
            enemy.myBossIndex = 1;
            BossShooter shooter = Child(root, "BossShooter").AddComponent<BossShooter>();
            shooter.Bullet = Placeholder("BossBullet");
            // The minion prefab comes from a call to this same method with BOSS_SPAWNED, which
            // takes the else branch, so the recursion stops after one level.
            shooter.SpawnedMob = EnemyPrefab("BossMinion", EnemyType.BOSS_SPAWNED, Monster_Special_Type.NORMAL);
        }
        else
        {
            Child(root, "FreezeImage").AddComponent<SpriteRenderer>();
        }
        return root.transform;
    }

    static void BuildTitle()
    {
        // The DataManager and its spawn data are built only when DataManager.Instance is null;
        // otherwise the one already set is used as it is.
        if (DataManager.Instance == null)
        {
            DataManager data = new GameObject("DataManager").AddComponent<DataManager>();
            // Sizes the inspector arrays: 25 turret costs, empty deck lists, and 20 entries each
            // for mana use and lifetimes.
            data.DEAFULT_TURRET_COST = new int[25];
            data.PlayerDeckStats = new PlayerDeckStats[0];
            data.SkillDeckStats = new PlayerDeckStats[0];
            data.ManaUseData = new[] { 3, 5, 4, 6, 5, 7, 6, 8, 4, 5, 6, 2, 7, 6, 4, 5, 5, 5, 3, 3 };
            data.LifeTimeData = new float[20];
            // StageManager spawns mob i from MobPrefabs[i % 2] (Mob, MobSpeed, Mob and so on)
            // every 3 seconds. With 6 mobs, the boss comes after the seventh wait, 21 seconds in.
            data.mobSpawnDataBox = new MonsterSpawnDataBox
            {
                MobPrefabs = new[]
                {
                    EnemyPrefab("Mob", EnemyType.NORMAL, Monster_Special_Type.NORMAL),
                    EnemyPrefab("MobSpeed", EnemyType.NORMAL, Monster_Special_Type.SPEED),
                },
                BossPrefab = EnemyPrefab("Boss1", EnemyType.BOSS, Monster_Special_Type.NORMAL),
                MobCount = 6,
                SpawnDelay = 3f,
                MobHP = 10,
                MobGoldCost = 5,
                BossHP = 100,
                BossGoldCost = 3,
            };
        }

        GameObject canvas = new GameObject("Canvas");
        // Named "TitleManager" because Program.Screen finds it by that name; its loading panel is
        // separate from the UIManager's panel under the canvas.
        TitleManager title = new GameObject("TitleManager").AddComponent<TitleManager>();
        title.loadingPanel = NewLoadingPanel(title.gameObject);
        title.NoADSButton = Child(canvas, "NoADSButton").AddComponent<Button>();

        UIManager ui = new GameObject("UIManager").AddComponent<UIManager>();
        ui.loadingPanel = NewLoadingPanel(canvas);
        ui.TitleDiamondText = NewText(canvas, "TitleDiamondText");
        ui.InappPanel = Hidden(canvas, "InappPanel");
        // The first panel starts shown and the other two hidden, which is the state
        // SetTitleTogglePanel(0) gives.
        ui.TitleTogglePanels = new[] { Child(canvas, "TurretPanel"), Hidden(canvas, "SpecialPanel"), Hidden(canvas, "PlayerPanel") };

        InventoryManager inventory = new GameObject("InventoryManager").AddComponent<InventoryManager>();
        inventory.InappDiaText = NewText(canvas, "InappDiaText");
        inventory.LevelTexts = Enumerable.Range(0, 29).Select(i => NewText(canvas, "LevelText" + i)).ToArray();

        NewSoundManager();
    }

    static void BuildInGame()
    {
        GameObject canvas = new GameObject("Canvas");
        UIManager ui = new GameObject("UIManager").AddComponent<UIManager>();
        ui.loadingPanel = NewLoadingPanel(canvas);
        ui.IngameGoldText = NewText(canvas, "GoldText");
        ui.IngameDiaText = NewText(canvas, "DiaText");
        ui.EnemyText = NewText(canvas, "EnemyText");
        ui.DiaImage = Child(canvas, "DiaImage").AddComponent<Image>();
        ui.DiaImage.enabled = false;
        ui.BossHPBar = Child(canvas, "BossHPBar").AddComponent<Image>();
        ui.InappPanel = Hidden(canvas, "InappPanel");
        NewSoundManager();

        ParticleManager particles = new GameObject("ParticleManager").AddComponent<ParticleManager>();
        // Every public Transform field of ParticleManager (each attack and dead particle, the boss
        // death particle and the breaking ice) gets a blank prefab named after the field.
        foreach (var field in typeof(ParticleManager).GetFields().Where(f => f.FieldType == typeof(Transform)))
        {
            field.SetValue(particles, Placeholder(field.Name));
        }
        // One prefab per DamageType name, in the enum's value order, which is the order
        // ParticleManager.HittedParticle indexes by its int damageType.
        particles.HittedParticles = System.Enum.GetNames(typeof(DamageType)).Select(n => Placeholder("Hitted_" + n)).ToArray();

        // The castle sits on layer 15 with a 10 by 1 box at (2, 0); its y is where BossShooter's
        // bullets stop and deal their damage.
        GameObject castle = new GameObject("Castle");
        castle.layer = 15;
        castle.AddComponent<BoxCollider2D>().size = new Vector2(10f, 1f);
        castle.transform.position = new Vector3(2f, 0f);

        // In Unity, AddComponent runs Awake at once but Start only later, so Castle, MobCoin and
        // MobDamageText below are set before Start begins spawning.
        StageManager stage = new GameObject("StageManager").AddComponent<StageManager>();
        stage.Castle = castle.transform;
        stage.MobCoin = Placeholder("MobCoin");
        GameObject damageText = Host.Prefab("MobDamageText");
        damageText.AddComponent<Text>();
        stage.MobDamageText = damageText.transform;
    }

    // What the player's towers put on the grid: a missile, a tower or a black hole.
    static Transform missile, tower, blackhole;

    /// <summary>
    /// The missile prefab, on layer 17 with a 0.2 radius collider, is built on the first call and
    /// kept. Each call spawns a copy through the pool and then sets its type, damage and
    /// skillValue, overwriting those of any reused copy.
    /// </summary>
    public static Missile PlaceMissile(BulletType type, Vector2 position, float damage, float skillValue)
    {
        if (missile == null)
        {
            missile = Host.Prefab("Missile").transform;
            missile.gameObject.layer = 17;
            missile.gameObject.AddComponent<CircleCollider2D>().radius = 0.2f;
            missile.gameObject.AddComponent<Missile>();
        }
        Missile m = EZ_PoolManager.Spawn(missile, position, Quaternion.identity).GetComponent<Missile>();
        m.myType = type;
        m.damage = damage;
        m.skillValue = skillValue;
        return m;
    }

    /// <summary>
    /// The tower prefab, on layer 9, is built once. Each spawn is initialised with hp as Init's
    /// second argument; the tower command passes 10.
    /// </summary>
    public static PlayerTower PlaceTower(Vector2 position, int hp)
    {
        if (tower == null)
        {
            tower = Host.Prefab("Tower").transform;
            tower.gameObject.layer = 9;
            tower.gameObject.AddComponent<BoxCollider2D>();
            tower.gameObject.AddComponent<PlayerTower>();
        }
        PlayerTower t = EZ_PoolManager.Spawn(tower, position, Quaternion.identity).GetComponent<PlayerTower>();
        t.Init(1, hp, 0);
        return t;
    }

    /// <summary>
    /// Built once on layer 16 with a radius 1 collider. Blackhole starts its release timer in
    /// OnEnable, so each spawn from the pool starts a fresh LifeTime countdown.
    /// </summary>
    public static Blackhole PlaceBlackhole(Vector2 position)
    {
        if (blackhole == null)
        {
            blackhole = Host.Prefab("Blackhole").transform;
            blackhole.gameObject.layer = 16;
            blackhole.gameObject.AddComponent<CircleCollider2D>().radius = 1f;
            blackhole.gameObject.AddComponent<Blackhole>();
        }
        return EZ_PoolManager.Spawn(blackhole, position, Quaternion.identity).GetComponent<Blackhole>();
    }

    // A tower preview of the inventory screen: built hidden with blank art in every inspector field
    // (arrays of count entries), then shown, which starts it.
    public static MonoBehaviour ShowPreview(Type type, int count = 3)
    {
        var g = new GameObject(type.Name);
        // Built inactive so that, in Unity, the component's Awake and OnEnable wait until every
        // field is filled; SetActive(true) then runs them.
        g.SetActive(false);
        var preview = (MonoBehaviour)Fill(Add(g, type), count);
        g.SetActive(true);
        return preview;
    }

    /// <summary>
    /// AddComponent&lt;T&gt; is called by reflection because the type is known only at run time.
    /// </summary>
    static object Add(GameObject g, Type type) =>
        typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(g, null);

    /// <summary>
    /// Makes a blank value of a field's type. An array holds count blank elements at each nesting
    /// level, a component gets its own new object, a string is empty, a Vector2 is (0, 300), and
    /// anything else is constructed by its parameterless constructor and has its fields filled.
    /// With count 3, an Image[] field gets three Images on three new objects.
    /// </summary>
    static object Blank(Type type, int count)
    {
        if (type.IsArray)
        {
            Array array = Array.CreateInstance(type.GetElementType(), count);
            for (int i = 0; i < count; i++)
            {
                array.SetValue(Blank(type.GetElementType(), count), i);
            }
            return array;
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            return Add(new GameObject(type.Name), type);
        }
        return type == typeof(string) ? "" : type == typeof(Vector2) ? new Vector2(0, 300) : Fill(Activator.CreateInstance(type), count);
    }

    /// <summary>
    /// Sets every public field through Blank, recursing into nested objects and arrays.
    /// </summary>
    static object Fill(object target, int count)
    {
        foreach (FieldInfo field in target.GetType().GetFields())
        {
            field.SetValue(target, Blank(field.FieldType, count));
        }
        return target;
    }
}
