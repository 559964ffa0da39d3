/*
 * Destroys its own object when "GameOver" fires; it listens only while enabled.
 */
using UnityEngine;

public class RemoveMeOnGameOver : MonoBehaviour {

    void OnEnable() {
        EventManager.StartListening("GameOver", gameOver);
    }
    void OnDisable() {
        EventManager.StopListening("GameOver", gameOver);
    }

    void gameOver() {
        DestroyObject(gameObject);
    }
}
