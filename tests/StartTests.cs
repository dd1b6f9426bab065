using UnityEngine;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void OnePlayerOpensTheMenuWithNewGame()
    {
        Assert.True(Shows("Two Player"));
        Tap("One Player");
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
    public void BackFromTheOnePlayerMenuReturnsToTheStartScreen()
    {
        Tap("One Player");
        Tap("btn_step_back_normal");
        Assert.True(Shows("Two Player"));
    }
}
