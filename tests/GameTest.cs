using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using VoxelBusters.NativePlugins;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean engine, prefs and services, with the scenes that the example
/// builds, and reads the log.
/// </summary>
public abstract class GameTest {
    protected readonly StringWriter log = new StringWriter();

    protected GameTest() {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        NPBinding.GameServices = new GameServices();
        IAPButton.SetStoreAnswerForTest(false);
        gameLoop.is2Player = gameLoop.isRealtime = gameLoop.is3BottonEnabled = false;
        gameLoop.Player1sTurn = true;
        gameLoop.currentRound = 1;
        PauseMenu.IsPaused = false;
        UnityEngine.Random.InitState(7);
        Console.SetOut(log);
    }

    protected static void Menu() {
        Scenes.Start();
        Engine.Frame();
    }

    /// <summary>
    /// Opens the fight and waits until the fighters have stepped in.
    /// </summary>
    protected static void Fight(bool twoPlayers = true) {
        gameLoop.is2Player = twoPlayers;
        Scenes.Start();
        Engine.LoadScene("Game");
        Engine.Wait(1.2f);
    }

    /// <summary>
    /// Player 1's single attack, with his sword already in player 2.
    /// </summary>
    protected static void Player1Strikes() {
        Place("Player1", -1);
        Place("Player2", 0.6f);
        Engine.Click("Single1");
    }

    protected static T Find<T>(string name) {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static float Z(string name) {
        return GameObject.Find(name).transform.position.z;
    }

    protected static void Place(string name, float z) {
        GameObject.Find(name).transform.position = new Vector3(0, 0, z);
    }

    /// <summary>
    /// The percentage that the game services hold for an achievement, -1 where none was reported.
    /// </summary>
    protected static double Reported(string id) {
        double percentage = -1;
        NPBinding.GameServices.LoadAchievements((all, error) =>
            percentage = all.Where(a => a.GlobalIdentifier == id).Select(a => a.PercentageCompleted).DefaultIfEmpty(-1).First());
        return percentage;
    }
}
