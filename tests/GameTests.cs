using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's state is shared: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so stored coins, level and skin never carry over
    /// from an earlier test.
    /// </summary>
    public GameTests() => PlayerPrefs.DeleteAll();

    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    /// <summary>
    /// The player is the CharacterController on the object that carries PlayerInput.
    /// </summary>
    static CharacterController Player => Find<PlayerInput>().GetComponent<CharacterController>();

    /// <summary>
    /// The run button is set through PlayerInputUI.Move before time passes, so press false leaves
    /// the runner standing for the whole span.
    /// </summary>
    static void RunFor(float seconds, bool press = true)
    {
        Find<PlayerInputUI>().Move(press);
        Example.Run(seconds);
    }

    /// <summary>
    /// 0.6 s is longer than the fade: the loader test shows the scene unchanged after 0.4 s and
    /// loaded after 1.0 s in total.
    /// </summary>
    static int LoadedAfterFade()
    {
        Example.Run(0.6f);
        return SceneManager.GetActiveScene().buildIndex;
    }

    [Fact]
    public void RunButtonRunsThePlayerOnlyInGameplay()
    {
        Example.Race();
        RunFor(1);
        float ran = Player.GetCurrentPosNormilized();
        // Releasing the button must hold the position exactly, so the same value is compared with
        // Assert.Equal.
        RunFor(1, false);
        Assert.True(ran > 0);
        Assert.Equal(ran, Player.GetCurrentPosNormilized());
        // Setting gameState directly ends gameplay; pressing the button afterwards must not move
        // the runner.
        GameManager.instance.gameState = GameManager.GameState.GameOver;
        RunFor(1);
        Assert.Equal(ran, Player.GetCurrentPosNormilized());
        Example.Bonus();
        // The bonus scene is switched to GameOver before any run, so every player is expected to
        // stay at 0.
        GameManager.instance.gameState = GameManager.GameState.GameOver;
        RunFor(1);
        Assert.All(GameManager.instance.players, p => Assert.Equal(0, p.GetCurrentPosNormilized()));
    }

    [Fact]
    public void ObstacleKnocksThePlayerDownFromTheLatestHitThenNotForThreeSeconds()
    {
        Example.Race();
        RunFor(2);
        Transform camera = CameraController.instance.transform;
        Vector3 seen = camera.position;
        Collider spikes = Find<Spikes>().GetComponent<Collider>();
        // The player is moved to x = 5 before the hit, so its position differs from where the
        // camera was following.
        Player.transform.position = new Vector3(5, 0, 0);
        Engine.Send(Find<PlayerInput>(), "OnTriggerEnter", spikes);
        // 2.8 s after the hit the player is still down and the camera has not moved from where it
        // was before the hit.
        Example.Run(2.8f);
        Assert.True(Player.IsDown);
        Assert.Equal(seen, camera.position);
        Example.Run(0.5f);
        // At 3.3 s after the first hit, a second touch leaves the player standing and the camera
        // has moved.
        Engine.Send(Find<PlayerInput>(), "OnTriggerEnter", spikes);
        Assert.False(Player.IsDown);
        Assert.NotEqual(seen, camera.position);
    }

    [Fact]
    public void BonusCrowdRunsFallsAndEndsTheRound()
    {
        Example.Bonus();
        BonusCharacterController crowd = BonusCharacterController.instance;
        CinemachineTargetGroup group = Find<CinemachineTargetGroup>();
        Assert.Equal(5, group.members.Count);
        // The first bonus character has an offset of -2 on x.
        Assert.Equal(new Vector3(-2, 0, 0), crowd.bonusCharacters[0].GetComponent<CharacterController>().offset);
        RunFor(0.1f);
        // After 0.1 s of running, the camera follows the third bonus character, at index 2.
        Assert.Same(crowd.bonusCharacters[2].transform, CameraController.instance.target);
        // Once Example.Play(false) returns true, the target group is empty and the leaderboard has
        // no rows.
        Assert.True(Example.Play(false));
        Assert.Empty(group.members);
        Assert.Null(Find<UILeaderBoard>().GetComponentInChildren<UILeaderInfo>());
        // With argument 0, the bonus round is expected to reach GameOver within 0.1 s.
        Example.Bonus(0);
        Example.Run(0.1f);
        Assert.Equal(GameManager.GameState.GameOver, GameManager.instance.gameState);
    }

    [Fact]
    public void PadsSlowOnTheLadderThenJumpOncePerCharacter()
    {
        Example.Race();
        RunFor(8);
        float at = Player.GetCurrentPosNormilized();
        Example.Run(1);
        Assert.True(Player.anim.GetBool("On Ladder"));
        // On the ladder the one-second gain is 0.4 * 6 / 60 = 0.04, compared to four decimal
        // places.
        Assert.Equal(at + 0.4f * 6 / 60, Player.GetCurrentPosNormilized(), 4);
        Example.Run(3);
        at = Player.GetCurrentPosNormilized();
        // The ActionTrigger touch is delivered by hand; after it, a full second gives 6 / 60 = 0.1
        // with no ladder slowdown.
        Engine.Send(Find<ActionTrigger>(), "OnTriggerEnter", Player.GetComponent<Collider>());
        Example.Run(1);
        Assert.False(Player.anim.GetBool("On Ladder"));
        Assert.Equal(at + 6f / 60, Player.GetCurrentPosNormilized(), 4);
        Assert.True(Player.anim.GetBool("Jump"));
        Assert.InRange(Player.anim.GetInteger("Jump ID"), 0, 4);
    }

    [Fact]
    public void SpikesToggleRotatingTurnsAndObstaclesStopOnGameOver()
    {
        Example.Race();
        Animator spikes = Find<Spikes>().GetComponent<Animator>();
        // The spikes are inactive at 0.9 s, active at 1.1 s and inactive again at 3.1 s.
        Example.Run(0.9f);
        Assert.False(spikes.GetBool("Active"));
        Example.Run(0.2f);
        Assert.True(spikes.GetBool("Active"));
        Example.Run(2);
        Assert.False(spikes.GetBool("Active"));
        Example.Bonus();
        Transform hammer = Find<Rotating>().transform;
        Example.Run(1);
        GameManager.instance.StartGameOver();
        Example.Run(1);
        // The hammer's y angle is read one second after StartGameOver and compared to three
        // decimal places.
        Assert.Equal(40, hammer.rotation.eulerAngles.y, 3);
    }

    [Fact]
    public void CameraTakesTheAngleOnlyWhenItsRunnerPasses()
    {
        Example.Race();
        Assert.Equal(new Vector3(0, 0, 5), Find<EventTrigger>().transform.position);
        // Without running, the camera keeps the Back angle; only after the player runs past the
        // trigger at z = 5 does it switch to Side.
        Example.Run(1);
        Assert.Equal(CameraController.CameraAngle.Back, CameraController.instance.cameraAngle);
        RunFor(1);
        Assert.Equal(CameraController.CameraAngle.Side, CameraController.instance.cameraAngle);
    }

    [Fact]
    public void LoaderFadesThenLoadsWithOneBonusRoundPerLevelUp()
    {
        Example.Menu();
        // LoadLevel starts the fade by setting the Load flag; the scene index changes only after
        // the fade.
        LevelLoader.instance.LoadLevel(7);
        Assert.True(LevelLoader.instance.GetComponent<Animator>().GetBool("Load"));
        Example.Run(0.4f);
        Assert.NotEqual(7, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(7, LoadedAfterFade());
        LevelLoader.instance.selectedLevelID = 4;
        LevelLoader.instance.PlaySelectedLevel();
        Assert.Equal(4, LoadedAfterFade());
        // With playerLevel 1, LoadGame loads index 2, a repeat at the same level loads 1, and
        // raising the level to 2 gives 2 again.
        PlayerPrefs.SetInt("playerLevel", 1);
        Find<UILoaderButton>().LoadGame();
        Assert.Equal(2, LoadedAfterFade());
        Find<UILoaderButton>().LoadGame();
        Assert.Equal(1, LoadedAfterFade());
        PlayerPrefs.SetInt("playerLevel", 2);
        Find<UILoaderButton>().LoadGame();
        Assert.Equal(2, LoadedAfterFade());
    }

    [Fact]
    public void SkinIsStoredOrRandomAndSetUpNullKeepsIt()
    {
        // The stored skin index 1 is used because randomSkin is cleared before Init; SetUp(null)
        // must not replace it.
        PlayerPrefs.SetInt("selectedSkin", 1);
        CharacterSkin skin = Example.Make("Runner", null, typeof(CharacterSkin), typeof(SkinnedMeshRenderer)).GetComponent<CharacterSkin>();
        skin.randomSkin = false;
        skin.Init();
        skin.SetUp(null);
        Assert.Equal("Red", skin.skin.name);
        skin.RandomSkin();
        // RandomSkin must also put the new skin's material on the SkinnedMeshRenderer.
        Assert.Same(skin.skin.skinMaterial, skin.GetComponent<SkinnedMeshRenderer>().material);
    }

    [Fact]
    public void BotTakesARandomName()
    {
        GameObject bot = Example.Make("Bot", null, typeof(RandomName));
        bot.SetActive(true);
        // The name given on activation must be one of the lines of the Names text resource.
        Assert.Contains(bot.name, ((TextAsset)Resources.Load("Names")).text.Split('\n'));
    }

    [Fact]
    public void TrackersShowEachRacer()
    {
        Example.Race();
        RunFor(1);
        Tracker[] trackers = Object.FindObjectsOfType<Tracker>();
        CharacterInfo skin = Player.GetComponent<CharacterSkin>().skin;
        Image icon = trackers[0].GetComponent<Image>();
        Assert.Equal(3, trackers.Length);
        // The first tracker's anchorMin.x equals the player's normalized position, and its icon
        // takes the sprite and the _ColorHigh color of the player's skin.
        Assert.Equal(Player.GetCurrentPosNormilized(), trackers[0].GetComponent<RectTransform>().anchorMin.x);
        Assert.Same(skin.icon, icon.sprite);
        Assert.Equal(skin.skinMaterial.GetColor("_ColorHigh"), icon.color);
        Assert.True(trackers[0].GetComponent<RectTransform>().localScale.x > trackers[1].GetComponent<RectTransform>().localScale.x);
    }

    [Fact]
    public void FinishBoardShowsWinnerDeadAndPlayerRows()
    {
        Example.Race();
        // RunFor(0) presses the button without advancing time.
        RunFor(0);
        Assert.True(Example.Play(false));
        UILeaderInfo[] rows = Find<UILeaderBoard>().infoPlaces.Select(p => p.GetComponentInChildren<UILeaderInfo>()).ToArray();
        UILeaderInfo player = rows[GameManager.instance.finishedPlayers.IndexOf(Player)];
        // Row names follow finishedPlayers order: the first row shows the winner image, the second
        // shows place "2" and the third the dead image.
        Assert.Equal(GameManager.instance.finishedPlayers.Select(p => p.name), rows.Select(r => r.nameText.text));
        Assert.True(rows[0].firstImage.gameObject.activeSelf);
        Assert.Equal("2", rows[1].placeText.text);
        Assert.True(rows[2].deadImage.gameObject.activeSelf);
        // The player's row uses the player color set for its main panel.
        Assert.Equal(player.colorSets.player.panelColor, player.mainPanel.color);
    }

    [Fact]
    public void CoinsShowTheStoredCountThenTheUpdate()
    {
        PlayerPrefs.SetInt("coins", 12);
        Example.Race();
        Assert.Equal("12", UICoinsDisplay.instance.coinsText.text);
        UICoinsDisplay.instance.UpdateCoins(30);
        Assert.Equal("30", UICoinsDisplay.instance.coinsText.text);
    }

    [Fact]
    public void SoundsPlayOnTheirSource()
    {
        // SFX and the clips are assigned while the object is inactive, before SetActive(true).
        GameObject sound = Example.Make("Sound", null, typeof(AudioSource), typeof(SoundManager), typeof(PlaySoundAnimEvent));
        AudioSource source = sound.GetComponent<AudioSource>();
        PlaySoundAnimEvent animEvent = sound.GetComponent<PlaySoundAnimEvent>();
        sound.GetComponent<SoundManager>().SFX = source;
        animEvent.clips = new[] { new AudioClip(), new AudioClip() };
        sound.SetActive(true);
        SoundManager.instance.PlaySound(animEvent.clips[0]);
        animEvent.PlaySound();
        animEvent.PlaySoundFromArray(1);
        // The middle null is what the source records for PlaySound called with no clip.
        Assert.Equal(new[] { animEvent.clips[0], null, animEvent.clips[1] }, source.played);
    }
}
