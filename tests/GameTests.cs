/*
 * Drives a static engine through the title scene (0) and the game scene (1) with taps, Escape and
 * timed runs, then checks named objects, components, saved PlayerPrefs and the lines the game
 * prints to the console. The constructor resets shared state before every test: it captures the
 * console, deletes the prefs file, sets time scale and volume to 1, clears the quit flag and
 * registers the scenes. Helpers find objects by name or tag and count exact printed lines, so each
 * sound, music track or SDK call can be asserted a set number of times. The last tests set state
 * directly to pin down ranking, step judgement and fall speed.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine is static, as Unity's is: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The jobs, played through the scenes as the example builds them, then the rules they rest on.</summary>
public class GameTests
{
    /// <summary>
    /// Collects all console output for Heard; tests that play several runs clear it between them so
    /// each run's counts start at zero.
    /// </summary>
    readonly StringWriter heard = new StringWriter();

    /// <summary>
    /// xUnit creates a new instance for each test, so this resets the engine's static state every
    /// time. Deleting the prefs file keeps a saved volume or top scores from one test out of the
    /// next.
    /// </summary>
    public GameTests() {
        Console.SetOut(heard);
        PlayerPrefs.file = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");
        File.Delete(PlayerPrefs.file);
        Time.timeScale = 1f;
        AudioListener.volume = 1f;
        Engine.quit = false;
        Scenes.Register();
    }

    /// <summary>
    /// First throws when no live object has the name, so a missing object fails the test at the
    /// lookup rather than later on a null.
    /// </summary>
    static GameObject Find(string name) => Engine.objects.First(o => o.name == name);
    static T Get<T>(string name) => Find(name).GetComponent<T>();
    /// <summary>
    /// Tests call Single() on this result to assert that exactly one road exists at that moment.
    /// </summary>
    static Road[] Roads() => GameObject.FindGameObjectsWithTag("Road").Select(o => o.GetComponent<Road>()).ToArray();
    static void Step() => Engine.Tap(320f, 300f);
    /// <summary>
    /// Counts whole console lines that match: ^ and $ in multiline mode, with an optional \r so
    /// CRLF endings still match. For example, "sound: SE_Death" does not count a line "sound:
    /// SE_Death2". The argument is used as a regex pattern without escaping.
    /// </summary>
    int Heard(string line) => Regex.Matches(heard.ToString(), "^" + line + "\r?$", RegexOptions.Multiline).Count;

    /// <summary>
    /// The tap at (320, 480) is the one TheFirstTapStartsTheRun shows hiding MainHelp and setting
    /// the state to Runing.
    /// </summary>
    void StartRun() {
        Engine.Load(1);
        Engine.Frame();
        Engine.Tap(320f, 480f);
    }

    /// <summary>
    /// Moves Magma1 40 units below the player and runs one frame, so the magma ending is reached
    /// without waiting for it.
    /// </summary>
    void TouchMagma() {
        Find("Magma1").transform.position = Find("Player").transform.position - new Vector3(0f, 40f, 0f);
        Engine.Frame();
    }

    /// <summary>
    /// Magma1's x is sampled after 3 s and must not change over one more second, which shows that
    /// scrolling has stopped. The death sound and result music must each appear exactly once, so
    /// callers clear heard before every run after the first.
    /// </summary>
    void AssertRunEnds(string score) {
        Engine.Run(3f);
        float magmaX = Find("Magma1").transform.position.x;
        Engine.Run(1f);
        Assert.Equal(GameState.Ending, GameControl.Instance.gameState);
        Assert.Equal(-430f, Find("Player").transform.position.y);
        Assert.Equal("Effect", Get<tk2dSpriteAnimator>("Player").clipName);
        Assert.Equal(1, Heard("sound: SE_Death"));
        Assert.Equal(1, Heard("music: BGM_Result"));
        Assert.Equal(0f, Find("EndingView").transform.position.y);
        Assert.Equal(score, Get<tk2dTextMesh>("NowScore").text);
        Assert.Equal(magmaX, Find("Magma1").transform.position.x);
        Assert.False(Get<BoxCollider>("PauseButton").enabled);
    }

    [Fact]
    public void TitlePlaysMusicPulsesTheLogoAndExitsOnEscape() {
        Engine.Load(0);
        Engine.Run(0.6f);
        // The logo's x scale reads 1.05 at 0.6 s, 1.1 at 1.2 s and 1 again at 2.4 s.
        Assert.Equal(1.05f, Find("Logo").transform.localScale.x, 0.001f);
        Engine.Run(0.6f);
        Assert.Equal(1.1f, Find("Logo").transform.localScale.x, 0.001f);
        Engine.Run(1.2f);
        Assert.Equal(1f, Find("Logo").transform.localScale.x, 0.001f);
        Assert.Equal(1, Heard("music: BGM_Title"));
        Engine.Escape();
        Assert.True(Engine.quit);
        Assert.Equal(1, Heard("EasySDK: exit asked"));
    }

    [Fact]
    public void StartFadesOnceThenLoadsTheGame() {
        Engine.Load(0);
        // The second tap falls during the fade, and the single SE_Coin shows it is ignored. The
        // player exists only after the 1.5 s fade and load.
        Engine.Tap(320f, 400f);
        Engine.Tap(320f, 400f);
        Assert.Equal(1, Heard("sound: SE_Coin"));
        Engine.Run(0.2f);
        Assert.True(Get<tk2dSprite>("View").color.a > 0f);
        Engine.Run(1.3f);
        Assert.NotNull(GameObject.FindWithTag("Player"));
    }

    [Fact]
    public void HelpShowsAndBlocksTheButtonsUntilTheNextTap() {
        Engine.Load(0);
        Engine.Tap(160f, 180f);
        Assert.True(Find("HelpView").activeSelf);
        Assert.Equal(1, Heard("sound: SE_Coin"));
        Assert.False(Get<BoxCollider>("Start").enabled || Get<BoxCollider>("Sound").enabled || Get<BoxCollider>("Help").enabled);
        // This tap is on the Start spot, yet it only closes help: after 1.5 s there is still no
        // player and still only one coin sound.
        Engine.Tap(320f, 400f);
        Assert.False(Find("HelpView").activeSelf);
        Assert.True(Get<BoxCollider>("Start").enabled && Get<BoxCollider>("Sound").enabled && Get<BoxCollider>("Help").enabled);
        Engine.Run(1.5f);
        Assert.Null(GameObject.FindWithTag("Player"));
        Assert.Equal(1, Heard("sound: SE_Coin"));
    }

    [Fact]
    public void SoundTogglesAndIsRestoredAfterARestart() {
        Engine.Load(0);
        Engine.Tap(480f, 180f);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("13783_vol", 1));
        // Volume is put back to 1 by hand, so the 0 seen after the reload must come from the saved
        // prefs value.
        AudioListener.volume = 1f;
        Engine.Load(0);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("title_icon_speaker_off", Get<tk2dSlicedSprite>("Sound").spriteName);
        Engine.Tap(480f, 180f);
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("title_icon_speaker_on", Get<tk2dSlicedSprite>("Sound").spriteName);
        Assert.Equal(1, PlayerPrefs.GetInt("13783_vol", 0));
    }

    [Fact]
    public void PromptFadesByATenthThenSnapsBack() {
        Engine.Load(0);
        tk2dSprite prompt = Get<tk2dSprite>("Prompt");
        Engine.Run(0.3f);
        // 0.7 after 0.3 s means the alpha falls by 1 per second; at 1.1 s it reads 0.9, so it
        // returned to full at 1 s and has since fallen 0.1. Red stays at 1 throughout.
        Assert.Equal(0.7f, prompt.color.a, 0.001f);
        Engine.Run(0.8f);
        Assert.Equal(1f, prompt.color.a + 0.1f, 0.001f);
        Assert.Equal(1f, prompt.color.r);
    }

    [Fact]
    public void TheFirstTapStartsTheRun() {
        Engine.Load(1);
        Assert.Equal(1, Heard("music: BGM_InGame"));
        Engine.Frame();
        Assert.True(Find("MainHelp").activeSelf);
        Engine.Tap(320f, 480f);
        Assert.False(Find("MainHelp").activeSelf);
        Assert.Equal(GameState.Runing, GameControl.Instance.gameState);
        Assert.True(Get<BoxCollider>("PauseButton").enabled);
        Assert.Equal(1200f, Find("EndingView").transform.position.y);
        Assert.Equal("Stay", Get<tk2dSpriteAnimator>("Player").clipName);
        Engine.Run(1f);
        // In one second the road falls 250 (from 510 to 260) and Magma1 moves 60 left (from 370 to
        // 310). The tolerances allow for frame stepping.
        Assert.Equal(510f - 250f, Roads().Single().transform.position.y, 5f);
        Assert.Equal(370f - 60f, Find("Magma1").transform.position.x, 2f);
    }

    [Fact]
    public void EachGoodStepLandsOnTheRoadAndScoresFive() {
        StartRun();
        Engine.Run(1.2f);
        Step();
        Engine.Run(1f);
        Transform player = Find("Player").transform;
        Road first = Roads()[0];
        // A good step scores 5, puts the player at x -92 and 40 above the first road, and spawns a
        // second road.
        Assert.Equal("5", Get<tk2dTextMesh>("Score").text);
        Assert.Equal(-92f, player.position.x);
        Assert.Equal(first.transform.position.y + 40f, player.position.y);
        Assert.Equal(2, Roads().Length);
        Engine.Run(1.3f);
        Step();
        Engine.Run(1f);
        Assert.Equal("10", Get<tk2dTextMesh>("Score").text);
        Assert.Equal(-92f, player.position.x);
        // After the second step the first road has moved to x -250 while the player stays at -92,
        // now on the second road.
        Assert.Equal(-250f, first.transform.position.x);
        Assert.Equal(Roads()[1].transform.position.y + 40f, player.position.y, 0.5f);
    }

    [Fact]
    public void ABadStepAMissedRoadOrMagmaEndsTheRun() {
        // Three endings are checked in turn: a second step straight after a landing (score 5m), no
        // step for 6 s (0m), and magma contact (0m).
        StartRun();
        Engine.Run(1.2f);
        Step();
        Engine.Run(1f);
        Step();
        AssertRunEnds("5m");
        StartRun();
        heard.GetStringBuilder().Clear();
        Engine.Run(6f);
        AssertRunEnds("0m");
        // After a 6 s run with no steps, the player's x stays right of -250.
        Assert.True(Find("Player").transform.position.x > -250f);
        StartRun();
        heard.GetStringBuilder().Clear();
        TouchMagma();
        AssertRunEnds("0m");
    }

    [Fact]
    public void TheTopThreeAreKeptAcrossRestarts() {
        StartRun();
        Engine.Run(1.2f);
        Step();
        Engine.Run(1f);
        TouchMagma();
        Engine.Run(3f);
        // The first finished run, with a score of 5, counts as a new record; the second, with 0,
        // does not. The best score is saved under 13783_1st.
        Assert.True(Find("NewRecord").activeSelf);
        Assert.Equal("5m", Get<tk2dTextMesh>("Top1").text);
        StartRun();
        TouchMagma();
        Engine.Run(3f);
        Assert.False(Find("NewRecord").activeSelf);
        Assert.Equal(new[] { "5m", "0m", "0m" }, new[] { "Top1", "Top2", "Top3" }.Select(t => Get<tk2dTextMesh>(t).text));
        Assert.Equal(5, PlayerPrefs.GetInt("13783_1st", 0));
    }

    [Fact]
    public void PauseStopsTimeUntilResume() {
        StartRun();
        Engine.Run(0.5f);
        Transform road = Roads().Single().transform;
        // (50, 910) is the pause button. With time scale 0, the road's y stays fixed through the 1
        // s run.
        Engine.Tap(50f, 910f);
        Assert.Equal(1, Heard("sound: SE_Coin"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(GameState.Pause, GameControl.Instance.gameState);
        Assert.Equal(new Vector3(0f, 0f, -1f), Find("PauseView").transform.position);
        float y = road.position.y;
        Engine.Run(1f);
        Assert.Equal(y, road.position.y);
        Engine.Tap(320f, 540f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(GameState.Runing, GameControl.Instance.gameState);
        Assert.True(Get<BoxCollider>("PauseButton").enabled);
        Engine.Run(0.2f);
        // 0.2 s at the base speed of 250 per second is the 50 fall.
        Assert.Equal(y - 50f, road.position.y, 5f);
        Assert.Equal(-250f, Find("Player").transform.position.x);
    }

    [Fact]
    public void BackTryAgainAndFeedbackLeaveTheRun() {
        StartRun();
        TouchMagma();
        Engine.Run(3f);
        // (500, 230) asks for the feedback page and (320, 230) restarts the run with MainHelp
        // shown and the score at 0.
        Engine.Tap(500f, 230f);
        Assert.Equal(1, Heard("EasySDK: feedback page asked"));
        Engine.Tap(320f, 230f);
        Engine.Run(1.5f);
        Assert.True(Find("MainHelp").activeSelf);
        Assert.Equal("0", Get<tk2dTextMesh>("Score").text);
        Engine.Tap(320f, 480f);
        Engine.Tap(50f, 910f);
        // Back from the pause view must restore time scale to 1 before the title loads; otherwise
        // the 1.5 s run would not advance.
        Engine.Tap(320f, 420f);
        Assert.Equal(1f, Time.timeScale);
        Engine.Run(1.5f);
        Assert.NotNull(Find("Logo"));
    }

    [Fact]
    public void TheSceneryScrollsWrapsAndSlides() {
        StartRun();
        Engine.Run(1.2f);
        Step();
        Engine.Run(2.3f);
        Step();
        Engine.Run(3f);
        // After two steps and 3 s, the start platform has been removed.
        Assert.DoesNotContain(Engine.objects, o => o.name == "StartPlatform");
        Transform background = Find("Background1").transform, cloud = Find("Cloud").transform, magma = Find("Magma1").transform;
        float x = background.position.x, cloudX = cloud.position.x, magmaX = magma.position.x;
        Step();
        Engine.Run(0.5f);
        // The step's 0.3 s slide of 40 sets the position over the scroll; 14 frames of scrolling follow.
        Assert.Equal(x - 40f - 40f * 14 / 60, background.position.x, 0.01f);
        // The cloud drifts 55 and the magma 60 per 60 frames, and neither is moved by the step's
        // slide.
        Assert.Equal(cloudX - 55f * 32 / 60, cloud.position.x, 0.01f);
        Assert.Equal(magmaX - 60f * 32 / 60, magma.position.x, 0.01f);
        // Each object is placed at its wrap point: the background jumps from -1280 to 1280 and the
        // cloud from -600 to 1000, each less one frame of drift. Magma1 is replaced by Magma2 at a
        // y between -400 and -300.
        background.position = new Vector3(-1280f, 0f, 0f);
        cloud.position = new Vector3(-600f, 330f, 0f);
        magma.position = new Vector3(-390f, -350f, 0f);
        Engine.Frame();
        Assert.Equal(1280f - 40f / 60, background.position.x, 0.01f);
        Assert.Equal(1000f - 55f / 60, cloud.position.x, 0.01f);
        Assert.DoesNotContain(Engine.objects, o => o.name == "Magma1");
        Assert.InRange(Find("Magma2").transform.position.y, -400f, -300f);
    }

    [Fact]
    public void EscapeDuringTheGameAsksToExit() {
        StartRun();
        Engine.Escape();
        Assert.True(Engine.quit);
        Assert.Equal(1, Heard("EasySDK: exit asked"));
    }

    [Fact]
    public void EndingPlacesAScoreInTheTopThree() {
        // Prefs persist between iterations, and the all-zero case writes none, so it depends on
        // coming first, right after the constructor emptied the file. A tie is placed without
        // counting as a record, and a score below the third leaves the list unchanged.
        foreach ((int[] before, int score, string after, bool best) in new[] {
            (new[] { 0, 0, 0 }, 7, "7m 0m 0m", true),
            (new[] { 30, 20, 10 }, 40, "40m 30m 20m", true),
            (new[] { 30, 20, 10 }, 30, "30m 30m 20m", false),
            (new[] { 30, 20, 10 }, 20, "30m 20m 20m", false),
            (new[] { 30, 20, 10 }, 10, "30m 20m 10m", false),
            (new[] { 30, 20, 10 }, 5, "30m 20m 10m", false) }) {
            if (before[0] > 0) {
                PlayerPrefs.SetInt("13783_1st", before[0]);
                PlayerPrefs.SetInt("13783_2nd", before[1]);
                PlayerPrefs.SetInt("13783_3rd", before[2]);
            }
            Engine.Load(1);
            Engine.Frame();
            Ending.Instance.Show(score);
            Assert.Equal(after, string.Join(" ", new[] { "Top1", "Top2", "Top3" }.Select(t => Get<tk2dTextMesh>(t).text)));
            Assert.Equal(best, Find("NewRecord").activeSelf);
        }
    }

    [Fact]
    public void RoadJudgesAStepAgainstTheLastLanding() {
        // A step is judged good with the road at y 232 or 200 and bad at 233.
        foreach ((float y, bool good) in new[] { (232f, true), (200f, true), (233f, false) }) {
            StartRun();
            Road road = Roads().Single();
            road.transform.position = new Vector3(-92f, y, 0f);
            Step();
            Assert.Equal(good, road.goonGame);
        }
    }

    [Fact]
    public void RoadsFallFasterEveryFiveRoads() {
        StartRun();
        Transform road = Roads().Single().transform;
        // roadNum is static and set directly: 4 roads fall at 250 per second, 5 at 260 and 10 at
        // 270, which is 10 more for every five roads. Each case measures the same road over one
        // second.
        foreach ((int roads, float speed) in new[] { (4, 250f), (5, 260f), (10, 270f) }) {
            Road.roadNum = roads;
            float y = road.position.y;
            Engine.Run(1f);
            Assert.Equal(y - speed, road.position.y, 0.1f);
        }
    }
}
