/*
 * Runs the start-up flow through the Game harness, from the first frames to the game board, and
 * checks each stage's visible state, its timing in frames and the files it saves. Two tests build
 * a second Game over the first one's data folder, to check that the guide login and the sound
 * settings carry over. The static properties look up their component again on every use, so they
 * still reach the live objects after a scene reload.
 */
using System.Collections.Generic;
using System.IO;
using MyNet;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The start-up flow: the leaderboard, loading, the guide, the settings panel, the Confirm tips and
/// dialogs, and the callback overlay.
/// </summary>
public class StartUpTests
{
    static string Background => Game.Shown("Canvas/Start/Background01") ? "Canvas/Start/Background01" : "Canvas/Start/Background02";

    static string Sprite(string path) => Game.At(path).GetComponent<Image>().sprite.name;

    static AudioMgr Audio => Game.At("Canvas").GetComponent<AudioMgr>();

    /// <summary>
    /// Reports whether the MainBack looping source in AudioMgr's m_ConstSourceMap is playing.
    /// </summary>
    static bool MainBackPlays => Game.Field<Dictionary<MusicType, AudioSource>>(Audio, "m_ConstSourceMap")[MusicType.MainBack].isPlaying;

    static Confirm Confirm => Game.At("Canvas/Confirm").GetComponent<Confirm>();

    static void ToLoaded(Game game)
    {
        // Two frames let the start screen come up before ChangeToLoading. Until then runs frames
        // until loading has ended.
        game.Run("frames 2", "send Canvas/Start ChangeToLoading");
        game.Until(() => !Game.Shown("Canvas/Loading"));
    }

    [Fact]
    public void LeaderboardReportsTheSavedBestAndClosesTheOverlay()
    {
        using Game game = new Game();
        game.Run("frames 2");
        // The best score is saved after start-up and must appear in the leaderboard report printed
        // one frame after the overlay shows.
        PlayerPrefs.SetInt("BestScore", 37);
        game.Run("send Canvas/Start ShowLeaderboard");
        Assert.True(Game.Shown("Canvas/CallbackUI"));
        string output = game.Run("frames 1");
        Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID: 37", output);
        Assert.False(Game.Shown("Canvas/CallbackUI"));
    }

    [Fact]
    public void LoadingSpinsForASecondThenOpensTheGuide()
    {
        using Game game = new Game();
        game.Run("frames 2", "send Canvas/Start ChangeToLoading");
        Assert.False(Game.Shown("Canvas/Start"));
        Assert.True(Game.Shown("Canvas/Loading"));

        // Which Sircle shows, frame by frame, until loading ends.
        List<string> shown = new List<string>();
        // Records which of the four Sircle images shows on each frame. The cap of 120 ends the
        // loop if loading never ends.
        while (Game.Shown("Canvas/Loading") && shown.Count < 120)
        {
            game.Run("frames 1");
            for (int i = 1; i <= 4; i++)
            {
                if (Game.Shown("Canvas/Loading/PersonEN/Sircle0" + i))
                {
                    shown.Add("Sircle0" + i);
                }
            }
        }
        // Loading lasts about 60 frames. The image advances about every 12 frames and comes back
        // to Sircle01 after the fourth, at index 49.
        Assert.InRange(shown.Count, 58, 62);
        Assert.Equal(new[] { "Sircle01", "Sircle02", "Sircle03", "Sircle04", "Sircle01" },
            new[] { shown[0], shown[13], shown[25], shown[37], shown[49] });
        Assert.True(Game.Shown("Canvas/Guide/Lead04"));
        Assert.False(Game.Shown("Canvas/GridParent") || Game.Shown("Canvas/UI"));
    }

    [Fact]
    public void GuideStepsThroughThreeLeadsThenSavesTheLoginAndOpensTheGame()
    {
        using Game game = new Game();
        ToLoaded(game);
        game.Run("frames 1");
        Assert.True(Game.Shown("Canvas/Guide/Lead04"));
        // The first press leaves Lead04. For the next 60 frames, Lead05's hand alternates between
        // exactly two sprites, 01 and 02.
        game.Run("send Canvas/Guide PressTouch");
        HashSet<string> hands = new HashSet<string>();
        for (int i = 0; i < 60; i++)
        {
            game.Run("frames 1");
            hands.Add(Sprite("Canvas/Guide/Lead05/hand"));
        }
        Assert.False(Game.Shown("Canvas/Guide/Lead04"));
        Assert.Equal(new HashSet<string> { "01", "02" }, hands);
        game.Run("send Canvas/Guide PressTouch", "frames 1");
        Assert.True(Game.Shown("Canvas/Guide/Lead06") && !Game.Shown("Canvas/Guide/Lead05"));
        // Login.txt is not written until the third press. That press saves "1", destroys the guide
        // so Game.At returns null, and opens the board.
        Assert.False(File.Exists(Path.Combine(game.Data, "Login.txt")));

        game.Run("send Canvas/Guide PressTouch", "frames 1");
        Assert.Equal("1", File.ReadAllText(Path.Combine(game.Data, "Login.txt")));
        Assert.Null(Game.At("Canvas/Guide"));
        Assert.True(Game.Shown("Canvas/GridParent") && Game.Shown("Canvas/UI"));

        using Game again = new Game(game.Data);
        ToLoaded(again);
        Assert.False(Game.Shown("Canvas/Guide"));
        Assert.True(Game.Shown("Canvas/GridParent") && Game.Shown("Canvas/UI"));
    }

    [Fact]
    public void SettingsFlipIconsFlagsAndSavedFilesAndANewStartReadsThem()
    {
        using Game game = new Game();
        game.Run("frames 2", "active Canvas/Setting true", "frames 1");
        // With no saved files, both settings start on and MainBack plays.
        Assert.Equal("MusicBlue", Sprite("Canvas/Setting/Music"));
        Assert.Equal("LoudBlue", Sprite("Canvas/Setting/Loud"));
        Assert.True(MainBackPlays);

        game.Run("send Canvas/Setting PressMusic", "send Canvas/Setting PressLoud");
        Assert.Equal("MusicOver", Sprite("Canvas/Setting/Music"));
        Assert.Equal("LoudOver", Sprite("Canvas/Setting/Loud"));
        Assert.Equal(0, Audio.m_Music);
        Assert.Equal(0, Audio.m_Loud);
        Assert.False(MainBackPlays);
        Assert.Equal("0", File.ReadAllText(Path.Combine(game.Data, "Music.txt")));
        Assert.Equal("0", File.ReadAllText(Path.Combine(game.Data, "Loud.txt")));
        // Music toggles back on and is saved as "1". It is then pressed once more, so both
        // settings are off when the panel closes.
        game.Run("send Canvas/Setting PressMusic");
        Assert.True(MainBackPlays);
        Assert.Equal("1", File.ReadAllText(Path.Combine(game.Data, "Music.txt")));
        game.Run("send Canvas/Setting PressMusic");

        game.Run("send Canvas/Setting PressExit");
        Assert.False(Game.Shown("Canvas/Setting"));
        Assert.True(Game.Shown("Canvas/Start/Settings"));

        using Game again = new Game(game.Data);
        again.Run("frames 2", "active Canvas/Setting true", "frames 1");
        Assert.Equal("MusicOver", Sprite("Canvas/Setting/Music"));
        Assert.Equal("LoudOver", Sprite("Canvas/Setting/Loud"));
        Assert.Equal(0, Audio.m_Music + Audio.m_Loud);
        Assert.False(MainBackPlays);
    }

    [Fact]
    public void CallbackOverlaySpinsHoldsThePauseAndHidesAfterFiveSeconds()
    {
        using Game game = new Game();
        game.ToGame();
        UICtrl ui = Game.At("Canvas/UI").GetComponent<UICtrl>();
        game.Run("active Canvas/CallbackUI true");
        // Showing the overlay pauses the game at once. The loop records the loading sprite each
        // frame until the overlay hides, capped at 400 frames.
        Assert.True(ui.m_isPause);
        List<string> sprites = new List<string>();
        while (Game.Shown("Canvas/CallbackUI") && sprites.Count < 400)
        {
            game.Run("frames 1");
            sprites.Add(Sprite("Canvas/CallbackUI/Loading"));
        }
        // The overlay lasts about 300 frames, five seconds at 60 a second, with img_wait0 to
        // img_wait3 changing about every 12 frames. The pause ends when the overlay goes.
        Assert.InRange(sprites.Count, 299, 301);
        Assert.Equal(new[] { "img_wait0", "img_wait1", "img_wait2", "img_wait3", "img_wait0" },
            new[] { sprites[0], sprites[13], sprites[25], sprites[37], sprites[49] });
        Assert.False(ui.m_isPause);
    }

    [Fact]
    public void TipOutlivesThePauseAndTheDialogAndADialogPressIsNotATouch()
    {
        using Game game = new Game();
        game.ToGame();

        // A tip shown while the game is paused still goes away; an open dialog stays open.
        Confirm.ShowConfirm("ExcPos", () => { }, false);
        // ShowConfirm with false shows the dialog without its No button.
        Assert.False(Game.Shown("Canvas/Confirm/Dialog/No"));
        Time.timeScale = 0;
        Confirm.ShowTip("paused");
        // The tip still hides after about 90 frames with Time.timeScale at 0, while the dialog
        // stays open.
        Assert.InRange(game.Until(() => !Game.Shown("Canvas/Confirm/Tip")), 89, 91);
        Assert.True(Game.Shown("Canvas/Confirm/Dialog"));
        Time.timeScale = 1;

        // Closing the dialog while a tip shows leaves the tip up; the tip's end then hides the Confirm.
        Confirm.ShowTip("still");
        // PressYes closes the dialog, but the tip stays. The whole Confirm hides only when the tip
        // ends.
        game.Run("send Canvas/Confirm PressYes");
        Assert.True(Game.Shown("Canvas/Confirm/Tip"));
        game.Until(() => !Game.Shown("Canvas/Confirm"), 91);

        // The touch after a dialog press is not a swipe, and its release clears the flag.
        LayoutCtrl layout = Game.At("Canvas/GridParent").GetComponent<LayoutCtrl>();
        // PressYes also sets m_Pressed. The next swipe is not taken as a move, so m_iHero0Serial
        // is unchanged, and the touch release clears the flag.
        int serial = Game.Field<int>(layout, "m_iHero0Serial");
        Assert.True(Confirm.m_Pressed);
        game.Swipe("-6");
        game.Run("frames 30");
        Assert.False(Confirm.m_Pressed);
        Assert.Equal(serial, Game.Field<int>(layout, "m_iHero0Serial"));
    }

    [Fact]
    public void StartUpLoadsInOrderAndASceneReloadKeepsTheCore()
    {
        using Game game = new Game();
        File.WriteAllText(Path.Combine(game.Data, "Loud.txt"), "0");
        game.Run("frames 2");
        // MainBack follows the music switch alone.
        Assert.Equal(0, Audio.m_Loud);
        Assert.True(MainBackPlays);

        // Loading ends only at exactly 1, after every table is in (Sanjian counts SuitAll).
        game.Run("send Canvas/Start ChangeToLoading", "frames 1");
        // At progress 0.5, loading stays up. By then m_iClotheAllNum must equal m_SuitAllNum plus
        // the count of m_SanjianList, with at least one suit.
        Game.At("Canvas/Loading").GetComponent<LoadingMgr>().SetProgress(0.5f);
        game.Run("frames 1");
        Assert.True(Game.Shown("Canvas/Loading"));
        int suits = Game.Field<int>(GlobalData.Instance, "m_SuitAllNum");
        Assert.True(suits > 0);
        Assert.Equal(suits + Game.Field<List<int>>(GlobalData.Instance, "m_SanjianList").Count,
            Game.Field<int>(GlobalData.Instance, "m_iClotheAllNum"));
        game.Until(() => !Game.Shown("Canvas/Loading"));
        // Three guide presses step through the leads and reach the board.
        game.Run("send Canvas/Guide PressTouch", "send Canvas/Guide PressTouch", "send Canvas/Guide PressTouch", "frames 2");

        // The backdrop: a hide may come first; a show puts it just under the panel.
        CanvasMgr canvas = Game.At("Canvas").GetComponent<CanvasMgr>();
        // Hiding the backdrop for a panel before any show leaves Canvas/BackGround hidden. Showing
        // it for PauseScene makes Canvas/UI/BackGround active and places it at the sibling index
        // just before the panel.
        canvas.SetBackGround(Game.At("Canvas/UI/Watch"), false);
        Assert.False(Game.Shown("Canvas/BackGround"));
        Transform pause = Game.At("Canvas/UI/PauseScene");
        canvas.SetBackGround(pause, true);
        Transform back = Game.At("Canvas/UI/BackGround");
        Assert.True(back.gameObject.activeInHierarchy);
        Assert.Equal(pause.GetSiblingIndex() - 1, back.GetSiblingIndex());

        // A reload keeps the core, the Gui and the client; the Gui points at the new Canvas, and the
        // new start reads the login the guide saved.
        SocketClient client = Helper.GetSocketClient();
        Gui gui = Helper.GetGui();
        Transform oldCanvas = Game.At("Canvas");
        // After ReLoadGame the Canvas is a new object. The Gui and SocketClient global entities
        // are the same instances, the Gui's canvas is the new one, and the client's state is
        // WORK_NING.
        game.Run("send Canvas/UI ReLoadGame", "frames 2");
        Assert.NotSame(oldCanvas, Game.At("Canvas"));
        Assert.Same(gui, Helper.GetGlobalEntity("Gui"));
        Assert.Same(Game.At("Canvas"), gui.GetCanvasMgr());
        Assert.Same(client, Helper.GetGlobalEntity("SocketClient"));
        Assert.Equal(WORK_STATE_ENUM.WORK_NING, client.GetWorkState());
        // The reloaded start goes through loading to the board without the guide, because the
        // login saved above is read.
        ToLoaded(game);
        Assert.True(Game.Shown("Canvas/GridParent"));
        Assert.False(Game.Shown("Canvas/Guide"));
    }
}
