/*
 * Plays the GamePlay scene with timed waits and taps on GameController. It reads the
 * SpawnShootingBalls component on SpawnBird for spin speed, direction and game-over state, and the
 * printed output for counters, sounds and results. Each test picks a level by saving "level"
 * before loading. It checks that level's rules only through their visible effects: rule switches
 * over time or on taps, bird scaling, losing, pausing and muting.
 */
using System;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    /// <summary>
    /// These three taps, spaced after loading, win the level used in the first test: the counter
    /// goes from 3 to 0 with no fail sound.
    /// </summary>
    static readonly string[] safeTaps = { "wait 0.5", "click GameController", "wait 1", "click GameController", "wait 1", "click GameController", "wait 2", "show" };

    static SpawnShootingBalls Spawn
    {
        get { return Get<SpawnShootingBalls>("SpawnBird"); }
    }

    [Fact]
    public void TapsAtSafeMomentsWinTheLevelAndTheInterstitialShowsOnTheFirstWin()
    {
        // callAds is static and so survives between tests. Resetting it makes this win the first
        // one counted.
        SpawnShootingBalls.callAds = 0;
        Save("MaxLevel", 1);
        Assert.Contains("txtShowCount: 3", Play("load GamePlay", "show"));
        string log = Play(safeTaps);
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("circleBig").Length);
        Assert.Contains("Sound: shoot", log);
        Assert.DoesNotContain("Sound: fail", log);
        Assert.Contains("txtShowCount: 0", log);
        Assert.Contains("NextScene: Level complete", log);
        Assert.Contains("Ad: interstitial shown", log);
        Assert.Equal(id + 2, Saved("level"));
        Assert.Equal(id + 2, Saved("MaxLevel"));

        // callAds is not reset here, so winning again must not show the interstitial.
        Save("level", 1);
        Play("load GamePlay");
        Assert.DoesNotContain("Ad: interstitial shown", Play(safeTaps));
    }

    [Fact]
    public void ATimedRuleSwitchesSpeedAndDirectionAfterItsDuration()
    {
        Save("level", 3);
        Play("load GamePlay", "wait 0.5");
        // Level 3 spins at 60 clockwise at 0.5 s and at 120 counterclockwise at 1.5 s. By 3.5 s
        // (0.5 + 1 + 2) it is back to 60 clockwise.
        Assert.Equal((60, true), (Spawn.AngleSpeed, Spawn.IsClockwise));
        Play("wait 1");
        Assert.Equal((120, false), (Spawn.AngleSpeed, Spawn.IsClockwise));
        Play("wait 2");
        Assert.Equal((60, true), (Spawn.AngleSpeed, Spawn.IsClockwise));
    }

    [Fact]
    public void TapsTakeTheNextRuleOrFlipTheSpinWhenTheLevelSaysSo()
    {
        Save("level", 4);
        Play("load GamePlay");
        // On level 4 each tap moves to the next speed and direction. The fourth tap gives the
        // first tap's values again.
        foreach ((string wait, int speed, bool clockwise) tap in new[] { ("0.5", 120, false), ("0.5", 90, true), ("0.7", 60, true), ("0.5", 120, false) })
        {
            Play("wait " + tap.wait, "click GameController");
            Assert.Equal((tap.speed, tap.clockwise), (Spawn.AngleSpeed, Spawn.IsClockwise));
        }

        // On level 2 a tap only flips the direction, and two taps a second apart do not end the
        // game.
        Save("level", 2);
        Play("load GamePlay");
        Assert.True(Spawn.IsClockwise);
        Play("click GameController");
        Assert.False(Spawn.IsClockwise);
        Play("wait 1", "click GameController");
        Assert.True(Spawn.IsClockwise);
        Assert.False(Spawn.gameOver);
    }

    [Fact]
    public void ScaledBirdsGrowAndComeBack()
    {
        Save("level", 5);
        Play("load GamePlay", "wait 1");
        Transform rotating = GameObject.FindGameObjectsWithTag("RotatingBird")[0].transform;
        Transform shooting = GameObject.FindGameObjectsWithTag("ShootingBird")[0].transform;
        // On level 5 at 1 s, the rotating bird is at 1.5 and the shooting bird at 0.8, within
        // 0.05. About 0.98 s later they read 1 and 0.6, and after another 1.98 s the shooting bird
        // is back at 1.
        Assert.Equal(1.5, rotating.localScale.x, 0.05);
        Assert.Equal(0.8, shooting.localScale.x, 0.05);
        Play("wait 0.98");
        Assert.Equal(1, rotating.localScale.x, 0.05);
        Assert.Equal(0.6, shooting.localScale.x, 0.05);
        Play("wait 1.98");
        Assert.Equal(1, shooting.localScale.x, 0.05);
    }

    [Fact]
    public void AShotLandingOnABirdOrTheTimeRunningOutLoses()
    {
        // Tapping right after loading the default level loses at once, and the shot counter still
        // reads 3.
        string log = Play("load GamePlay", "click GameController", "wait 1.5", "show");
        Assert.Contains("Sound: fail", log);
        Assert.Contains("RetryScene: Game over", log);
        Assert.Contains("txtShowCount: 3", log);

        Save("level", 3);
        // On level 3 with no taps, the time limit reaches 0 within 8 s and ends the game.
        log = Play("load GamePlay", "wait 8", "show");
        Assert.Contains("txtTimeLimit: 0", log);
        Assert.Contains("RetryScene: Game over", log);
    }

    [Fact]
    public void PauseStopsTheCircleAndTheSoundButtonMutes()
    {
        Play("load GamePlay", "click btnPause");
        Transform circle = GameObject.FindGameObjectsWithTag("circleBig")[0].transform;
        float angle = circle.eulerAngles.z;
        Play("wait 1");
        Assert.Equal(angle, circle.eulerAngles.z);
        Play("click btnSound", "wait 1");
        // The sound button works while paused and stores music as 1. Unpausing then lets the
        // circle turn again.
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
        Play("click btnPause", "wait 0.5");
        Assert.NotEqual(angle, circle.eulerAngles.z);

        // With music set to 1, a shot makes no shoot sound. A second press stores 0 and leaves
        // AudioListener unpaused.
        Assert.DoesNotContain("Sound: shoot", Play("click GameController"));
        Play("click btnSound", "wait 1");
        Assert.Equal(0, PlayerPrefs.GetInt("music"));
        Assert.False(AudioListener.pause);
    }
}
