/*
 * Builds the two scenes of the game in code and hands their builder methods to PlayerLoop.Scenes
 * under the names the scene loader is asked for. Each builder creates objects with Make, wires
 * components with Add, which writes named fields by reflection, and passes objects or components
 * it has already built as field values, so anything referred to must be built before the object
 * that refers to it. The arena builder first fixes the layers and the collision pairs they ignore.
 * It then builds the prefabs (particle, bullet, knight and two enemies), and only after them the
 * live objects that point at them: spawners, player, camera, pillars, pickup and torch. HatNames
 * is shared by the hat prefabs and the hat components in both scenes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// The two scenes, built in code as their scene files would hold them. Prefabs are children of an
/// inactive "Prefabs" object; art and sounds are blank placeholders with names.
/// </summary>
public static class GameScenes
{
    /// <summary>
    /// One array serves twice: Hats makes one prefab per entry in this order, and the same array
    /// instance goes to scr_Hats as allHatNames, so allHats[i] and allHatNames[i] describe the same
    /// hat.
    /// </summary>
    static readonly string[] HatNames = { "Crown", "Tricorne", "Helmet" };

    public static void Register()
    {
        // The keys must match the strings given to SceneManager.LoadScene exactly; Program starts
        // with Scene00_MainMenu. The values are method groups, so a scene's objects are created
        // only when its builder runs, and anew each time it runs.
        PlayerLoop.Scenes["Scene00_MainMenu"] = MainMenu;
        PlayerLoop.Scenes["Scene01_SurvivalArena"] = SurvivalArena;
    }

    /// <summary>
    /// Adds a component and sets its fields by name, private [SerializeField] ones too, as a scene
    /// file would.
    /// </summary>
    public static T Add<T>(GameObject go, params (string Name, object Value)[] fields) where T : Component
    {
        T component = go.AddComponent<T>();
        foreach (var (name, value) in fields)
        {
            FieldInfo field = null;
            // GetField with NonPublic does not return private fields declared on a base type, so
            // the search climbs from T one base type at a time until one declares the name; a name
            // that no type up to object declares runs t to null, and the next GetField call
            // throws.
            for (Type t = typeof(T); field == null; t = t.BaseType)
                field = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // SetValue needs the value's runtime type to fit the field: a float field takes 20f
            // but not 20, which is why the scenes write float literals with f.
            field.SetValue(component, value);
        }
        return component;
    }

    static GameObject Make(string name, Transform parent = null, float x = 0f, float y = 0f)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, 0f);
        return go;
    }

    static Transform Prefabs()
    {
        // Each call makes a separate root: MainMenu makes one just for its hats, while
        // SurvivalArena makes one and passes it to every prefab and to the player's hats.
        GameObject prefabs = Make("Prefabs");
        prefabs.SetActive(false);
        return prefabs.transform;
    }

    /// <summary>
    /// Each call builds fresh hat objects, one per HatNames entry, each with a Renderer, under the
    /// given root, so the main menu and the arena never share hat objects.
    /// </summary>
    static GameObject[] Hats(Transform prefabs) => Array.ConvertAll(HatNames, name =>
    {
        GameObject hat = Make(name, prefabs);
        Add<Renderer>(hat);
        return hat;
    });

    /// <summary>
    /// Each name becomes one placeholder clip, and that name is what the stub's audio line prints
    /// when it plays; Clips("step1", "step2") gives a two-clip array for a single RandomSFX.
    /// </summary>
    static RandomSFX.RandomClip[] Clips(params string[] names) =>
        Array.ConvertAll(names, name => new RandomSFX.RandomClip { Clip = new AudioClip { name = name } });

    static void MainMenu()
    {
        // Tagged MainCamera so that Camera.main, which looks for that tag on an active object,
        // finds it.
        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        Add<Camera>(camera);

        GameObject canvas = Make("Canvas");
        Add<MainMenuUI>(canvas);
        GameObject highscore = Make("Highscore", canvas.transform);
        Add<Text>(highscore);
        Add<UpdateHighscore>(highscore);
        Add<Text>(Make("Hat_Name", canvas.transform));

        // The HatStand gets its hat prefabs under a new root made just for it, with allHats and
        // allHatNames in matching order.
        Add<scr_Hats>(Make("HatStand"), ("allHats", Hats(Prefabs())), ("allHatNames", HatNames));
    }

    static void SurvivalArena()
    {
        // In the stub, NameToLayer gives a new name the next free number, so these calls also
        // create the layers, and their numbers depend on the order in which the names are first
        // asked for.
        int player = LayerMask.NameToLayer("Player"), enemy = LayerMask.NameToLayer("Enemy"), solid = LayerMask.NameToLayer("Solid");
        int bullet = LayerMask.NameToLayer("Bullet"), pickUp = LayerMask.NameToLayer("PickUp");
        // Only these five pairs stop colliding: bullets pass through the player, pickups and each
        // other, and pickups pass through enemies and Solid objects; bullets still meet the Enemy
        // and Solid layers.
        Physics.IgnoreLayerCollision(bullet, player);
        Physics.IgnoreLayerCollision(bullet, pickUp);
        Physics.IgnoreLayerCollision(bullet, bullet);
        Physics.IgnoreLayerCollision(pickUp, enemy);
        Physics.IgnoreLayerCollision(pickUp, solid);
        // One group object for every sound in the scene: the bullet's, the enemies' death sound
        // and the player's two sounds.
        var mixer = new AudioMixerGroup { name = "SFX" };

        Transform prefabs = Prefabs();
        // This one particle prefab serves as the bullet's enemy and wall hit effect, the enemies'
        // death effect and the player's muzzle flash.
        GameObject particle = Make("Particle", prefabs);
        Add<LifetimeComponent>(particle, ("Lifetime", 0.5f));
        Add<Light>(particle);

        GameObject bulletPrefab = Make("Bullet", prefabs);
        bulletPrefab.layer = bullet;
        Add<Renderer>(bulletPrefab);
        Add<NormalBullet>(bulletPrefab, ("_bulletSpeed", 20f));
        Add<Rigidbody>(bulletPrefab);
        // A trigger sphere of radius 0.2, so bullets report overlaps instead of bouncing off what
        // they touch.
        Add<SphereCollider>(bulletPrefab, ("radius", 0.2f), ("isTrigger", true));
        Add<OnBulletCollisionSpawnParticle>(bulletPrefab, ("EnemyCollisionParticle", particle), ("WallCollisionParticle", particle));
        Add<RandomSFX>(bulletPrefab, ("RandomClips", Clips("shot")), ("PlayOnDestroy", true), ("MixerGroup", mixer));

        // The knight exists only as a prefab: LevelComponent and BehaviorPickUp both receive it as
        // NodePrefab.
        GameObject knight = Make("Knight", prefabs);
        knight.layer = player;
        Add<Renderer>(knight);
        Add<SphereCollider>(knight);
        Add<Rigidbody>(knight);
        Add<FreeTrailNode>(knight);
        Add<HealthComponent>(knight, ("_maxHealth", 20f));
        Add<FlashOnReceiveDamage>(knight);

        // Local function for the parts both enemy kinds share; it uses prefabs, enemy, particle
        // and mixer from the enclosing method, and each call adds a new object under the prefab
        // root.
        GameObject Enemy(string name)
        {
            GameObject e = Make(name, prefabs);
            e.tag = "Enemy";
            e.layer = enemy;
            Add<Renderer>(e);
            Add<SphereCollider>(e);
            Add<Rigidbody>(e);
            Add<AIData>(e, ("_detectionRange", 30f), ("RefreshDelay", new AIData.Delay { Min = 0.2f, Max = 0.5f }));
            Add<BehaviorChargeNearest>(e, ("_movementSpeed", 2.5f));
            Add<HealthComponent>(e, ("_maxHealth", 3f));
            Add<FlashOnReceiveDamage>(e);
            Add<ForceOnReceiveDamage>(e, ("ImpulseStrengthBase", 2f), ("ImpulseStrengthDamageRatio", 1f));
            Add<ExpComponent>(e, ("_experienceReward", 40f));
            Add<OnDeathAddEnemyKilled>(e);
            Add<OnDeathSpawnParticle>(e, ("DeathPartlcle", particle));
            Add<SoundOnDeath>(e, ("RandomClips", Clips("death")), ("MixerGroup", mixer));
            return e;
        }
        // The two enemies differ only in the attack behaviour added after the shared parts:
        // _attackDamage 10 for the stabber, _explosionDamage 30 for the exploder.
        GameObject stabber = Enemy("Stabber");
        Add<BehaviorStabMelee>(stabber, ("_attackDamage", 10f));
        GameObject exploder = Enemy("Exploder");
        Add<BehaviorExplodeOnContact>(exploder, ("_explosionDamage", 30f));

        GameObject crosshair = Make("Crosshair");
        Add<CrosshairCursor>(crosshair, ("ConfinesSize", new Vector2(20f, 12f)));
        Add<Renderer>(crosshair);

        GameObject canvas = Make("Canvas");
        GameObject endScreen = Make("EndScreen", canvas.transform);
        endScreen.SetActive(false);
        Add<UIManager>(canvas,
            ("_healthBar", Add<Image>(Make("HealthBar", canvas.transform))),
            ("_experienceBar", Add<Image>(Make("ExperienceBar", canvas.transform), ("_fillAmount", 0f))),
            ("_levelText", Add<Text>(Make("Level", canvas.transform), ("text", "0"))),
            ("_endOfGameUI", Add<CanvasGroup>(endScreen)),
            ("FollowersCollected", Add<Text>(Make("KnightsRescued", endScreen.transform))),
            ("EnemiesKilledText", Add<Text>(Make("EnemiesKilled", endScreen.transform))),
            ("TimeAliveText", Add<Text>(Make("TimeAlive", endScreen.transform))));

        Transform spawners = Make("Spawners").transform;
        // Four spawners, Spawner1 to Spawner4, sit at the corners (9, 5), (-9, -5), (-9, 5) and
        // (9, -5) under one Spawners parent at the origin.
        foreach (var (n, x, y) in new[] { (1, 9f, 5f), (2, -9f, -5f), (3, -9f, 5f), (4, 9f, -5f) })
        {
            // A new list per spawner, so no two spawners share one list; each holds the stabber
            // with SpawnChance 3 and the exploder with 1.
            var enemies = new List<EnemySpawner.Enemy>
            {
                new EnemySpawner.Enemy { EnemyPrefab = stabber, SpawnChance = 3f },
                new EnemySpawner.Enemy { EnemyPrefab = exploder, SpawnChance = 1f }
            };
            Add<EnemySpawner>(Make("Spawner" + n, spawners, x, y), ("_spawnDelay", 2f), ("Enemies", enemies));
        }

        // The player comes after the prefabs and the crosshair because its components take them as
        // field values.
        GameObject body = Make("Player");
        body.tag = "Player";
        body.layer = player;
        Add<Renderer>(body);
        Add<SphereCollider>(body);
        Add<Rigidbody>(body, ("drag", 6f));
        // Both sounds are RandomSFX on one object, so each is kept in a variable and handed by
        // reference to its user: newNodeSound to FreeTrailHead, stepSound to SoundOnDisplacement.
        RandomSFX newNodeSound = Add<RandomSFX>(body, ("RandomClips", Clips("rescue")), ("PlayOnAwake", false), ("MixerGroup", mixer));
        RandomSFX stepSound = Add<RandomSFX>(body, ("RandomClips", Clips("step1", "step2")), ("PlayOnAwake", false), ("MixerGroup", mixer));
        Add<FreeTrailHead>(body, ("NewNodeSFX", newNodeSound));
        Add<HealthComponent>(body, ("_maxHealth", 50f));
        Add<PlayerHealthUpdate>(body);
        Add<FlashOnReceiveDamage>(body);
        Add<LevelComponent>(body, ("NodePrefab", knight));
        Add<PlayerWeapon>(body, ("_fireCooldown", 0.2f), ("_accuracyRadius", 10f), ("FireRateFluctuation", 0.02f), ("_offset", 1f), ("Bullet", bulletPrefab));
        Add<FreeRoamMovement>(body);
        Add<ForceOnFire>(body, ("PushbackStrength", 0.5f));
        GameObject muzzleLight = Make("MuzzleLight", body.transform);
        // The muzzle light sits on a child object and starts at intensity 0, so Show lists it as
        // 0.00 until something raises it.
        Add<OnFireSpawnParticle>(body, ("MuzzleFlashParticle", particle), ("MuzzleLight", Add<Light>(muzzleLight, ("intensity", 0f))));
        Add<CameraEffects>(body, ("ShakeIntensity", 0.5f), ("ShakeDuration", 0.3f), ("KickIntensity", 0.3f));
        Add<SoundOnDisplacement>(body, ("Distance", 2f), ("Sound", stepSound), ("VolumeFactor", 0.5f));
        GameObject model = Make("Model", body.transform);
        Add<Animator>(model);
        // The player's hats are new copies under the arena's prefab root, not the ones the main
        // menu made.
        Add<scr_Hats>(model, ("allHats", Hats(prefabs)), ("allHatNames", HatNames));

        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        Add<Camera>(camera);
        // The camera refers to the player body and the crosshair, which is why it is built after
        // both.
        Add<CameraMotion>(camera, ("Player", body));
        Add<CameraTargetCursor>(camera, ("_order", 0), ("Cursor", crosshair), ("OffsetPosition", new Vector3(0f, 0f, -10f)));
        Add<CameraSmoothing>(camera, ("_order", 1));
        Add<CameraShake>(camera, ("_order", 2));
        Add<CameraKick>(camera, ("_order", 3));

        // Two pillars at (-4, 2) and (4, -2), each with the Solid tag, the Solid layer and a
        // sphere collider of radius 1.
        foreach (var (x, y) in new[] { (-4f, 2f), (4f, -2f) })
        {
            GameObject pillar = Make("Pillar", null, x, y);
            pillar.tag = "Solid";
            pillar.layer = solid;
            Add<Renderer>(pillar);
            Add<SphereCollider>(pillar, ("radius", 1f));
        }

        GameObject pickUpObject = Make("PickUp");
        pickUpObject.layer = pickUp;
        Add<Renderer>(pickUpObject);
        Add<SphereCollider>(pickUpObject, ("isTrigger", true));
        Add<BehaviorPickUp>(pickUpObject, ("ConfinesSize", new Vector2(14f, 8f)), ("NodePrefab", knight));

        GameObject torch = Make("Torch", null, 0f, 6f);
        Add<Light>(torch);
        Add<ALVEVEL.LightFlicker>(torch, ("MinIntensity", 0.5f), ("MaxIntensity", 1.5f));
    }
}
