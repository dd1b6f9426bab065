/*
 * Drives the start menu's name, colour and difficulty settings, the name check and the saved-game
 * list. Each result is read from what is drawn or from the files written under Host.DataPath.
 * Retype clears a name field with one backspace per character of its current text before typing.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    /// <summary>Opens the keyboard on a name, deletes it, types the text and closes the keyboard.</summary>
    static void Retype(string name, string text)
    {
        Tap(name);
        for (int i = 0; i < name.Length; i++)
            Host.Key("backspace");
        Host.Type(text);
        Host.Done();
    }

    [Fact]
    public void SettingsTakeNamesColourAndDifficultyAndKeepThem()
    {
        Tap("One Player");
        Tap("New Game");
        Assert.False(Shows("Player's 2 name"));
        Retype("player 1", "Alexander");
        // Only the first eight characters of the typed name are kept.
        Assert.True(Shows("Alexande"));
        // The right colour arrow picks black and brings up the difficulty, which starts at "easy".
        Tap("bg_arow_right");
        Assert.True(Shows("bg_chicker_black"));
        Assert.True(Shows("easy"));
        // The last right arrow drawn belongs to the difficulty selector; four taps from "easy"
        // land on "very easy".
        Drawn right = Host.Screen.Last(d => d.Texture == "bg_arow_right");
        for (int i = 0; i < 4; i++)
            Host.Tap(right.Rect.x + 1, right.Rect.y + 1);
        Assert.True(Shows("very easy"));
        Tap("btn_play_normal");
        Assert.Equal("Alexande\nplayer 2\nb\n0\n", File.ReadAllText(Path.Combine(Host.DataPath, "config.txt")));

        // Reloading Menu reads config.txt back, so the name and difficulty persist.
        Application.LoadLevel("Menu");
        Host.Wait(1);
        Tap("New Game");
        Assert.True(Shows("Alexande"));
        Assert.True(Shows("very easy"));
        Tap("btn_step_back_normal");
        Assert.True(Shows("Load Game"));
    }

    [Fact]
    public void BlankNameBecomesTheDefaultAndTwoPlayersBackToTheStart()
    {
        Tap("Two Player");
        Assert.False(Shows("easy"));
        // A name of only spaces fails Valid_Name, so the field falls back to "player 2".
        Retype("player 2", "  ");
        Assert.True(Shows("player 2"));
        Tap("btn_step_back_normal");
        Assert.True(Shows("Two Player"));
    }

    [Theory]
    [InlineData("", false)]
    [InlineData("   ", false)]
    [InlineData(" a", true)]
    public void ValidNameNeedsOneNonSpace(string name, bool valid)
    {
        Assert.Equal(valid, MenuGUI.Valid_Name(name));
    }

    [Fact]
    public void PlayingBlackAgainstTheComputerOpensAfterC3B4AndCountsTheStart()
    {
        Tap("One Player");
        Tap("New Game");
        Tap("bg_arow_left");
        for (int i = 0; i < 5; i++)
        {
            Tap("btn_play_normal");
            // With the player on black, the board already shows white's c3-b4, moved from index 21
            // to index 16.
            Assert.Equal("bbbbbbbbbbbb....w...w.wwwwwwwwww", Squares());
            Assert.Equal("Computer", GameGUI.Position.name1);
            Assert.Equal("player 1", GameGUI.Position.name2);
            Assert.Equal(-1, GameGUI.Position.color);
            Application.LoadLevel("Menu");
            Host.Wait(1);
            Tap("New Game");
        }
        // Five starts as black are expected to show one interstitial ad and leave start_game_count
        // at 0.
        Assert.Single(Host.Log, "AdSDK: interstitial ad");
        Assert.Equal(0, Assets.GameData.start_game_count);
    }

    [Fact]
    public void SavesThatDontFitScrollDownToTheOldest()
    {
        Tap("One Player");
        MenuGUI.StartPosition = new GamePosition(0);
        for (int i = 0; i < 8; i++)
            MenuGUI.SaveAll();
        Tap("Load Game");
        // Only seven save slots fit on the screen.
        Assert.Equal(7, Host.Screen.Count(d => d.Texture == "bg_ocno"));
        Drawn bar = Find("0");
        // Tapping the bottom edge of the element drawn as "0" brings "1" into view.
        Host.Tap(bar.Rect.x + 1, bar.Rect.y + bar.Rect.height - 1);
        Assert.True(Shows("1"));
    }
}
