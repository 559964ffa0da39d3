/*
 * Tests of the fight scene, run through the Engine helpers and the log inherited from GameTest.
 * Any static gameLoop flag a test needs is set before Fight(), which opens the scene and waits
 * until the fighters have stepped in. Each test then clicks buttons by object name, advances
 * simulated time with Engine.Wait or Engine.Frame, and checks positions along z, button state,
 * logged sound plays and which scene objects exist.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FightTests : GameTest {

    [Fact]
    public void ActionButtonsMoveTheirFighterAndEachMoveEndsTheTurn() {
        Fight();
        // Both fighters' z positions are taken after the step-in, so each later move is measured
        // from them.
        float player1 = Z("Player1"), player2 = Z("Player2");

        Engine.Click("Single1");
        Engine.Wait(1);
        // A single attack moves player 1 by 0.5 along z; the last argument compares to three
        // decimal places.
        Assert.Equal(player1 + 0.5f, Z("Player1"), 3);
        Assert.False(gameLoop.Player1sTurn);

        // Special2 moves player 2 by 2 toward lower z. Double1 then adds 1 to player 1's earlier
        // 0.5, giving player1 + 1.5.
        Engine.Click("Special2");
        Engine.Click("Double1");
        Engine.Wait(1);
        Assert.Equal(player2 - 2, Z("Player2"), 3);
        Assert.Equal(player1 + 1.5f, Z("Player1"), 3);

        Engine.Click("Block2");
        // Six seconds outlasts the realtime guard limit, yet the shield stays, because outside
        // realtime mode the guard does not lapse.
        Engine.Wait(6);
        Assert.NotNull(GameObject.Find("Player2Shield"));
        Assert.True(gameLoop.Player1sTurn);
    }

    [Fact]
    public void InRealtimeModeTheGuardLapsesAfterFiveSeconds() {
        gameLoop.isRealtime = true;
        Fight();
        Engine.Click("Block2");
        // The waits of 4.9 and 0.2 seconds put the checks on either side of the five-second mark.
        Engine.Wait(4.9f);
        Assert.NotNull(GameObject.Find("Player2Shield"));
        Engine.Wait(0.2f);
        Assert.Null(GameObject.Find("Player2Shield"));

        // A new guard gets its own five seconds, whatever the earlier one had left.
        Engine.Click("Block2");
        Engine.Wait(1);
        Engine.Click("Single2");
        Engine.Wait(1);
        Engine.Click("Block2");
        // The first of these guards starts at 0 s and the second at 2 s. At 5.5 s the first one's
        // five seconds are over, but the second is only 3.5 seconds in.
        Engine.Wait(3.5f);
        Assert.NotNull(GameObject.Find("Player2Shield"));
    }

    [Fact]
    public void PressedButtonLocksAndRefillsOverItsPenalty() {
        Fight();
        Button special = Find<Button>("Special1");
        Image image = Find<Image>("Special1");

        Engine.Click("Special1");
        Assert.False(special.interactable);
        Engine.Wait(1.4f);
        // The turn has ended: "EnableButtons" lifted DisableOnpress_button's lock; the fill goes on.
        Assert.True(special.interactable);
        // The fill is about half at 1.4 s and full by 3.0 s, which bounds the refill time.
        Assert.InRange(image.fillAmount, 0.45f, 0.55f);
        Engine.Wait(1.6f);
        Assert.Equal(1, image.fillAmount);
        // The button's x scale is back at 1 once the refill is done.
        Assert.Equal(1, special.transform.localScale.x);
    }

    [Fact]
    public void InThreeButtonModeTheAttackButtonsShareOneCooldown() {
        gameLoop.is3BottonEnabled = true;
        Fight();
        Assert.Null(GameObject.Find("Special1"));

        Engine.Click("Single1");
        // Clicking Single1 locks Double1 and empties its fill, while Block1 stays usable and full.
        Assert.False(Find<Button>("Double1").interactable);
        Assert.InRange(Find<Image>("Double1").fillAmount, 0, 0.1f);
        Assert.True(Find<Button>("Block1").interactable);
        Assert.Equal(1, Find<Image>("Block1").fillAmount);
    }

    [Fact]
    public void TheAIStartsFourSecondsInAttacksFromAfarAndBlocksOrLungesUpClose() {
        Fight(twoPlayers: false);
        Player ai = Find<Player>("Player2");
        // With the 1.2 s of Fight() added, the AI has not acted 3.9 s after load but has attacked
        // by 4.1 s.
        Engine.Wait(2.7f);
        Assert.Equal("non", ai.LastUsedWeapon);

        Engine.Wait(0.2f);
        Assert.Contains(ai.LastUsedWeapon, new[] { "DOUBLE", "SINGLE" });
        Engine.Wait(0.7f);
        // Putting the AI 5 units from player 1 makes it close range. Resetting LastUsedWeapon
        // makes sure the next choice is the one checked.
        Place("Player2", Z("Player1") + 5);
        ai.LastUsedWeapon = "non";
        Engine.Wait(2);
        Assert.Contains(ai.LastUsedWeapon, new[] { "BLOCK", "SPECIAL" });
    }

    [Fact]
    public void ALiveSwordKillsTheFoeAndEndsTheGame() {
        Fight();
        Player1Strikes();

        Assert.False(Find<Player>("Player2").isPlayerAlive);
        Assert.True(Find<ParticleSystem>("Player1SwordFire").isPlaying);
        Assert.NotNull(GameObject.Find("Replay"));
        Assert.Null(GameObject.Find("RoundIntro(Clone)"));
    }

    [Fact]
    public void AGuardSavesFromASwordButNotFromASpike() {
        Fight();
        Engine.Click("Block2");
        // The guard is raised before player 1's single attack lands in player 2.
        Engine.Wait(0.6f);
        Player1Strikes();
        Player guarded = Find<Player>("Player2");
        Assert.True(guarded.isPlayerAlive);
        Assert.Matches("plays hitToGuarded[12]", log.ToString());

        // Moving the PlayerKiller onto the guarded fighter kills him through his shield and
        // removes the shield.
        GameObject.Find("PlayerKiller").transform.position = guarded.transform.position;
        Engine.Frame();
        Assert.False(guarded.isPlayerAlive);
        Assert.Null(GameObject.Find("Player2Shield"));
    }

    [Fact]
    public void EachRoundOpensWithItsIntroAndReplayStartsTheNext() {
        Fight();
        Assert.Equal("digit1", Find<Image>("RoundNumber").sprite.name);
        Engine.Wait(1);
        Assert.Null(GameObject.Find("RoundIntro(Clone)"));
        Assert.Contains("plays round1", log.ToString());
        Assert.Matches("plays fight[12]", log.ToString());

        Player1Strikes();
        // The wait gives the Replay button time to appear before it is clicked.
        Engine.Wait(2);
        Engine.Click("Replay");
        Assert.Equal(2, gameLoop.currentRound);
        Assert.Equal("digit2", Find<Image>("RoundNumber").sprite.name);
        Assert.True(Find<Player>("Player2").isPlayerAlive);
        Assert.False(Find<ParticleSystem>("Player1SwordFire").isPlaying);
        Assert.Null(GameObject.Find("Replay"));
        Transform camera = GameObject.Find("Camera").transform;
        Assert.Equal(12, camera.position.x);
        Assert.Equal(30, camera.eulerAngles.x);
    }

    [Fact]
    public void TheCameraFollowsTheFightAndAtGameOverMovesInOnTheLoser() {
        Fight();
        Transform camera = GameObject.Find("Camera").transform;
        float player1 = Z("Player1"), player2 = Z("Player2");
        // Camera height is the gap between the fighters clamped to 8..22, and its z is their
        // midpoint.
        Assert.Equal(Math.Clamp(player2 - player1, 8, 22), camera.position.y, 3);
        Assert.Equal((player1 + player2) / 2, camera.position.z, 3);

        Player1Strikes();
        Engine.Wait(1.6f);
        // After 1.6 s the camera sits at z -0.2, which is 0.8 short of the loser at z 0.6.
        Assert.Equal(new Vector3(0, 3, -0.2f).ToString(), camera.position.ToString());
        // Looking down from 3 units up and 0.8 short of the loser.
        Assert.Equal(-Math.Atan2(-3, 0.8) * 180 / Math.PI, camera.eulerAngles.x, 2);
    }

    [Fact]
    public void AnimationEventsAreTakenByName() {
        Fight();
        // Clearing the log leaves only the sounds from the messages sent below.
        log.GetStringBuilder().Clear();
        GameObject player = GameObject.Find("Player1");
        player.SendMessage("PlaySwordSwingSound");
        player.SendMessage("PlayDeathSound");
        // The death sound is sent twice but logged once, so a repeated death message does not
        // replay it.
        player.SendMessage("PlayDeathSound");
        Assert.Matches("plays SwordSwing[123]", log.ToString());
        Assert.Single(Regex.Matches(log.ToString(), "plays Aah"));

        GameObject.Find("RoundIntro(Clone)").SendMessage("endOfAnimation");
        GameObject bonus = UnityEngine.Object.Instantiate(ScoreKeeper.instance.Bonusx1Prefab);
        bonus.SendMessage("InitiateSelfDestruction");
        Engine.Frame();
        Assert.Null(GameObject.Find("RoundIntro(Clone)"));
        // A destroyed Unity object compares as false, so this checks the bonus destroyed itself.
        Assert.False(bonus);
    }
}
