/*
 * Register maps scene numbers to two builder methods, which Engine.Load runs after removing the
 * objects not kept across loads. Each builder creates objects through Make and Sprite, attaches
 * scripts through Add, and sets their inspector fields directly. The engine calls Awake and
 * OnEnable only after the builder returns, so every field set after Add is already in place when
 * they run. Button gives an object a tap box and a tk2dButton, and Box gives it a BoxCollider2D
 * for triggers. Engine.Prefab pulls a template out of the scene, so only its copies from
 * Instantiate take part.
 */
using System.Reflection;
using UnityEngine;
/// <summary>
/// Builds the title (0) and game (1) scenes in code, as the editor's scenes hold them: objects,
/// tags, colliders, inspector fields, prefabs and button targets; art is placeholder sprite names.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Scene 0 is the one Program loads first; these keys are the numbers that Engine.Load and
    /// Application.LoadLevel take.
    /// </summary>
    public static void Register() {
        Engine.scenes[0] = Title;
        Engine.scenes[1] = Game;
    }

    static void Title() {
        Add<ChangeScale>(Sprite("Logo", 0f, 250f, "title_logo"));
        Add<ChangeHelp>(Sprite("Prompt", 0f, 80f, "title_tap_prompt"));
        // With no target the button messages itself, so StartClick reaches StartGame, which is
        // added to this object below. Its 260 by 100 box at (0, -80) catches screen pixels from x
        // 190 to 450 and y 350 to 450.
        GameObject start = Button(Sprite("Start", 0f, -80f, "title_btn_start"), 260f, 100f, null, "StartClick");
        // No art name is set here: its look is the sliced sprite handed to SoundControl on the
        // next line.
        GameObject sound = Button(Make("Sound", 160f, -300f), 120f, 120f, null, "SoundOnOff");
        Add<SoundControl>(sound).sound = Add<tk2dSlicedSprite>(sound);
        Help help = Add<Help>(Button(Sprite("Help", -160f, -300f, "title_btn_help"), 120f, 120f, null, "NeedHelp"));
        help.HelpView = Sprite("HelpView", 0f, 0f, "title_help").transform;
        help.HelpView.gameObject.SetActive(false);
        help.sound = sound.GetComponent<BoxCollider>();
        help.start = start.GetComponent<BoxCollider>();
        Add<StartGame>(start).View = Sprite("View", 0f, 0f, "black").GetComponent<tk2dSprite>();
    }

    static void Game() {
        // Before the player: Road2Move slides while Player.canMouseDown is still open, which the
        // player's own Update closes on the tap.
        Add<Road2Move>(Sprite("StartPlatform", -250f, 232f, "game_road"));
        // Its feet box centre is 40 below its pivot, at y 232, which is the start platform's own
        // height.
        GameObject you = Make("Player", -250f, 272f);
        you.tag = "Player";
        Add<tk2dSpriteAnimator>(you);
        Player player = Add<Player>(you);
        // The player's box is its feet, 40 below its pivot, where a landing meets a road's top.
        Box(you, 30f, 1f, 0f, -40f);
        Add<BgMove>(Sprite("Background1", 0f, 0f, "game_bg"));
        Add<BgMove>(Sprite("Background2", 1280f, 0f, "game_bg"));
        Add<CloudMove>(Sprite("Cloud", 200f, 330f, "game_cloud"));
        player.Score = Add<tk2dTextMesh>(Make("Score", 0f, 400f));
        Add<GameControl>(Make("GameControl", 0f, 0f)).MainHelp = Sprite("MainHelp", 0f, 0f, "game_help").transform;

        // This is the template for every road. Prefab removes it and its Top child from the scene,
        // so player.road and roadPrefab both point at the template's Road component, which
        // Instantiate copies.
        GameObject road = Sprite("Road", 0f, 0f, "game_road");
        road.tag = "Road";
        player.road = Add<Road>(road);
        // The road's own box meets the Finish trigger; it sits past the player's feet, at the right end.
        Box(road, 10f, 10f, 50f, -10f);
        GameObject top = Make("Top", 0f, 0f, road);
        top.tag = "Change";
        // A 120 by 2 strip just under the pivot. The player's 30 by 1 feet box overlaps it when
        // their centres are at most 75 apart across and 1.5 apart up and down.
        Box(top, 120f, 2f, 0f, -1f);
        Engine.Prefab(road);
        // Roads is made first, at y 500, and RoadControl sits at its origin, so RoadControl is at
        // world (0, 500).
        Add<RoadControl>(Make("RoadControl", 0f, 0f, Make("Roads", 0f, 500f))).roadPrefab = player.road;
        GameObject finish = Make("Finish", 0f, -700f);
        finish.tag = "Finish";
        Box(finish, 2000f, 20f, 0f, 0f);

        MagmaControl magma = Add<MagmaControl>(Make("MagmaControl", 0f, 0f));
        magma.magma1Prefab = Magma("Magma1");
        magma.magma2Prefab = Magma("Magma2");
        magma.maPos = Make("MagmaPos", 0f, -400f).transform;

        // The view starts at y 1200, above the 960-pixel screen, whose top is at 480; its children
        // are placed relative to it.
        GameObject ending = Sprite("EndingView", 0f, 1200f, "game_result");
        Ending scores = Add<Ending>(ending);
        scores.NewRecord = Sprite("NewRecord", 0f, 250f, "game_new_record", ending).transform;
        scores.nowScore = Add<tk2dTextMesh>(Make("NowScore", 0f, 150f, ending));
        scores.top1Score = Add<tk2dTextMesh>(Make("Top1", 0f, 60f, ending));
        scores.top2Score = Add<tk2dTextMesh>(Make("Top2", 0f, 0f, ending));
        scores.top3Score = Add<tk2dTextMesh>(Make("Top3", 0f, -60f, ending));
        Add<BackToTitle>(ending).View = Sprite("View", 0f, 0f, "black").GetComponent<tk2dSprite>();
        // These three buttons target the ending view, so its Ending and BackToTitle scripts
        // receive their messages.
        Button(Sprite("Back", -180f, -250f, "game_btn_back", ending), 140f, 80f, ending, "BackClick");
        Button(Sprite("TryAgain", 0f, -250f, "game_btn_again", ending), 140f, 80f, ending, "TryAgain");
        Button(Sprite("Feedback", 180f, -250f, "game_btn_feedback", ending), 140f, 80f, ending, "FeedBack");
        player.EndingView = ending;

        GameObject pauseButton = Button(Sprite("PauseButton", -270f, 430f, "game_btn_pause"), 80f, 80f, null, "PauseGame");
        Pause pause = Add<Pause>(pauseButton);
        pause.PauseButton = pauseButton.GetComponent<BoxCollider>();
        GameObject pauseView = Sprite("PauseView", -1000f, 0f, "game_pause");
        pause.PauseView = pauseView.transform;
        // Resume messages the pause button's object, where Pause receives BackToGame. PauseBack
        // sends BackClick to the ending view, as the ending's own Back button does.
        Button(Sprite("Resume", 0f, 60f, "game_btn_resume", pauseView), 200f, 80f, pauseButton, "BackToGame");
        Button(Sprite("PauseBack", 0f, -60f, "game_btn_back", pauseView), 200f, 80f, ending, "BackClick");
    }

    static Transform Magma(string name) {
        GameObject magma = Sprite(name, 0f, 0f, "game_" + name.ToLower());
        Add<MagmaMove>(magma);
        Box(magma, 60f, 60f, 0f, 0f);
        Engine.Prefab(magma);
        return magma.transform;
    }

    static GameObject Make(string name, float x, float y, GameObject parent = null) {
        GameObject made = new GameObject(name);
        if (parent != null) made.transform.parent = parent.transform;
        made.transform.localPosition = new Vector3(x, y, 0f);
        return made;
    }

    static GameObject Sprite(string name, float x, float y, string art, GameObject parent = null) {
        GameObject made = Make(name, x, y, parent);
        Add<tk2dSprite>(made).SetSprite(art);
        return made;
    }

    /// <summary>Adds a component, its AudioClip fields set to clips named like the fields.</summary>
    static T Add<T>(GameObject on) where T : Component, new() {
        T part = on.AddComponent<T>();
        // GetFields without flags lists only public fields, so private clip fields stay null. This
        // runs before Wake, so Awake already sees the clips.
        foreach (FieldInfo field in typeof(T).GetFields()) {
            if (field.FieldType == typeof(AudioClip)) field.SetValue(part, new AudioClip(field.Name));
        }
        return part;
    }

    /// <summary>A tap button: its box, and the message it sends to target (itself if none).</summary>
    static GameObject Button(GameObject on, float width, float height, GameObject target, string message) {
        on.AddComponent<BoxCollider>().size = new Vector3(width, height, 1f);
        tk2dButton button = on.AddComponent<tk2dButton>();
        button.targetObject = target ?? on;
        button.messageName = message;
        return on;
    }

    static void Box(GameObject on, float width, float height, float x, float y) {
        BoxCollider2D box = on.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.offset = new Vector2(x, y);
    }
}
