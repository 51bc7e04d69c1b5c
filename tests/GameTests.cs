/*
 * Drives the game end to end through Engine, which steps frames on demand. Each test clicks
 * buttons by object name, runs a set number of frames with Engine.Run, and asserts on scene
 * objects, statics, PlayerPrefs and the Appodeal and Store state. The helpers build on each other:
 * StartGame presses Play and returns the game's controller, Play also closes the tutorial so the
 * player moves, and Die drops the player below the view. Tests share static engine and game state,
 * so the assembly attribute runs them one at a time.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AppodealAds.Unity.Api;
using DragonBones;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program afresh: the engine's state and the game's statics, then the "Start" scene.
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance per test, so this runs before every test. The GameController and
    /// SoundController statics are set here explicitly, alongside Engine.Reset, so that no test
    /// sees another test's pause, score or tutorial flag.
    /// </summary>
    public GameTests()
    {
        Engine.Reset();
        GameController.pauseState = false;
        GameController.PlayerScore = GameController.AllCoins = 0;
        // TheTutorialHoldsThePlayerUntilItIsClosed shows that closing the tutorial clears this
        // flag, so it is set back for the next test.
        SoundController.startGame = true;
        Scenes.Register();
        SceneManager.LoadScene("Start");
        // In these tests every scene load is followed by two frames before the new scene's objects
        // are looked up.
        Engine.Run(2);
    }

    /// <summary>
    /// Looks the object up by name and reads the component from it. A name with no match makes
    /// GetComponent run on the null result, and that ends the test with an exception.
    /// </summary>
    static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
    /// <summary>
    /// Calls the button's listeners directly, as a tap would, without passing through input.
    /// </summary>
    static void Click(string name) => Find<Button>(name).onClick.Invoke();
    /// <summary>
    /// Keeps only objects in play. Where(c =&gt; c) uses Unity's bool conversion to drop objects
    /// that lack the component. ToList takes a snapshot, so frames run afterwards don't change the
    /// listed set.
    /// </summary>
    static IEnumerable<T> All<T>() where T : Component => Engine.objects.Where(g => g.InPlay).Select(g => g.GetComponent<T>()).Where(c => c).ToList();
    /// <summary>
    /// Clones the first prefab template with that name in the engine's object list, placed at the
    /// given point with no rotation.
    /// </summary>
    static GameObject Spawn(string prefab, Vector3 at) => UnityEngine.Object.Instantiate(Engine.objects.First(g => g.prefab && g.name == prefab), at, Quaternion.identity);
    /// <summary>
    /// Viewport (0,0) is the lower-left corner, so this is the world y of the view's bottom edge.
    /// </summary>
    static float ViewBottom => Camera.main.ViewportToWorldPoint(Vector3.zero).y;

    /// <summary>
    /// The tutorial panel stays open after this, which keeps the player at its start height.
    /// </summary>
    static GameController StartGame()
    {
        Click("Play");
        Engine.Run(2);
        return Find<GameController>("GameController");
    }

    static GameController Play()
    {
        GameController gc = StartGame();
        Click("Tutor");
        return gc;
    }

    /// <summary>
    /// One unit below the view's bottom and one frame are enough for the callers to see death set
    /// and the restart panel open.
    /// </summary>
    static void Die(GameController gc)
    {
        gc.player.position = new Vector3(0, ViewBottom - 1);
        Engine.Run(1);
    }

    [Fact]
    public void MenuPlayCountsTheLoadAndOpensTheGame()
    {
        Click("Play");
        // countLoad rises at the click itself, before any frame has run.
        Assert.Equal(1, SoundController.Instance.countLoad);
        Engine.Run(2);
        Assert.Equal("Tutor", SceneManager.GetActiveScene().name);
        // The controller found in the new scene is the same instance as before the load, so it
        // lives across scenes.
        Assert.Same(SoundController.Instance, Find<SoundController>("SoundController"));
    }

    [Fact]
    public void SoundAndMusicButtonsFlipTheStateTheSpriteAndTheStoredValue()
    {
        SoundController sc = SoundController.Instance;
        playSound sound = Find<playSound>("Sound");
        // Music is already playing once and unmuted at the menu.
        Assert.True(sc._AudioSource_for_Musick.played.Count == 1 && !sc._AudioSource_for_Musick.mute);
        Click("Sound");
        Click("Music");
        Assert.False(sc._stateSoundPlay);
        // Index 1 of allStateBt is the off sprite, and the stored value for off is 1; turning
        // sound back on below stores 0.
        Assert.Same(sound.allStateBt[1], sound._selfImage.sprite);
        Assert.Equal(1, PlayerPrefs.GetInt("stateSoundPlay"));
        Assert.True(sc._AudioSource_for_Musick.mute);
        Assert.Equal(1, PlayerPrefs.GetInt("StateMusick"));
        // With sound off, PlaySound adds nothing to the sound source's played list.
        int played = sc._AudioSource_for_Sound.played.Count;
        sc.PlaySound(new AudioClip());
        Assert.Equal(played, sc._AudioSource_for_Sound.played.Count);

        GameController gc = StartGame();
        Click("Pause");
        Engine.Run(1);
        playSound music = Find<playSound>("Music");
        // The pause panel's Music button shows the off sprite that was chosen in the menu.
        Assert.Same(music.allStateBt[1], music._selfImage.sprite);
        Click("Sound");
        Assert.True(sc._stateSoundPlay);
        Assert.Equal(0, PlayerPrefs.GetInt("stateSoundPlay"));
        gc.GoToMainMenu();
        Engine.Run(2);
        // Going back to the menu gives a new SoundController, and it comes up with the states
        // saved in PlayerPrefs: sound on and music muted.
        Assert.NotSame(sc, SoundController.Instance);
        Assert.True(SoundController.Instance._stateSoundPlay && SoundController.Instance._AudioSource_for_Musick.mute);
    }

    [Fact]
    public void TheTutorialHoldsThePlayerUntilItIsClosed()
    {
        GameController gc = StartGame();
        // Fifty frames with the tutorial open leave the player at y 1.
        Engine.Run(50);
        Assert.Equal(1, gc.player.position.y);
        Click("Tutor");
        Assert.False(SoundController.startGame);
        Assert.Null(GameObject.Find("TutorPanel"));
        Engine.Run(10);
        Assert.True(gc.player.position.y < 1);
    }

    [Theory]
    [InlineData(null)]
    [InlineData("stateBuyerNoAds")]
    [InlineData("isPayGame")]
    public void AdsAreSetUpOnlyWithoutANoAdsPurchaseOrAPaidGame(string key)
    {
        // A null key means no purchase flag is stored.
        if (key != null)
        {
            PlayerPrefs.SetInt(key, 1);
        }
        GameController gc = StartGame();
        // Appodeal.initialized is nonzero only when ads were set up. state_ad is true exactly when
        // a flag was stored, so true means ads are off.
        Assert.Equal(key == null, Appodeal.initialized != 0);
        Assert.Equal(key != null, gc.state_ad);
    }

    [Fact]
    public void TheThirdStartShowsALoadedInterstitial()
    {
        // StartGame counts as the first start and each Restart as one more, so the second Restart
        // here is the third start.
        Appodeal.loaded = Appodeal.INTERSTITIAL;
        StartGame().Restart();
        Engine.Run(2);
        Assert.True(Appodeal.isLoaded(Appodeal.INTERSTITIAL));
        Find<GameController>("GameController").Restart();
        Engine.Run(2);
        // On the third start the loaded interstitial is used up, countRestart goes back to 0 and
        // time is frozen until the tutorial closes.
        Assert.False(Appodeal.isLoaded(Appodeal.INTERSTITIAL));
        Assert.Equal(0, PlayerPrefs.GetInt("countRestart"));
        Assert.Equal(0, Time.timeScale);
        Engine.Run(1);
        // The opening is logged one frame later.
        Assert.Contains("Appodeal. Interstitial opened", Debug.lines);
        Click("Tutor");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheScoreIsTheBestHeight()
    {
        GameController gc = Play();
        // After 400 frames of bouncing the score is above 10 and never below the current height,
        // because it keeps the best height reached.
        Engine.Run(400);
        Assert.True(gc.score > 10 && gc.score >= gc.player.position.y);
        // The label shows the rounded score with " m", and the static PlayerScore holds the same
        // rounded value.
        Assert.Equal(Mathf.Round(gc.score) + " m", gc.scoreText.text);
        Assert.Equal(Mathf.Round(gc.score), GameController.PlayerScore);
    }

    [Fact]
    public void PatternsSpawnTheirJelliesAndCoinsAndFall()
    {
        GameController gc = Play();
        Engine.Run(20);
        var patterns = All<PaternMove>().ToList();
        Assert.NotEmpty(patterns);
        Assert.All(patterns, p => Assert.True(p.transform.position.y > gc.player.position.y));
        // Gives the tag of the jelly that each marker name spawns; horizontal and vertical movers
        // carry the plain Platform tag.
        var tags = new Dictionary<string, string> { ["simple"] = "Platform", ["x2"] = "platformX2", ["falling"] = "PlatformFall", ["horizontal"] = "Platform", ["vertical"] = "Platform" };
        // Children are searched with inactive ones included, because each marker is deactivated
        // once it has spawned.
        foreach (Transform marker in patterns.SelectMany(p => p.GetComponentsInChildren<Transform>(true)).Where(t => t.GetComponent<ForGenerationJelly>() || t.GetComponent<CreateCoin>()))
        {
            Assert.False(marker.gameObject.activeSelf);
            // The spawned object is a sibling placed at the marker's local position, within 0.01.
            var spawned = marker.parent.GetComponentsInChildren<Transform>(false).Where(t => t.parent == marker.parent && Vector3.Distance(t.localPosition, marker.localPosition) < 0.01f);
            if (marker.GetComponent<CreateCoin>())
            {
                Assert.Contains(spawned, t => t.GetComponent<CoinController>());
                continue;
            }
            // Jelly markers also hide their own sprite; coin markers are only checked for the
            // spawned coin.
            Assert.False(marker.GetComponent<SpriteRenderer>().enabled);
            Assert.Contains(spawned, t => t.gameObject.tag == tags[marker.gameObject.name]);
        }

        PaternMove pattern = patterns[0];
        // Score 300 gives a pattern speed of 0.03. Ten frames at the default frame time then move
        // the pattern down 0.3, that is 0.03 per frame.
        GameController.PlayerScore = gc.score = 300;
        Engine.Run(10);
        Assert.Equal(0.03f, pattern.speed, 4);
        float y = pattern.transform.position.y;
        Engine.Run(10);
        Assert.Equal(y - 0.3f, pattern.transform.position.y, 3);
        // At frameTime 0.01, twenty frames move the pattern the same 0.3 as the ten frames before.
        // A fixed step per frame would give 0.6, so the step follows frame time.
        Engine.frameTime = 0.01f;
        Engine.Run(20);
        Assert.Equal(y - 0.6f, pattern.transform.position.y, 3);
        GameController.pauseState = true;
        Engine.Run(10);
        Assert.Equal(y - 0.6f, pattern.transform.position.y, 3);
        GameController.pauseState = false;
        // A pattern 51 below the camera is gone after one frame; Assert.False uses Unity's
        // destroyed-object check.
        pattern.transform.position = new Vector3(0, gc.camera.position.y - 51);
        Engine.Run(1);
        Assert.False(pattern);
    }

    [Fact]
    public void RowsOfJelliesAreAddedAboveTheCamera()
    {
        GameController gc = Play();
        // LevelGeneration is attached by hand. Its templates are plain tagged objects carrying
        // Platform, and it starts from the StartJelly object.
        var rows = new GameObject("Rows").AddComponent<LevelGeneration>();
        GameObject Prefab(string tag)
        {
            var go = new GameObject(tag) { tag = tag, prefab = true };
            go.AddComponent<Platform>();
            return go;
        }
        (rows.platform, rows.platformX2, rows.lastPlatform) = (Prefab("Platform"), Prefab("platformX2"), GameObject.Find("StartJelly"));
        Engine.Run(100);
        // After 100 frames the rows reach at least 9.9 above the camera.
        Assert.True(rows.lastPlatform.transform.position.y >= gc.camera.position.y + 9.9f);
        var jellies = All<Platform>().ToList();
        Assert.All(jellies, j => Assert.Contains(j.transform.localScale.x, new[] { 0.7f, 0.9f, 1.1f, 1 }));
        Assert.All(jellies, j => Assert.Contains(j.transform.position.x, new[] { 0f, -3, 6 }));

        // RoolDiceForPlatform(10) comes out true in 900 to 1100 of 10000 rolls, about one in ten;
        // with 0 it never does in 1000 rolls.
        Assert.InRange(Enumerable.Range(0, 10000).Count(_ => LevelGeneration.RoolDiceForPlatform(10)), 900, 1100);
        Assert.DoesNotContain(true, Enumerable.Range(0, 1000).Select(_ => LevelGeneration.RoolDiceForPlatform(0)));
    }

    [Fact]
    public void JelliesTakeASizeTurnAtTheBorderAnimateAndGoBelowTheView()
    {
        Play();
        // One jelly is placed 0.1 past each border. After one frame each one's dirMovement points
        // back inward, and the right one has moved left.
        GameObject right = Spawn("jellyHorizontal", new Vector3(GameController.Border + 0.1f, 0));
        GameObject left = Spawn("jellyHorizontal", new Vector3(-GameController.Border - 0.1f, 0));
        Engine.Run(1);
        Assert.Equal(-1, right.GetComponent<PlatformControl>().dirMovement);
        Assert.Equal(1, left.GetComponent<PlatformControl>().dirMovement);
        Assert.True(right.transform.position.x < GameController.Border + 0.1f);
        Assert.Contains(right.transform.localScale.x, new[] { 0.7f, 0.9f, 1.1f, 1 });

        UnityArmatureComponent armature = right.GetComponent<PlatformControl>()._UAC;
        // The hit animation is played once and is gone within 110 frames, leaving the idle3 state
        // with playTimes -1.
        armature.animation.Play("hit", 1);
        Engine.Run(110);
        Assert.Null(armature.animation.GetState("hit"));
        Assert.Equal(-1, armature.animation.GetState("idle3").playTimes);

        // A jelly 21 below the view's bottom is destroyed on the next frame.
        right.transform.position = new Vector3(0, ViewBottom - 21);
        Engine.Run(1);
        Assert.False(right);
    }

    [Fact]
    public void AFallingJellyFallsAndComesBack()
    {
        StartGame();
        GameObject jelly = Spawn("jellyFall", new Vector3(3, 5));
        // With timeToReturn 1, the jelly drops and loses its collider within 25 frames. It has the
        // collider back by frame 325 and is at its start y of 5 again 300 frames later.
        jelly.GetComponent<Falling_Platform>().timeToReturn = 1;
        Engine.Run(1);
        jelly.GetComponent<Falling_Platform>().startFall();
        Engine.Run(25);
        Assert.True(jelly.transform.position.y < 5 && !jelly.GetComponent<PolygonCollider2D>().enabled);
        Engine.Run(300);
        Assert.True(jelly.GetComponent<PolygonCollider2D>().enabled);
        Engine.Run(300);
        Assert.Equal(5, jelly.transform.position.y, 3);
    }

    [Fact]
    public void ThePlayerBouncesOnJellies()
    {
        GameController gc = Play();
        PlayerController pc = gc._PC;
        // Fifty frames let the player land on a pattern jelly: one bounce is counted and the
        // upward speed is above 5.
        Engine.Run(50);
        Assert.Equal(1, pc.achiv_counter_meduza);
        Assert.True(pc.movementUP && pc.rb.velocity.y > 5);

        gc.player.position = new Vector3(20, gc.player.position.y); // away from the patterns' jellies
        // The player is still rising here, so this jelly adds no bounce. The loop below clears
        // movementUP before each spawn so that a bounce can happen.
        Spawn("jelly", gc.player.position);
        Engine.Run(1);
        Assert.Equal(1, pc.achiv_counter_meduza);

        GameObject jelly = null;
        foreach (string prefab in new[] { "jellyX2", "jellyFall" })
        {
            pc.movementUP = false;
            jelly = Spawn(prefab, gc.player.position);
            Engine.Run(1);
            // A jellyX2 sets the vertical speed to 24 and a jellyFall sets it to 12; both start
            // their hit animation.
            Assert.Equal(prefab == "jellyX2" ? 24 : 12, pc.rb.velocity.y);
            Assert.NotNull(jelly.GetComponent<PlatformControl>()._UAC.animation.GetState("hit"));
        }
        Assert.Equal(3, pc.achiv_counter_meduza);
        // The jellyFall, spawned last, has turned dynamic and dropped its collider after the
        // bounce.
        Assert.False(jelly.GetComponent<Rigidbody2D>().isKinematic || jelly.GetComponent<PolygonCollider2D>().enabled);
    }

    [Fact]
    public void ThePlayerPicksUpCoinsAndFallsOutOfView()
    {
        GameController gc = Play();
        // A coin placed on the player is collected within one frame: destroyed, counted and shown
        // as "Coins: 1".
        GameObject coin = Spawn("coin", gc.player.position);
        Engine.Run(1);
        Assert.False(coin);
        Assert.Equal(1, gc._PC.achiv_counter_coins);
        Assert.Equal("Coins: 1", GameController.coinsText.text);

        Die(gc);
        Assert.True(gc._PC.death && gc.PanelRestart.activeSelf);
        // Death plays the player's fall clip through the shared sound source.
        Assert.Contains(gc._PC.fall, SoundController.Instance._AudioSource_for_Sound.played);
    }

    [Fact]
    public void CoinsGoBelowTheCameraAndTheCameraFollowsOnlyUp()
    {
        GameController gc = Play();
        // A coin 16 below the camera is removed on the next frame.
        GameObject coin = Spawn("coinX2", new Vector3(0, gc.camera.position.y - 16));
        Engine.Run(1);
        Assert.False(coin);

        float y = gc.camera.position.y;
        // The camera rises when the player is above it. After Death it stays put while the player
        // sinks 3 below it.
        gc.player.position = new Vector3(0, y + 10);
        Engine.Run(1);
        Assert.True(gc.camera.position.y > y);
        y = gc.camera.position.y;
        gc._PC.Death();
        gc.player.position = new Vector3(0, y - 3);
        Engine.Run(5);
        Assert.Equal(y, gc.camera.position.y);
    }

    [Fact]
    public void ABackgroundTileBelowTheViewMovesUpTwoHeights()
    {
        GameController gc = StartGame();
        InfinityBackground tile = All<InfinityBackground>().First();
        // The sprite is cleared so that the one assigned when the tile moves can be detected.
        tile.selfSR.sprite = null;
        // The camera's y is placed 1 above the tile's top edge, and the tile is asserted to land
        // at 2 × height with a sprite taken from allSprites.
        gc.camera.position = new Vector3(0, tile.transform.position.y + tile.height + 1, -10);
        Engine.Run(1);
        Assert.Equal(2 * tile.height, tile.transform.position.y);
        Assert.Contains(tile.selfSR.sprite, tile.allSprites);
    }

    [Fact]
    public void PauseFreezesTheGameAndOpensTheSoundPanel()
    {
        GameController gc = Play();
        Engine.Run(100);
        // Pausing sets the static flag and opens the sound panel. Over the next 50 frames time
        // stays at 0 and neither the player nor the pattern moves.
        Click("Pause");
        Assert.True(GameController.pauseState && gc.panel_with_sound_bt.activeSelf);
        Vector3 player = gc.player.position, pattern = All<PaternMove>().First().transform.position;
        Engine.Run(50);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(player, gc.player.position);
        Assert.Equal(pattern, All<PaternMove>().First().transform.position);
        // A second press undoes all of it and brings the time scale back to 1.
        Click("Pause");
        Assert.False(GameController.pauseState || gc.panel_with_sound_bt.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheRestartPanelCountsDownToGameOver()
    {
        GameController gc = Play();
        Engine.Run(60);
        Die(gc);
        Vector3 fallen = gc.player.position;
        // 250 frames after death time is stopped, the fallen player stays put and the restart fill
        // is at about one half.
        Engine.Run(250);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(fallen, gc.player.position);
        Assert.Equal(0.5f, gc.bgBtRestartFillAmount.fillAmount, 1);
        // 260 more frames finish the countdown. The restart panel gives way to game over, which
        // shows the bounce and coin counters and the rounded height.
        Engine.Run(260);
        Assert.True(gc.PanelGameOver.activeSelf && !gc.PanelRestart.activeSelf);
        Assert.Equal(gc._PC.achiv_counter_meduza + "", gc.scoreP_text_meduz.text);
        Assert.Equal(gc._PC.achiv_counter_coins + "", gc.scoreP_text_coins.text);
        Assert.Equal(Mathf.Round(gc.score) + "", gc.scoreP_text_height.text);
    }

    [Fact]
    public void ContinuePutsThePlayerAboveTheJellyNearestTheCamera()
    {
        GameController gc = Play();
        Engine.Run(100);
        Die(gc);
        Click("Continue");
        // The nearest jelly is taken over all three jelly tags by distance to the camera, and the
        // player is put 10 above it.
        GameObject nearest = new[] { "Platform", "PlatformFall", "platformX2" }.SelectMany(GameObject.FindGameObjectsWithTag).OrderBy(j => Vector3.Distance(j.transform.position, gc.camera.position)).First();
        Assert.Equal(nearest.transform.position.y + 10, gc.player.position.y, 3);
        Assert.False(gc._PC.death || gc.PanelRestart.activeSelf);
        Die(gc);
        Assert.True(gc._PC.death && gc.PanelRestart.activeSelf);
    }

    [Fact]
    public void APaidGameStopsContinuingAfterFive()
    {
        PlayerPrefs.SetInt("isPayGame", 1);
        GameController gc = Play();
        // With isPayGame set, the first four continues close the restart panel and the fifth
        // leaves it open.
        for (int i = 1; i <= 5; i++)
        {
            Die(gc);
            Click("Continue");
            Assert.Equal(i < 5, !gc.PanelRestart.activeSelf);
        }
    }

    [Fact]
    public void ARewardedVideoPaysForTheContinue()
    {
        GameController gc = Play();
        Die(gc);
        // With a rewarded video loaded, Continue mutes the music and keeps the panel open. One
        // frame later the panel closes, the volume is 0.5 and the player is back above the view's
        // bottom.
        Appodeal.loaded = Appodeal.REWARDED_VIDEO;
        Click("Continue");
        Assert.Equal(0, gc._SoundController._AudioSource_for_Musick.volume);
        Assert.True(gc.PanelRestart.activeSelf);
        Engine.Run(1);
        Assert.False(gc.PanelRestart.activeSelf);
        Assert.Equal(0.5f, gc._SoundController._AudioSource_for_Musick.volume);
        Assert.True(gc.player.position.y > ViewBottom);
        Engine.Run(11);
        Assert.False(gc._PC.death);
        Die(gc);
        Assert.True(gc.PanelRestart.activeSelf);
    }

    [Fact]
    public void RestartReloadsTheGameAndMenuGoesBackToStart()
    {
        GameController gc = Play();
        gc.Restart();
        Engine.Run(2);
        Assert.NotSame(gc, Find<GameController>("GameController"));
        // StartGame stored countRestart 1, and this Restart makes it 2.
        Assert.Equal(2, PlayerPrefs.GetInt("countRestart"));

        SoundController sc = SoundController.Instance;
        Find<GameController>("GameController").GoToMainMenu();
        Engine.Run(1);
        // Going to the menu destroys the old SoundController and raises countRestart from 2 to 5.
        Assert.False(sc);
        Assert.Equal(5, PlayerPrefs.GetInt("countRestart"));
        Assert.Equal("Start", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheBannerShowsOnlyWhileGameplayStops()
    {
        GameController gc = Play();
        Appodeal.loaded = Appodeal.BANNER_BOTTOM;
        // Stopping gameplay shows a loaded bottom banner and resuming hides it; with state_ad true
        // no banner is shown at all.
        gc.StateGameplay = false;
        Assert.Equal(Appodeal.BANNER_BOTTOM, Appodeal.showing);
        gc.StateGameplay = true;
        Assert.Equal(0, Appodeal.showing);
        Appodeal.loaded = Appodeal.BANNER_BOTTOM;
        gc.state_ad = true;
        gc.StateGameplay = false;
        Assert.Equal(0, Appodeal.showing);

        // A failed rewarded load shows the error text, and a failed interstitial load sets the
        // time scale back to 1.
        gc.onRewardedVideoFailedToLoad();
        Assert.True(gc.text_ads_error.activeSelf);
        Time.timeScale = 0;
        gc.onInterstitialFailedToLoad();
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheNoAdsPurchaseTurnsAdsOffOnlyOnceBought()
    {
        GameController gc = Play();
        // With nothing bought, ads stay on for 150 frames. Once no_ads is in the bought set, 51
        // more frames are enough for state_ad to turn true.
        Engine.Run(150);
        Assert.False(gc.state_ad);
        Store.bought.Add("no_ads");
        Engine.Run(51);
        Assert.True(gc.state_ad);
    }

    [Fact]
    public void CoinsScoreAndBackgroundCounters()
    {
        GameController gc = StartGame();
        GameController.AddCoin();
        GameController.AddCoin();
        Assert.Equal("Coins: 2", GameController.coinsText.text);
        GameController.AddScore(5);
        Assert.Equal(6, GameController.PlayerScore);
        // InRange is inclusive, so GetNewBG gives 0 to 8. A GenerationNewBG invoke for this
        // controller is queued on the engine.
        Assert.InRange(gc.GetNewBG(), 0, 8);
        Assert.Contains(Engine.invokes, i => i.b == gc && i.method == "GenerationNewBG");
    }

    [Fact]
    public void AttachAnimationFadesInItsAnimationWithItsSpeed()
    {
        var go = new GameObject("Animated");
        UnityArmatureComponent armature = go.AddComponent<UnityArmatureComponent>();
        // OnStateEnter is called directly with default state info and layer 0. The swim state's
        // timeScale is asserted to equal the speed of 2.
        new Attach_Animation { animationName = "swim", speed = 2, playTime = 1 }.OnStateEnter(go.AddComponent<Animator>(), default, 0);
        Assert.Equal(2, armature.animation.GetState("swim").timeScale);
    }

    [Fact]
    public void HelperFindsChildrenInactiveOnesIncluded()
    {
        var root = new GameObject("root");
        var hidden = new GameObject("hidden");
        hidden.transform.SetParent(root.transform);
        hidden.SetActive(false);
        new GameObject("deep").transform.SetParent(hidden.transform);
        // The search reaches a grandchild under an inactive child, and gives null when no object
        // has the name.
        Assert.Equal("deep", Helper.getChildGameObject(root, "deep").name);
        Assert.Null(Helper.getChildGameObject(root, "none"));
    }

    [Fact]
    public void DelayDestroyRotateAndTheLogViewer()
    {
        var go = new GameObject("fx");
        go.AddComponent<DelayDestroy>();
        Rotate rotate = go.AddComponent<Rotate>();
        go.AddComponent<Reporter>();
        go.AddComponent<ReporterGUI>();
        var log = new StringWriter();
        // Standard error is captured so that the logged text can be seen reaching it within the
        // frames run.
        System.Console.SetError(log);
        Debug.Log("drawn");
        Engine.Run(24);
        Assert.Contains("drawn", log.ToString());
        Assert.True(go);
        // After 24 frames Rotate has turned the object 48 degrees about y, 2 per frame.
        // DelayDestroy keeps the object alive then but has removed it two frames later.
        Assert.Equal(48, rotate.transform.eulerAngles.y, 2);
        Engine.Run(2);
        Assert.False(go);
    }
}
