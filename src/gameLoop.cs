/*
 * Turns EventManager events into the match's flow: EndOfTurn flips Player1sTurn and re-enables
 * buttons, PlayerDied raises GameOver, sends YOU_WIN to each fighter still alive and spawns the
 * game-over panel, and ReMatch counts up currentRound and starts another round. Each round start
 * raises Restart, sends NEW_GAME to every active "Player"-tagged object, raises EnableButtons and
 * spawns the round intro with its number. The static flags and counters belong to no instance, so
 * they carry across scenes until GoToMainMenu puts the round back to 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The fight scene's controller: it ends turns, starts each round and ends the game when a fighter
/// dies.
/// </summary>
public class gameLoop : PersistantSingleton<gameLoop> {

    public static bool is3BottonEnabled;
    public static bool isRealtime;
    public static bool is2Player;
    public static bool Player1sTurn = true;
    public static int SelectedChrIndex = 1;
    public static int currentRound = 1;

    public GameObject GameOverPanelPrefab;
    public GameObject RoundIntroPrefab;

    /// <summary>
    /// Listening starts on enable and stops on disable, so a disabled or destroyed loop leaves no
    /// handler behind in EventManager's static table.
    /// </summary>
    void OnEnable() {
        EventManager.StartListening("EndOfTurn", endOfTurn);
        EventManager.StartListening("PlayerDied", playerDied);
        EventManager.StartListening("ReMatch", reMatch);
    }

    void OnDisable() {
        EventManager.StopListening("EndOfTurn", endOfTurn);
        EventManager.StopListening("PlayerDied", playerDied);
        EventManager.StopListening("ReMatch", reMatch);
    }

    void Start() {
        startRound();
    }

    void endOfTurn() {
        Player1sTurn = !Player1sTurn;
        EventManager.TriggerEvent("EnableButtons");
    }

    void playerDied() {
        EventManager.TriggerEvent("GameOver");
        foreach (GameObject fighter in GameObject.FindGameObjectsWithTag("Player")) {
            if (fighter.GetComponent<Player>().isPlayerAlive)
                fighter.SendMessage("YOU_WIN");
        }
        Instantiate(GameOverPanelPrefab);
    }

    void reMatch() {
        currentRound++;
        startRound();
    }

    /// <summary>
    /// The fighters revive and step in, the camera goes back, and the round's intro plays.
    /// </summary>
    void startRound() {
        EventManager.TriggerEvent("Restart");
        foreach (GameObject fighter in GameObject.FindGameObjectsWithTag("Player"))
            fighter.SendMessage("NEW_GAME");
        EventManager.TriggerEvent("EnableButtons");
        Instantiate(RoundIntroPrefab).SendMessage("RoundNumber", currentRound);
    }

    public void GoToMainMenu() {
        currentRound = 1;
        SceneManager.LoadScene("MainMenu");
    }
}
