/*
 * Checks sharing through the Game harness: the game-over screenshot and its share to each
 * platform, the camera share page with its three frames, names and scrolling, the snake's sprite
 * cycle, and the first-words panel. ToGame and ToGameOver bring a fresh game into play or to a
 * snake-hit game over. Share presses a share method and returns the JSON that the share answer
 * printed. PngSize reads a saved screenshot's size from its header. Caption and Name read frame
 * text under the camera page's scroll content; the path prefix Inside ends in a slash so names can
 * be appended.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Issue 8, jobs 5 to 8: the game-over share, the share from the game (camera), the snake sprites
/// and the first-words panel. The game always runs in Chinese (GlobalData.LoadLanguageFile).
/// </summary>
public class ShareTests
{
    const string Over = "Canvas/UI/GameOver/";
    const string Inside = "Canvas/UI/ShareInside/ScrollView/Content/";

    static void ToGame(Game game)
    {
        game.ToGame();
        Assert.True(Game.Shown("Canvas/GridParent") && Game.Shown("Canvas/UI"));
    }

    static void ToGameOver(Game game)
    {
        ToGame(game);
        HitSnake(game);
    }

    static void HitSnake(Game game)
    {
        // The game-over panel must be up two frames after the hit, and every later step in these
        // tests relies on it.
        game.Run("trigger Canvas/GridParent/HeroParent/0 Canvas/GridParent/Snake", "frames 2");
        Assert.True(Game.Shown("Canvas/UI/GameOver"));
    }

    /// <summary>Presses a share button, waits for the overlay, then one frame for the answer: its JSON.</summary>
    static JsonElement Share(Game game, string method)
    {
        game.Run("send Canvas/UI " + method);
        // Waits up to 60 frames for the callback overlay. The one frame after that prints the
        // share answer and hides the overlay.
        for (int i = 0; i < 60 && !Game.Shown("Canvas/CallbackUI"); i++)
        {
            game.Run("frames 1");
        }
        Assert.True(Game.Shown("Canvas/CallbackUI"));
        string printed = game.Run("frames 1");
        Assert.False(Game.Shown("Canvas/CallbackUI"));
        Assert.Contains("share successfully", printed);
        // The JSON starts at the first brace of the printed text. If the output has no brace,
        // IndexOf gives -1 and Substring throws.
        return JsonDocument.Parse(printed.Substring(printed.IndexOf('{'))).RootElement;
    }

    static (int, int) PngSize(string file)
    {
        byte[] b = File.ReadAllBytes(file);
        // The first four bytes must be the start of the PNG signature. Width and height are the
        // big-endian 32-bit values at offsets 16 and 20, inside the IHDR chunk that a PNG places
        // first.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, b[0..4]);
        return (b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
    }

    static string Caption(int frame) => Game.At(Inside + "Frame" + frame + "/RandomText").GetComponent<Text>().text;

    static string Name(int frame, int hero) => Game.At(Inside + "Frame" + frame + "/Hero" + hero + "Name").GetComponent<InputField>().text;

    [Fact]
    public void ShareAfterGameOverCapturesTheScreenAndEveryPlatformAnswers()
    {
        using Game game = new Game();
        ToGameOver(game);
        // EnterShare swaps the last-words panel for the share text at once. The screenshot is
        // written one frame later at 750 by 1334 and shown in Share/Screen at full height.
        game.Run("send Canvas/UI EnterShare");
        Assert.False(Game.Shown(Over + "LastwordsCN"));
        Assert.True(Game.Shown(Over + "ShareTextCN"));
        game.Run("frames 1");
        string shot = game.Data + "/Screenshot.png";
        Assert.Equal((750, 1334), PngSize(shot));
        Assert.True(Game.Shown(Over + "Share"));
        Assert.Equal(1334, Game.At(Over + "Share/Screen").GetComponent<Image>().sprite.rect.height);

        // All five platforms must answer with the same screenshot path and a type of 2.
        foreach (string method in new[] { "ShareToFaceBook", "ShareToTwitter", "ShareToQzone", "ShareToWechat", "ShareToWeibo" })
        {
            JsonElement result = Share(game, method);
            Assert.Equal(shot, result.GetProperty("imagePath").GetString());
            Assert.Equal(2, result.GetProperty("type").GetInt32());
        }

        // A failed share takes the overlay away too.
        Game.At("Canvas/UI").GetComponent<cn.sharesdk.unity3d.ShareSDK>().Answer = cn.sharesdk.unity3d.ResponseState.Fail;
        game.Run("send Canvas/UI ShareToTwitter");
        // Game.Until waits for the overlay here instead of calling Share, because Share asserts
        // the success message.
        game.Until(() => Game.Shown("Canvas/CallbackUI"));
        Assert.Contains("fail!", game.Run("frames 1"));
        Assert.False(Game.Shown("Canvas/CallbackUI"));

        // ExitShare hides the share panels and brings back the last-words panel, because no words
        // were sent in this run.
        game.Run("send Canvas/UI ExitShare");
        Assert.True(Game.Shown(Over + "LastwordsCN"));
        Assert.False(Game.Shown(Over + "Share") || Game.Shown(Over + "ShareTextCN"));
    }

    [Fact]
    public void ExitShareReopensTheLastWordsOnlyUntilWordsAreSentInThisRun()
    {
        using Game game = new Game();
        ToGameOver(game);
        game.Run("text " + Over + "LastwordsCN/InputField hello", "send Canvas/UI OnSubmitText",
            "send Canvas/UI EnterShare", "frames 1", "send Canvas/UI ExitShare");
        // Once words are sent, ExitShare leaves the last-words panel closed and the LastOver mark
        // shown.
        Assert.False(Game.Shown(Over + "LastwordsCN"));
        Assert.True(Game.Shown(Over + "Connect/LastOver"));

        // A new run may send words again.
        game.Run("send Canvas/UI RestartGame", "frames 2");
        HitSnake(game);
        game.Run("send Canvas/UI EnterShare", "frames 1", "send Canvas/UI ExitShare");
        Assert.True(Game.Shown(Over + "LastwordsCN"));
    }

    [Fact]
    public void CameraShareShowsBothHeroesInThreeNamedFramesAndSharesTheCentreFrame()
    {
        using Game game = new Game();
        ToGame(game);
        LayoutCtrl layout = Game.At("Canvas/GridParent").GetComponent<LayoutCtrl>();
        UICtrl ui = Game.At("Canvas/UI").GetComponent<UICtrl>();
        // Hero 1's _4 list is emptied, and the first id in hero 0's _0 list is kept, to check how
        // the frames draw both heroes.
        Game.Field<List<int>>(layout, "m_Hero1_4List").Clear();
        int worn = Game.Field<List<int>>(layout, "m_Hero0_0List")[0];

        game.Run("send Canvas/UI PressCamera");
        // PressCamera opens the page with its backdrop and pauses the game. All three frames carry
        // the same caption, and it includes hero 0's default name.
        Assert.True(Game.Shown("Canvas/UI/ShareInside") && Game.Shown("Canvas/UI/BackGround") && ui.m_isPause);
        string caption = Caption(0);
        Assert.Contains("Adel", caption);
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(caption, Caption(i));
            Transform frame = Game.At(Inside + "Frame" + i);
            // In each frame, hero 0's first slot shows the kept id as its sprite name and all five
            // of its slots are active. Hero 1's fifth slot is off because its list was cleared.
            Assert.Equal(worn.ToString(), frame.Find("0").GetChild(0).GetComponent<Image>().sprite.name);
            for (int j = 0; j < 5; j++)
            {
                Assert.True(frame.Find("0").GetChild(j).gameObject.activeSelf);
                Assert.Equal(j < 4, frame.Find("1").GetChild(j).gameObject.activeSelf);
            }
        }

        // Names typed in frame 1 and applied with ForbidInputName 1 appear in every frame's
        // fields. Every caption has the default names replaced by them.
        game.Run("text " + Inside + "Frame1/Hero0Name Tom", "text " + Inside + "Frame1/Hero1Name Ann",
            "send Canvas/UI ForbidInputName 1");
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(caption.Replace("Adel", "Tom").Replace("Bernstein", "Ann"), Caption(i));
            Assert.Equal("Tom", Name(i, 0));
            Assert.Equal("Ann", Name(i, 1));
        }

        // The camera share saves ScreenShotInside.png at 534 by 765 and shares that path.
        // Afterwards the hero 0 name field in frame 1 shows its placeholder.
        JsonElement result = Share(game, "ShareToTwitter");
        string shot = game.Data + "/ScreenShotInside.png";
        Assert.Equal(shot, result.GetProperty("imagePath").GetString());
        Assert.Equal((534, 765), PngSize(shot));
        Assert.True(Game.Shown(Inside + "Frame1/Hero0Name/Placeholder"));

        game.Run("send Canvas/UI ExitShareInside");
        // ExitShareInside hides the page and backdrop and ends the pause.
        Assert.False(Game.Shown("Canvas/UI/ShareInside") || Game.Shown("Canvas/UI/BackGround") || ui.m_isPause);
    }

    [Fact]
    public void NamesFollowEachEditAreMaskedWhenBannedAndComeBackOnANewCameraPage()
    {
        using Game game = new Game();
        ToGame(game);
        game.Run("send Canvas/UI PressCamera", "text " + Inside + "Frame1/Hero0Name Tom",
            "text " + Inside + "Frame1/Hero1Name Ann", "send Canvas/UI ForbidInputName 1");
        // Undoing the two replacements rebuilds the caption with the default names, which is the
        // base for the expected captions below.
        string caption = Caption(0).Replace("Tom", "Adel").Replace("Ann", "Bernstein");

        // A later edit replaces the name given before, in any frame.
        game.Run("text " + Inside + "Frame2/Hero0Name Joe", "send Canvas/UI ForbidInputName 2");
        Assert.Equal(caption.Replace("Adel", "Joe").Replace("Bernstein", "Ann"), Caption(0));

        // A banned name shows as *** in every field and caption, and the next edit replaces the ***.
        game.Run("text " + Inside + "Frame0/Hero1Name my badword", "send Canvas/UI ForbidInputName 0");
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal("***", Name(i, 1));
            Assert.Equal(caption.Replace("Adel", "Joe").Replace("Bernstein", "***"), Caption(i));
        }
        game.Run("text " + Inside + "Frame0/Hero1Name Eve", "send Canvas/UI ForbidInputName 0");
        Assert.Equal(caption.Replace("Adel", "Joe").Replace("Bernstein", "Eve"), Caption(2));

        // A new camera page draws a caption again and puts the names in.
        game.Run("send Canvas/UI ExitShareInside", "send Canvas/UI PressCamera");
        // After leaving and reopening the page, the new caption starts with the latest hero 0
        // name, includes the latest hero 1 name, and no longer holds hero 0's default name.
        Assert.StartsWith("Joe", Caption(1));
        Assert.Contains("Eve", Caption(1));
        Assert.DoesNotContain("Adel", Caption(1));

        // A cleared field keeps the caption's name, and the next name replaces it.
        game.Run("text " + Inside + "Frame0/Hero0Name", "send Canvas/UI ForbidInputName 0",
            "text " + Inside + "Frame0/Hero0Name Max", "send Canvas/UI ForbidInputName 0");
        Assert.StartsWith("Max", Caption(1));
    }

    [Fact]
    public void ShareFramesScaleByDistanceAndAReleaseAfterAScrollSnapsTheNearest()
    {
        using Game game = new Game();
        ToGame(game);
        // The scene lays the frames out 600 apart; the content is dragged 250 to the left.
        game.Run("send Canvas/UI PressCamera", "move " + Inside + " -250 0");
        Transform content = Game.At(Inside.TrimEnd('/'));

        // A release with no scroll first does not snap.
        game.Run("touch ended 375 667", "frames 2");
        Assert.Equal(-250f, content.localPosition.x);

        game.Run("send Canvas/UI OnScrollChange");
        // Frame 1 sits 250 from the centre, so near = 1 - 250/580 ≈ 0.569. Its scale is 0.85 +
        // 0.569 × 0.15 ≈ 0.935 and its mask alpha is 0.5 - 0.569 × 0.5 ≈ 0.216. Frame 0 is 850
        // away, past 580, and gets the floor values 0.85 and 0.5.
        float near = 1 - 250f / 580f;
        Assert.Equal(0.85f + near * 0.15f, Game.At(Inside + "Frame1").localScale.x, 4);
        Assert.Equal(0.5f - near * 0.5f, Game.At(Inside + "Frame1/Mask").GetComponent<Image>().color.a, 4);
        Assert.Equal(0.85f, Game.At(Inside + "Frame0").localScale.x, 4);
        Assert.Equal(0.5f, Game.At(Inside + "Frame0/Mask").GetComponent<Image>().color.a, 4);
        Assert.True(Game.Shown(Inside + "Frame1/Mask"));

        // The release moves the content 20 a frame until frame 1 is at the centre.
        game.Run("touch ended 375 667");
        // The release frame moves the content from -250 to -230. Covering the remaining 230 at 20
        // a frame takes 11.5 frames, and after 12 frames the content rests exactly at 0 without
        // passing it.
        Assert.Equal(-230f, content.localPosition.x, 3);
        game.Run("frames 12");
        Assert.Equal(0f, content.localPosition.x);
        game.Run("send Canvas/UI OnScrollChange");
        // Centred, frame 1 scales to 1 and its mask is hidden.
        Assert.Equal(1f, Game.At(Inside + "Frame1").localScale.x, 4);
        Assert.False(Game.Shown(Inside + "Frame1/Mask"));
    }

    [Fact]
    public void SnakeStepsItsImageThroughAllSevenSpritesInTurn()
    {
        using Game game = new Game();
        ToGame(game);
        game.Run("send Canvas/GridParent/Snake GetResourceTex Textures/Snake/0 Textures/Snake/1 Textures/Snake/2 " +
            "Textures/Snake/3 Textures/Snake/4 Textures/Snake/5 Textures/Snake/6");
        // Eight steps over seven sprites, so step 7 must wrap back to sprite 0.
        for (int step = 0; step < 8; step++)
        {
            Assert.Contains(" sprite=" + step % 7 + " ", game.Run("send Canvas/GridParent/Snake SnakeCtrlTex", "dump Canvas/GridParent/Snake"));
        }
    }

    [Fact]
    public void HideSelfAndHideFirstWordsCloseTheFirstWordsPanel()
    {
        using Game game = new Game();
        ToGameOver(game);
        Assert.True(Game.Shown("Canvas/UI/FirstWordsCN"));
        // HideMineSelf on the panel and HideFirstWords on Canvas/UI each close it. The panel is
        // reactivated between the two checks.
        game.Run("send Canvas/UI/FirstWordsCN HideMineSelf");
        Assert.False(Game.Shown("Canvas/UI/FirstWordsCN"));

        game.Run("active Canvas/UI/FirstWordsCN true", "send Canvas/UI HideFirstWords");
        Assert.False(Game.Shown("Canvas/UI/FirstWordsCN"));
    }
}
