using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job, through the example's scenes as the example builds and loads them.
/// </summary>
public class ArenaJobsTests
{
    static GameObject Player => GameObject.Find("Player");

    /// <summary>
    /// One of the first spawner's enemies, stabber (0) or exploder (1), placed in the arena.
    /// </summary>
    static GameObject Spawn(int kind, float x, float y)
    {
        var enemies = Stage.Field<List<EnemySpawner.Enemy>>(GameObject.Find("Spawner1").GetComponent<EnemySpawner>(), "Enemies");
        GameObject enemy = Object.Instantiate(enemies[kind].EnemyPrefab);
        enemy.transform.position = new Vector3(x, y, 0f);
        return enemy;
    }

    [Fact]
    public void MainMenuShowsTheSavedBests()
    {
        PlayerPrefs.SetInt("EnemiesKilled", 12);
        PlayerPrefs.SetInt("KnightsRescued", 3);
        PlayerPrefs.SetInt("Minutes", 2);
        PlayerPrefs.SetInt("Seconds", 6);
        Stage.Menu();
        Assert.Equal("Highscore:\n\n Enemies Killed: 12\n Knights Rescued: 3\n Time Survived: 2:06", GameObject.Find("Highscore").GetComponent<Text>().text);
    }

    [Fact]
    public void ChosenHatIsNamedOnTheMenuAndWornInTheArena()
    {
        scr_Hats.hatSelected = 0;
        Stage.Menu();
        GameObject.Find("HatStand").GetComponent<scr_Hats>().RightSelect();
        Assert.Equal("Tricorne", GameObject.Find("Hat_Name").GetComponent<Text>().text);
        Stage.Arena();
        Assert.Same(GameObject.Find("Model").transform, GameObject.Find("Tricorne(Clone)").transform.parent);
    }

    [Fact]
    public void MenuExitsOrStartsTheArena()
    {
        Stage.Menu();
        var menu = GameObject.Find("Canvas").GetComponent<MainMenuUI>();
        menu.ExitGame();
        Assert.True(PlayerLoop.Quit);
        PlayerLoop.Quit = false;
        menu.StartGame();
        Stage.Frames(1);
        Assert.NotNull(Player);
    }

    [Fact]
    public void AxesPushThePlayerAndDriveTheAnimator()
    {
        Stage.Arena();
        Input.SetAxis("Horizontal", 0.5f);
        Stage.Frames(30);
        Assert.True(Player.transform.position.x > 0.5f);
        Assert.Equal(0f, Player.transform.position.y, 3);
        Assert.Equal(0.6f, GameObject.Find("Model").GetComponent<Animator>().GetFloat("Speed"), 3);
    }

    [Fact]
    public void MouseAimsTheCrosshairAndTheTriggerFiresTowardIt()
    {
        Stage.Arena();
        Input.mousePosition = new Vector3(1000f, 360f, 0f);
        Stage.Frames(60);
        Vector3 aim = GameObject.Find("Crosshair").transform.position;
        Assert.True(aim.x > 2f && Mathf.Abs(aim.y) < 0.1f);

        Input.SetMouseButton(0, true);
        string printed = Stage.Printed(() => Stage.Frames(10));
        Assert.Contains("audio: shot 1", printed);
        Assert.True(GameObject.Find("Bullet(Clone)").GetComponent<Rigidbody>().velocity.x > 19f);
        Assert.NotNull(GameObject.Find("Particle(Clone)"));
        Assert.True(Player.GetComponent<Rigidbody>().velocity.x < 0f);
        Assert.True(GameObject.Find("Model").GetComponent<Animator>().GetBool("isShooting"));
        Assert.True(Stage.Field<Vector2>(GameObject.Find("Main Camera").GetComponent<CameraKick>(), "_kickOffset").x < 0f);

        // A weapon with no animator in its children still waits out its cooldown between shots.
        Player.GetComponent<PlayerWeapon>().enabled = false;
        var gun = new GameObject("Gun").AddComponent<PlayerWeapon>();
        gun.Bullet = Player.GetComponent<PlayerWeapon>().Bullet;
        gun.FireCooldown = 0.2f;
        // Counting renames the bullets already flying, so the next count holds only the gun's.
        Stage.Count("Bullet(Clone)");
        Stage.Frames(30);
        Assert.Equal(3, Stage.Count("Bullet(Clone)"));

        // The crosshair stays inside its confines, whatever the camera's view.
        Input.mousePosition = new Vector3(1280f, 720f, 0f);
        Stage.Frames(120);
        Assert.Equal(new Vector3(10f, 6f, 0f), GameObject.Find("Crosshair").transform.position);
    }

    [Fact]
    public void BulletHitDamagesFlashesPushesAndSparks()
    {
        Stage.Arena();
        GameObject enemy = Spawn(0, 5f, 3f);
        Stage.Frames(1);
        // Held still, so that the push is not overwritten by the chase.
        enemy.GetComponent<BehaviorChargeNearest>().enabled = false;
        enemy.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Player.GetComponent<PlayerWeapon>().Fire(new Vector3(4f, 3f, 0f), new Vector3(1f, 0f, 0f), 1f);
        string printed = Stage.Printed(() => Stage.Frames(3));

        Assert.Equal(2f, enemy.GetComponent<HealthComponent>().Health);
        Assert.True(enemy.GetComponent<Rigidbody>().velocity.x > 0f);
        var block = new MaterialPropertyBlock();
        enemy.GetComponent<Renderer>().GetPropertyBlock(block);
        Assert.Equal(0.05f, block.GetColor(Shader.PropertyToID("_EmissionColor")).r);
        Assert.NotNull(GameObject.Find("Particle(Clone)"));
        Assert.Null(GameObject.Find("Bullet(Clone)"));
        Assert.Contains("audio: shot 1", printed);

        // Enemies share their prefab's material: it keeps its emission until the last one is gone.
        Material shared = enemy.GetComponent<Renderer>().sharedMaterial;
        GameObject other = Spawn(0, -5f, -3f);
        Stage.Frames(1);
        Object.Destroy(enemy);
        Stage.Frames(1);
        Assert.True(shared.IsKeywordEnabled("_EMISSION"));
        Object.Destroy(other);
        Stage.Frames(1);
        Assert.False(shared.IsKeywordEnabled("_EMISSION"));
    }

    [Fact]
    public void OnlyTheFirstSpawnerSpawnsAnEnemyEveryDelay()
    {
        Stage.Arena();
        Stage.Frames(118);
        Assert.Null(GameObject.FindGameObjectWithTag("Enemy"));
        Stage.Frames(3);
        Assert.True((GameObject.FindGameObjectWithTag("Enemy").transform.position - new Vector3(9f, 5f, 0f)).magnitude < 0.2f);
        Stage.Frames(120);
        Assert.Equal(2, Stage.Count("Stabber(Clone)") + Stage.Count("Exploder(Clone)"));
    }

    [Fact]
    public void EnemiesChaseThenStabOrExplodeAndShakeTheCamera()
    {
        Stage.Arena();
        var health = Player.GetComponent<HealthComponent>();
        GameObject stabber = Spawn(0, 3f, 0f);
        Stage.Frames(60);
        Assert.True(stabber.transform.position.x < 1.2f);
        Assert.Equal(40f, health.Health);

        GameObject exploder = Spawn(1, -2f, 0f);
        Stage.Frames(30);
        Assert.True(exploder == null && stabber == null);
        Assert.Equal(10f, health.Health);
        Assert.True(GameObject.Find("Main Camera").GetComponent<CameraShake>().ActivationLevel > 0f);
    }

    [Fact]
    public void KillsAreCountedAndGiveExperienceUpToALevel()
    {
        Stage.Arena();
        string printed = Stage.Printed(() =>
        {
            for (int i = 0; i < 3; i++)
                Spawn(0, 5f, 3f).GetComponent<HealthComponent>().OnTakeDamage(5f, Vector3.zero);
        });
        Assert.Equal(3, GameStats.Instance.EnemiesKilled);
        Assert.Equal(3, printed.Split("audio: death 1").Length - 1);
        Assert.Equal(new Vector3(5f, 3f, 0f), GameObject.Find("Particle(Clone)").transform.position);
        Assert.Equal("1", GameObject.Find("Level").GetComponent<Text>().text);
        Assert.NotNull(GameObject.Find("Knight(Clone)"));
        Assert.NotNull(GameObject.Find("Spawner2"));
        Stage.Frames(60);
        Assert.Equal(20f / 150f, GameObject.Find("ExperienceBar").GetComponent<Image>().fillAmount, 2);
    }

    [Fact]
    public void StepOntoThePickUpRescuesAKnightAndMovesIt()
    {
        Stage.Arena();
        GameObject pickUp = GameObject.Find("PickUp");
        Vector3 spot = pickUp.transform.position;
        Player.transform.position = spot;
        string printed = Stage.Printed(() => Stage.Frames(1));
        Assert.Contains("audio: rescue 1", printed);
        Assert.NotNull(GameObject.Find("Knight(Clone)"));
        Assert.Equal(1, GameStats.Instance.FollowersCollected);
        Assert.True((pickUp.transform.position - spot).magnitude >= 5f);

        // A knight passing over it is no rescue.
        spot = pickUp.transform.position;
        Object.Instantiate(Player.GetComponent<LevelComponent>().NodePrefab).transform.position = spot;
        Stage.Frames(1);
        Assert.Equal(1, GameStats.Instance.FollowersCollected);
        Assert.Equal(spot, pickUp.transform.position);
    }

    [Fact]
    public void KnightsTrailThePlayerAndTheNextTakesAFallenOnesPlace()
    {
        Stage.Arena();
        GameObject.Find("Spawners").SetActive(false);
        var head = Player.GetComponent<FreeTrailHead>();
        head.AddNode(Player.GetComponent<LevelComponent>().NodePrefab);
        GameObject first = GameObject.Find("Knight(Clone)");
        first.name = "First";
        head.AddNode(Player.GetComponent<LevelComponent>().NodePrefab);
        GameObject second = GameObject.Find("Knight(Clone)");
        Input.SetAxis("Horizontal", 1f);
        Stage.Frames(30);
        Input.SetAxis("Horizontal", 0f);
        Stage.Frames(120);
        Assert.Equal(1f, (Player.transform.position - first.transform.position).magnitude, 1);
        Assert.Equal(1f, (first.transform.position - second.transform.position).magnitude, 1);

        first.GetComponent<HealthComponent>().OnTakeDamage(50f, Vector3.zero);
        Assert.False(first.activeSelf);
        Stage.Frames(120);
        Assert.Equal(1f, (Player.transform.position - second.transform.position).magnitude, 1);
    }

    [Fact]
    public void DeathHandsOverToTheFirstKnightThenTheLastShowsTheEndScreen()
    {
        Stage.Arena();
        var health = Player.GetComponent<HealthComponent>();
        Player.GetComponent<FreeTrailHead>().AddNode(Player.GetComponent<LevelComponent>().NodePrefab);
        GameObject knight = GameObject.Find("Knight(Clone)");
        knight.transform.position = new Vector3(-3f, 1f, 0f);
        Stage.Frames(238);
        health.OnTakeDamage(80f, Vector3.zero);
        Assert.Equal(knight.transform.position, Player.transform.position);
        Assert.Equal(health.MaxHealth, health.Health);
        Assert.False(knight.activeSelf);

        GameObject player = Player;
        var ui = GameObject.Find("Canvas").GetComponent<UIManager>();
        health.OnTakeDamage(80f, Vector3.zero);
        Assert.False(player.activeSelf);
        Assert.False(player.GetComponent<Renderer>().enabled);
        Assert.Equal("TIME ALIVE: 0:04", ui.TimeAliveText.text);
        Assert.Equal("ENEMIES KILLED: 0", ui.EnemiesKilledText.text);
        Stage.Frames(250);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1f, GameObject.Find("EndScreen").GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void ReplayAndMainMenuSaveTheBestsAndStartAnew()
    {
        Stage.Arena();
        GameStats stats = GameStats.Instance;
        stats.EnemiesKilled = 7;
        stats.FollowersCollected = 2;
        Stage.Frames(179);
        GameObject.Find("Canvas").GetComponent<UIManager>().ShowEndScreen();
        Time.timeScale = 0f;
        GameObject.Find("Canvas").GetComponent<UIManager>().DoReplay();
        Stage.Frames(1);
        Assert.NotNull(Player);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal((0, 0), (stats.EnemiesKilled, stats.FollowersCollected));
        Assert.Equal((7, 2, 0, 3), (PlayerPrefs.GetInt("EnemiesKilled"), PlayerPrefs.GetInt("KnightsRescued"), PlayerPrefs.GetInt("Minutes"), PlayerPrefs.GetInt("Seconds")));

        stats.EnemiesKilled = 9;
        GameObject.Find("Canvas").GetComponent<UIManager>().ShowEndScreen();
        GameObject.Find("Canvas").GetComponent<UIManager>().DoMainMenu();
        Stage.Frames(2);
        Assert.Contains("Enemies Killed: 9", GameObject.Find("Highscore").GetComponent<Text>().text);
    }

    [Fact]
    public void DamageDrainsTheHealthBar()
    {
        Stage.Arena();
        Player.GetComponent<HealthComponent>().OnTakeDamage(25f, Vector3.zero);
        Stage.Frames(60);
        Assert.Equal(0.5f, GameObject.Find("HealthBar").GetComponent<Image>().fillAmount, 2);
    }

    [Fact]
    public void CameraEasesAfterThePlayerAndIsKicked()
    {
        Stage.Arena();
        GameObject.Find("Spawners").SetActive(false);
        Input.mousePosition = new Vector3(640f, 360f, 0f);
        Transform camera = GameObject.Find("Main Camera").transform;
        Player.transform.position = new Vector3(3f, 2f, 0f);
        Stage.Frames(1);
        Assert.InRange(camera.position.x, 0.01f, 1f);
        Stage.Frames(300);
        Assert.True((camera.position - new Vector3(3f, 2f, -10f)).magnitude < 0.05f);

        Player.GetComponent<CameraEffects>().Kick(new Vector2(1f, 0f));
        Stage.Frames(1);
        Assert.Equal(3.3f, camera.position.x, 1);
    }

    [Fact]
    public void StepsAndShotsPlayThroughOneSharedSource()
    {
        Stage.Arena();
        Input.SetAxis("Horizontal", 1f);
        Input.SetMouseButton(0, true);
        string printed = Stage.Printed(() => Stage.Frames(60));
        Assert.Matches("audio: step[12] 0.5", printed);
        Assert.Contains("audio: shot 1", printed);
        Assert.Single(GameObject.Find("GlobalAudioPlayer").GetComponents<AudioSource>());

        // A sound on an object with no Rigidbody is destroyed without an error.
        Object.Destroy(new GameObject("Chime").AddComponent<SoundOnDeath>().gameObject);
        Assert.DoesNotContain("OnDestroy", Stage.Printed(() => Stage.Frames(1), error: true));
    }

    [Fact]
    public void TorchFlickersAndParticlesDieWithTheirLightOff()
    {
        Stage.Arena();
        Light torch = GameObject.Find("Torch").GetComponent<Light>();
        var seen = new HashSet<float>();
        for (int i = 0; i < 30; i++)
        {
            Stage.Frames(1);
            Assert.InRange(torch.intensity, 0.5f, 1.5f);
            seen.Add(torch.intensity);
        }
        Assert.True(seen.Count > 20);

        GameObject particle = Object.Instantiate(Player.GetComponent<PlayerWeapon>().Bullet.GetComponent<OnBulletCollisionSpawnParticle>().WallCollisionParticle);
        Stage.Frames(1);
        Assert.False(particle.GetComponent<Light>().enabled);
        Stage.Frames(31);
        Assert.True(particle == null);
    }

    [Fact]
    public void EditorOutlinesDrawTheConfinesAndTheGrid()
    {
        Stage.Arena();
        var grid = new GameObject("Grid").AddComponent<Grid>();
        grid.CellsHorizontal = 2;
        grid.CellsVertical = 2;
        Component[] drawn = { GameObject.Find("PickUp").GetComponent<BehaviorPickUp>(), GameObject.Find("Crosshair").GetComponent<CrosshairCursor>(), grid };
        string printed = Stage.Printed(() =>
        {
            foreach (Component c in drawn)
                c.GetType().GetMethod("OnDrawGizmosSelected", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
        });
        string[] lines = printed.Trim().Split('\n');
        Assert.Equal(12, lines.Length);
        Assert.Equal("gizmo line (-7, -4, 0) (7, -4, 0)", lines[0]);
        Assert.Equal("gizmo line (10, -6, 0) (10, 6, 0)", lines[7]);
        Assert.Equal("gizmo cube (-1, -1, 0) (0.95, 0.95, 1)", lines[8]);
        Assert.Equal("gizmo cube (0, 0, 0) (0.95, 0.95, 1)", lines[11]);
    }
}
