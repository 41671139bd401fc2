using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void TitleStartOpensMainMenu()
    {
        Open("Inicio");
        Play("tap pulsoStart");
        Assert.Equal("MenuPrincipal", Scene);
    }
}
