/*
 * Builds each build scene's objects in code; Build gives the build order, Splash 0, MainMenu 1,
 * Tutorial_Level 2 and Level_1 3, together with the method the engine runs when that scene loads.
 * Make creates a named, tagged object at a position under an optional parent. The With extension
 * adds one component per call, so chained calls stack components on one object. LevelFrame makes
 * the objects both levels share: player, ground, cameras, managers, UI, audio and the controller
 * prompt. Bullets, patrol points and the spawned guard are built like any object and then passed
 * to Engine.Prefab, so they are kept out of the scene and serve as templates.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stands in for the scene files: makes each build scene's objects in code when it loads, with blank
/// placeholder sprites named after the script field they fill and audio clips that only have a length.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The index in this array is the build index: Engine.Start loads entry 0, and
    /// SceneManager.LoadScene by name searches these names in order.
    /// </summary>
    public static readonly (string name, Action build)[] Build =
    {
        ("Splash", Splash), ("MainMenu", MainMenu), ("Tutorial_Level", TutorialLevel), ("Level_1", Level1),
    };

    static GameObject Make(string name, float x, float y, string tag = "Untagged", GameObject parent = null)
    {
        GameObject made = new GameObject(name) { tag = tag };
        made.transform.position = new Vector3(x, y, 0f);
        // A null parent is passed on as null, which leaves the object at the root.
        made.transform.SetParent(parent?.transform);
        return made;
    }

    // Adds a component, fills a script's Sprite fields with placeholders, then lets the caller set the rest.
    static GameObject With<T>(this GameObject gameObject, Action<T> set = null) where T : Component, new()
    {
        T component = gameObject.AddComponent<T>();
        // GetFields with no flags gives only public instance fields, inherited ones included. A
        // Sprite field that already has a value is overwritten with a placeholder, and the set
        // callback runs afterwards so it can replace any of them.
        foreach (FieldInfo field in typeof(T).GetFields())
        {
            if (component is MonoBehaviour && field.FieldType == typeof(Sprite))
            {
                field.SetValue(component, new Sprite(field.Name));
            }
        }
        set?.Invoke(component);
        return gameObject;
    }

    /// <summary>
    /// Adds a new BoxCollider2D each time, so an object that is given other colliders carries more
    /// than one.
    /// </summary>
    static GameObject Trigger(this GameObject gameObject) => gameObject.With<BoxCollider2D>(c => c.isTrigger = true);

    static void Splash()
    {
        Make("Splash", 0f, 0f).With<S_Splashscreen>();
        Material movie = new Material { name = "SplashMovie" };
        // The movie texture is stored under "_MainTex" on the material, the only texture slot this
        // material is given.
        movie.SetTexture("_MainTex", new MovieTexture { name = "SplashMovie" });
        Make("Movie", 0f, 0f).With<playmovie>(p => p.mat = movie);
    }

    static void MainMenu()
    {
        Make("MenuManager", 0f, 0f).With<S_MainMenuManager>();
    }

    // The frame both levels start with.
    static void LevelFrame(float playerX)
    {
        // The player takes its x from the level (0 in the tutorial, -12 in Level_1) and gets a
        // body and a collider that is not a trigger, so a touch with another solid collider sends
        // collision messages rather than trigger ones.
        Make("Player", playerX, 0f, "Player").With<S_MovePlayer>().With<S_PlayerDeath>().With<Rigidbody2D>()
            .With<BoxCollider2D>().With<SpriteRenderer>().With<Animator>();
        Make("Ground", 0f, -1f, "Ground").With<BoxCollider2D>();
        Make("MainCamera", 0f, 0f, "MainCamera");
        Make("EffectCamera", 0f, 0f, "EffectCamera");
        Make("Background", 0f, 0f, "Background").With<S_BackgroundLoop>();

        Make("p_GameManager", 0f, 0f, "GameManager").With<S_GameManager>();
        Make("PauseMenu", 0f, 0f).With<Canvas>();
        Make("txtCrystals", 0f, 0f).With<Text>();
        // CrystalUI is made directly rather than through Make, so it has the default tag and gets
        // a RectTransform with local y 300; the UI crystal below is its child, flagged with
        // UICrystal.
        GameObject crystalUI = new GameObject("CrystalUI").With<RectTransform>(t => t.localPosition = new Vector3(0f, 300f, 0f));
        crystalUI.With<S_CrystalUI>();
        Make("UICrystal", 0f, 300f, parent: crystalUI).With<S_Crystal>(c => c.UICrystal = true);

        Make("p_timeManager", 0f, 0f).With<S_TimeControl>();
        // Speed effects in the order of S_AudioManager's play methods, then intro, normal, high and outro music.
        GameObject audio = Make("p_AudioManager", 0f, 0f).With<S_AudioManager>();
        // The loop gives the first four clips 1 second, IntroMusic at index 4 5 seconds and the
        // last three 60 seconds; for example HighMusic, at index 6, is 60 seconds long. Each clip
        // gets its own child object with one AudioSource.
        string[] clips = { "SlowOn", "SlowOff", "SlowDownFromHigh", "FastForward", "IntroMusic", "NormalMusic", "HighMusic", "OutroMusic" };
        for (int i = 0; i < clips.Length; i++)
        {
            AudioClip clip = new AudioClip(clips[i], i < 4 ? 1f : i == 4 ? 5f : 60f);
            Make(clips[i], 0f, 0f, parent: audio).With<AudioSource>(s => s.clip = clip);
        }

        GameObject prompt = Make("ControllerPrompt", 0f, 0f).With<CanvasGroup>();
        // The CanvasGroup added on the line above is looked up here so the prompt script fades
        // that group.
        prompt.With<S_ControllerPrompt>(p => p.canvastofade = prompt.GetComponent<CanvasGroup>());
        Make("BulletKiller", 25f, 0f).With<S_killObject>().Trigger();
    }

    /// <summary>
    /// The template is tagged Bullet and has a solid collider; Engine.Prefab keeps it out of the
    /// scene.
    /// </summary>
    static GameObject Bullet() =>
        Engine.Prefab(Make("Bullet", 0f, 0f, "Bullet").With<S_DestroyBullet>().With<Rigidbody2D>().With<BoxCollider2D>());

    /// <summary>
    /// Guards sit at y 0 with the Enemy tag. The spawned template passes null for both patrol
    /// points, while the placed guard passes real point objects.
    /// </summary>
    static GameObject Guard(string name, float x, GameObject bullet, GameObject patrolPoint, GameObject pointA, GameObject pointB) =>
        Make(name, x, 0f, "Enemy").With<S_EnemyController>(g =>
        {
            g.PatrolPointA = pointA;
            g.PatrolPointB = pointB;
            g.BulletPrefab = bullet;
            g.PatrolPointPrefab = patrolPoint;
        }).With<Rigidbody2D>().With<BoxCollider2D>().With<SpriteRenderer>().With<Animator>();

    static void TutorialLevel()
    {
        LevelFrame(0f);
        Make("TimeBelt", 2f, 0f).With<S_TimeBelt>().Trigger();
        Make("BeltPrompt", 2f, 1f).With<SpriteRenderer>().With<S_YPrompt>().Trigger();
        // i = 1 puts Crystal1 at x 4 and i = 2 puts Crystal2 at x 6, each with a trigger pickup
        // child at the same spot.
        for (int i = 1; i <= 2; i++)
        {
            GameObject crystal = Make("Crystal" + i, 2f + 2f * i, 1f).With<S_Crystal>();
            Make("Crystal" + i + "Pickup", 2f + 2f * i, 1f, parent: crystal).With<S_CrystalCollider>().Trigger();
        }
        Make("ExitDoor", 32f, 0f).With<SpriteRenderer>().With<S_ExitDoor>().Trigger();
        Make("ExitPrompt", 32f, 1f).With<SpriteRenderer>().With<S_YPrompt>(p => p.IsExit = true).Trigger();

        GameObject door = Make("Door", 10f, 0f).With<SpriteRenderer>().With<S_Door>().With<BoxCollider2D>();
        // The button is linked to the door object made on the line above, with 4 as its reset
        // time.
        Make("Button", 8f, -0.5f).With<SpriteRenderer>().With<S_Button>(b =>
        {
            b.ConnectedObject = door;
            b.TimeTilReset = 4;
        }).Trigger();
        Make("Checkpoint", 12f, 0f).With<SpriteRenderer>().With<S_Checkpoint>().Trigger();
        Make("KillZone", 14f, -5f).With<S_respawn>().Trigger();
        Make("Shocker", 16f, 0f).With<AudioSource>(s => s.clip = new AudioClip("Spark", 1f)).With<SpriteRenderer>()
            .With<S_ShockerPuzzle>().Trigger();
        GameObject pitfall = Make("Pitfall", 18f, -1f).With<SpriteRenderer>().With<S_pitfall>().Trigger();
        // The trigger sits one unit before the pitfall at x 18 and holds a reference to it.
        Make("PitfallTrigger", 17f, 0f).With<S_pitfallTrigger>(t => t.pitfall = pitfall).Trigger();

        Make("MovingPlatform", 20f, 1f).With<S_MovingPlatform>().With<BoxCollider2D>();
        Make("Bobber", 22f, 2f).With<S_LerpBob>();
        Make("Mover", 24f, 5f).With<S_MoveObject>();
        Make("HighSecZone", 26f, 0f).With<S_HighSecSwitch>().Trigger();
        GameObject bullet = Bullet();
        Make("Turret", 28f, 0f, "Turret").With<S_TurretController>(t => t.BulletPrefab = bullet).With<BoxCollider2D>();
    }

    // A spawned guard sets off toward the world origin before its first patrol point, so the spawner
    // stands there.
    static void Level1()
    {
        // The player starts at x -12, left of the CCTV at x -6 and the spawner at the origin.
        LevelFrame(-12f);
        GameObject bullet = Bullet();
        GameObject patrolPoint = Engine.Prefab(Make("PatrolPoint", 0f, 0f));
        GameObject guard = Engine.Prefab(Guard("Guard", 0f, bullet, patrolPoint, null, null));

        // The camera hangs one unit below its pivot, and its light is a child of the camera, so
        // both follow the pivot.
        GameObject cctv = Make("CCTV", -6f, 4f, parent: Make("CCTVPivot", -6f, 5f)).With<S_CCTV>().Trigger();
        Make("CCTVLight", -6f, 4f, parent: cctv).With<SpriteRenderer>().With<S_CCTVSeen>();
        // The spawner watches one camera and is limited to 2 spawns; its template is the guard
        // prefab built above.
        Make("GuardSpawner", 0f, 0f, "Spawner").With<S_EnemySpawner>(s =>
        {
            s.EnemyPrefab = guard;
            s.CameraRef = new[] { cctv };
            s.MaxSpawns = 2;
        }).With<Animator>().With<BoxCollider2D>();
        // This guard starts at x 20, between its patrol points at x 16 and x 24.
        Guard("Guard", 20f, bullet, patrolPoint, Make("PointA", 16f, 0f), Make("PointB", 24f, 0f));
    }
}
