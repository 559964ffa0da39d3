/*
 * Pause overlay and audio toggles. Start sets the music and SFX icons from SoundManager's mute
 * flags and hides the panel. TogglePause flips the static IsPaused flag, freezes or resumes game
 * time, pauses or resumes music, and shows or hides the panel. ReMatch and BackToMenu both unpause
 * as part of their work.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;


public class PauseMenu : MonoBehaviour {

	 
	public GameObject PauseMenuObj;

    public Image MusicImage;
    public Sprite MusicOff;
    public Sprite MusicOn;

    public Sprite SFXOn;
    public Sprite SFXOff;
    public Image SFX;

    private bool _isLastStateMusicMuted;
    private bool _isLastStateSFXMuted;

    /// <summary>
    /// Static so that other scripts can read it; ButtonTrigger ignores presses while it is true.
    /// </summary>
    public static bool IsPaused = false;

	
	void Start () {

	    if (SoundManager.instance.MuteMusic) 
	        MusicImage.sprite = MusicOff;
	    else 
	        MusicImage.sprite = MusicOn;
	        

	    if (SoundManager.instance.MuteSFX) 
	        SFX.sprite = SFXOff;
	    else
	        SFX.sprite = SFXOn;
        

        PauseMenuObj.SetActive(false);
	}
	
   


    public void TogglePause() {

        IsPaused = !IsPaused;

        if (IsPaused) {
            // Making the panel the last sibling draws it above the other UI under the same parent.
            PauseMenuObj.transform.SetAsLastSibling();
            // A timeScale of 0 stops time-based updates, including the Invoke timers and scaled
            // tweens used by the player and AI scripts.
            Time.timeScale = 0;
            SoundManager.instance.PauseMusic();
        }
        else {
            Time.timeScale = 1;
            SoundManager.instance.UnPauseMusic();
        }

        PauseMenuObj.SetActive(IsPaused);


    }



    void pause() {
        
    }

    
    public void ReMatch() {
        var eventKey = "Start";
        var eventData = new Dictionary<string, object>();
        eventData.Add("StartedFrom", "PauseMenu");

    // Logs a "Start" analytics event marked as coming from the pause menu, then only unpauses.
    UnityEngine.Analytics.Analytics.CustomEvent(eventKey, eventData);

        TogglePause();
        

    }

    public void BackToMenu() {
        // Unpausing first brings Time.timeScale back to 1, which is global and would otherwise
        // stay at 0 after leaving.
        TogglePause();
        gameLoop.instance.GoToMainMenu();
    }



    public void ToggleMusic() {
        // The mute flag lives on SoundManager; this only flips it and swaps the icon to match.
        SoundManager.instance.MuteMusic = !SoundManager.instance.MuteMusic;

        if (SoundManager.instance.MuteMusic) 
            MusicImage.sprite = MusicOff;
        else
            MusicImage.sprite = MusicOn;
        

    }
    public void ToggleSFX() {
        SoundManager.instance.MuteSFX = !SoundManager.instance.MuteSFX;

        if (SoundManager.instance.MuteSFX)
            SFX.sprite = SFXOff;
        else
            SFX.sprite = SFXOn;

    }

    void OnApplicationPause(bool pauseStatus) {
        




    }

}
