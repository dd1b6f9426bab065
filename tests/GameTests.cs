/*
 * Plays two-player games by dragging between square centres. Each test checks the board string,
 * the side to move, prompts and the files written under Host.DataPath. Start and AfterC3D4 are the
 * boards before and after c3-d4, which moves the white man from index 21 to index 17.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : Play
{
    const string Start = "bbbbbbbbbbbb........wwwwwwwwwwww";
    const string AfterC3D4 = "bbbbbbbbbbbb.....w..w.wwwwwwwwww";

    static void TwoPlayerGame()
    {
        Tap("Two Player");
        Tap("btn_play_normal");
    }
    /// <summary>
    /// Counts the sprites whose key begins "Item_help", the squares highlighted while a piece is
    /// held.
    /// </summary>
    static int Highlights() { return Host.Sprites().Count(s => s.Key.StartsWith("Item_help")); }

    [Fact]
    public void TwoPlayersTakeTurnsDraggingToHighlightedSquares()
    {
        TwoPlayerGame();
        Assert.Equal(Start, Squares());
        Assert.Equal(12, Host.Screen.Count(d => d.Texture == "Item_s_1_clone"));
        Vector3 c3 = Square("c3"), e5 = Square("e5");
        Host.Press(c3.x, c3.y);
        // Holding c3 at the start highlights its two forward squares, b4 and d4.
        Assert.Equal(2, Highlights());
        // Releasing on e5, which is not highlighted, leaves the board as it was and clears the
        // highlights.
        Host.Release(e5.x, e5.y);
        Assert.Equal(Start, Squares());
        Assert.Equal(0, Highlights());
        Move("c3", "d4");
        Assert.Equal(AfterC3D4, Squares());
        // e3-f4 is refused because white has just moved and it is black's turn.
        Move("e3", "f4");
        Assert.Equal(AfterC3D4, Squares());
        Move("f6", "g5");
        // After black's f6-g5 the turn passes back to white, shown as color 1.
        Assert.Equal(1, GameGUI.Position.color);
    }

    [Fact]
    public void UndoGoesBackBeforeTheLastMove()
    {
        TwoPlayerGame();
        Assert.True(Shows("btn_step_back_dontactiv"));
        Move("c3", "d4");
        Tap("btn_step_back_normal");
        Assert.Equal(Start, Squares());
        Assert.Equal(1, GameGUI.Position.color);
        Assert.True(Shows("btn_step_back_dontactiv"));
    }

    [Fact]
    public void RestartAsksThenStartsAgainAndCountsTheStart()
    {
        TwoPlayerGame();
        Move("c3", "d4");
        Tap("btn_start_again_normal");
        Tap("NO");
        Assert.False(Shows("Restart?"));
        Assert.Equal(AfterC3D4, Squares());
        Tap("btn_start_again_normal");
        Tap("YES");
        Assert.Equal(Start, Squares());
        // The first start and the confirmed restart make two.
        Assert.Equal(2, Assets.GameData.start_game_count);
        Move("c3", "d4");
        Tap("btn_start_again_normal");
        // Escape while the restart prompt is open is expected to end at the start screen.
        Host.Key("escape");
        Assert.True(Shows("Two Player"));
    }

    [Fact]
    public void SkinsChangeAndAreKeptForTheNextGame()
    {
        TwoPlayerGame();
        Tap("btn_seting_normal");
        Drawn[] left = Host.Screen.Where(d => d.Texture == "bg_arow_left").ToArray();
        Drawn[] right = Host.Screen.Where(d => d.Texture == "bg_arow_right").ToArray();
        // The first right arrow and the second left arrow each step a different skin selector.
        Host.Tap(right[0].Rect.x + 1, right[0].Rect.y + 1);
        Host.Tap(left[1].Rect.x + 1, left[1].Rect.y + 1);
        Assert.True(Shows("bg_doska_1_clone"));
        Assert.True(Shows("bg_chicker_3_2"));
        Host.Key("escape");
        Assert.False(Shows("bg_doska_1_clone"));
        Tap("btn_seting_normal");
        Tap("btn_play_normal");
        Assert.Equal("1\n2\n3\n0\n0\n", File.ReadAllText(Path.Combine(Host.DataPath, "config_game.txt")));
        // In-game sprites carry the "(Clone)" suffix, while the settings preview draws textures
        // ending "_clone".
        Assert.Contains(Host.Sprites(), s => s.Key == "bg_doska_1(Clone)");
        Assert.Contains(Host.Sprites(), s => s.Key == "Item_w_3_2(Clone)");
        Tap("btn_home_normal");
        Tap("YES");
        TwoPlayerGame();
        Assert.Contains(Host.Sprites(), s => s.Key == "Item_w_3_2(Clone)");
    }

    [Fact]
    public void SavesAreLoadedNewestFirstAndCanBeDeleted()
    {
        TwoPlayerGame();
        Tap("btn_save_normal");
        Assert.True(Shows("Saved"));
        Host.Wait(100);
        Assert.False(Shows("Saved"));
        Move("c3", "d4");
        Tap("btn_save_normal");
        Tap("btn_home_normal");
        Tap("YES");
        Tap("One Player");
        Tap("Load Game");
        Drawn[] saves = Host.Screen.Where(d => d.Texture == "bg_ocno").ToArray();
        Assert.Equal(2, saves.Length);
        // The list shows the newest save first, so saves[1] is the save made before c3-d4, and
        // deleting it keeps the later one.
        Host.Tap(saves[1].Rect.x + 1, saves[1].Rect.y + 1);
        Tap("btn_delite_normal");
        // The remaining slot may be drawn pushed because it is selected.
        Assert.Single(Host.Screen, d => d.Texture == "bg_ocno" || d.Texture == "bg_ocno_push");
        Tap("btn_play_normal");
        Assert.Equal(AfterC3D4, Squares());
        Assert.Equal(-1, GameGUI.Position.color);
        Assert.Equal("player 2", GameGUI.Position.name2);
    }

    [Fact]
    public void HomeAsksBeforeLeavingTheGame()
    {
        TwoPlayerGame();
        Tap("btn_home_normal");
        Assert.True(Shows("Exit?"));
        Tap("NO");
        Assert.False(Shows("Exit?"));
        Host.Key("escape");
        Tap("YES");
        Assert.True(Shows("Two Player"));
    }

    [Fact]
    public void TakingTheLastPieceNamesTheWinnerOnce()
    {
        Assets.GameData.game_count = 1;
        // Only black's d4 and white's c3 are on the board, so c3xe5 takes black's last piece.
        Setup(2, ".................b...w..........");
        Move("c3", "e5");
        Host.Wait(3);
        Assert.True(Shows("white win!"));
        Assert.True(Shows("bg_smile_happy"));
        Assert.Single(Host.Log, "AdSDK: event playedTwoPlayer");
        Tap("Back to menu");
        Assert.True(Shows("Two Player"));
        // After the win and the return to the menu, the ad log holds a single interstitial entry.
        Assert.Single(Host.Log, "AdSDK: interstitial ad");
    }

    [Fact]
    public void ComputerWinningShowsTheSadFace()
    {
        // White is to move, and its only piece on a1 is stuck: b2 is taken and the jump would land
        // on c3, which is also taken. Black wins with no move made, and the sad face shows because
        // black is the computer's side.
        Setup(1, ".....................b..b...w...");
        Host.Wait(1);
        Assert.True(Shows("black win!"));
        Assert.True(Shows("bg_smile_sad"));
    }

    [Fact]
    public void LongGameWithoutCaptureIsADraw()
    {
        TwoPlayerGame();
        move.Silent = 150;
        Move("c3", "d4");
        // Once move.Silent is 150, a further move without a capture ends the game as a draw.
        Assert.True(Shows("DRAW"));
        Tap("New Game");
        Assert.True(Shows("Player's 2 name"));
        Tap("btn_play_normal");
        Assert.False(Shows("DRAW"));
    }
}
