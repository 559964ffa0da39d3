/*
 * Handles the round intro. RoundNumber sets the digit shown, and PlayAudio_Round plays the clip
 * for gameLoop.currentRound, playing nothing outside 1 to 3. PlayAudio_Fight plays one of two
 * fight clips at random, and endOfAnimation destroys this object.
 */
using UnityEngine;

public class RoundManager : MonoBehaviour {
    public GameObject FightText;
    public NumberSelector numberSelector; 

    public AudioClip fight1;
    public AudioClip fight2;
    public AudioClip round1;
    public AudioClip round2;
    public AudioClip round3;

    void RoundNumber(int _round) {
        numberSelector.ChangeNumber(_round);
    }

    public void endOfAnimation() {
        Debug.Log("GO AWAY");
        DestroyObject(gameObject);
    }

    public void PlayAudio_Fight() {
        SoundManager.instance.RandomizeSfx(fight1, fight2);
    }

    public void PlayAudio_Round() {

        if (gameLoop.currentRound == 1) {
            SoundManager.instance.PlaySingle(round1);
        }
        if (gameLoop.currentRound == 2) {
            SoundManager.instance.PlaySingle(round2);
        }
        if (gameLoop.currentRound == 3) {
            SoundManager.instance.PlaySingle(round3);
        }
    }

}
