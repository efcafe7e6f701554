/*
 * Drives the game end to end by handing typed command lines to Game.Run, then checks scene names,
 * component flags, texts, transforms and saved preferences through name lookups over
 * Engine.objects. Every test calls Open, directly or through Play, which clears PlayerPrefs and
 * starts from the menu; Play also waits until Gameplay holds a hudscript. Tests read and write
 * shared statics such as Constants, RobotTransformation, PlayerPrefs and Time.timeScale, which is
 * why the assembly attribute turns off parallel runs. Commands name an object and a method, and
 * wait commands let time pass between steps.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays through the host's scenes and typed commands, as a player would.
public class PlayTests
{
    /// <summary>
    /// Lines run in the given order, and each sees whatever the earlier ones changed, so the list
    /// of commands is the test's script.
    /// </summary>
    static void Run(params string[] lines)
    {
        foreach (string line in lines) Game.Run(line);
    }

    /// <summary>
    /// DeleteAll comes first so keys from an earlier test, such as cash or MissionOpen, cannot
    /// carry over; LevelOpen is then the only saved key when Game.Start runs, and it decides which
    /// menu buttons are interactable.
    /// </summary>
    static void Open(int levels)
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("LevelOpen", levels);
        Game.Start();
    }

    // Picks the level from the menu and runs until Gameplay has started.
    static hudscript Play(int level, int open = 0)
    {
        // Max keeps the chosen level unlocked, while open lets a test save more levels than it
        // plays: Play(2, 5) saves 5 and starts level 2. The first zero wait moves from
        // LoadingScene into Gameplay, and the second gives the new scene one more step before the
        // hudscript is looked up.
        Open(System.Math.Max(level, open));
        Run("Level" + level + " StartGame", "wait 0", "wait 0");
        // The live hudscript is returned so tests can set its fields directly, such as totalTime
        // or reward.
        return Object.FindObjectOfType<hudscript>();
    }

    /// <summary>
    /// First throws when no object has the name, so a misspelled name fails at the lookup; with
    /// duplicate names the earliest in Engine.objects wins.
    /// </summary>
    static GameObject Get(string name) => Engine.objects.First(g => g.name == name);
    /// <summary>
    /// An object counts as hidden when it or any parent is inactive.
    /// </summary>
    static bool Active(string name) => Get(name).activeInHierarchy;
    static T Of<T>(string name) => Get(name).GetComponent<T>();
    /// <summary>
    /// This reads the component's own enabled flag, separate from whether its GameObject is active,
    /// so cameras, canvases and AI scripts are checked with On and panels and buttons with Active.
    /// </summary>
    static bool On<T>(string name) where T : Behaviour => Of<T>(name).enabled;
    static string Text(string name) => Of<Text>(name).text;

    [Fact]
    public void MenuOpensOnlySavedLevels()
    {
        Open(2);
        // With two levels saved, only Level1 and Level2 of the five buttons are interactable.
        Assert.Equal(new[] { true, true, false, false, false }, Enumerable.Range(1, 5).Select(n => Of<Button>("Level" + n).interactable));
        // Pressing a locked button leaves the game in MainMenu even after a wait.
        Run("Level3 StartGame", "wait 0");
        Assert.Equal("MainMenu", Engine.scene);
    }

    [Fact]
    public void StartGameLoadsGameplayThroughLoadingScene()
    {
        Open(2);
        Run("Level2 StartGame");
        Assert.Equal("LoadingScene", Engine.scene);
        // The chosen level is already stored while LoadingScene is still the current scene.
        Assert.Equal(2, LevelSelection.LevelSelect);
        Run("wait 0");
        Assert.Equal("Gameplay", Engine.scene);
    }

    [Fact]
    public void SpawnPlacesLevelTwo()
    {
        // Nonzero kill counts set beforehand show that starting a level resets all three counters.
        Constants.enemiesKilled = Constants.enemyCoptersKilled = Constants.enemyTanksKilled = 3;
        Play(2);
        Assert.Equal(new[] { 0, 0, 0 }, new[] { Constants.enemiesKilled, Constants.enemyCoptersKilled, Constants.enemyTanksKilled });
        Assert.StartsWith("Collect the passenger by the harbour", Text("instructions"));
        Transform player = Get("Player").transform;
        // Level two places the player, cameras and points at fixed positions; the civilian sits 2
        // units off the pickup point on both x and z.
        Assert.Equal(new Vector3(200, 1, 0), player.position);
        Assert.Equal(Quaternion.Euler(0, 180, 0), player.rotation);
        Assert.Equal(new Vector3(200, 15, -20), Get("MissionDetailsCamera").transform.position);
        Assert.Equal(new Vector3(240, 8, 45), Get("PickupCam").transform.position);
        Assert.Equal(new Vector3(170, 10, 205), Get("FinishCamera").transform.position);
        Assert.Equal(new Vector3(240, 0, 60), Get("pickupPoint").transform.position);
        Assert.Equal(new Vector3(170, 0, 220), Get("finishPos").transform.position);
        Assert.Equal(new Vector3(242, 0, 62), Get("civillian0").transform.position);
        Assert.False(Constants.isEscapeLevel);
        // The flying and driving cameras both follow the same player transform.
        Assert.Same(player, Of<SmoothFollow>("FlyingCamera").target);
        Assert.Same(player, Of<RCC_Camera>("MainCamera").playerCar);
    }

    [Fact]
    public void IntroCountsDownThenReleasesThePlayer()
    {
        Open(1);
        // Miles is written after Open cleared preferences and before the level starts, so both the
        // car and milesText load 7.
        PlayerPrefs.SetInt("Miles", 7);
        Run("Level1 StartGame", "wait 0", "wait 0", "wait 3");
        Assert.Equal(7, Of<RCC_CarControllerV3>("Player").miles);
        Assert.Equal("Miles: 7", Text("milesText"));
        Assert.True(Active("lookText") && Active("moveText"));
        // Three seconds in, the intro has already moved from MissionDetailsCamera to the main
        // camera, with the fader and hints showing.
        Assert.False(On<Camera>("MissionDetailsCamera"));
        Assert.True(On<Camera>("MainCamera") && On<Image>("Fader") && On<ImageFader>("Fader"));
        // After three more seconds the fader image is off and the countdown shows 3.
        Run("wait 3");
        Assert.False(On<Image>("Fader"));
        Assert.Equal("3", Text("countdown"));
        Run("wait 4");
        // Four seconds later the countdown and hints are gone, the player's rigidbody constraints
        // are cleared and the AI car drives.
        Assert.False(Active("countdown") || Active("lookText") || Active("moveText"));
        Assert.Equal(RigidbodyConstraints.None, Of<Rigidbody>("Player").constraints);
        Assert.True(On<RCC_AICarController>("AICar"));
        Run("wait 1");
        // One second of play leaves 59 of 60 on the time bar, compared to three decimal places.
        Assert.Equal(59f / 60, Of<Image>("timeBar").fillAmount, 3);
    }

    [Fact]
    public void DoneShowsTheMainCameraAndMiniMap()
    {
        Play(1);
        Run("HUD OnDonePressed");
        Assert.True(On<Camera>("MainCamera") && On<Canvas>("RCCCanvas") && On<RCC_AICarController>("AICar") && Active("miniMap"));
        Assert.False(On<Camera>("MissionDetailsCamera") || Active("missionDetails"));
    }

    [Fact]
    public void ScoreLabelsShowSavedCoins()
    {
        Play(1);
        // The cash is written while the level is already running, and a zero wait is enough for
        // both wallet labels to show it, so the labels refresh during play and not only at start.
        PlayerPrefs.SetInt("cash", 70);
        Run("wait 0");
        Assert.All(new[] { "CashWallet0", "CashWallet1" }, name => Assert.Equal("Total Score: 70", Text(name)));
    }

    [Fact]
    public void PauseHoldsTheIntroUntilResumed()
    {
        Play(1);
        Run("HUD PauseGame", "wait 5");
        // Time.timeScale stays 0 through the five second wait and MissionDetailsCamera is still
        // on, so the intro does not advance while paused.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Active("pauseScreen") && On<Camera>("MissionDetailsCamera"));
        Run("HUD ResumeGame", "wait 3");
        // Resuming restores timeScale 1, and three seconds later the intro has switched away from
        // MissionDetailsCamera.
        Assert.Equal(1, Time.timeScale);
        Assert.False(Active("pauseScreen") || On<Camera>("MissionDetailsCamera"));
    }

    [Fact]
    public void CarPanelsOpenAndClose()
    {
        Play(1);
        string[] presses = { "CarOnePressed", "CarTwoPressed", "CarThreePressed" };
        // Each of the three panels gets the same check: opening pauses time and hides RCCCanvas,
        // and CarPanelBack closes every panel and restores both, so the next pass starts from the
        // same state.
        for (int i = 0; i < 3; i++)
        {
            Run("HUD " + presses[i]);
            Assert.True(Active("panelcar" + (i + 1)));
            Assert.Equal(0, Time.timeScale);
            Assert.False(On<Canvas>("RCCCanvas"));
            Run("HUD CarPanelBack");
            Assert.False(Active("panelcar1") || Active("panelcar2") || Active("panelcar3"));
            Assert.True(On<Canvas>("RCCCanvas") && Time.timeScale == 1);
        }
    }

    [Fact]
    public void FlyThenDrive()
    {
        Play(1);
        Run("HUD OnFlyBtnPressed", "wait 2");
        // Two seconds after switching to flying, the wings are at full scale.
        Assert.Equal(Vector3.one, Get("Wings").transform.localScale);
        Assert.True(Active("FlyingCanvas") && Active("Trails") && On<FlyingBusScript>("Player") && On<Camera>("FlyingCamera"));
        Assert.False(On<Camera>("MainCamera") || On<Canvas>("RCCCanvas"));
        // The lift slider is moved here so that the later check shows driving mode resets it to
        // 0.5.
        Of<Slider>("LiftControls").value = 1;
        Run("HUD OnDrivingModePressed", "wait 2");
        // In driving mode the wings shrink to a y scale of 0.2, compared to four decimal places.
        Assert.Equal(0.2f, Get("Wings").transform.localScale.y, 4);
        Assert.Equal(0.5f, Of<Slider>("LiftControls").value);
        Assert.False(Active("FlyingCanvas") || Active("Trails") || On<FlyingBusScript>("Player") || On<Camera>("FlyingCamera"));
        Assert.True(On<Camera>("MainCamera") && On<Canvas>("RCCCanvas"));
    }

    [Fact]
    public void AfterAWinNextRetryAndMenu()
    {
        Play(2);
        // enemyGapCall followed by a two second wait completes level two; Next then starts a level
        // whose instructions begin with Escape, and Retry stays on that level.
        Run("HUD enemyGapCall", "wait 2", "HUD onNextPressed", "wait 0");
        Assert.StartsWith("Escape:", Text("instructions"));
        Run("HUD onRetryPressed", "wait 0");
        Assert.StartsWith("Escape:", Text("instructions"));
        Run("HUD PauseGame", "HUD onMenuPressed", "wait 0");
        Assert.Equal("MainMenu", Engine.scene);
        // Leaving for the menu from a paused game puts timeScale back to 1, and the earlier win
        // has left Level3 unlocked.
        Assert.Equal(1, Time.timeScale);
        Assert.True(Of<Button>("Level3").interactable);
    }

    [Fact]
    public void RewardedVideoRestartsTheLevel()
    {
        hudscript hud = Play(2);
        Run("HUD showRewardedVideo", "wait 0");
        Assert.Equal("Gameplay", Engine.scene);
        // A different hudscript instance shows the scene was loaded again rather than reset in
        // place, and the level two instructions return.
        Assert.NotSame(hud, Object.FindObjectOfType<hudscript>());
        Assert.StartsWith("Collect the passenger", Text("instructions"));
    }

    [Theory]
    [InlineData(0, "you are better than 20%")]
    [InlineData(120, "you are better than 40%")]
    [InlineData(400, "you are better than 80%")]
    public void LevelCompleteMotivatesBySavedCash(int cash, string motivation)
    {
        Play(1);
        PlayerPrefs.SetInt("cash", cash);
        // The motivation line follows the cash saved before the win: 0 gives 20%, 120 gives 40%
        // and 400 gives 80%. Each win then adds 50, so 120 becomes 170.
        Run("HUD DisplayLevelComplete");
        Assert.Equal(motivation, Text("motivationText"));
        Assert.Equal(cash + 50, gameData.GetCoins());
        Assert.Equal("Score Earned: 50", Text("ScoreText"));
        Assert.True(Active("levelComplete") && !Active("gameScreen") && !Active("miniMap"));
    }

    [Fact]
    public void LevelCompleteUnlocksForwardOnly()
    {
        Play(5);
        Run("HUD displayCompleteWait", "wait 1");
        // One second after displayCompleteWait the completion screen is still hidden; by two
        // seconds, winning level five has saved LevelOpen 6 and MissionOpen 2.
        Assert.False(Active("levelComplete"));
        Run("wait 1");
        Assert.Equal(6, PlayerPrefs.GetInt("LevelOpen"));
        Assert.Equal(2, PlayerPrefs.GetInt("MissionOpen"));
        Play(2, 5);
        Run("HUD DisplayLevelComplete");
        // Winning level two with five levels open keeps LevelOpen at 5, so unlocking only moves
        // forward; MissionOpen reads 0 because Open cleared it and this win does not raise it.
        Assert.Equal(5, PlayerPrefs.GetInt("LevelOpen"));
        Assert.Equal(0, PlayerPrefs.GetInt("MissionOpen"));
    }

    [Theory]
    [InlineData(1, 2, true)]
    [InlineData(1, 1, false)]
    [InlineData(3, 2, false)]
    public void EnemyGapWinsOnlyWhenAllAreKilled(int level, int killed, bool wins)
    {
        // Two of two kills wins on level one and one of two does not, while level three does not
        // win even with two of two.
        Play(level);
        Constants.totalEnemies = 2;
        Constants.enemiesKilled = killed;
        Run("HUD enemyGapCall", "wait 1");
        Assert.False(Active("levelComplete"));
        Run("wait 1");
        // totalEnemies goes back to 0 before the assertion, so a failing case still does not leave
        // 2 in the shared static for later tests.
        Constants.totalEnemies = 0;
        Assert.Equal(wins, Active("levelComplete"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void PlayerGapFailsUnlessWon(bool won)
    {
        Play(1);
        Run("HUD OnDonePressed", won ? "HUD DisplayLevelComplete" : "wait 0", "HUD playerGapCall", "wait 2");
        // When the level is already won, playerGapCall shows no failure screen and the AI car
        // keeps driving; otherwise levelFailed appears and the AI car stops.
        Assert.Equal(!won, Active("levelFailed"));
        Assert.Equal(won, On<RCC_AICarController>("AICar"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TimeRunsOutUnlessWon(bool won)
    {
        hudscript hud = Play(1);
        // Shortening totalTime on the live hud lets the bar empty within the fourteen second wait.
        hud.totalTime = 2;
        Run(won ? "HUD DisplayLevelComplete" : "wait 0", "wait 14");
        Assert.Equal(0, Of<Image>("timeBar").fillAmount);
        // Running out shows timesUp and turns off the enemy and copter AI and their navigation,
        // unless the level was won first.
        Assert.Equal(!won, Active("timesUp"));
        Assert.Equal(won, On<EnemyAI>("Enemy") && On<NavMeshAgent>("Enemy"));
        Assert.Equal(won, On<enemyCopterAI>("EnemyCopter") && On<NavMeshAgent>("EnemyCopter"));
    }

    [Fact]
    public void HealthBarFillsFromHealth()
    {
        Play(1);
        Run("HUD UpdatHealthBar 25");
        // Health 25 fills the bar to a quarter.
        Assert.Equal(0.25f, Of<Image>("healthBar").fillAmount);
    }

    [Fact]
    public void RewardLabelsShowTheReward()
    {
        hudscript hud = Play(1);
        hud.reward = 30;
        PlayerPrefs.SetInt("RewardCoin", 10);
        // Reward 30 shows on both labels, and together the two calls leave RewardCoin at 40: the
        // saved 10 plus 30.
        Run("HUD UpdateScore", "HUD UpdateCompleteScore");
        Assert.Equal("30", Text("hudtext"));
        Assert.Equal("30", Text("completeReward"));
        Assert.Equal(40, gameData.GetRewardCoin());
    }

    [Fact]
    public void MeleeCyclesAndIgnoresTapsWhileOnePlays()
    {
        Play(1);
        Animator animator = Of<Animator>("Player");
        // The second press comes while punch still plays and is ignored; each later press after a
        // one second wait steps punch to kick to DoublePunch and back to punch.
        Run("HUD PunchBtnPressed", "HUD PunchBtnPressed");
        Assert.Equal("punch", animator.state);
        foreach (string state in new[] { "kick", "DoublePunch", "punch" })
        {
            Run("wait 1", "HUD PunchBtnPressed");
            Assert.Equal(state, animator.state);
        }
        Run("wait 1", "HUD KickBtnPressed");
        Assert.Equal("kick", animator.state);
        Run("HUD BatbtnPressed");
        Assert.Equal("throw", animator.state);
        // Shooting is a bool animator parameter set from the command's argument, not a played
        // state.
        Run("HUD ShootBtnPressed true");
        Assert.True(animator.bools["isShooting"]);
        Run("HUD ShootBtnPressed false");
        Assert.False(animator.bools["isShooting"]);
    }

    [Fact]
    public void ZoomShowsTheCrosshair()
    {
        Play(1);
        Run("HUD onZoomPressed");
        Assert.True(Active("crossHair") && On<Camera>("zoomCam"));
        Assert.False(Active("lookAroundTouchPad"));
    }

    [Fact]
    public void GunDropLetsTheRifleFall()
    {
        Play(1);
        Run("HUD onZoomPressed", "HUD GunDrop");
        // Dropping the rifle while zoomed gives it mass 2, a collider and no parent, clears
        // RifleReady and zoom, and swaps the gun buttons back for punch, kick and the look pad.
        Assert.Equal(2, Of<Rigidbody>("Rifle").mass);
        Assert.True(On<BoxCollider>("Rifle"));
        Assert.Null(Get("Rifle").transform.parent);
        Assert.False(Of<Animator>("Player").bools["RifleReady"] || Of<CameraZoomIn>("MainCamera").isZoomed || On<Camera>("zoomCam"));
        Assert.False(Active("zoomBtn") || Active("ShootBtn") || Active("dropRifleButton") || Active("crossHair"));
        Assert.True(Active("PunchBtn") && Active("KickBtn") && Active("lookAroundTouchPad"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void FireSendsABulletFromEachSpawnPoint(bool onTarget)
    {
        Play(1);
        // Disabling Building leaves nothing for the aim to hit; with it active, the expected hit
        // point is 0, 2, 25.
        Run(onTarget ? "wait 0" : "Building SetActive false", "HUD DoFire");
        GameObject[] bullets = Engine.objects.Where(g => g.name == "Bullet(Clone)").ToArray();
        Assert.Equal(new[] { new Vector3(-1, 2, -9), new Vector3(1, 2, -9) }, bullets.Select(b => b.transform.position));
        foreach (GameObject bullet in bullets)
        {
            Assert.Same(Get("HUD"), bullet.GetComponent<BulletScript>().fireSource);
            // For the bullet at -1, 2, -9 the direction to the hit is 1, 0, 34, so at speed 100
            // the velocity is about 2.94, 0, 99.96; with nothing hit, it flies straight along z.
            Vector3 toHit = (new Vector3(0, 2, 25) - bullet.transform.position).normalized * 100;
            Vector3 expected = onTarget ? toHit : new Vector3(0, 0, 100);
            Assert.True((bullet.GetComponent<Rigidbody>().velocity - expected).magnitude < 0.01f);
        }
        Run("wait 5");
        // All bullets are gone five seconds after firing.
        Assert.DoesNotContain(Engine.objects, g => g.name == "Bullet(Clone)");
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void RobotShootsAtTheCrosshair(bool onTarget)
    {
        Play(1);
        // Here the Player object fires: on target it turns to face the hit point and spawns a
        // RobotBullet, and with nothing hit it faces along x and spawns none.
        Run(onTarget ? "wait 0" : "Building SetActive false", "Player bulletInstantiate");
        Transform player = Get("Player").transform;
        GameObject bullet = Engine.objects.FirstOrDefault(g => g.name == "RobotBullet(Clone)");
        Assert.Equal(onTarget, bullet != null);
        Vector3 toHit = (new Vector3(0, 2, 25) - player.position).normalized;
        Assert.True(((onTarget ? toHit : new Vector3(1, 0, 0)) - player.forward).magnitude < 0.01f);
        if (onTarget)
        {
            Assert.Same(player.gameObject, bullet.GetComponent<BulletScript>().fireSource);
            Assert.True((bullet.GetComponent<Rigidbody>().velocity - toHit * 100).magnitude < 0.01f);
        }
    }

    [Theory]
    [InlineData(false, null, "robotControls")]
    [InlineData(true, "bike", "bikeControls")]
    [InlineData(true, "car", "carControls")]
    [InlineData(true, "heli", "heliControls")]
    [InlineData(true, "boat", null)]
    public void HideAndShowUIForTheMode(bool transformed, string mode, string shown)
    {
        string[] controls = { "robotControls", "bikeControls", "carControls", "heliControls", "GamePlayObjects0" };
        Play(1);
        // HideUI hides every listed object; ShowUI then brings back GamePlayObjects0 plus only the
        // panel for the mode, robotControls when not transformed and none for boat.
        Run("HUD HideUI");
        Assert.DoesNotContain(controls, Active);
        RobotTransformation.isTransformed = transformed;
        RobotTransformation.transformationMode = mode;
        Run("HUD ShowUI");
        Assert.Equal(controls.Select(c => c == shown || c == "GamePlayObjects0"), controls.Select(Active));
    }

    [Fact]
    public void PickUpThenThrow()
    {
        hudscript hud = Play(1);
        // Picking up sets pickBtnIsPressed and swaps ObjPickBtn for ObjThrowBtn; throwing sets
        // ThrowBtnPressed and hides ObjThrowBtn again.
        Run("HUD PickUpBtnPressed");
        Assert.True(hud.pickBtnIsPressed && Active("ObjThrowBtn"));
        Assert.False(Active("ObjPickBtn"));
        Run("HUD OnThrowPressed");
        Assert.True(hud.ThrowBtnPressed);
        Assert.False(Active("ObjThrowBtn"));
    }
}
