/*
 * Checks the start screen: the player-count choice, the escape/YES/NO exit prompt, localisation
 * from the LANG environment variable, the music object, and a routine that polls a Java static
 * until the video is reported.
 */
using System;
using UnityEngine;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void OnePlayerOpensTheMenuWithNewGame()
    {
        Assert.True(Shows("Two Player"));
        Tap("One Player");
        // Choosing One Player sets MainGui.CountPlayers to 1.
        Assert.Equal(1, MainGui.CountPlayers);
        Assert.True(Shows("New Game"));
        Assert.True(Shows("Load Game"));
    }

    [Fact]
    public void EscapeThenYesEndsTheRun()
    {
        Host.Key("escape");
        Assert.True(Shows("Exit?"));
        Tap("YES");
        Assert.True(Host.Quitted);
    }

    [Fact]
    public void NoOrEscapeAgainClosesTheExitPrompt()
    {
        Host.Key("escape");
        Tap("NO");
        Assert.False(Shows("Exit?"));
        Host.Key("escape");
        // The first escape opens the prompt and the second closes it.
        Host.Key("escape");
        Assert.False(Shows("Exit?"));
        Assert.True(Shows("One Player"));
    }

    [Fact]
    public void BackFromTheOnePlayerMenuReturnsToTheStartScreen()
    {
        Tap("One Player");
        Tap("btn_step_back_normal");
        Assert.True(Shows("Two Player"));
        Tap("One Player");
        Host.Key("escape");
        Assert.True(Shows("Two Player"));
    }

    [Fact]
    public void RussianSystemLanguageGivesRussianTexts()
    {
        string lang = Environment.GetEnvironmentVariable("LANG");
        // The language is read when main loads, so main is reloaded after LANG is set. The finally
        // block restores LANG so it cannot leak into other tests.
        Environment.SetEnvironmentVariable("LANG", "ru_RU.UTF-8");
        try
        {
            Application.LoadLevel("main");
            Host.Wait(1);
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", lang);
        }
        Assert.True(Shows("Один игрок"));
        Tap("Два игрока");
        Assert.True(Shows("Имя 2 игрока"));
    }

    [Fact]
    public void MusicStartsOnceAndKeepsPlayingAcrossScenes()
    {
        Tap("One Player");
        Tap("btn_step_back_normal");
        Assert.Single(Host.Log, "AudioSource: Music plays");
        // Returning to main neither restarts the music nor makes a second Music object.
        Assert.Single(Host.Objects, o => o.name == "Music");
    }

    [Fact]
    public void VideoListenerPollsUntilTheSdkReportsTheVideo()
    {
        DebugADSKD.inst.ListenForShow();
        Host.Wait(90);
        // After Host.Wait(90) the listener's routine is still running.
        Assert.Equal(1, Host.Routines);
        // Setting videoShowOk to 1 on the proxy class lets the routine finish within the next 31
        // waits.
        Host.SetJavaStatic("zombie.smash.evil.SDKProxy", "videoShowOk", 1);
        Host.Wait(31);
        Assert.Equal(0, Host.Routines);
    }
}
