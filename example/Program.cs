// The start: does the engine's part for the game's scripts and no more. It builds the scenes "Start" and "Tutor"
// as the engine would load them (objects, components, the Inspector's values and button wiring, blank placeholder
// art), loads "Start" and plays the steps given: a number runs that many frames, a word clicks the active button
// of that name. After each step it prints one line of the game's state.
using System;
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Maps each scene name to the method that builds it; SceneManager.LoadScene only records the
    /// name, and the engine runs the builder at the end of that frame, after removing the old
    /// scene's root objects that are not kept.
    /// </summary>
    public static void Register()
    {
        SceneManager.builders["Start"] = BuildStart;
        SceneManager.builders["Tutor"] = BuildTutor;
    }

    /// <summary>
    /// Makes an object under the given parent, or at the root for null. The parent is set before
    /// the position, so x and y are offsets from the parent.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.transform.localPosition = new Vector3(x, y);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Each component made this way sits on its own new object of the given name, so
    /// GameObject.Find can reach it by that name.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Obj(name, parent).AddComponent<T>();

    static Sprite Art(string name) => new Sprite { name = name };

    static void Button(string name, GameObject parent, params Action[] onClick)
    {
        var button = Add<Button>(name, parent);
        foreach (Action call in onClick)
        {
            button.onClick.AddListener(call);
        }
    }

    /// <summary>
    /// Makes a Sound and a Music toggle under the parent. isMusickBT is true only for Music, and
    /// each pair of sprites holds the on art at index 0 and the off art at index 1.
    /// </summary>
    static void SoundButtons(GameObject parent)
    {
        foreach (string name in new[] { "Sound", "Music" })
        {
            GameObject go = Obj(name, parent);
            go.AddComponent<Button>();
            var bt = go.AddComponent<playSound>();
            bt._selfImage = go.AddComponent<Image>();
            bt._AudioClip = new AudioClip { name = "click" };
            bt.allStateBt = new[] { Art(name + " on"), Art(name + " off") };
            bt.isMusickBT = name == "Music";
        }
    }

    static void BuildStart()
    {
        // SoundController's Awake plays the music source, so both sources must be set before the
        // next frame, when Awake runs. Awake also keeps this root object alive when another scene
        // is loaded.
        GameObject sc = Obj("SoundController");
        var sound = sc.AddComponent<SoundController>();
        sound._AudioSource_for_Musick = sc.AddComponent<AudioSource>();
        sound._AudioSource_for_Musick.clip = new AudioClip { name = "music" };
        sound._AudioSource_for_Sound = sc.AddComponent<AudioSource>();
        Button("Play", null, Add<Menu>("Menu").StartGame);
        SoundButtons(null);
    }

    /// <summary>
    /// A prefab is out of play: Find, physics and frame messages all skip it. Instantiate leaves
    /// the flag unset on its copies, so the copies are in play.
    /// </summary>
    static GameObject Prefab(string name, string tag = "Untagged")
    {
        GameObject go = Obj(name);
        go.prefab = true;
        go.tag = tag;
        return go;
    }

    /// <summary>
    /// Builds a jelly prefab. Any nonzero direction makes it move; for example, dirX 1 gives dir
    /// (1, 0). Only the PlatformFall kind gets a kinematic, gravity-free body and a
    /// Falling_Platform with canReturn set and timeToReturn 3.
    /// </summary>
    static GameObject Jelly(string name, string tag, float dirX = 0, float dirY = 0)
    {
        GameObject go = Prefab(name, tag);
        var pc = go.AddComponent<PlatformControl>();
        pc.movemntPlatform = dirX != 0 || dirY != 0;
        pc.dir = new Vector3(dirX, dirY);
        Add<UnityArmatureComponent>("Armature", go);
        if (tag != "PlatformFall")
        {
            go.AddComponent<BoxCollider2D>().size = new Vector2(2, 0.5f);
            return go;
        }
        var rb = go.AddComponent<Rigidbody2D>();
        rb.isKinematic = true;
        rb.gravityScale = 0;
        go.AddComponent<PolygonCollider2D>().size = new Vector2(2, 0.5f);
        var fall = go.AddComponent<Falling_Platform>();
        fall.canReturn = true;
        fall.timeToReturn = 3;
        return go;
    }

    static void BuildTutor()
    {
        GameObject player = Obj("Player", null, 0, 1);
        player.AddComponent<Rigidbody2D>().isKinematic = true; // held until the tutorial is closed
        player.AddComponent<BoxCollider2D>();
        var pc = player.AddComponent<PlayerController>();
        pc.fall = new AudioClip { name = "fall" };

        GameObject cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        // With the default orthographicSize of 5 and this 9:16 aspect, the view reaches 5 above
        // and below the camera and 2.8125 to each side. So with the camera at y 0, the player is
        // lost once its y falls below -5.
        cam.AddComponent<Camera>().aspect = 0.5625f;
        cam.AddComponent<CameraController>().player = player.transform;

        // The start jelly is placed directly rather than copied from a prefab. Its 2 by 0.5 box
        // and the player's 1 by 1 box overlap when their centres are less than 0.75 apart
        // vertically, that is, once the player's y drops below -1.25.
        GameObject start = Obj("StartJelly", null, 0, -2);
        start.tag = "Platform";
        start.AddComponent<BoxCollider2D>().size = new Vector2(2, 0.5f);
        start.AddComponent<PlatformControl>().isPlatformStart = true;

        var gc = Add<GameController>("GameController");
        gc.player = player.transform;
        gc.camera = cam.transform;
        gc._PC = pc;
        gc.nameScene = "Tutor";
        gc.scoreText = Add<Text>("score_text");
        gc.scoreText.text = "0 m";
        Add<Text>("coins_text").text = "Coins: 0";
        // These panels start inactive, so Find cannot reach their buttons by name until the game
        // opens them.
        gc.PanelRestart = Obj("PanelRestart", null, 0, 0, false);
        gc.bgBtRestartFillAmount = Add<Image>("bgBtRestart", gc.PanelRestart);
        Button("Continue", gc.PanelRestart, gc.Continue);
        gc.PanelGameOver = Obj("PanelGameOver", null, 0, 0, false);
        gc.scoreP_text_coins = Add<Text>("coins", gc.PanelGameOver);
        gc.scoreP_text_meduz = Add<Text>("jellies", gc.PanelGameOver);
        gc.scoreP_text_height = Add<Text>("height", gc.PanelGameOver);
        Button("Restart", gc.PanelGameOver, gc.Restart);
        Button("Menu", gc.PanelGameOver, gc.GoToMainMenu);
        gc.text_ads_error = Obj("text_ads_error", null, 0, 0, false);
        gc.panel_with_sound_bt = Obj("panel_with_sound_bt", null, 0, 0, false);
        SoundButtons(gc.panel_with_sound_bt);
        Button("Pause", null, gc.setPause_BT);
        GameObject tutor = gc.tutor_panel = Obj("TutorPanel");
        // On a click, the controller hides the tutorial first; then the panel itself is
        // deactivated.
        Button("Tutor", tutor, gc.hideTutorPanel, () => tutor.SetActive(false));

        // Four coin prefabs, in the order of the names, each with a 0.6 by 0.6 trigger box. The
        // player's touch therefore calls OnTriggerEnter2D rather than OnCollisionEnter2D.
        GameObject[] coins = new[] { "coin", "coinX2", "coinX4", "coinX6" }.Select(name =>
        {
            GameObject coin = Prefab(name);
            coin.AddComponent<CoinController>();
            var trigger = coin.AddComponent<BoxCollider2D>();
            trigger.isTrigger = true;
            trigger.size = new Vector2(0.6f, 0.6f);
            coin.AddComponent<Rotate>();
            return coin;
        }).ToArray();
        GameObject simple = Jelly("jelly", "Platform"), x2 = Jelly("jellyX2", "platformX2"), falling = Jelly("jellyFall", "PlatformFall");
        GameObject horizontal = Jelly("jellyHorizontal", "Platform", 1), vertical = Jelly("jellyVertical", "Platform", 0, 1);

        // Each pattern stands 10 above the last, its markers 5 apart below it: they spawn jellies on the player's line x = 0, moving jellies and coins.
        GameObject Pattern(params (string kind, float x, float y)[] markers)
        {
            GameObject pattern = Prefab("pattern");
            pattern.AddComponent<PaternMove>();
            foreach (var (kind, x, y) in markers)
            {
                GameObject marker = Obj(kind, pattern, x, y);
                // A coin marker gets only a CreateCoin holding the four coin prefabs. Any other
                // marker gets marker art and a ForGenerationJelly holding all five jelly prefabs,
                // with the flag for its kind set; a kind outside the five sets no flag.
                if (kind == "coin")
                {
                    var cc = marker.AddComponent<CreateCoin>();
                    (cc.coinSimple, cc.coinSimpleX2, cc.coinSimpleX4, cc.coinSimpleX6) = (coins[0], coins[1], coins[2], coins[3]);
                    continue;
                }
                marker.AddComponent<SpriteRenderer>().sprite = Art("marker");
                var gen = marker.AddComponent<ForGenerationJelly>();
                (gen.platform, gen.X2JumpForcePlatform, gen.FallingPlatform, gen.HorizontalPlatform, gen.VerticalPlatform) = (new[] { simple }, x2, falling, horizontal, vertical);
                (gen.isSimplePlatform, gen.isX2JumpForce, gen.isFallingPlatform) = (kind == "simple", kind == "x2", kind == "falling");
                (gen.isHorizontalPlatform, gen.isVerticalPlatform) = (kind == "horizontal", kind == "vertical");
            }
            return pattern;
        }

        var generation = Add<LevelGenerationPaternMetod>("LevelGeneration");
        generation.lastPlatform = start;
        generation.patern = new[]
        {
            Pattern(("simple", 0, -5), ("coin", 0, -2.5f), ("simple", 0, 0)),
            Pattern(("horizontal", 0, -5), ("coin", 0, -2.5f), ("horizontal", 0, 0)),
            Pattern(("x2", 0, -5), ("vertical", 2.5f, -5), ("coin", 0, -2.5f), ("falling", 0, 0)),
            Pattern(("horizontal", 0, -5), ("coin", 0, -2.5f), ("falling", 0, 0)),
        };

        // Two tiles stacked at y 0 and y 12, matching their height of 12, each given the same
        // three sprites.
        for (int i = 0; i < 2; i++)
        {
            GameObject tile = Obj("Background", null, 0, i * 12);
            var bg = tile.AddComponent<InfinityBackground>();
            bg.selfSR = tile.AddComponent<SpriteRenderer>();
            bg.height = 12;
            bg.allSprites = new[] { Art("bg1"), Art("bg2"), Art("bg3") };
        }
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        SceneManager.LoadScene("Start");
        // Two frames are needed: the first ends by building Start from the request, and the second
        // runs its scripts' Awake and Start, so the first report shows a live scene.
        Engine.Run(2);
        Report("start");
        foreach (string step in args)
        {
            // A number runs that many frames; zero or a negative number runs none but still prints
            // a report.
            if (int.TryParse(step, out int frames))
            {
                Engine.Run(frames);
            }
            else if (GameObject.Find(step)?.GetComponent<Button>() is Button button)
            {
                // Find returns only the first in-play object of that name, and if it has no
                // Button, no later object is tried. In Start, "Menu" names the Menu script's
                // object, so that step prints the message below.
                button.onClick.Invoke();
            }
            else
            {
                Console.WriteLine("no active button named " + step);
            }
            Report(step);
        }
    }

    static void Report(string step)
    {
        string line = "[" + step + "] scene " + SceneManager.GetActiveScene().name;
        var gc = GameObject.Find("GameController")?.GetComponent<GameController>();
        // With no GameController in play, as in Start, the line holds only the step and the scene
        // name.
        if (gc)
        {
            // The open field lists, in this order, those of the five panels that are active; for
            // example, TutorPanel appears until the tutorial is closed.
            var panels = new[] { gc.tutor_panel, gc.PanelRestart, gc.PanelGameOver, gc.panel_with_sound_bt, gc.text_ads_error };
            // Height is the player's y to one decimal place. The coins text is read from a static
            // that may be unset, which leaves that field empty.
            line += $" | score {gc.scoreText.text} | {GameController.coinsText?.text} | height {gc.player.position.y:0.0}"
                + $" | jellies {gc._PC.achiv_counter_meduza} coins {gc._PC.achiv_counter_coins}"
                + $" | open: {string.Join(",", panels.Where(p => p.activeSelf).Select(p => p.name))} | paused {GameController.pauseState}";
        }
        Console.WriteLine(line);
    }
}
