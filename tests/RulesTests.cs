/*
 * Sets up positions through Setup with two players and drags pieces to check which moves the board
 * accepts. Squares index the 32 dark squares from the top row down, so for example a1 is 28, d4 is
 * 17 and d8 is 1. A refused drag leaves the board string unchanged.
 */
using UnityEngine;
using Xunit;

/// <summary>Move validation as the pieces apply it when dragged in a two-player game.</summary>
public class RulesTests : Play
{
    [Fact]
    public void CaptureIsForcedAndMenCaptureBackwards()
    {
        Setup(2, ".................bb..w.w....w...");
        Move("a1", "b2");
        // a1-b2 is refused because white's c3 can capture d4.
        Assert.Equal(".................bb..w.w....w...", Squares());
        Move("c3", "e5");
        Assert.Equal("..............w...b....w....w...", Squares());
        Assert.Equal(-1, GameGUI.Position.color);
        // Black's f4 captures e5 toward black's own side and lands on d6.
        Move("f4", "d6");
        Assert.Equal(".........b.............w....w...", Squares());
    }

    [Fact]
    public void ChainGoesOnWithTheSamePieceAsAKingAfterPromotion()
    {
        Setup(2, "....bb..w......b............w...");
        Move("b6", "d8");
        // Promoting on d8 in the middle of a capture keeps the turn with white, because the new
        // king can capture again.
        Assert.Equal(1, GameGUI.Position.color);
        Assert.Equal('W', GameGUI.Position.GetC(3, 0));
        // No other piece may move while the chain is unfinished.
        Move("a1", "b2");
        Assert.Equal('w', GameGUI.Position.GetC(0, 7));
        // The new king runs d8 to h4 over g5.
        Move("d8", "h4");
        Assert.Equal("....b..............W........w...", Squares());
        Assert.Equal(-1, GameGUI.Position.color);
    }

    [Fact]
    public void KingMustLandWhereTheChainGoesOn()
    {
        Setup(2, "....b.............b..b......W...");
        // Stopping at d4 after taking c3 is refused, because landing on e5 lets the king go on to
        // take f4.
        Move("a1", "d4");
        Assert.Equal("....b.............b..b......W...", Squares());
        Move("a1", "e5");
        Move("e5", "g3");
        Assert.Equal("....b..................W........", Squares());
    }

    [Fact]
    public void ManSteppingOntoTheFarRowBecomesAKing()
    {
        Setup(2, "...b.w..........................");
        Move("c7", "d8");
        Assert.Equal(".W.b............................", Squares());
        Assert.Contains(Host.Sprites(), s => s.Key == "Item_ww_1_0(Clone)");
    }

    [Fact]
    public void KingSlidesAlongFreeSquaresOnly()
    {
        Setup(2, "...b..........w.............W...");
        Move("a1", "f6");
        // f6 is refused because white's own e5 blocks the diagonal.
        Assert.Equal("...b..........w.............W...", Squares());
        Move("a1", "d4");
        Assert.Equal("...b..........w..W..............", Squares());
    }

    [Theory]
    [InlineData(".................b...w..........", 1, 0)]
    [InlineData("..............w.................", 1, 1)]
    [InlineData("...b............................", 1, -1)]
    [InlineData(".....................b..b...w...", 1, -2)]
    [InlineData("...b...w..w.....................", -1, 2)]
    public void CalcEndsTheGameWithoutPiecesOrMoves(string squares, int color, int end)
    {
        // EndGame is 0 while play goes on, 1 or -1 when only white or only black is left, and -2
        // or 2 when white or black is to move but blocked. In the last case black's h8 can neither
        // step to g7 nor jump it, since f6 is occupied.
        Setup(2, squares, color);
        Assert.Equal(end, GameGUI.EndGame);
    }
}
