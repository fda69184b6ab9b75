/*
 * Runs one pooled enemy from spawn to removal. Init sets health, level-scaled stats and per-life
 * flags, then a scale-in tween hands control to FixedUpdate. FixedUpdate runs a small state
 * machine (walking, frozen, pulled by a blackhole, attacking), the attack cooldown and, for a
 * boss, side-to-side patrol with periodic spawns. Trigger callbacks change state when a missile,
 * tower, blackhole or the castle is touched. Health changes go through LivingEntity. Die pays gold
 * or diamonds, capped at 2,000,000,000, before despawning, while reaching the castle hurts the
 * player and despawns with no reward.
 */
using DG.Tweening;
using EZ_Pooling;
using UnityEngine;

public class Enemy : LivingEntity
{
    public EnemyType myEnemyType;
    /// <summary>
    /// Movement state that FixedUpdate reads each step; the spawn tween, freezing, blackholes and
    /// tower contact all write it.
    /// </summary>
    public Enemy_Movement_Flow CurrentMovementStats;
    [HideInInspector]
    public Transform myTransform;
    private SpriteRenderer myBody;
    private Rigidbody2D myRig;
    private CircleCollider2D myCollider;

    public DamageType lastedHittedDamageType;
    public Transform HPProgressBar;

    [Header("skill values")]
    [HideInInspector]
    public float freezeTimeMax = 3.0f;

    [HideInInspector]
    public float nuckBackValue = 3.0f;

    [HideInInspector]
    public int myLevel;

    /// <summary>
    /// Castle damage before the special type is applied; a DAMAGE unit doubles it to 2.
    /// </summary>
    [Header("default Stats")]
    private float default_CastleDamage = 1.0f;

    /// <summary>
    /// Dealt to a tower on every tower attack, whatever the special type or level.
    /// </summary>
    private float default_TowerDamage = 2.0f;
    /// <summary>
    /// Base downward speed in units per second; the level bonus is added to it, capped at speedMax.
    /// </summary>
    private float default_Speed = 0.3f;
    /// <summary>
    /// Base seconds between tower attacks; the level reduces it, down to atkSpeedMin.
    /// </summary>
    private float default_AttackSpeed = 1.0f;

    private Color defaultColor;

    //real Use..
    //for freeze...
    private float currentFreezeTime;

    private Transform freezeImage;
    private bool isFreezing;
    /// <summary>
    /// Set once the castle is touched; it stops FixedUpdate and both trigger handlers until the
    /// object despawns.
    /// </summary>
    private bool isAttacking;
    /// <summary>
    /// True once currentAttackCooltime reaches currentAttackSpeed; OnTriggerStay2D only strikes a
    /// tower while it is true.
    /// </summary>
    private bool attackAble;

    [Header("Bosssss")]
    private Animator myAni;
    public int myBossIndex;
    public string BossName;
    public EnemyBossPattern bossPattern;
    private BossShooter bossShooter;
    private bool bossStartMove;
    private string attackAniName = string.Empty;
    private float currentAttackCooltime;
    private float bossMoveSpeed = 1.0f;
    /// <summary>
    /// A boss fires only when its x is within 0.2 of a whole number.
    /// </summary>
    private float attackGridOffset = 0.2f;
    private float MAXSpawnCooltime = 5.0f;
    /// <summary>
    /// Seconds since the boss's last BossSpawn, compared with MAXSpawnCooltime.
    /// </summary>
    private float currentSpawnCooltime;
    /// <summary>
    /// True during the spawn scale-in; a boss may only walk down while it is true.
    /// </summary>
    private bool isAnimating;
    private bool isBoss;
    [HideInInspector]
    public int GoldCost;

    public Monster_Special_Type MonsterSpecialType;
    /// <summary>
    /// Multiplier for the SPEED, ATTACKSPD and HP special types.
    /// </summary>
    private float specialPow = 1.5f;

    /// <summary>
    /// Where the latest hit landed; OnHitDuration places the hit particle there.
    /// </summary>
    private Vector2 hittedPos;

    /// <summary>
    /// Tower last attacked; FixedUpdate resumes walking once it dies.
    /// </summary>
    private PlayerTower targetTower;
    private float currentDamage;
    private float currentSpeed;
    /// <summary>
    /// An interval in seconds, not a rate: smaller means more frequent attacks.
    /// </summary>
    private float currentAttackSpeed;

    private float speedMax = 0.9f;
    private float atkSpeedMin = 0.3f;

    /// <summary>
    /// Spawn x rounded to a whole lane; it breaks sorting ties between lanes.
    /// </summary>
    private int myLineX;
    private Transform myDeadParticle;
    private Transform myAttackParticle;

    /// <summary>
    /// True while the boss moves right. It starts false, so a boss first heads left.
    /// </summary>
    private bool taggedLeft;

    /// <summary>
    /// Blackhole currently pulling this unit; a non-null value blocks capture by a second
    /// blackhole.
    /// </summary>
    [HideInInspector]
    public Blackhole colledBlackholeObj;

    #region 스탯 설정 파트

    /// <summary>
    /// Derives speed, attack interval and castle damage from the level, then applies the special
    /// type. For example, if DataManager.returnInvideIndex returns 10, speed is 0.3 + 0.2 = 0.5 and
    /// the interval is 1.0 - 0.5 = 0.5.
    /// </summary>
    public void SetMonsterStats(int lev)
    {
        float rCastleDmg = default_CastleDamage;

        // The 0.9 cap is reached once returnInvideIndex returns 30 or more.
        float rSpeed = default_Speed + returnSpeed(lev);
        if (rSpeed >= speedMax)
        {
            rSpeed = speedMax;
        }

        // Falls to the 0.3 floor once returnInvideIndex returns 14 or more.
        float rAtkSpeed = default_AttackSpeed - returnAtkSpeed(lev);
        if (rAtkSpeed < atkSpeedMin)
        {
            rAtkSpeed = atkSpeedMin;
        }

        currentDamage = MonsterSpecialType == Monster_Special_Type.DAMAGE ? rCastleDmg * 2f : rCastleDmg;
        // The SPEED bonus is applied after the cap, so a SPEED unit can reach 0.9 * 1.5 = 1.35.
        currentSpeed = MonsterSpecialType == Monster_Special_Type.SPEED ? rSpeed * specialPow : rSpeed;
        // With ATTACKSPD the interval is multiplied by 1.5, e.g. 0.3 * 1.5 = 0.45.
        currentAttackSpeed = MonsterSpecialType == Monster_Special_Type.ATTACKSPD ? rAtkSpeed * specialPow : rAtkSpeed;
    }

    /// <summary>
    /// Bosses use the raw level: at level 5 the attack interval is 3.0 - 1.0 = 2.0 s and the spawn
    /// interval is 5.0 - 1.0 = 4.0 s. The attack floor of 0.2 is reached at level 14, and the spawn
    /// floor of 0.3 at level 24.
    /// </summary>
    public void SetBossStats(int lev)
    {
        float rSpeed = default_Speed + returnSpeed(lev);

        float rAtkSpeed = 3.0f - returnBossAtkSpeed(lev);
        float rSpawnCool = 5.0f - returnBossAtkSpeed(lev);

        if (rSpeed >= speedMax)
        {
            rSpeed = speedMax;
        }

        if (rAtkSpeed <= 0.2f)
        {
            rAtkSpeed = 0.2f;
        }

        if (rSpawnCool <= 0.3f)
        {
            rSpawnCool = 0.3f;
        }

        bossMoveSpeed = rSpeed;
        currentAttackSpeed = rAtkSpeed;
        MAXSpawnCooltime = rSpawnCool;
    }

    private float returnDamage(int lev)
    {
        return DataManager.returnInvideIndex(lev, 5);
    }

    private float returnSpeed(int lev)
    {
        return 0.02f * (DataManager.returnInvideIndex(lev, 5));
    }

    private float returnAtkSpeed(int lev)
    {
        return 0.05f * DataManager.returnInvideIndex(lev, 5);
    }

    private float returnBossAtkSpeed(int lev)
    {
        // Linear in the raw level, unlike the other helpers.
        return 0.2f * lev;
    }

    /// <summary>
    /// Rebuilds all per-life state for a reused object. It reads myBody, which only OnSpawned
    /// assigns, so OnSpawned must have run first.
    /// </summary>
    public override void Init(int mobLevel, int mobhp, int MobGoldCost)
    {
        // HP units get 1.5 times the health; Mathf.RoundToInt rounds halves to even, so 101
        // becomes 151.5 and then 152.
        int rHP = MonsterSpecialType == Monster_Special_Type.HP ? Mathf.RoundToInt(mobhp * specialPow) : mobhp;

        base.Init(mobLevel, rHP, MobGoldCost);
        myLevel = mobLevel;
        GoldCost = MobGoldCost;

        if (myEnemyType == EnemyType.BOSS)
        {
            SetBossStats(myLevel);
            myAni = myBody.GetComponent<Animator>();
            // For example, myBossIndex 2 plays the state "Boss2_Attack".
            attackAniName = "Boss" + myBossIndex + "_Attack";
        }
        else
        {
            // Only regular units look up and use the FreezeImage child; bosses never freeze.
            if (freezeImage == null)
            {
                freezeImage = myTransform.Find("FreezeImage");
            }

            freezeImage.gameObject.SetActive(false);

            SetMonsterStats(myLevel);
        }

        // Taken after pooling has placed the object, so the unit keeps its spawn lane for sorting.
        myLineX = Mathf.RoundToInt(myTransform.position.x);
        isBoss = myEnemyType == EnemyType.BOSS;
        lastedHittedDamageType = DamageType.NORMAL;

        SetMyHPText();
        CurrentMovementStats = Enemy_Movement_Flow.IDLE;

        myBody.sortingLayerName = "Enemy";
        myTransform.localScale = Vector3.one;
        if (myCollider == null)
        {
            myCollider = GetComponent<CircleCollider2D>();
        }
        if (myCollider != null)
        {
            myCollider.enabled = true;
        }

        isAttacking = false;
        isFreezing = false;
        bossStartMove = false;
        targetTower = null;
        // The previous life's blackhole subscription is dropped so that a stale release event
        // cannot change this life's state.
        if (colledBlackholeObj != null)
        {
            colledBlackholeObj.OnBlackholeRealease -= OnBlackholeRealease;
        }
        colledBlackholeObj = null;

        if (isBoss)
        {
            // A boss prefab needs a BossShooter child; it fires attacks and spawns.
            bossShooter = myTransform.Find("BossShooter").GetComponent<BossShooter>();
            bossShooter.Init(this);
            bossStartMove = true; //이동시작..
        }

        currentAttackCooltime = 0.0f;
        // Particles are chosen on the first Init only, from that life's type and boss flag, and
        // then kept across reuse.
        if (myDeadParticle == null)
        {
            myDeadParticle = getDeadParticle();
        }

        if (myAttackParticle == null)
        {
            myAttackParticle = getAttackParticle();
        }

        // Runs last, after the state is set to IDLE, which its completion callback checks.
        AnimatingOnSpawn();
    }

    #endregion 스탯 설정 파트

    /// <summary>
    /// Grows the unit from zero to full size over one second. Its completion callback starts
    /// movement only if nothing else changed the state while it ran.
    /// </summary>
    private void AnimatingOnSpawn()
    {
        isAnimating = true;
        myTransform.localScale = Vector3.zero;

        myTransform.DOScale(Vector3.one, 1.0f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            isAnimating = false;
            if (CurrentMovementStats == Enemy_Movement_Flow.IDLE)
            {
                // A boss's ATTACKING state leaves the downward walk idle; the boss moves by its
                // own sideways patrol instead.
                CurrentMovementStats = isBoss ? Enemy_Movement_Flow.ATTACKING : Enemy_Movement_Flow.WALKING;
            }
        });
    }

    /// <summary>
    /// Applies a missile's damage, then its effect by bullet type. It records the damage type that
    /// OnHitDuration uses for the hit particle.
    /// </summary>
    private void TakeHitByType(Missile missile)
    {
        float rDamage = missile.damage;

        // LIGHTNING missiles take no health here; the hit feedback still shows missile.damage.
        if (missile.myType != BulletType.LIGHTNING)
        {
            base.TakeDamage(rDamage);
        }

        switch (missile.myType)
        {
            case BulletType.SUICIDE:
                lastedHittedDamageType = DamageType.SUICIDE;
                if (!isBoss && isAlive)
                {
                    // Suicide missiles kill regular units outright whatever their health; bosses
                    // only take the missile damage, and a unit the damage already killed is not
                    // killed again.
                    Die();
                }
                break;
            case BulletType.FREEZING:
                lastedHittedDamageType = DamageType.ICE;
                // The missile's skill value becomes the freeze length in seconds.
                freezeTimeMax = missile.skillValue;
                if (!isBoss && isAlive)
                {
                    SetFreeze(true);
                }
                break;
            case BulletType.NUCKBACK:
                lastedHittedDamageType = DamageType.NUCKBACK;
                nuckBackValue = missile.skillValue;

                // Knockback pushes up the screen, away from the castle. Frozen units are not
                // pushed. DOKill(true) first completes any running tween on the transform, so a
                // unit still scaling in starts walking after its push.
                if (!isBoss && !isFreezing)
                {
                    myTransform.DOKill(true);
                    myTransform.DOMoveY(myTransform.position.y + nuckBackValue, 10f).SetSpeedBased().SetEase(Ease.OutSine);
                }
                break;
            default:
                lastedHittedDamageType = DamageType.NORMAL;
                break;
        }

        //hitted duration..
        OnHitDuration(rDamage);
    }

    /// <summary>
    /// Freezes without damage or hit feedback; bosses are ignored.
    /// </summary>
    public void InstanceFreeze(float time)
    {
        if (myEnemyType == EnemyType.BOSS)
        {
            return;
        }

        lastedHittedDamageType = DamageType.ICE;
        freezeTimeMax = time;
        SetFreeze(true);
    }

    /// <summary>
    /// Knockback from outside missiles, at 7 units per second instead of 10. It also skips units
    /// already attacking the castle.
    /// </summary>
    public void InstanceNuckBack(float offset)
    {
        if (isBoss || isFreezing || isAttacking)
        {
            return;
        }

        lastedHittedDamageType = DamageType.NUCKBACK;
        myTransform.DOKill(true);
        myTransform.DOMoveY(myTransform.position.y + offset, 7f).SetSpeedBased().SetEase(Ease.OutSine);
    }

    /// <summary>
    /// Lowers health with no flash, sound, damage text or HP bar update; Die can still run through
    /// the base check.
    /// </summary>
    public void InstanceDamage(float damage)
    {
        base.TakeDamage(damage);
    }

    /// <summary>
    /// Dead units ignore further hits, so feedback and Die do not repeat.
    /// </summary>
    public override void TakeDamage(float damage)
    {
        if (!isAlive)
        {
            return;
        }

        base.TakeDamage(damage);

        //hitted duration..
        OnHitDuration(damage);
    }

    /// <summary>
    /// Pays the kill reward and despawns. A boss is marked dead and its collider disabled at once,
    /// then the reward waits for a one-second shake.
    /// </summary>
    public override void Die()
    {
        StageManager.Instance.SpawnMobCoin(myTransform.position);

        if (isBoss)
        {
            myBody.DOKill();
            myCollider.enabled = false;
            bossStartMove = false;
            // Set before the shake so that TakeDamage and the triggers ignore the dying boss.
            isAlive = false;

            SoundManager.Instance.CastleDestroyStarted();
            myBody.transform.DOShakePosition(1f, 0.3f, 20, 90, false, true).OnComplete(() =>
            {
                SoundManager.Instance.OnBossDead();
                if (DataManager.Instance.HasClear())
                {
                    // For example, stage index 7 pays 7 * 100 = 700 gold.
                    int rPlusValue = (int)DataManager.CurrentStageLevelIndex * 100;

                    if ((int)DataManager.GOLD + rPlusValue >= 2000000000)
                    {
                        DataManager.GOLD = 2000000000;
                    }
                    else
                    {
                        DataManager.GOLD += rPlusValue;
                    }

                    if ((int)DataManager.Instance.GetOnStageGold + rPlusValue >= 2000000000)
                    {
                        DataManager.Instance.GetOnStageGold = 2000000000;
                    }
                    else
                    {
                        DataManager.Instance.GetOnStageGold += rPlusValue;
                    }

                    UIManager.Instance.SetDiaImage = false;
                }
                else
                {
                    // Before the stage is cleared, a boss pays its GoldCost in diamonds.
                    DataManager.DIAMOND += GoldCost;
                    UIManager.Instance.SetDiaImage = true;
                }

                if (isBoss)
                {
                    UIManager.Instance.SetIngameDiaText();
                }
                else
                {
                    UIManager.Instance.SetIngameGoldText();
                }

                SpawnDeadParticle();
                base.Die();
            });
        }
        else
        {
            // Both totals are capped at 2,000,000,000 rather than allowed to exceed it.
            if ((int)DataManager.GOLD + GoldCost >= 2000000000)
            {
                DataManager.GOLD = 2000000000;
            }
            else
            {
                DataManager.GOLD += GoldCost;
            }

            if ((int)DataManager.Instance.GetOnStageGold + GoldCost >= 2000000000)
            {
                DataManager.Instance.GetOnStageGold = 2000000000;
            }
            else
            {
                DataManager.Instance.GetOnStageGold += GoldCost;
            }

            if (isBoss)
            {
                UIManager.Instance.SetIngameDiaText();
            }
            else
            {
                UIManager.Instance.SetIngameGoldText();
            }

            SpawnDeadParticle();
            base.Die();
        }
    }

    /// <summary>
    /// Removes the unit with no coin, gold, sound or UI update, since LivingEntity.Die only
    /// despawns.
    /// </summary>
    public void InstanceDie(bool spawnParticle)
    {
        if (spawnParticle)
        {
            SpawnDeadParticle();
        }
        base.Die();
    }


    /// <summary>
    /// Bosses get no attack particle; it is only spawned on reaching the castle.
    /// </summary>
    private Transform getAttackParticle()
    {
        Transform rParticle = null;

        if (isBoss)
        {
            rParticle = null;
        }
        else
        {
            switch (MonsterSpecialType)
            {
                case Monster_Special_Type.NORMAL:
                    rParticle = ParticleManager.Instance.AttackParticle_Normal;
                    break;

                case Monster_Special_Type.ATTACKSPD:
                    rParticle = ParticleManager.Instance.AttackParticle_AttackSpd;
                    break;

                case Monster_Special_Type.SPEED:
                    rParticle = ParticleManager.Instance.AttackParticle_Speed;
                    break;

                case Monster_Special_Type.HP:
                    rParticle = ParticleManager.Instance.AttackParticle_HP;
                    break;

                case Monster_Special_Type.DAMAGE:
                    rParticle = ParticleManager.Instance.AttackParticle_Damage;
                    break;
            }
        }

        return rParticle;
    }

    private Transform getDeadParticle()
    {
        Transform rParticle = null;

        if (isBoss)
        {
            rParticle = ParticleManager.Instance.BossDeadParticle;
        }
        else
        {
            switch (MonsterSpecialType)
            {
                case Monster_Special_Type.NORMAL:
                    rParticle = ParticleManager.Instance.DeadParticle_Normal;
                    break;

                case Monster_Special_Type.ATTACKSPD:
                    rParticle = ParticleManager.Instance.DeadParticle_AttackSpd;
                    break;

                case Monster_Special_Type.SPEED:
                    rParticle = ParticleManager.Instance.DeadParticle_Speed;
                    break;

                case Monster_Special_Type.HP:
                    rParticle = ParticleManager.Instance.DeadParticle_HP;
                    break;

                case Monster_Special_Type.DAMAGE:
                    rParticle = ParticleManager.Instance.DeadParticle_Damage;
                    break;
            }
        }

        return rParticle;
    }

    private void SpawnAttackParticle()
    {
        if (!ParticleManager.Instance.ParticleisOn)
        {
            return;
        }

        // Pooled spawn at the unit's position, skipped when particles are switched off.
        EZ_PoolManager.Spawn(myAttackParticle, myTransform.position, Quaternion.identity);
    }

    private void SpawnDeadParticle()
    {
        if (!ParticleManager.Instance.ParticleisOn)
        {
            return;
        }

        EZ_PoolManager.Spawn(myDeadParticle, myTransform.position, Quaternion.identity);
    }

    /// <summary>
    /// Gives shared hit feedback: a red flash fading back at speed 5, sound, damage text, the HP
    /// bar and a particle at hittedPos.
    /// </summary>
    private void OnHitDuration(float damage)
    {
        // Frozen units skip the flash to keep their cyan tint.
        if (!isFreezing)
        {
            myBody.color = Color.red;
            myBody.DOKill();
            myBody.DOColor(defaultColor, 5.0f).SetSpeedBased();
        }

        SoundManager.Instance.OnMonsterHitted();
        StageManager.Instance.SpawnMobDamageText(damage, myTransform.position);
        SetMyHPText();

        //particle..
        ParticleManager.Instance.HittedParticle(hittedPos, (int)lastedHittedDamageType);
    }

    /// <summary>
    /// Turns freezing on or off together with the visuals, state and timer. Turning it off always
    /// returns the unit to WALKING.
    /// </summary>
    private void SetFreeze(bool tru)
    {
        freezeImage.gameObject.SetActive(tru);
        // Draws the ice one order above the body, which FixedUpdate re-sorts by height.
        freezeImage.GetComponent<SpriteRenderer>().sortingOrder = myBody.sortingOrder + 1;
        myBody.DOKill();
        myBody.color = tru ? Color.cyan : Color.white;
        isFreezing = tru;
        CurrentMovementStats = tru ? Enemy_Movement_Flow.FREEZING : Enemy_Movement_Flow.WALKING;

        if (tru)
        {
            currentFreezeTime = 0.0f;
            SoundManager.Instance.OnFreeze();
        }
        else
        {
            ParticleManager.Instance.SpawnBreakingIce(myTransform.position, myBody.sortingOrder + 1);
        }
    }

    //impl methods...
    private void OnSpawned()
    {
        // Caches components once per object. The Body child must hold the SpriteRenderer.
        if (myTransform == null)
        {
            myTransform = GetComponent<Transform>();
        }

        if (myRig == null)
        {
            myRig = GetComponent<Rigidbody2D>();
        }

        if (myBody == null)
        {
            myBody = myTransform.Find("Body").GetComponent<SpriteRenderer>();
        }

        defaultColor = Color.white;
        if (myCollider != null)
        {
            myCollider.enabled = true;
        }

        // Registers the unit in StageManager.enemyList; OnDespawned removes it again.
        StageManager.enemyList.Add(this);
    }

    /// <summary>
    /// Undoes spawn registration and tweens and marks the unit dead, so a pooled object stays inert
    /// until Init.
    /// </summary>
    private void OnDespawned()
    {
        if (StageManager.enemyList.Contains(this))
        {
            StageManager.enemyList.Remove(this);
        }

        myBody.color = Color.white;
        myTransform.DOKill();
        myTransform.localScale = Vector2.one;
        isAnimating = false;

        isAlive = false;
        UIManager.Instance.SetEnemyText();
    }

    /// <summary>
    /// Time.deltaTime inside FixedUpdate equals the fixed step, so the timers count real seconds of
    /// simulation.
    /// </summary>
    private void FixedUpdate()
    {
        if (!GameManager.GameStarted)
        {
            return;
        }

        if (isAttacking)
        {
            return;
        }

        // Lower units draw on top. For example, y = 3.25 in lane 2 gives -(32) - 2 = -34.
        myBody.sortingOrder = -((int)(myTransform.position.y * 10)) - myLineX;
        if (isAlive)
        {
            attackAble = currentAttackCooltime >= currentAttackSpeed;
            if (!attackAble)
            {
                // The cooldown only grows while the unit cannot attack; it stops at the threshold
                // until an attack resets it.
                currentAttackCooltime += Time.deltaTime * 1f;
            }
            else if (isBoss)
            {
                // C# % keeps the sign, so the check is symmetric. For example, x = 2.15 gives 0.15
                // and fires, x = -0.1 fires, and x = 2.5 does not.
                float rRange = myTransform.position.x % 1;
                if (rRange <= attackGridOffset && rRange >= -attackGridOffset)
                {
                    BossAttack();
                    currentAttackCooltime = 0f;
                    attackAble = false;
                }
            }

            if (isBoss)
            {
                //보스면 이동..... 근데 하이어라키에서 설정하기...
                if (bossStartMove)
                {
                    // When more than MAXSpawnCooltime seconds have built up, the boss spawns once
                    // and the timer restarts.
                    if (currentSpawnCooltime <= MAXSpawnCooltime)
                    {
                        currentSpawnCooltime += Time.deltaTime * 1;
                    }
                    else
                    {
                        BossSpawn();
                        currentSpawnCooltime = 0;
                    }

                    // Patrols between x = 0 and GridXMax - 1, reversing at each edge.
                    if (taggedLeft)
                    {
                        myTransform.Translate(myTransform.right * bossMoveSpeed * Time.deltaTime, Space.World);
                        if (myTransform.position.x >= StageManager.Instance.GridXMax - 1)
                        {
                            taggedLeft = false;
                        }
                    }
                    else
                    {
                        myTransform.Translate(-myTransform.right * bossMoveSpeed * Time.deltaTime, Space.World);
                        if (myTransform.position.x <= 0)
                        {
                            taggedLeft = true;
                        }
                    }
                }
            }
            else if (targetTower != null && !targetTower.isAlive)
            {
                CurrentMovementStats = Enemy_Movement_Flow.WALKING;
            }

            // Regular units always walk in WALKING; a boss walks down only during its spawn tween.
            bool rCanMove = !isBoss || isAnimating;
            if (CurrentMovementStats == Enemy_Movement_Flow.WALKING)
            {
                if (rCanMove)
                {
                    myTransform.Translate(-myTransform.up * currentSpeed * Time.deltaTime, Space.World);
                }
            }
            else if (CurrentMovementStats == Enemy_Movement_Flow.FREEZING)
            {
                if (currentFreezeTime < freezeTimeMax)
                {
                    currentFreezeTime += Time.deltaTime * 1;
                }
                else
                {
                    SetFreeze(false);
                }
            }
            else if (CurrentMovementStats == Enemy_Movement_Flow.BLACKHOLE)
            {
                // Each step covers 7 * deltaTime of the remaining gap, so the pull slows as the
                // unit nears the centre.
                myTransform.transform.position = Vector2.Lerp(myTransform.position, colledBlackholeObj.transform.position, Time.deltaTime * 7);
            }
            else if (CurrentMovementStats == Enemy_Movement_Flow.ATTACKING)
            {
                //nothing...
            }
        }
    }

    private void BossAttack()
    {
        myAni.Play(attackAniName);
        SoundManager.Instance.OnBossAttack();
        bossShooter.Shoot();
    }

    private void BossSpawn()
    {
        bossShooter.RandomSpawn();
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (!GameManager.GameStarted || !isAlive || isAttacking)
        {
            return;
        }

        int rLayerInt = coll.gameObject.layer;
        // Layer 15 starts the castle attack, and layer 17 is handled as a missile hit.
        if (rLayerInt.Equals(15)) //castle hit
        {
            SetCastleHitMode();
        }
        else if (rLayerInt.Equals(17)) // Missile Check
        {
            Missile rTarget = coll.GetComponent<Missile>();
            // Recorded before TakeHitByType so that the hit particle appears where the missile
            // touched.
            hittedPos = rTarget.gameObject.transform.position;

            rTarget.OnHittedEnemy(this);
            TakeHitByType(rTarget);
        }
    }

    /// <summary>
    /// Contact with a tower or blackhole is checked every physics step while overlapping. A tower
    /// is attacked whenever the cooldown is ready.
    /// </summary>
    private void OnTriggerStay2D(Collider2D coll)
    {
        if (!GameManager.GameStarted || !isAlive || isAttacking)
        {
            return;
        }

        int rLayerInt = coll.gameObject.layer;
        if (rLayerInt.Equals(9)) //portal hit
        {
            // A unit that is pulled or frozen neither stops at nor strikes towers.
            if (CurrentMovementStats == Enemy_Movement_Flow.BLACKHOLE || isFreezing)
            {
                return;
            }
            CurrentMovementStats = Enemy_Movement_Flow.ATTACKING;
            if (attackAble)
            {
                PlayerTower rTarget = coll.GetComponent<PlayerTower>();
                DoAttackAnimation(rTarget);
            }
        }
        else if (rLayerInt.Equals(16))
        {
            // Bosses are immune to blackholes, and a unit is only captured by its first one.
            if (isBoss)
            {
                return;
            }
            if (colledBlackholeObj != null)
            {
                return;
            }
            CurrentMovementStats = Enemy_Movement_Flow.BLACKHOLE;

            colledBlackholeObj = coll.gameObject.GetComponent<Blackhole>();
            colledBlackholeObj.OnBlackholeRealease += OnBlackholeRealease;
        }
    }

    /// <summary>
    /// Called by the blackhole's release event. The handler stays subscribed until the next Init
    /// removes it.
    /// </summary>
    private void OnBlackholeRealease()
    {
        if (isAlive)
        {
            CurrentMovementStats = isFreezing ? Enemy_Movement_Flow.FREEZING : Enemy_Movement_Flow.WALKING;
            colledBlackholeObj = null;
        }
    }

    /// <summary>
    /// Strikes a tower once, restarting the cooldown. A 1.5x pulse shrinks back over 0.5 s, then
    /// the unit walks again, and OnTriggerStay2D re-stops it while still in contact.
    /// </summary>
    private void DoAttackAnimation(PlayerTower tower)
    {
        //한 번만~
        attackAble = false;
        currentAttackCooltime = 0;
        targetTower = tower;

        myTransform.localScale = Vector3.one * 1.5f;
        tower.TakeHit(default_TowerDamage);
        SoundManager.Instance.EnemyHitTurret();

        myTransform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutSine).OnComplete(() =>
        {
            myTransform.localScale = Vector3.one;
            CurrentMovementStats = Enemy_Movement_Flow.WALKING;
        });
    }

    /// <summary>
    /// Swells the unit over 0.5 s, then damages the player by currentDamage and despawns without
    /// reward.
    /// </summary>
    private void SetCastleHitMode()
    {
        isAttacking = true;
        SoundManager.Instance.OnMonsterHitCastleStart();

        myTransform.DOScale(Vector3.one * 1.5f, 0.5f).SetEase(Ease.OutSine).OnComplete(() =>
        {
            SoundManager.Instance.OnMonsterHitCastle();
            StageManager.Instance.OnPlayerHitted(currentDamage);
            SpawnAttackParticle();
            EZ_PoolManager.Despawn(myTransform);
        });
    }

    /// <summary>
    /// Bosses report health to the UI boss bar; other units scale their own bar, which is 4.26 wide
    /// at full health.
    /// </summary>
    private void SetMyHPText()
    {
        float rMAXWidth = 4.26f;
        float rCurrentHP = health;
        float rStartHP = startingHealth;

        if (isBoss)
        {
            UIManager.Instance.SetBossHP(rCurrentHP, rStartHP);
        }
        else
        {
            // The bar shrinks as health drops: at 25% health left the width is 4.26 * 0.25 ≈ 1.07.
            float rResultWidth = rMAXWidth * (rCurrentHP / rStartHP);
            HPProgressBar.localScale = new Vector3(rResultWidth, HPProgressBar.localScale.y, 1f);
        }
    }

    /// <summary>
    /// Drops z.
    /// </summary>
    public Vector2 ReturnMyVector()
    {
        return myTransform.position;
    }

    public Vector3 ReturnMyVector3()
    {
        return myTransform.position;
    }

    /// <summary>
    /// Lets outside damage sources set the hit particle's type and position before calling
    /// TakeDamage.
    /// </summary>
    public void SetHittedPosAndType(DamageType type, Vector2 hitPos)
    {
        lastedHittedDamageType = type;
        hittedPos = hitPos;
    }
}
