/*
 * Tests the animated weapon previews. Show builds one through Scenes.ShowPreview and adds a Probe
 * to every object behind its public component fields, so each part's disable count is visible. Get
 * collects those fields by name prefix using reflection. RunTo and At advance frames to a time or
 * until a condition, and At checks the condition arrived on schedule. Each test follows two
 * animation cycles, then Toggle checks that a hidden preview stands still and restarts when shown
 * again.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PreviewTests : GameTest
{
    static readonly Color Red = Color.red, White = Color.white;

    /// <summary>
    /// Counts OnDisable calls on its object. Snap includes the count, so hiding a part shows up in
    /// the snapshot.
    /// </summary>
    class Probe : MonoBehaviour
    {
        public int hidden;
        void OnDisable() => hidden++;
    }

    // Shown as the inventory shows it; each part then counts the times it is hidden.
    static MonoBehaviour Show(Type t, int n = 3)
    {
        MonoBehaviour p = Scenes.ShowPreview(t, n);
        foreach (Component c in Get<Component>(p, ""))
        {
            c.gameObject.AddComponent<Probe>();
        }
        return p;
    }

    static T Show<T>(int n = 3) where T : MonoBehaviour => (T)Show(typeof(T), n);

    /// <summary>
    /// Takes public fields whose names start with name; an empty prefix matches all of them. A T[]
    /// field gives all its elements, a T field gives itself, and anything else, null included,
    /// gives nothing.
    /// </summary>
    static T[] Get<T>(object p, string name) => p.GetType().GetFields().Where(f => f.Name.StartsWith(name))
        .SelectMany(f => f.GetValue(p) switch { T[] a => a, T x => new[] { x }, _ => new T[0] }).ToArray();

    /// <summary>
    /// Stops once within 0.01 s of time, so the frame that would pass it is not run.
    /// </summary>
    static void RunTo(float time)
    {
        while (Time.time < time - 0.01f)
        {
            Host.RunFrame();
        }
    }

    // Runs frames until done, which must come at that time give or take two frames.
    static float At(double time, Func<bool> done)
    {
        // Gives up after 200 frames, at which point the time check fails instead of the loop
        // running on.
        for (int i = 0; i < 200 && !done(); i++)
        {
            Host.RunFrame();
        }
        Assert.Equal(time, Time.time, 0.04);
        return Time.time;
    }

    static Vector2 Pos(RectTransform r) => r.anchoredPosition;

    static void Near(Vector2 expected, Vector2 actual, float by = 0.5f) => Assert.InRange(Vector2.Distance(expected, actual), 0, by);

    /// <summary>
    /// For each component it records local position, image colour, enabled flag, sprite and Probe
    /// count. Non-image parts give nulls for colour and sprite, so two equal snapshots mean nothing
    /// moved, recoloured, switched or hid.
    /// </summary>
    static object[] Snap(object p) => Get<Component>(p, "").SelectMany(c => new object[]
        { c.transform.localPosition, (c as Image)?.color, (c as Behaviour)?.enabled, (c as Image)?.sprite, c.GetComponent<Probe>().hidden }).ToArray();

    // Hidden a moment later, nothing changes any more; shown again, it starts over.
    static void Toggle(MonoBehaviour p)
    {
        Host.Run(0.3f);
        p.gameObject.SetActive(false);
        // The snapshot is taken after hiding, so the disable counts just raised are part of it and
        // must not change while hidden.
        object[] before = Snap(p);
        Host.Run(2);
        Assert.Equal(before, Snap(p));
        p.gameObject.SetActive(true);
        Host.RunFrame();
        // A single frame after being shown, something must already differ, such as a restarted
        // position.
        Assert.NotEqual(before, Snap(p));
    }

    [Theory]
    [InlineData(typeof(SimuMissile), 0, 510, 0.7, -20)]
    [InlineData(typeof(SimuSuicide), 0, 510, 0.7, -20)]
    [InlineData(typeof(SimuBackMissile), 0, -560, 0.7, 20)]
    [InlineData(typeof(SimuGuide), 620, 440, 1.0, -20)]
    public void ShotsFlashTheMonsterAtEachFlightsEnd(Type type, float x, float y, float time, float kick)
    {
        var p = Show(type);
        var bullet = Get<RectTransform>(p, "myBullet")[0];
        var head = Get<RectTransform>(p, "myHead")[0];
        var monster = Get<Image>(p, "monster")[0];
        float hit = 0;
        for (int shot = 0; shot < 2; shot++)
        {
            RunTo(hit + time - 0.02f);
            // The bullet must be near its target just before the hit. The tolerance grows with the
            // distance: 510 / 14 ≈ 36, or 1060 / 14 ≈ 76 for the guided shot.
            Near(new Vector2(x, y), Pos(bullet), Mathf.Abs(x + y) / 14);
            Near(Vector2.zero, Pos(head));
            hit = At(hit + time, () => monster.color == Red);
            Assert.Equal(Vector2.zero, Pos(bullet));
            Host.RunFrame();
            // Straight shots kick the head along Y only. SimuGuide with kick −20 ends near (−20,
            // −20), SimuBackMissile near (0, 20).
            Near(new Vector2(x == 0 ? 0 : kick, kick), Pos(head), 5);
            RunTo(hit + 0.3f);
            Assert.Equal(White, monster.color);
        }
        Toggle(p);
        // After Toggle the next hit comes one full flight time after the preview is shown again,
        // and the red lasts about 0.28 s.
        hit = At(Time.time + time, () => monster.color == Red);
        At(hit + 0.28, () => monster.color == White);
    }

    [Theory]
    [InlineData(typeof(SimuIce), 510, 0.7, 0)]
    [InlineData(typeof(SimuTripleIce), 530, 0.6, 100)]
    public void IceFreezesTheMonstersHalfASecondPerShot(Type type, float y, float time, float lane)
    {
        var p = Show(type);
        var bullets = Get<RectTransform>(p, "myBullet");
        var monsters = Get<Image>(p, "monster");
        var ice = Get<Image>(p, "IceImage");
        float fire = 0;
        for (int shot = 0; shot < 2; shot++)
        {
            RunTo(fire + time - 0.02f);
            Assert.DoesNotContain(ice, i => i.enabled);
            // Bullets spread by lane around the centre. Three bullets with lane 100 give i − 1 =
            // −1, 0, 1, so X is −100, 0, 100, with tolerance y / 20 ≈ 25.
            Assert.All(bullets, (b, i) => Near(new Vector2((i - bullets.Length / 2) * lane, y), Pos(b), y / 20));
            float hit = At(fire + time, () => monsters.All(m => m.color == Color.cyan) && ice.All(i => i.enabled));
            Assert.All(bullets, b => Assert.Equal(Vector2.zero, Pos(b)));
            // The ice clears 0.5 s after the hit, and that moment starts the next flight.
            fire = At(hit + 0.5, () => monsters.All(m => m.color == White) && !ice.Any(i => i.enabled));
        }
        Toggle(p);
    }

    [Theory]
    [InlineData(typeof(SimuLaser))]
    [InlineData(typeof(SimuPlusLaser))]
    [InlineData(typeof(SimuTripleLaser))]
    public void LasersFlashATenthOfEverySecond(Type type)
    {
        var p = Show(type);
        var beams = Get<Image>(p, "myBullet");
        var monsters = Get<Image>(p, "monsters");
        var head = Get<RectTransform>(p, "myHead");
        for (int shot = 0; shot < 2; shot++)
        {
            // At each whole second the beams are on and the monsters red with the head at −20. The
            // beams are off at +0.1 s, and the colour and head are back by +0.3 s.
            At(shot, () => beams.All(b => b.enabled) && monsters.All(m => m.color == Red));
            Assert.All(head, h => Assert.Equal(-20, Pos(h).y));
            At(shot + 0.1, () => !beams.Any(b => b.enabled));
            RunTo(shot + 0.3f);
            Assert.All(monsters, m => Assert.Equal(White, m.color));
            Assert.All(head, h => Near(Vector2.zero, Pos(h)));
        }
        Toggle(p);
    }

    [Fact]
    public void LightningArcsForATenthAfterEachShot()
    {
        var p = Show<SimuLightning>();
        float fire = 0;
        for (int shot = 0; shot < 2; shot++)
        {
            RunTo(fire + 0.98f);
            // Just before one second the bullet is 490 to 510 up. The line then shows for 0.1 s,
            // and the head moves down on the frame after.
            Assert.InRange(Pos(p.myBullet).y, 490, 510);
            Assert.False(p.myLineRenderer.enabled);
            float hit = At(fire + 1, () => p.myLineRenderer.enabled && p.monsters.All(m => m.color == Red));
            Assert.Equal(Vector2.zero, Pos(p.myBullet));
            fire = At(hit + 0.1, () => !p.myLineRenderer.enabled);
            Host.RunFrame();
            Assert.Equal(-20, Pos(p.myHead).y);
        }
        Toggle(p);
    }

    [Fact]
    public void BombPlaysItsFramesAtEachHit()
    {
        var p = Show<SimuBomb>();
        Assert.False(p.SimuBombParticle.enabled);
        float fire = 0;
        for (int shot = 0; shot < 2; shot++)
        {
            // The first frame shows at the hit, the second at +0.05 s, and the particle hides at
            // +0.15 s, which starts the next flight.
            float hit = At(fire + 0.7, () => p.SimuBombParticle.enabled && p.monsters.All(m => m.color == Red));
            Assert.Same(p.SimuBombImages[0], p.SimuBombParticle.sprite);
            Assert.Equal(Vector2.zero, Pos(p.myBullet));
            At(hit + 0.05, () => p.SimuBombParticle.sprite == p.SimuBombImages[1]);
            fire = At(hit + 0.15, () => !p.SimuBombParticle.enabled);
            Host.RunFrame();
            Assert.Equal(-20, Pos(p.myHead).y);
        }
        Toggle(p);
    }

    [Fact]
    public void BombWithoutFramesFiresAgainAtOnce()
    {
        // With no frames the particle never shows and the bullet is back in flight, 1 to 100 up,
        // at 0.75 s and 1.5 s.
        var p = Show<SimuBomb>(0);
        for (int shot = 1; shot <= 2; shot++)
        {
            RunTo(shot * 0.75f);
            Assert.False(p.SimuBombParticle.enabled);
            Assert.InRange(Pos(p.myBullet).y, 1, 100);
        }
    }

    [Fact]
    public void SprinklerStaggersTwelveShotsAndBombsThree()
    {
        var p = Show<SimulateSprinkler>(12);
        var bombs = p.BombImages;
        RunTo(0.2f);
        // Starts are staggered: at 0.2 s the first three bullets are at 150, 50 and 0.
        Assert.Equal(new[] { 150f, 50, 0 }, p.myBullets.Take(3).Select(b => Mathf.Round(Pos(b).y)));
        float start = 0;
        for (int volley = 0; volley < 2; volley++)
        {
            // The bombs show at 0.4, 0.8 and 1.3 s, and the first switches frame at 0.45 s and is
            // hidden by 1.3 s. The twelfth bullet lands at 1.7 s, which starts the next volley.
            At(start + 0.4, () => bombs[0].enabled && Pos(p.myBullets[0]) == Vector2.zero);
            At(start + 0.45, () => bombs[0].sprite == p.BombAnimationImages[1]);
            At(start + 0.8, () => bombs[1].enabled);
            At(start + 1.3, () => bombs[2].enabled && !bombs[0].enabled);
            start = At(start + 1.7, () => Pos(p.myBullets[11]) == Vector2.zero);
        }
        Toggle(p);
    }

    [Fact]
    public void TripleKnockbackPushesTheMonstersBackEachVolley()
    {
        var p = Show<SimuTripleNuckback>();
        for (int volley = 0; volley < 2; volley++)
        {
            RunTo(volley + 0.48f);
            // At 0.48 s into each volley, bullet 0 is near (−96, 480) and monster 2 is pushed to
            // (128, 287.2). The monsters flash red at 0.5 s, are white by 0.8 s, and are back at y
            // = 460 at the whole second.
            Near(new Vector2(-96, 480), Pos(p.myBullets[0]));
            Near(new Vector2(128, 287.2f), Pos(p.monsters[2]));
            At(volley + 0.5, () => p.monstersImage.All(m => m.color == Red));
            Assert.All(p.myBullets, b => Assert.Equal(Vector2.zero, Pos(b)));
            RunTo(volley + 0.8f);
            Assert.All(p.monstersImage, m => Assert.Equal(White, m.color));
            At(volley + 1, () => p.monsters.All(m => Pos(m).y == 460));
            Assert.Equal(-20, Pos(p.myHead).y);
        }
        Toggle(p);
    }

    [Theory]
    [InlineData(typeof(Simu3x3))]
    [InlineData(typeof(Simu1x10))]
    [InlineData(typeof(Simu10x1))]
    [InlineData(typeof(Simu_BuffDmg))]
    [InlineData(typeof(Simu_BuffSpd))]
    public void ParticlesReplayEverySecond(Type type)
    {
        var p = Show(type);
        var particle = Get<Transform>(p, "myParticle")[0].GetComponent<Probe>();
        var head = Get<RectTransform>(p, "myHead");
        var monsters = Get<Image>(p, "monsters");
        for (int shot = 0; shot < 2; shot++)
        {
            // The particle's disable count equals the shot number, 0 at 0 s and 1 at 1 s, so it is
            // disabled once per replay.
            At(shot, () => particle.hidden == shot && monsters.All(m => m.color == Red));
            Assert.All(head, h => Assert.Equal(-20, Pos(h).y));
            RunTo(shot + 0.3f);
            Assert.All(monsters, m => Assert.Equal(White, m.color));
            Assert.All(head, h => Near(Vector2.zero, Pos(h)));
        }
        Toggle(p);
    }

    [Fact]
    public void BulletLayoutMovesTheBulletsToTheirPlaces()
    {
        var p = Show<SimulateBullet>();
        RunTo(0.5f);
        Assert.All(p.bullets, b => Assert.Equal(225, Pos(b).y, 0.1));
        Toggle(p);
        // Toggle leaves the preview shown again at about 2.8 s, and the bullets reach 300 one
        // second later, at 3.8 s.
        At(3.8, () => p.bullets.All(b => Pos(b).y == 300));
    }

    [Fact]
    public void ColorChangerWritesTheGradientsEveryFrame()
    {
        var c = Show<particleColorChanger>(2);
        Host.RunFrame();
        // A gradient swapped into entry 1 is written out on the next frame. Assert.Same requires
        // each particle system to hold that entry's own gradient object.
        c.colorChangeList[1].customer_Gradient = new Gradient();
        Host.RunFrame();
        Assert.All(c.colorChangeList, e => Assert.All(e.colored_ParticleSystem, s => Assert.Same(e.customer_Gradient, s.colorOverLifetime.color)));
    }
}
