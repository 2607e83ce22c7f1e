// The cursor follows the mouse, Glow pulses, FPSDisplay draws its line, KeepAspect holds the window's ratio.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RestTests : GameTest
{
    [Fact]
    public void CursorFollowsTheMouseGlowPulsesAndTheFpsLineIsDrawn()
    {
        Save("Ana");
        Start("mainmenu");
        Main.main.player.SaveData.NeedShowIntro = false;
        Main.main.player.SaveData.Level(1).Locked = false;
        Do("wait 4", "click btPlay", "wait 5", "hover btBook", "wait 0");

        GameObject cursor = Find("Cursor(Clone)");
        Vector3 book = Find("btBook").transform.position;
        // The cursor takes the hovered button's x and y but keeps z at -100.
        Assert.Equal(new Vector3(book.x, book.y, -100), cursor.transform.position);
        Assert.True(cursor.GetComponent<MeshRenderer>().enabled);

        tk2dSprite glow = Find<tk2dSprite>("Map/ScrollArea/Levels/Level1/Glow");
        List<float> alpha = new List<float>();
        // Twenty-five samples 0.1 s apart span 2.5 s, and within that time the glow's alpha must
        // go above 0.9 and below 0.1 at least once each.
        for (int i = 0; i < 25; i++)
        {
            Do("wait 0.1");
            alpha.Add(glow.color.a);
        }
        Assert.True(alpha.Max() > 0.9f && alpha.Min() < 0.1f);

        // The line is found among all drawn labels by its ending alone, so its fps figure may be
        // anything, while the game speed must read 1.
        Assert.Contains(GUI.Labels.Values, line => line.EndsWith("fps) - Game Speed : 1"));
    }

    /// <summary>
    /// In full screen the requested size stays, with 2560x1080 stretched to fit and 1000x1000
    /// fitted by height; in a window, 1000x1000 becomes 1536x864, a 16:9 ratio because 1536/864 =
    /// 16/9.
    /// </summary>
    [Theory]
    [InlineData(true, 2560, 1080, 2560, 1080, tk2dCameraResolutionOverride.AutoScaleMode.StretchToFit)]
    [InlineData(true, 1000, 1000, 1000, 1000, tk2dCameraResolutionOverride.AutoScaleMode.FitHeight)]
    [InlineData(false, 1000, 1000, 1536, 864, tk2dCameraResolutionOverride.AutoScaleMode.FitHeight)]
    public void KeepAspectHoldsTheWindowsRatio(bool fullScreen, int width, int height, int keptWidth, int keptHeight,
        tk2dCameraResolutionOverride.AutoScaleMode mode)
    {
        Save("Ana");
        Start("mainmenu");
        Main.main.SetFullScreen(fullScreen);
        // The chosen mode gets a second of game time before the resize, and one more frame after
        // it before the checks.
        Do("wait 1");
        Screen.SetResolution(width, height, fullScreen); // the player resizes the window
        Do("wait 0");

        Assert.Equal(new Vector2(keptWidth, keptHeight), new Vector2(Screen.width, Screen.height));
        Assert.Equal(mode, Find<tk2dCamera>("Main Camera").CurrentResolutionOverride.autoScaleMode);
    }
}
