/*
 * Plays one-player games from the menu, drags a move, then waits with WaitForTheReply so the
 * engine's answer can land. It reads the result through Squares and GameGUI.Position.
 */
using UnityEngine;
using Xunit;

/// <summary>One-player games, where the engine stand-in answers from the board it is given.</summary>
public class EngineTests : Play
{
    /// <summary>Long enough for the engine's reply and a two-step animation.</summary>
    static void WaitForTheReply() { Host.Wait(80); }

    [Fact]
    public void ComputerAnswersTheMoveAndItIsThePlayersTurnAgain()
    {
        Tap("One Player");
        Tap("New Game");
        Tap("btn_play_normal");
        Move("c3", "d4");
        Assert.True(Shows("Bot is thinking"));
        WaitForTheReply();
        Assert.False(Shows("Bot is thinking"));
        string squares = Squares();
        // The first 12 squares are black's three starting rows, and 11 pieces are left there. The
        // next check finds all 12 black pieces still on the board, so the reply was a plain step
        // and not a capture.
        Assert.Equal(11, squares.Substring(0, 12).Replace(".", "").Length);
        Assert.Equal(12, squares.Replace(".", "").Replace("w", "").Length);
        Assert.Equal(1, GameGUI.Position.color);
        Tap("btn_step_back_normal");
        // A single undo takes back both the engine's reply and the player's move.
        Assert.Equal("bbbbbbbbbbbb........wwwwwwwwwwww", Squares());
    }

    [Fact]
    public void ComputerTakesAWholeChainInOneMove()
    {
        Setup(1, "....b...b....w........w.....w...");
        Move("a1", "b2");
        WaitForTheReply();
        // Black's b6 reaches white's c5 and e3 on one line, so the reply b6xd4xf2 removes both and
        // ends on f2.
        Assert.Equal("....b...................w.b.....", Squares());
    }

    [Fact]
    public void ComputerPlaysWhiteWhenThePlayerTakesBlack()
    {
        Tap("One Player");
        Tap("New Game");
        Tap("bg_arow_left");
        Tap("btn_play_normal");
        Move("f6", "g5");
        WaitForTheReply();
        // The last 12 squares are white's starting rows, where 11 pieces remain.
        Assert.Equal(11, Squares().Substring(20).Replace(".", "").Length);
        Assert.Equal(-1, GameGUI.Position.color);
    }
}
