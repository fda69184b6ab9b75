/*
 * Plays the game's sound effects. Each public method plays one assigned clip through the shared
 * AudioSource with PlayOneShot, so sounds can overlap and none cuts another off. Callers reach it
 * through the static Instance, which Awake sets, so the last SoundManager to wake is the one used.
 */
using UnityEngine;

/// <summary>
/// Plays each game sound as a one-shot on the scene's audio source.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance = null;

    /// <summary>
    /// Must be set before any method is called, since every method plays through it.
    /// </summary>
    public AudioSource Source;
    public AudioClip ButtonClip;
    public AudioClip CoinClip;
    public AudioClip CastleDestroyClip;
    public AudioClip BossDeadClip;
    public AudioClip MonsterHittedClip;
    public AudioClip FreezeClip;
    public AudioClip BossAttackClip;
    public AudioClip EnemyHitTurretClip;
    public AudioClip MonsterHitCastleStartClip;
    public AudioClip MonsterHitCastleClip;

    void Awake()
    {
        Instance = this;
    }

    public void OnButtonClicked() { Source.PlayOneShot(ButtonClip); }
    public void OnCoinRinging() { Source.PlayOneShot(CoinClip); }
    public void CastleDestroyStarted() { Source.PlayOneShot(CastleDestroyClip); }
    public void OnBossDead() { Source.PlayOneShot(BossDeadClip); }
    public void OnMonsterHitted() { Source.PlayOneShot(MonsterHittedClip); }
    public void OnFreeze() { Source.PlayOneShot(FreezeClip); }
    public void OnBossAttack() { Source.PlayOneShot(BossAttackClip); }
    public void EnemyHitTurret() { Source.PlayOneShot(EnemyHitTurretClip); }
    public void OnMonsterHitCastleStart() { Source.PlayOneShot(MonsterHitCastleStartClip); }
    public void OnMonsterHitCastle() { Source.PlayOneShot(MonsterHitCastleClip); }
}
