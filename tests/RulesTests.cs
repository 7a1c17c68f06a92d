/*
 * Checks the health, level, spawner, bullet spark, knight trail, end screen, camera shake, random
 * sound and hat rules, with each fact loading a fresh scene through Stage. A fact either builds a
 * minimal scene with Stage.Build or loads the arena or menu. It then advances Stage.Frames and
 * reads named objects, component values or captured console output. GameStats.Instance and
 * scr_Hats.hatSelected are static, so facts that read them reset them or take a snapshot first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules and error paths that the jobs rest on, grouped by part.
/// </summary>
public class RulesTests
{
    /// <summary>
    /// Builds a one-object scene holding health and the kill-count behaviour, and returns the
    /// health component that the scene action assigns when Stage.Build loads it.
    /// </summary>
    static HealthComponent Body()
    {
        HealthComponent health = null;
        Stage.Build(() =>
        {
            var body = new GameObject("Body");
            health = body.AddComponent<HealthComponent>();
            body.AddComponent<OnDeathAddEnemyKilled>();
        });
        return health;
    }

    [Fact]
    public void HealthIgnoresDamageAfterDeathSoDeathIsToldOnce()
    {
        HealthComponent health = Body();
        // Taken as a snapshot because the stats instance outlives scenes, so the check is relative
        // to earlier facts.
        int killed = GameStats.Instance.EnemiesKilled;
        // 150 is more than the 100 maximum, so health drops to 0 and the death counts once; the
        // second hit must change neither value.
        health.OnTakeDamage(150f, Vector3.zero);
        health.OnTakeDamage(10f, Vector3.zero);
        Assert.Equal(0f, health.Health);
        Assert.Equal(killed + 1, GameStats.Instance.EnemiesKilled);
    }

    [Fact]
    public void HealthRevivesOnlyTheDeadUpToTheMaximum()
    {
        HealthComponent health = Body();
        // A living body cannot be revived, so the call reports false.
        Assert.False(health.ReviveHealth(50f));
        health.OnTakeDamage(100f, Vector3.zero);
        // After 100 damage the body is dead; reviving with 500 succeeds but stops at the 100
        // maximum.
        Assert.True(health.ReviveHealth(500f));
        Assert.Equal(100f, health.Health);
    }

    [Fact]
    public void HealthRestoresOnlyTheLivingUpToTheMaximum()
    {
        HealthComponent health = Body();
        health.OnTakeDamage(30f, Vector3.zero);
        // From 70, adding 50 would give 120, which is capped at 100.
        Assert.True(health.RestoreHealth(50f));
        Assert.Equal(100f, health.Health);
        health.OnTakeDamage(100f, Vector3.zero);
        // Once dead, restoring is refused and health stays at 0.
        Assert.False(health.RestoreHealth(10f));
        Assert.Equal(0f, health.Health);
    }

    [Fact]
    public void LevelComponentGivesALevelPerCapCrossedWithOddLevelsAddingKnightSpreadAndSpawners()
    {
        Stage.Arena();
        GameObject player = GameObject.Find("Player");
        var weapon = player.GetComponent<PlayerWeapon>();
        // The arena starts without Spawner2, so it can only appear through levelling.
        Assert.Null(GameObject.Find("Spawner2"));

        // 1320 experience is expected to reach level 5, with a 0.05 cooldown, an accuracy radius
        // of 25, three knights and spawners 1 to 4.
        player.GetComponent<LevelComponent>().OnExpGain(1320f);
        Assert.Equal("5", GameObject.Find("Level").GetComponent<Text>().text);
        Assert.Equal(0.05f, weapon.FireCooldown);
        Assert.Equal(25f, weapon.AccuracyRadius);
        Assert.Equal(3, Stage.Count("Knight(Clone)"));
        Assert.All(new[] { "Spawner1", "Spawner2", "Spawner3", "Spawner4" }, name => Assert.NotNull(GameObject.Find(name)));
    }

    /// <summary>
    /// Builds a scene with one EnemySpawner whose enemies all use an inactive Dummy template, and
    /// returns what the build wrote to standard error.
    /// </summary>
    static string Spawner(List<EnemySpawner.Enemy> enemies) => Stage.Printed(() => Stage.Build(() =>
    {
        var prefabs = new GameObject("Prefabs");
        // With its parent inactive, the template is never found, so any active Dummy(Clone) must
        // be a spawn.
        prefabs.SetActive(false);
        var dummy = new GameObject("Dummy");
        dummy.transform.parent = prefabs.transform;
        enemies.ForEach(e => e.EnemyPrefab = dummy);
        GameScenes.Add<EnemySpawner>(new GameObject("Spawner"), ("Enemies", enemies));
    }), error: true);

    [Fact]
    public void SpawnerNormalisesTheChancesToSumToOne()
    {
        var enemies = new List<EnemySpawner.Enemy> { new EnemySpawner.Enemy { SpawnChance = 2f }, new EnemySpawner.Enemy { SpawnChance = 6f } };
        Spawner(enemies);
        // 2 and 6 sum to 8, so they become 2/8 = 0.25 and 6/8 = 0.75.
        Assert.Equal((0.25f, 0.75f), (enemies[0].SpawnChance, enemies[1].SpawnChance));
        Stage.Frames(60);
        Assert.NotNull(GameObject.Find("Dummy(Clone)"));
    }

    [Fact]
    public void SpawnerWithNoEnemiesLogsAnErrorAndSpawnsNothing()
    {
        Assert.Contains("No enemies assigned to spawner.", Spawner(new List<EnemySpawner.Enemy>()));
        // After the error at load, 120 more frames must print no further errors.
        Assert.Empty(Stage.Printed(() => Stage.Frames(120), error: true));
    }

    [Fact]
    public void BulletEndOnAnUnknownTagLogsAnErrorAndSparksNothing()
    {
        Stage.Arena();
        // The spark behaviour is taken from the player's bullet template and is called directly
        // with a tag it does not handle.
        var sparks = GameObject.Find("Player").GetComponent<PlayerWeapon>().Bullet.GetComponent<OnBulletCollisionSpawnParticle>();
        Assert.Contains("Unrecognised layer", Stage.Printed(() => sparks.OnDestroyedByCollision("Untagged"), error: true));
        Assert.Null(GameObject.Find("Particle(Clone)"));
    }

    [Fact]
    public void RemovingAMiddleKnightLetsItsSuccessorFollowTheKnightBeforeIt()
    {
        Stage.Arena();
        // Turning the spawners off keeps enemies out of the trail while frames run.
        GameObject.Find("Spawners").SetActive(false);
        var head = GameObject.Find("Player").GetComponent<FreeTrailHead>();
        var knights = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Each call makes one Knight(Clone), and renaming it at once lets the next Find return
            // the new clone.
            head.AddNode(head.GetComponent<LevelComponent>().NodePrefab);
            knights[i] = GameObject.Find("Knight(Clone)");
            knights[i].name = "Knight" + i;
        }
        // The middle knight is deactivated. After 30 frames of turning and 150 of straight travel,
        // knights 0 and 2 should sit about one unit apart, which shows knight 2 now follows knight
        // 0.
        head.RemoveNode(knights[1].GetComponent<FreeTrailNode>());
        Assert.False(knights[1].activeSelf);
        Input.SetAxis("Horizontal", 1f);
        Stage.Frames(30);
        Input.SetAxis("Horizontal", 0f);
        Stage.Frames(150);
        Assert.Equal(1f, (knights[0].transform.position - knights[2].transform.position).magnitude, 1);
    }

    [Fact]
    public void EndScreenReplacesOnlyTheBestsThatAreBeaten()
    {
        Stage.Arena();
        GameStats stats = GameStats.Instance;
        var ui = GameObject.Find("Canvas").GetComponent<UIManager>();
        (stats.MaxTime, stats.Minutes, stats.Seconds) = (100, 1, 40);
        (stats.EnemiesKilled, stats.FollowersCollected) = (5, 4);
        // The first run sets the bests to 5 kills and 4 followers. The second run's 3 and 1 beat
        // neither, so the bests stay, along with the 100 seconds shown as 1:40.
        ui.ShowEndScreen();
        (stats.EnemiesKilled, stats.FollowersCollected) = (3, 1);
        ui.ShowEndScreen();
        Assert.Equal((5, 4, 100, 1, 40), (stats.MaxEnemiesKilled, stats.MaxFollowersCollected, stats.MaxTime, stats.Minutes, stats.Seconds));
    }

    [Fact]
    public void ShakePastFullGrowsLessThanLinearly()
    {
        Stage.Arena();
        var shake = GameObject.Find("Main Camera").GetComponent<CameraShake>();
        shake.ActivationLevel = 0.5f;
        // From 0.5, adding 1.5 would give 2. The expected 1 + √10 − 3 ≈ 1.1623 shows that growth
        // past 1 is compressed.
        shake.Shake(1.5f, 1f);
        Assert.Equal(1f + Mathf.Sqrt(10f) - 3f, shake.ActivationLevel, 4);
    }

    [Fact]
    public void ShorterShakeNeverShortensARunningOne()
    {
        Stage.Arena();
        var shake = GameObject.Find("Main Camera").GetComponent<CameraShake>();
        shake.Shake(0.2f, 2f);
        // The shorter call adds its 0.2 for a level of 0.4, but it must not bring forward the end
        // set by the 2-second shake.
        shake.Shake(0.2f, 0.5f);
        Stage.Frames(90);
        Assert.Equal(0.4f, shake.ActivationLevel, 4);
        Stage.Frames(60);
        // By frame 150 the level has started to fall.
        Assert.True(shake.ActivationLevel < 0.4f);
    }

    [Fact]
    public void SoundSkipsClipsWithNoChanceAndKeepsOneSourcePerMixerGroup()
    {
        RandomSFX music = null, effects = null;
        Stage.Build(() =>
        {
            var go = new GameObject("Sounds");
            go.AddComponent<Rigidbody>();
            // Two RandomSFX share one object with separate mixer groups, and the music one carries
            // a zero-chance clip that must never play.
            music = GameScenes.Add<RandomSFX>(go, ("PlayOnAwake", false), ("MixerGroup", new AudioMixerGroup { name = "Music" }),
                ("RandomClips", new[] { new RandomSFX.RandomClip { Clip = new AudioClip { name = "never" }, Chance = 0f }, new RandomSFX.RandomClip { Clip = new AudioClip { name = "tune" } } }));
            effects = GameScenes.Add<RandomSFX>(go, ("PlayOnAwake", false), ("MixerGroup", new AudioMixerGroup { name = "Effects" }),
                ("RandomClips", new[] { new RandomSFX.RandomClip { Clip = new AudioClip { name = "bang" } } }));
        });
        string printed = Stage.Printed(() =>
        {
            for (int i = 0; i < 20; i++)
            {
                music.PlaySFX(1f);
                effects.PlaySFX(0.5f);
            }
        });
        Assert.DoesNotContain("never", printed);
        // Splitting on the line gives one more piece than it has occurrences, so the tune played
        // on all 20 music calls.
        Assert.Equal(20, printed.Split("audio: tune 1").Length - 1);
        // Forty plays across two mixer groups leave exactly two sources, one per group.
        Assert.Equal(2, GameObject.Find("GlobalAudioPlayer").GetComponents<AudioSource>().Length);
    }

    [Fact]
    public void HatChoiceStopsAtBothEndsWithOneHatAtATime()
    {
        // Reset before the menu loads because the choice is static.
        scr_Hats.hatSelected = 0;
        Stage.Menu();
        var hats = GameObject.Find("HatStand").GetComponent<scr_Hats>();
        // Pressing left at index 0 keeps it at 0.
        hats.LeftSelect();
        Assert.Equal(0, scr_Hats.hatSelected);
        for (int i = 0; i < 3; i++)
            hats.RightSelect();
        Stage.Frames(1);
        Assert.Equal("Helmet", GameObject.Find("Hat_Name").GetComponent<Text>().text);
        // Only one hat of the three kinds is active, and each name is counted once because Count
        // renames what it finds.
        Assert.Equal(1, Stage.Count("Crown(Clone)") + Stage.Count("Tricorne(Clone)") + Stage.Count("Helmet(Clone)"));
    }
}
