// The host's stand-in for the editor's scene and prefab files: builds scene 0 (the title) and scene 1 (the game)
// in code, with blank placeholders for all art.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static Texture2D Map;

    public static void Register(string mapPath)
    {
        Map = new Texture2D(2, 2);
        Map.LoadImage(File.ReadAllBytes(mapPath));
        Engine.Scenes[0] = Title;
        Engine.Scenes[1] = Game;
    }

    public static void Title()
    {
        new GameObject("Title").AddComponent<LoadBrarevelScene>();
        var basics = new GameObject("Basics").AddComponent<Basics>();
        basics.cubeA = new GameObject("Cube A").transform;
        basics.cubeA.position = new Vector3(-3, 0, 0);
        basics.cubeB = new GameObject("Cube B").transform;
        basics.cubeB.position = new Vector3(3, 0, 0);
        new GameObject("Sequences").AddComponent<Sequences>().target = new GameObject("Target").transform;
    }

    public static void Game()
    {
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        var ui = new GameObject("HUD").AddComponent<GameUI>();
        ui.scoreText = Text("Score", ui.transform);
        ui.timeText = Text("Time", ui.transform);
        var popup = new GameObject("ScoreText");
        Text("Label", popup.transform);
        var manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.gameUI = ui;
        manager.scoreTextPrefab = Engine.Prefab(popup).AddComponent<ScoreText>();

        var board = new GameObject("Leaderboard").AddComponent<Leaderboardscript>();
        Set(board, "playerImages", Enumerable.Range(0, 4).Select(id => new Sprite { name = "player" + id }).ToArray());
        Set(board, "playerUIBar", Enumerable.Range(1, 4).Select(i =>
        {
            var row = Child("Row " + i, board.transform).AddComponent<PlayerUIBar>();
            Set(row, "position", Text("Position", row.transform));
            Set(row, "score", Text("Score", row.transform));
            Set(row, "icon", Child("Icon", row.transform).AddComponent<Image>());
            return row;
        }).ToArray());

        var bar = new GameObject("PacPowerBar");
        bar.AddComponent<Slider>();
        bar.AddComponent<LightProgressBar>();
        var sky = new GameObject("Lightning");
        sky.AddComponent<Light>();
        var lightning = sky.AddComponent<Lightning>();
        lightning.lightFlashCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.1f, 1), new Keyframe(1, 0));
        lightning.strengthRandomDistribution = new AnimationCurve(new Keyframe(0, 0.5f), new Keyframe(1, 1));
        lightning.flashDuration = 1;
        lightning.lightningSound = "event:/Ambience/Thunder";
        var spot = new GameObject("Spotlight");
        spot.AddComponent<Light>();
        var spotlight = spot.AddComponent<ToggleLightInRange>();
        spotlight.parentLight = spot;
        spotlight.trackObjects = new List<GameObject>();
        var sound = new GameObject("FMOD").AddComponent<fmodScript>();
        sound.rain = "event:/Ambience/Rain";
        sound.footstep = "event:/Player/Footstep";
        var ready = new GameObject("Get ready");
        ready.AddComponent<TMP_Text>().SetText("Get ready");
        ready.AddComponent<Destroyer>().destroyTime = 3;
        var jingle = new GameObject("Jingle");
        jingle.AddComponent<AudioSource>().clip = new AudioClip { length = 2.5f };
        jingle.AddComponent<DestroyAudioAfterPlay>();

        var lights = new GameObject("PlayerLights").AddComponent<PlayerLightHandler>();
        lights.trackObjects = new List<GameObject>();
        var playerLight = new GameObject("PlayerLight");
        playerLight.AddComponent<PlayerLight>();
        Child("Light", playerLight.transform).AddComponent<Light>();
        Set(lights, "PlayerLightPrefab", Engine.Prefab(playerLight));

        var maze = new GameObject("Maze").AddComponent<CreateMaze>();
        maze.myMap = Map;
        maze.wallPrefab = Engine.Prefab(new GameObject("Wall"));
        var human = Character<Human>("Human");
        human.tag = "Light";
        human.GetComponent<Human>().meshes = Enumerable.Range(1, 3).Select(i => Engine.Prefab(new GameObject("Mesh " + i))).ToArray();
        maze.playerSpawn = Engine.Prefab(human);
        var monster = Character<Monster>("Monster");
        var hitbox = Child("Hitbox", monster.transform);
        hitbox.AddComponent<monster_hitbox>();
        hitbox.AddComponent<Collider>().isTrigger = true;
        maze.monsterSpawn = Engine.Prefab(monster);

        // The maze is laid now, as its context menu does in the editor; at play its Start would lay it again
        // without the ids, so it stays disabled.
        Engine.Menu(maze, "CreateMaze");
        maze.enabled = false;
        int id = 1;
        foreach (var c in Enumerable.Range(0, maze.transform.childCount).Select(i => maze.transform.GetChild(i).GetComponent<Character>()).Where(c => c != null))
        {
            c.SetPlayerId(c is Monster ? 0 : id++);
            c.scoreText = Text("Label " + c.playerId, ui.transform);
            if (c is Monster) continue;
            lights.trackObjects.Add(c.gameObject);
            spotlight.PlayerSpawn(c.gameObject);
        }
    }

    // The leaderboard rows that hold an entry, as built above: "position score sprite".
    public static string[] Rows() => Object.FindObjectsOfType<PlayerUIBar>().Select(b => b.transform)
        .Where(r => r.GetChild(0).GetComponent<TMP_Text>().text != null)
        .Select(r => $"{r.GetChild(0).GetComponent<TMP_Text>().text} {r.GetChild(1).GetComponent<TMP_Text>().text} {r.GetChild(2).GetComponent<Image>().sprite.name}").ToArray();

    static GameObject Character<T>(string name) where T : Character, new()
    {
        var go = new GameObject(name);
        var c = go.AddComponent<T>();
        c.rumbleCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        c.footstep = "event:/Player/Footstep";
        go.AddComponent<Rigidbody>().drag = 15;
        go.AddComponent<Collider>();
        Child("Sprite", go.transform).AddComponent<Animator>();
        return go;
    }

    static GameObject Child(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        return go;
    }

    static TMP_Text Text(string name, Transform parent) => Child(name, parent).AddComponent<TMP_Text>();

    // Sets a private [SerializeField] field, as Unity's scene loader does.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
