// One test a job, through the host's own scenes: each builds scene 0 or 1, feeds input through the Rewired and
// Input stand-ins, runs frames and checks what the player would see. The stand-ins' state is static, so the tests
// run one at a time.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using FMOD.Studio;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// Climbs four directories up from the test binaries' folder, so map paths such as
    /// "example/maze.png" and "tests/map.png" are looked up relative to that folder.
    /// </summary>
    static readonly string Root = Path.Combine(AppContext.BaseDirectory, "../../../../");

    /// <summary>
    /// Reads through the static GameManager.gm, so it always sees the game manager from the latest
    /// load or reload, and it is only valid after Load has run.
    /// </summary>
    static GameData Data => GameManager.gm.gameData;

    /// <summary>
    /// Registers the map before the scene loads, clears input, loads the scene and steps it once,
    /// so every test starts from a scene that has already run one frame.
    /// </summary>
    static void Load(int scene, string map = "example/maze.png")
    {
        Scenes.Register(Root + map);
        // Axis state is static and outlives a test, so players 0 to 3 are zeroed here; otherwise a
        // stick left held by an earlier test would keep a character moving.
        for (int id = 0; id < 4; id++) Axis(id, 0, 0);
        Engine.Load(scene);
        Engine.Frame();
    }

    // Runs frames for some seconds, or until a condition holds; returns what the console showed meanwhile.
    static string Run(float seconds, Func<bool> until = null)
    {
        // Everything the game writes to the console while these frames run goes into this writer
        // and becomes the return value, which lets tests look for sound events and messages.
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        // Frames run at 60 per second: Run(2 / 60f) is 2 frames, Run(0.1f) is 6 and Run(2.5f) is
        // 150. The condition is checked before each frame and stops the loop once it is true; with
        // no condition, until?.Invoke() is null, which is never equal to true, so all frames run.
        for (int i = (int)Math.Round(seconds * 60); i > 0 && until?.Invoke() != true; i--) Engine.Frame();
        // Restores the saved writer so that output after the run goes back to the real console.
        Console.SetOut(console);
        return log.ToString();
    }

    /// <summary>
    /// Slot 0 is the horizontal axis and slot 1 is the depth axis. Both are set together, so
    /// passing 0, 0 stops the character.
    /// </summary>
    static void Axis(int id, float x, float z)
    {
        var player = ReInput.players.GetPlayer(id);
        (player.axes[0], player.axes[1]) = (x, z);
    }

    /// <summary>
    /// Single throws unless exactly one Character has this id, so it cannot be called for a human
    /// who has already been caught and removed.
    /// </summary>
    static Character Player(int id) => Object.FindObjectsOfType<Character>().Single(c => c.playerId == id);
    static void Place(int id, float x, float z) => Player(id).transform.position = new Vector3(x, 0, z);
    // A second into the round, so that each light may score at once.
    static void HumansOneAndTwoTogether()
    {
        Load(1);
        Run(1);
        // Humans 1 and 2 stand half a unit apart. The scoring tests depend on them counting as
        // together, while human 3 stays elsewhere and scores nothing.
        Place(1, 3, 4);
        Place(2, 3.5f, 4);
    }

    /// <summary>
    /// Reads the character's private footstep event through reflection. If the field is renamed,
    /// GetField returns null and this line throws.
    /// </summary>
    static EventInstance Footstep(Character c) =>
        (EventInstance)typeof(Character).GetField("fmodfootStepEvent", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c);

    /// <summary>
    /// Compares positions within 0.01 units. On failure, the message shows the actual position
    /// first.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"{actual} is not {expected}");

    /// <summary>
    /// 15 is halfway from 10 to 20, so it maps to halfway from 100 to 200, which is 150.
    /// </summary>
    [Fact]
    public void RemapMapsOneRangeOntoAnother() => Assert.Equal(150f, 15f.Remap(10, 20, 100, 200));

    [Fact]
    public void SpaceAtTheTitleLoadsTheGame()
    {
        Load(0);
        Run(1);
        Assert.Equal(0, Engine.Scene);
        // The press is checked two frames later. Until then, the title scene stays loaded.
        Input.Press(KeyCode.Space);
        Run(2 / 60f);
        Assert.Equal(1, Engine.Scene);
    }

    [Fact]
    public void TheMapLaysWallsSpawnsAndTheCamera()
    {
        Load(1, "tests/map.png");
        // The walls are the children of the maze object's first child. Each wall is named after
        // the colour of its pixel in the map image.
        var walls = Object.FindObjectOfType<CreateMaze>().transform.GetChild(0);
        Assert.Equal(new[]
        {
            "(0.00, 0.00, 31.00) RGBA(1.000, 1.000, 1.000, 1.000)",
            "(5.00, 0.00, 5.00) RGBA(0.000, 0.996, 0.000, 1.000)",
            "(6.00, 0.00, 5.00) RGBA(0.996, 0.000, 0.000, 1.000)",
            "(31.00, 0.00, 0.00) RGBA(0.000, 0.000, 1.000, 1.000)",
        }, Enumerable.Range(0, walls.childCount).Select(i => $"{walls.GetChild(i).position} {walls.GetChild(i).gameObject.name}"));
        Assert.Equal(new[] { "(10.00, 0.00, 10.00)", "(12.00, 0.00, 10.00)", "(14.00, 0.00, 10.00)" },
            Object.FindObjectsOfType<Human>().Select(h => h.transform.position.ToString()));
        // Taken together, the expected values fit a 32-cell map: walls reach 31, and the camera
        // sits over the centre at 31 / 2 = 15.5 with an orthographic half-height of 16.
        Near(new Vector3(20, 0, 20), Player(0).transform.position);
        Assert.True(Camera.main.orthographic);
        Assert.Equal(16, Camera.main.orthographicSize);
        Near(new Vector3(15.5f, 10, 15.5f), Camera.main.transform.position);
    }

    [Fact]
    public void AnAxisMovesItsCharacterFartherWithPacPower()
    {
        Load(1);
        Vector3 start = Player(1).transform.position, other = Player(2).transform.position;
        Axis(1, 1, 0);
        Run(1);
        float plain = Player(1).transform.position.x - start.x;
        Assert.True(plain > 2);
        // Only player 1's stick is moved, so player 2 must stay where it started.
        Near(other, Player(2).transform.position);
        Axis(1, 0, 0);
        // A second with the stick centred lets player 1 come to a stop. That way the second
        // measurement starts from rest, just like the first.
        Run(1);
        GameManager.gm.IncreasePacmanPower(1);
        start = Player(1).transform.position;
        Axis(1, 1, 0);
        Run(1);
        // With full pac power, the same second of input must cover at least 0.2 units more than
        // without it.
        Assert.True(Player(1).transform.position.x - start.x > plain + 0.2f);
    }

    [Fact]
    public void RumbleAndFootstepsFollowMovementUntilTheRoundEnds()
    {
        Load(1);
        PLAYBACK_STATE Playback()
        {
            Footstep(Player(1)).getPlaybackState(out var state);
            return state;
        }
        // The test holds these arrays and reads them again later, so it relies on the game writing
        // into the same arrays rather than replacing them.
        float[] human = ReInput.players.GetPlayer(1).vibration, monster = ReInput.players.GetPlayer(0).vibration;
        Axis(1, 1, 0);
        Axis(0, 1, 0);
        Run(0.5f);
        // A moving human rumbles only the second motor. The monster rumbles both motors equally.
        Assert.Equal(0, human[0]);
        Assert.True(human[1] > 0.1f);
        Assert.True(monster[0] > 0.1f);
        Assert.Equal(monster[0], monster[1]);
        Assert.Equal(PLAYBACK_STATE.PLAYING, Playback());
        Axis(1, 0, 0);
        Run(1);
        Assert.Equal(PLAYBACK_STATE.STOPPED, Playback());
        Axis(1, 1, 0);
        Run(0.5f);
        GameManager.gm.EndGame();
        Run(0.1f);
        // Once the round ends, both of the monster's motors must read zero, even though its stick
        // is still held.
        Assert.Equal(new float[2], monster);
        Assert.Equal(PLAYBACK_STATE.STOPPED, Playback());
    }

    [Fact]
    public void FacingFollowsTheHorizontalInput()
    {
        Load(1);
        var sprite = Player(1).GetComponentInChildren<Animator>();
        Axis(1, -1, 0);
        Run(0.1f);
        Assert.Equal(-1, sprite.transform.localScale.x);
        Assert.True(sprite.GetBool("IsMoving"));
        Axis(1, 0, 0);
        Run(0.1f);
        // When the stick is released, the sprite keeps facing the last direction and only the
        // moving flag clears.
        Assert.Equal(-1, sprite.transform.localScale.x);
        Assert.False(sprite.GetBool("IsMoving"));
        Axis(1, 1, 0);
        Run(0.1f);
        Assert.Equal(1, sprite.transform.localScale.x);
    }

    [Fact]
    public void TwoHumansTogetherScoreOnceASecondEach()
    {
        HumansOneAndTwoTogether();
        Run(2.5f);
        // Each human scores at once and then again after each second: at 0, 1 and 2 seconds, so 3
        // points each and 6 in all. Six points giving 0.3 power means each point adds 0.05.
        Assert.Equal(6, Data.score);
        Assert.Equal(0.3f, Data.PacPower, 3);
        Assert.Equal("P1: 3", Player(1).scoreText.text);
        // Human 3 is not next to anyone, so it stays at zero.
        Assert.Equal("P3: 0", Player(3).scoreText.text);
    }

    [Fact]
    public void APointShowsAPopupForAWhileAndTheHudScore()
    {
        HumansOneAndTwoTogether();
        Assert.Contains("event:/VFX/Effects/getPoint", Run(1 / 60f));
        Assert.Equal(new[] { "+1", "+1" }, Object.FindObjectsOfType<ScoreText>().Select(p => p.GetComponentInChildren<TMP_Text>().text));
        Assert.Equal("Score: 2", Object.FindObjectOfType<GameUI>().scoreText.text);
        Run(0.75f);
        // A point popup still exists after 0.75 seconds and is gone 0.1 seconds later.
        Assert.Equal(2, Object.FindObjectsOfType<ScoreText>().Length);
        Run(0.1f);
        Assert.Empty(Object.FindObjectsOfType<ScoreText>());
    }

    [Fact]
    public void TheClockCountsAndTheRoundEndsAt60Seconds()
    {
        Load(1);
        Run(3.5f);
        Assert.Equal("3", Object.FindObjectOfType<GameUI>().timeText.text);
        Run(56);
        // Load's single frame plus 3.5 and 56 seconds makes about 59.5 seconds, so the round is
        // still on; 0.6 seconds more takes it past 60.
        Assert.True(Data.isPlaying);
        Assert.False(Leaderboardscript.lb.gameObject.activeSelf);
        Run(0.6f);
        Assert.False(Data.isPlaying);
        Assert.True(Leaderboardscript.lb.gameObject.activeSelf);
    }

    [Fact]
    public void TwentyLightGainsTurnOnPacPowerWhichDrains()
    {
        HumansOneAndTwoTogether();
        Assert.Contains("PAC POWA!", Run(15, () => Data.pacPowerIsActive));
        // At 0.05 power a point, twenty points fill the bar to 1, which turns pac power on.
        Assert.Equal(20, Data.score);
        Run(4.5f);
        Assert.True(Data.pacPowerIsActive);
        // While pac power is on, standing together adds no score.
        Assert.Equal(20, Data.score);
        Assert.Equal(Data.PacPower, Object.FindObjectOfType<Slider>().value, 2);
        Run(0.7f);
        // Pac power runs out between 4.5 and 5.2 seconds after it starts.
        Assert.False(Data.pacPowerIsActive);
    }

    [Fact]
    public void TheMonsterCatchesHumansUnlessPacPowerIsOn()
    {
        Load(1);
        var monster = Player(0);
        monster.transform.position = Player(1).transform.position;
        Assert.Contains("event:/VFX/Voice/Player/playerDie", Run(0.1f));
        // A catch is worth 10 to the monster.
        Assert.Equal("P0: 10", monster.scoreText.text);
        Assert.Equal(2, Object.FindObjectsOfType<Human>().Length);
        GameManager.gm.IncreasePacmanPower(1);
        monster.transform.position = Player(2).transform.position;
        Run(0.1f);
        // With pac power on, touching human 2 neither catches it nor scores.
        Assert.Equal(10, monster.score);
        // 5.2 seconds is long enough for full pac power to drain, so the next touches catch again.
        Run(5.2f);
        monster.transform.position = Player(3).transform.position;
        Run(0.1f);
        Assert.True(Data.isPlaying);
        monster.transform.position = Player(2).transform.position;
        Run(0.1f);
        Assert.False(Data.isPlaying);
        Assert.Empty(Object.FindObjectsOfType<Human>());
        // Rows read rank, score and name. The monster's 30 comes from three catches. Here the tied
        // humans appear in the order they were caught: 1, then 3, then 2.
        Assert.Equal(new[] { "1 30 player0", "2 0 player1", "3 0 player3", "4 0 player2" }, Scenes.Rows());
    }

    [Fact]
    public void TheLeaderboardSortsScoresAndTheGameReloads()
    {
        Load(1);
        Player(1).IncreaseScore(5);
        Player(3).IncreaseScore(2);
        Player(0).transform.position = Player(3).transform.position;
        Run(0.1f);
        Player(0).transform.position = Player(1).transform.position;
        Run(0.1f);
        GameManager.gm.EndGame();
        Run(0.1f);
        // Only the two humans caught before EndGame are listed. Player 1 ranks above player 3 by
        // score (5 above 2), even though player 3 was caught first.
        Assert.Equal(new[] { "1 5 player1", "2 2 player3" }, Scenes.Rows());
        var board = Leaderboardscript.lb;
        var footstep = Footstep(Player(2));
        Run(9.8f);
        Assert.Same(board, Leaderboardscript.lb);
        Run(0.2f);
        // Uses == rather than Assert.Null. A destroyed Unity object compares equal to null through
        // its overloaded operator, even while the reference is still held.
        Assert.True(board == null);
        // The uncaught human's footstep event from the finished round has to be released when the
        // scene reloads.
        Assert.True(footstep.released);
        Assert.True(Data.isPlaying);
        Assert.Equal(3, Object.FindObjectsOfType<Human>().Length);
    }

    [Fact]
    public void TheSpotlightShinesBetweenHumansInRange()
    {
        Load(1);
        var spot = Object.FindObjectOfType<ToggleLightInRange>();
        var light = spot.GetComponent<Light>();
        Place(1, 3, 4);
        Place(2, 4.5f, 4);
        Run(0.1f);
        Assert.True(light.enabled);
        // The light sits at the midpoint of 3 and 4.5.
        Near(new Vector3(3.75f, 0, 4), spot.transform.position);
        Place(2, 8, 4);
        Run(0.1f);
        Assert.False(light.enabled);
        Place(2, 4, 4);
        Place(3, 3, 5);
        Run(0.1f);
        Assert.True(light.enabled);
        // (3.25, 4.5) is not the mean of the three humans, which is (3.33, 4.33). It is the
        // midpoint between human 3 at (3, 5) and the midpoint (3.5, 4) of humans 1 and 2.
        Near(new Vector3(3.25f, 0, 4.5f), spot.transform.position);
    }

    [Fact]
    public void LightningFlashesAfterItsThunder()
    {
        Load(1);
        var lightning = Object.FindObjectOfType<Lightning>();
        var light = lightning.GetComponent<Light>();
        float shown = Time.time;
        // The first second's idle flashes are over; after that only a flash lights the sky.
        var log = Run(9, () => Time.time > shown + 1.1f && light.intensity > 0.5f);
        Assert.True(light.intensity > 0.5f);
        // The thunder is played with the strike's strength, which strengthRandomDistribution keeps between 0.5 and 1.
        Assert.Matches(@"\[sound\] event:/Ambience/Thunder intensity (0\.[5-9]\d|1\.00)", log);
        // Two flashes at once light the sky as much as each alone, added up.
        var flashes = (Array)typeof(Lightning).GetField("flashes", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(lightning);
        float Flashing(params int[] slots)
        {
            for (int i = 0; i < flashes.Length; i++)
            {
                object flash = flashes.GetValue(i);
                // Listed slots are set partway into a flash. Every other slot is set to
                // flashDuration, which this test treats as not flashing.
                flash.GetType().GetField("time").SetValue(flash, slots.Contains(i) ? 0.1f : lightning.flashDuration);
                flash.GetType().GetField("strength").SetValue(flash, 1f);
                flash.GetType().GetField("randomOffset").SetValue(flash, 0f);
                // Writing the element back is what stores the changes if the element type is a
                // struct, since GetValue returns a boxed copy.
                flashes.SetValue(flash, i);
            }
            Engine.Frame();
            return light.intensity;
        }
        // Each call resets every slot, so the three measurements do not affect one another.
        Assert.Equal(Flashing(0) + Flashing(1), Flashing(0, 1), 3);
    }

    [Fact]
    public void TimedObjectsDestroyThemselvesAndANegativeTimeKeepsThem()
    {
        Load(1);
        // The keeper is added with its default settings and must outlive every timed object in the
        // scene.
        var keeper = new GameObject("Keeper").AddComponent<Destroyer>();
        Run(2.45f);
        Assert.NotNull(Object.FindObjectOfType<DestroyAudioAfterPlay>());
        Run(0.1f);
        Assert.Null(Object.FindObjectOfType<DestroyAudioAfterPlay>());
        // At about 2.55 seconds, the keeper and one scene Destroyer remain. Half a second later,
        // only the keeper is left.
        Assert.Equal(2, Object.FindObjectsOfType<Destroyer>().Length);
        Run(0.5f);
        Assert.Equal(new[] { keeper }, Object.FindObjectsOfType<Destroyer>());
    }

    [Fact]
    public void TheTitleTweensBobAndComeBack()
    {
        Load(0);
        var cube = Object.FindObjectOfType<Basics>().cubeA;
        var target = Object.FindObjectOfType<Sequences>().target;
        Run(59 / 60f);
        var top = cube.position;
        Run(1);
        // One second after the top of its path, the cube has moved 2 units along x and down 2
        // along y.
        Near(top - new Vector3(-2, 2, 0), cube.position);
        Near(new Vector3(4, 2, 0), target.position);
        Assert.Equal(0.2f, target.localScale.y, 3);
        Run(1);
        Near(top, cube.position);
        Run(5);
        Near(new Vector3(0, 0, 0), target.position);
        Assert.Equal(1, target.localScale.y, 3);
        // Five seconds later, the target has returned to the origin, with full height and no
        // rotation.
        Near(new Vector3(0, 0, 0), target.rotation.eulerAngles);
    }
}
