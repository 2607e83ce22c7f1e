using System.IO;
using TMPro;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstSceneReachesTheMainMenuWithTheSavedPlayer()
    {
        Save("Ana");
        string said = Start() + Do("wait 20");
        Assert.Contains("scene musicsfx", said);
        Assert.Contains("scene splash", said);
        Assert.Contains("scene mainmenu", said);
        Assert.Equal("Welcome, Ana!", Find<TextMeshPro>("edWelcome").text);
        Assert.NotNull(Find("Cursor(Clone)"));
    }
}
