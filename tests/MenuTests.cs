/*
 * Tests drive the menu, pause, sound, character-selection, game-services and purchase flows
 * through GameTest helpers, then check scene objects, Time.timeScale, audio sources, saved
 * preferences and reported achievement progress. Each test starts a scene with Menu() or Fight(),
 * then acts through Engine.Click and Engine.Wait. Some tests seed PlayerPrefs, PlayerPrefs2 or
 * game-service progress before Menu(), so the values are already stored when the scene loads.
 * Progress is read back through Reported, and the assertions expect -1 where no report should
 * exist.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Xunit;

public class MenuTests : GameTest {

    [Fact]
    public void KillingTheAIShowsTheWeaponsBonusAndReportsItsKill() {
        Fight(twoPlayers: false);
        Player1Strikes();
        Assert.NotNull(GameObject.Find("Bonusx3(Clone)"));
        // A single kill reports ONESTEP_KILL at 100 but leaves ONESTEP_WIN at -1.
        Assert.Equal(100, Reported("ONESTEP_KILL"));
        Assert.Equal(-1, Reported("ONESTEP_WIN"));
    }

    [Fact]
    public void AWinIsReportedOnlyWhenTheSameWeaponKillsTwiceInARow() {
        Menu();
        // The weapons go SPIKE, DOUBLE, DOUBLE. The first pair differ, so TWOSTEP_WIN stays -1.
        // The third report repeats DOUBLE and raises it to 100, while SPIKE_WIN stays -1.
        ScoreKeeper.instance.ReportProgressForKillStyle(new DeadParameters { KillerUsedWeapon = "SPIKE" });
        ScoreKeeper.instance.ReportProgressForKillStyle(new DeadParameters { KillerUsedWeapon = "DOUBLE" });
        Assert.Equal(-1, Reported("TWOSTEP_WIN"));
        ScoreKeeper.instance.ReportProgressForKillStyle(new DeadParameters { KillerUsedWeapon = "DOUBLE" });
        Assert.Equal(100, Reported("TWOSTEP_WIN"));
        Assert.Equal(-1, Reported("SPIKE_WIN"));
    }

    [Fact]
    public void TheGameOverPanelAndThePauseMenuGoBackToTheMainMenu() {
        Fight();
        Player1Strikes();
        // The round is raised to 2 so that the assertion below shows that going back to the menu
        // resets it to 1.
        gameLoop.currentRound = 2;
        Engine.Click("Menu");
        Assert.NotNull(GameObject.Find("SelectCharacter"));
        Assert.Equal(1, gameLoop.currentRound);

        // The Game scene is reloaded so the pause-menu route is checked on its own. The time scale
        // must read 1 afterwards because pausing sets it to 0.
        Engine.LoadScene("Game");
        Engine.Click("Pause");
        Engine.Click("BackToMenu");
        Assert.NotNull(GameObject.Find("SelectCharacter"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ThePauseMenuStopsTimeAndMusicAndTogglesSoundWithItsIcons() {
        Fight();
        Engine.Click("Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.False(SoundManager.instance.musicSource.isPlaying);
        Assert.NotNull(GameObject.Find("PauseMenu"));

        // One click on each icon mutes that channel. Both the sprite names and the stored flags
        // are checked.
        Engine.Click("Music");
        Engine.Click("SFX");
        Assert.Equal("MusicOff", Find<Image>("Music").sprite.name);
        Assert.Equal("SFXOff", Find<Image>("SFX").sprite.name);
        Assert.True(PlayerPrefs2.GetBool("MUTE_MUSIC") && PlayerPrefs2.GetBool("MUTE_SFX"));

        Engine.Click("Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.True(SoundManager.instance.musicSource.isPlaying);
        Assert.Null(GameObject.Find("PauseMenu"));
        // ReMatch is the other way out of pause, and it must also restore the time scale.
        Engine.Click("Pause");
        Engine.Click("ReMatch");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PauseFreezesCooldownsAndMovesAndIgnoresPresses() {
        Fight();
        // The Z value for Player1 is sampled before the press, at pause, and after resuming.
        float start = Z("Player1");
        Engine.Click("Single1");
        Engine.Wait(0.5f);
        Engine.Click("Pause");
        float fill = Find<Image>("Single1").fillAmount, moved = Z("Player1");
        // Double1 is pressed while paused. Its fill must stay at 1 through the 2-second wait,
        // which shows the press was ignored.
        Engine.Click("Double1");
        Engine.Wait(2);
        Assert.Equal(fill, Find<Image>("Single1").fillAmount);
        Assert.Equal(moved, Z("Player1"));
        Assert.Equal(1, Find<Image>("Double1").fillAmount);

        Engine.Click("Resume");
        Engine.Wait(1);
        // Player1's expected Z value is start + 0.5 after resuming, compared to 3 decimal places.
        Assert.Equal(start + 0.5f, Z("Player1"), 3);
        Assert.Equal(1, Find<Image>("Single1").fillAmount);
    }

    [Fact]
    public void TheSoundManagerPlaysEffectsOnEightChannelsAtARandomPitch() {
        Menu();
        AudioSource[] channels = GameObject.Find("SFX AUDIOSOURCE HOLDER").GetComponents<AudioSource>();
        Assert.Equal(8, channels.Length);
        AudioClip clang = new AudioClip { name = "clang" };
        SoundManager.instance.RandomizeSfx(clang);
        // Assert.Single requires exactly one of the 8 channels to hold the clip. Its pitch must
        // lie between 0.95 and 1.05.
        Assert.InRange(Assert.Single(channels, channel => channel.clip == clang).pitch, 0.95f, 1.05f);

        SoundManager.instance.PauseMusic();
        Assert.False(SoundManager.instance.musicSource.isPlaying);
        SoundManager.instance.UnPauseMusic();
        Assert.True(SoundManager.instance.musicSource.isPlaying);
    }

    [Fact]
    public void MuteStatesAreRestoredAtStart() {
        // Both mute flags are stored before Menu(), so the sound manager finds them when the scene
        // loads.
        PlayerPrefs2.SetBool("MUTE_MUSIC", true);
        PlayerPrefs2.SetBool("MUTE_SFX", true);
        Menu();
        Assert.True(SoundManager.instance.musicSource.mute);
        Assert.All(GameObject.Find("SFX AUDIOSOURCE HOLDER").GetComponents<AudioSource>(), channel => Assert.True(channel.mute));
    }

    [Fact]
    public void CharacterSelectionRestoresTheChoiceAndKeepsLockedWarriorsLocked() {
        // Warrior3 is saved as the selection before Menu() loads the scene.
        PlayerPrefs.SetInt("SELECTED_PLAYER", 3);
        Menu();
        Assert.True(Find<Toggle>("Warrior3").isOn);
        Engine.Click("Warrior2");
        // Warrior2 is still locked here, so the click leaves its toggle off.
        Assert.False(Find<Toggle>("Warrior2").isOn);

        ScoreKeeper.instance.IsSpikeUnlocked = true;
        // After the unlock flag is set, the SyncWithGameServer event is raised and the assertions
        // that follow expect chr2's lock icon to be hidden and Warrior2 to be selectable.
        EventManager.TriggerEvent("SyncWithGameServer");
        Assert.False(GameObject.Find("chr2").transform.FindChild("lock").gameObject.activeSelf);
        Engine.Click("Warrior2");
        Assert.Equal(2, gameLoop.SelectedChrIndex);
        Assert.Equal(2, PlayerPrefs.GetInt("SELECTED_PLAYER"));
    }

    [Fact]
    public void GameServicesSignInShowAchievementsAndCountUnlockProgress() {
        Menu();
        Assert.True(NPBinding.GameServices.LocalUser.IsAuthenticated);
        ScoreKeeper.instance.ReportProgressForUnlockAxe();
        // One unlock step gives AxeStatus 1 and a reported progress of 4.
        Assert.Equal(1, ScoreKeeper.instance.AxeStatus);
        Assert.Equal(4, Reported("UNLOCK_AXE_WARIOR"));

        Engine.Click("Achievements");
        // The achievements view is checked through the log text "UNLOCK_AXE_WARIOR 4%".
        Assert.Contains("UNLOCK_AXE_WARIOR 4%", log.ToString());
        Engine.Click("SignOut");
        Assert.False(NPBinding.GameServices.LocalUser.IsAuthenticated);
    }

    [Fact]
    public void LoadedAchievementsUnlockWarriorsAndLocalUnlocksAreReportedAgain() {
        // The server holds Spike at 100 and Axe at 40, while Axe is marked unlocked locally. After
        // Menu(), Spike is unlocked with SpikeStatus 25, and Axe is reported again at 100.
        NPBinding.GameServices.ReportProgressWithGlobalID("UNLOCK_SPIKE_WARIOR", 100, (success, error) => { });
        NPBinding.GameServices.ReportProgressWithGlobalID("UNLOCK_AXE_WARIOR", 40, (success, error) => { });
        PlayerPrefs2.SetBool("IS_AXE_UNLOCKED", true);
        Menu();
        Assert.True(ScoreKeeper.instance.IsSpikeUnlocked);
        Assert.Equal(25, ScoreKeeper.instance.SpikeStatus);
        Assert.True(Find<Toggle>("Warrior2").interactable);
        Assert.Equal(100, Reported("UNLOCK_AXE_WARIOR"));
    }

    [Fact]
    public void RemoveAdsIsRefusedUnpaidAndWhenPaidUnlocksBothWarriors() {
        Menu();
        // Without a store answer, the purchase is refused: isNoAds stays false and the banner
        // stays shown.
        Engine.Click("RemoveAds");
        Assert.False(ScoreKeeper.instance.isNoAds);
        Assert.True(AdManager.instance.IsBannerShown);

        IAPButton.SetStoreAnswerForTest(true);
        Engine.Click("RemoveAds");
        Assert.True(ScoreKeeper.instance.isNoAds && PlayerPrefs2.GetBool("IS_NOADS"));
        Assert.Equal(100, Reported("REMOVE_ADS"));
        Assert.True(Find<Toggle>("Warrior3").interactable);
        Assert.False(AdManager.instance.IsBannerShown);
        // The unlock reports are staggered. Spike is reported by 3.1 s, while Axe is still -1 then
        // and only reaches 100 after 3 more seconds.
        Engine.Wait(3.1f);
        Assert.Equal(100, Reported("UNLOCK_SPIKE_WARIOR"));
        Assert.Equal(-1, Reported("UNLOCK_AXE_WARIOR"));
        Engine.Wait(3);
        Assert.Equal(100, Reported("UNLOCK_AXE_WARIOR"));
    }
}
