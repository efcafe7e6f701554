using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays through the host's scenes and typed commands, as a player would.
public class JobTests
{
    static void Run(params string[] lines)
    {
        foreach (string line in lines) Game.Run(line);
    }

    static void Open(int levels)
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("LevelOpen", levels);
        Game.Start();
    }

    // Picks the level from the menu and runs until Gameplay has started.
    static hudscript Play(int level, int open = 0)
    {
        Open(System.Math.Max(level, open));
        Run("Level" + level + " StartGame", "wait 0", "wait 0");
        return Object.FindObjectOfType<hudscript>();
    }

    static GameObject Get(string name) => Engine.objects.First(g => g.name == name);
    static bool Active(string name) => Get(name).activeInHierarchy;
    static T Of<T>(string name) => Get(name).GetComponent<T>();
    static bool On<T>(string name) where T : Behaviour => Of<T>(name).enabled;
    static string Text(string name) => Of<Text>(name).text;

    [Fact]
    public void MenuOpensOnlySavedLevels()
    {
        Open(2);
        Assert.Equal(new[] { true, true, false, false, false }, Enumerable.Range(1, 5).Select(n => Of<Button>("Level" + n).interactable));
        Run("Level3 StartGame", "wait 0");
        Assert.Equal("MainMenu", Engine.scene);
    }

    [Fact]
    public void StartGameLoadsGameplayThroughLoadingScene()
    {
        Open(2);
        Run("Level2 StartGame");
        Assert.Equal("LoadingScene", Engine.scene);
        Assert.Equal(2, LevelSelection.LevelSelect);
        Run("wait 0");
        Assert.Equal("Gameplay", Engine.scene);
    }

    [Fact]
    public void SpawnPlacesLevelTwo()
    {
        Constants.enemiesKilled = Constants.enemyCoptersKilled = Constants.enemyTanksKilled = 3;
        Play(2);
        Assert.Equal(new[] { 0, 0, 0 }, new[] { Constants.enemiesKilled, Constants.enemyCoptersKilled, Constants.enemyTanksKilled });
        Assert.StartsWith("Collect the passenger by the harbour", Text("instructions"));
        Transform player = Get("Player").transform;
        Assert.Equal(new Vector3(200, 1, 0), player.position);
        Assert.Equal(Quaternion.Euler(0, 180, 0), player.rotation);
        Assert.Equal(new Vector3(200, 15, -20), Get("MissionDetailsCamera").transform.position);
        Assert.Equal(new Vector3(240, 8, 45), Get("PickupCam").transform.position);
        Assert.Equal(new Vector3(170, 10, 205), Get("FinishCamera").transform.position);
        Assert.Equal(new Vector3(240, 0, 60), Get("pickupPoint").transform.position);
        Assert.Equal(new Vector3(170, 0, 220), Get("finishPos").transform.position);
        Assert.Equal(new Vector3(242, 0, 62), Get("civillian0").transform.position);
        Assert.False(Constants.isEscapeLevel);
        Assert.Same(player, Of<SmoothFollow>("FlyingCamera").target);
        Assert.Same(player, Of<RCC_Camera>("MainCamera").playerCar);
    }

    [Fact]
    public void AfterAWinNextRetryAndMenu()
    {
        Play(2);
        Run("HUD enemyGapCall", "wait 2", "HUD onNextPressed", "wait 0");
        Assert.StartsWith("Escape:", Text("instructions"));
        Run("HUD onRetryPressed", "wait 0");
        Assert.StartsWith("Escape:", Text("instructions"));
        Run("HUD PauseGame", "HUD onMenuPressed", "wait 0");
        Assert.Equal("MainMenu", Engine.scene);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Of<Button>("Level3").interactable);
    }

    [Fact]
    public void RewardedVideoRestartsTheLevel()
    {
        hudscript hud = Play(2);
        Run("HUD showRewardedVideo", "wait 0");
        Assert.Equal("Gameplay", Engine.scene);
        Assert.NotSame(hud, Object.FindObjectOfType<hudscript>());
        Assert.StartsWith("Collect the passenger", Text("instructions"));
    }
}
