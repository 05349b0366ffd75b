/*
 * Checks the start screen a second after launch: one of two backgrounds, its CN title and start
 * button, and the start button's blink timing measured in frames.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartScreenShowsOneBackgroundWithTheCnTitleAndABlinkingStart()
    {
        using Game game = new Game();
        string dump = game.Run("frames 60", "dump Canvas/Start");
        // Exactly one background is active, and the dump must list it as active. Only its CN title
        // and button show, and only the CN button is enabled.
        string background = Game.Shown("Canvas/Start/Background01") ? "Background01" : "Background02";
        Assert.NotEqual(Game.Shown("Canvas/Start/Background01"), Game.Shown("Canvas/Start/Background02"));
        Assert.Contains(background + " active=True", dump);
        string root = "Canvas/Start/" + background + "/";
        Assert.True(Game.Shown(root + "TitleCN") && Game.Shown(root + "StartCN"));
        Assert.False(Game.Shown(root + "TitleEN") || Game.Shown(root + "StartEN"));
        Assert.True(Game.At(root + "StartCN").GetComponent<Button>().enabled);
        Assert.False(Game.At(root + "StartEN").GetComponent<Button>().enabled);

        // The start button is opaque for 0.6 s, then transparent for 0.4 s, over and over.
        Image start = Game.At(root + "StartCN").GetComponent<Image>();
        List<int> runs = new List<int>();
        float last = start.color.a;
        int run = 0;
        // Counts the frames between alpha changes over 240 frames. At 60 frames a second, the 0.6
        // s and 0.4 s phases are 36 and 24 frames, so any two adjacent runs add up to about 60.
        for (int i = 0; i < 240; i++)
        {
            game.Run("frames 1");
            if (start.color.a != last)
            {
                runs.Add(run);
                run = 0;
                last = start.color.a;
            }
            run++;
        }
        Assert.True(runs.Count >= 6);
        for (int i = 1; i < runs.Count; i++)
        {
            Assert.InRange(runs[i] + runs[i - 1], 59, 62);
        }
        Assert.Contains(runs, r => r >= 36 && r <= 37);
        Assert.Contains(runs, r => r >= 24 && r <= 25);
    }
}
