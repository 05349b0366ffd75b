/*
 * Drives the game through the Game harness to check the in-run screens: the pause and its
 * settings, game over with the score and drop digits, typing and sending last words, and the
 * rewarded-ad revive. Each test builds its own Game, enters play through ToGame, sends commands to
 * Run, and reads state back through scene paths, components and fields that Game.Field reads by
 * name. Climb, Step and StripAndClimbUntil move the heroes up the board. AssertDigits, SpriteOf
 * and TextOf read what the screen shows, and Saved reads setting files from the game's data
 * folder. Layout, UI and Source look their component up again on every access.
 */
using System.Collections.Generic;
using System.IO;
using MyNet;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests
{
    /// <summary>
    /// A trigger between hero 0 and the snake ends a run. Input is the last-words field and TipText
    /// is the label of the Confirm tip.
    /// </summary>
    const string Hero0 = "Canvas/GridParent/HeroParent/0";
    const string Snake = "Canvas/GridParent/Snake";
    const string Input = "Canvas/UI/GameOver/LastwordsCN/InputField";
    const string TipText = "Canvas/Confirm/Tip/Text";

    static LayoutCtrl Layout => Game.At("Canvas/GridParent").GetComponent<LayoutCtrl>();
    static UICtrl UI => Game.At("Canvas/UI").GetComponent<UICtrl>();
    /// <summary>
    /// Finds the looping source for a music type in AudioMgr's m_ConstSourceMap. If the map has no
    /// entry for the type, the dictionary indexer throws KeyNotFoundException.
    /// </summary>
    static AudioSource Source(MusicType type) =>
        Game.Field<Dictionary<MusicType, AudioSource>>(Game.At("Canvas").GetComponent<AudioMgr>(), "m_ConstSourceMap")[type];
    static string SpriteOf(string path) => Game.At(path).GetComponent<Image>().sprite.name;
    static string TextOf(string path) => Game.At(path).GetComponent<Text>().text;

    static void ToGame(Game game)
    {
        // Fails at once if game.ToGame leaves Canvas/UI hidden, before any step of the test runs.
        game.ToGame();
        Assert.True(Game.Shown("Canvas/UI"));
    }

    // Swipes left and right in turn, one row each, on an empty board (no eagle ride on the way),
    // and lets each move settle.
    static void Climb(Game game, int rows)
    {
        // Row i follows Step's direction rule, so rows 0, 2 and 4 swipe left and rows 1, 3 and 5
        // swipe right. Climb(game, 7) makes four left swipes and three right ones.
        for (int i = 0; i < rows; i++)
        {
            Step(game, i);
        }
    }

    // Swipe i: to the left when even.
    static void Step(Game game, int i)
    {
        // Game.Calm is called before every swipe. Then 60 frames run, so the move has settled
        // before the next step or assertion.
        Game.Calm();
        game.Swipe(i % 2 == 0 ? "-6" : "6");
        game.Run("frames 60");
    }

    // Takes every piece off both heroes, then climbs until a bare hero ends the run in the given panel.
    static void StripAndClimbUntil(Game game, string panel)
    {
        // Clears the ten piece lists in place through Game.Field, five per hero, named
        // m_Hero0_0List to m_Hero1_4List.
        foreach (string list in new[] { "0_0", "0_1", "0_2", "0_3", "0_4", "1_0", "1_1", "1_2", "1_3", "1_4" })
        {
            Game.Field<List<int>>(Layout, "m_Hero" + list + "List").Clear();
        }
        // Runs at most 30 steps and stops as soon as the panel shows, alternating directions as
        // Climb does. If all 30 pass without the panel, the assertion after the loop fails.
        for (int i = 0; i < 30 && !Game.Shown(panel); i++)
        {
            Step(game, i);
        }
        Assert.True(Game.Shown(panel));
    }

    // The shown digit objects, lowest digit first, must spell the value; the others are hidden.
    static void AssertDigits(string parent, string[] lowestFirst, string prefix, int value)
    {
        // Zero gives an empty digit string, so every digit object must be hidden; none shows a 0.
        // For 14 with { Num07, Num06, Num05, Num08 }, Num07 shows prefix+'4', Num06 shows
        // prefix+'1', and Num05 and Num08 are hidden.
        string digits = value == 0 ? "" : value.ToString();
        for (int i = 0; i < lowestFirst.Length; i++)
        {
            string path = parent + "/" + lowestFirst[i];
            Assert.Equal(i < digits.Length, Game.Shown(path));
            if (i < digits.Length)
            {
                // digits.Length - 1 - i picks the i-th digit from the right, which matches the
                // lowest-first order of the object names.
                Assert.Equal(prefix + digits[digits.Length - 1 - i], SpriteOf(path));
            }
        }
    }

    /// <summary>
    /// Trims a U+FEFF byte order mark from either end, so a file written with a BOM still compares
    /// equal to "0" or "1".
    /// </summary>
    static string Saved(Game game, string name) => File.ReadAllText(Path.Combine(game.Data, name)).Trim('\uFEFF');

    // Every position on the board, by object.
    static Dictionary<Transform, Vector3> Board(Transform t = null, Dictionary<Transform, Vector3> all = null)
    {
        // Starts at Canvas/GridParent and recurses through every m_Children list into one shared
        // dictionary. It stores world positions as they are at call time, so two calls can be
        // compared key by key.
        t ??= Game.At("Canvas/GridParent");
        all ??= new Dictionary<Transform, Vector3>();
        all[t] = t.position;
        t.m_Children.ForEach(child => Board(child, all));
        return all;
    }

    [Fact]
    public void PauseStopsTheBoardFlipsTheSettingsAndReloads()
    {
        using Game game = new Game();
        ToGame(game);
        Game.At("Canvas").GetComponent<AudioMgr>().PlayConstMusicLoop(MusicType.Puteng01);
        game.Swipe("-6");
        game.Run("frames 5", "send Canvas/UI EnterPause");
        Assert.True(Game.Shown("Canvas/UI/PauseScene") && Game.Shown("Canvas/UI/BackGround"));
        // The pause sets Time.timeScale to 0 and stops the looping music started above. The board
        // snapshot must then stay still for 30 more frames, even though the swipe was sent only
        // five frames before the pause.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Source(MusicType.Puteng01).isPlaying);
        Dictionary<Transform, Vector3> before = Board();
        game.Run("frames 30");
        Assert.All(Board(), pair => Assert.Equal(before[pair.Key], pair.Value));

        // Each press flips one setting. Music and sound go to 0 and are saved as "0" in Music.txt
        // and Loud.txt, MainBack stops, and the last-words layer is hidden.
        game.Run("send Canvas/UI PressMusic", "send Canvas/UI PressLoud", "send Canvas/UI PressLast");
        Assert.Equal(("MusicOver", "LoudOver", "LastOver"), (SpriteOf("Canvas/UI/PauseScene/Connect/Music"),
            SpriteOf("Canvas/UI/PauseScene/Connect/Loud"), SpriteOf("Canvas/UI/PauseScene/Connect/LastWord")));
        AudioMgr audio = Game.At("Canvas").GetComponent<AudioMgr>();
        Assert.Equal((0, 0, "0", "0"), (audio.m_Music, audio.m_Loud, Saved(game, "Music.txt"), Saved(game, "Loud.txt")));
        Assert.False(Source(MusicType.MainBack).isPlaying);
        Assert.False(Game.Shown("Canvas/LastWordsParent"));
        // Pressing music and last words again turns both back on. Loud is not pressed, so it stays
        // off.
        game.Run("send Canvas/UI PressMusic", "send Canvas/UI PressLast");
        Assert.Equal((1, "1", "MusicBlue", "LastBlue"), (audio.m_Music, Saved(game, "Music.txt"),
            SpriteOf("Canvas/UI/PauseScene/Connect/Music"), SpriteOf("Canvas/UI/PauseScene/Connect/LastWord")));
        Assert.True(Source(MusicType.MainBack).isPlaying && Game.Shown("Canvas/LastWordsParent"));

        // After ExitPause the time scale is 1 again, and at least one board object now differs
        // from the paused snapshot, which shows that play resumed.
        game.Run("send Canvas/UI ExitPause", "frames 30");
        Assert.False(Game.Shown("Canvas/UI/PauseScene") || Game.Shown("Canvas/UI/BackGround"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains(Board(), pair => before.ContainsKey(pair.Key) && !before[pair.Key].Equals(pair.Value));

        GlobalData data = GlobalData.Instance;
        // ReLoadGame from the pause returns to the start screen with time running.
        // GlobalData.Instance is still the same object afterwards.
        game.Run("send Canvas/UI EnterPause", "send Canvas/UI ReLoadGame", "frames 2");
        Assert.True(Game.Shown("Canvas/Start") && !Game.Shown("Canvas/UI"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Same(data, GlobalData.Instance);
    }

    [Fact]
    public void ASnakeEndsTheRunWithTheScoreDropsAndLastWordsInput()
    {
        using Game game = new Game();
        ToGame(game);
        Climb(game, 7);
        // The drop counters are set directly before the hit, so the game-over digits are checked
        // against known values: 14 for hero 0 and 0 for hero 1.
        Layout.Hero0DropClothes = 14;
        Layout.Hero1DropClothes = 0;
        game.Run("trigger " + Hero0 + " " + Snake, "frames 1");

        Assert.True(Game.Shown("Canvas/UI/GameOver") && UI.m_ShowGameOver);
        // The score digits are checked against the score the layout reports, which must be at
        // least 14 here.
        Assert.True(Layout.m_CurrentScore >= 14);
        AssertDigits("Canvas/UI/GameOver/Number", new[] { "Num03", "Num02", "Num01", "Num04", "Num05" }, "b_", Layout.m_CurrentScore);
        // Hero 0's drops show on the Hero1BC digits, hero 1's on Hero0BC.
        AssertDigits("Canvas/UI/GameOver/GMBC/People/Hero1BC", new[] { "Num07", "Num06", "Num05", "Num08" }, "s_", 14);
        // Zero drops leave all four Hero0BC digit objects hidden, by AssertDigits' rule for 0.
        AssertDigits("Canvas/UI/GameOver/GMBC/People/Hero0BC", new[] { "Num03", "Num02", "Num01", "Num04" }, "s_", 0);
        // The first-words panel shows at this first game over from a fresh data folder.
        Assert.True(Game.Shown("Canvas/UI/FirstWordsCN"));
        Assert.True(Source(MusicType.GameOver).isPlaying && !Source(MusicType.MainBack).isPlaying);
        Assert.True(Game.Shown("Canvas/UI/GameOver/LastwordsCN") && Game.Shown("Canvas/UI/GameOver/Connect/Conmit"));
        Assert.False(Game.Shown("Canvas/UI/GameOver/Connect/LastOver"));

        // Music switched off in the pause at game over stays off after the restart.
        game.Run("send Canvas/UI EnterPause", "send Canvas/UI PressMusic", "send Canvas/UI ExitPause", "send Canvas/UI RestartGame");
        Assert.False(Source(MusicType.MainBack).isPlaying);
    }

    [Fact]
    public void GameOverWithoutScoreMusicOrFirstLogin()
    {
        string data;
        using (Game game = new Game())
        {
            data = game.Data;
            ToGame(game);
            // Music is switched off before the game over. A trigger between the two heroes does
            // not end the run; the snake does.
            game.Run("send Canvas/UI PressMusic", "trigger " + Hero0 + " Canvas/GridParent/HeroParent/1", "frames 1");
            Assert.False(Game.Shown("Canvas/UI/GameOver"));
            game.Run("trigger " + Hero0 + " " + Snake, "frames 1");
            Assert.True(Game.Shown("Canvas/UI/GameOver"));
            // A run with no climb scores 0, so every score digit is hidden. With music off,
            // neither the game-over track nor the background track plays.
            AssertDigits("Canvas/UI/GameOver/Number", new[] { "Num03", "Num02", "Num01", "Num04", "Num05" }, "b_", 0);
            Assert.False(Source(MusicType.GameOver).isPlaying || Source(MusicType.MainBack).isPlaying);
        }
        // A second Game over the same data folder keeps the saved state, and its game over no
        // longer shows the first-words panel.
        using (Game again = new Game(data))
        {
            ToGame(again);
            again.Run("trigger " + Hero0 + " " + Snake, "frames 1");
            Assert.True(Game.Shown("Canvas/UI/GameOver"));
            Assert.False(Game.Shown("Canvas/UI/FirstWordsCN"));
        }
    }

    [Fact]
    public void LastWordsAreCountedAndSentUnderTheWordsId()
    {
        using Game game = new Game();
        ToGame(game);
        Climb(game, 5);
        // The last-words id comes from the layout after five rows and must be at least 1, so
        // sending under it can be told apart from id 0, which is checked below.
        int id = Layout.GetLastWordsID();
        Assert.True(id >= 1);
        // The text command fills the input and StringLength updates the counter: the 19 characters
        // of the message against the limit of 70 give "19/70".
        game.Run("trigger " + Hero0 + " " + Snake, "frames 1", "text " + Input + " Goodbye, cruel wall", "send Canvas/UI StringLength");
        Assert.Equal("19/70", TextOf("Canvas/UI/GameOver/LastwordsCN/Number"));

        // After sending, the words are stored for this id under the true flag only, and nothing is
        // stored under id 0. The input panel then gives way to the LastOver mark.
        game.Run("send Canvas/UI OnSubmitText", "frames 1");
        Assert.Equal(new[] { "Goodbye, cruel wall" }, GameServer.WordsOf(id, true));
        Assert.Empty(GameServer.WordsOf(id, false));
        Assert.Empty(GameServer.WordsOf(0, true));
        Assert.True(Game.Shown("Canvas/UI/GameOver/Connect/LastOver"));
        Assert.False(Game.Shown("Canvas/UI/GameOver/Connect/Conmit") || Game.Shown("Canvas/UI/GameOver/LastwordsCN"));
    }

    [Fact]
    public void LastWordsRefusedWhenTooLongBlankBannedOrOffline()
    {
        using Game game = new Game();
        ToGame(game);
        game.Run("trigger " + Hero0 + " " + Snake, "frames 1");
        string tip(string key) => GlobalData.Instance.GetLanContent(key);

        // 71 characters is one over the limit and gets tip Log45. Three spaces set on the field
        // itself count as blank and get Log44. A text with the banned word opens BannedCN instead
        // of a tip.
        game.Run("text " + Input + " " + new string('a', 71), "send Canvas/UI OnSubmitText");
        Assert.Equal(tip("Log45"), TextOf(TipText));
        Game.At(Input).GetComponent<InputField>().text = "   ";
        game.Run("send Canvas/UI OnSubmitText");
        Assert.Equal(tip("Log44"), TextOf(TipText));
        game.Run("text " + Input + " you badword", "send Canvas/UI OnSubmitText");
        Assert.True(Game.Shown("Canvas/UI/GameOver/LastwordsCN/BannedCN"));
        ((SocketClient)Helper.GetSocketClient()).Disconnect();
        game.Run("text " + Input + " " + new string('b', 70), "send Canvas/UI OnSubmitText");
        Assert.Equal(tip("Log43"), TextOf(TipText));
        Assert.Empty(GameServer.WordsOf(0, true));
        Assert.True(Game.Shown("Canvas/UI/GameOver/LastwordsCN"));

        // StringLength first counts the 70 characters. After HidLastWords hides the panel, typing
        // abc and calling StringLength again leaves the counter at "70/70".
        game.Run("send Canvas/UI StringLength", "send Canvas/UI HidLastWords", "text " + Input + " abc", "send Canvas/UI StringLength");
        Assert.False(Game.Shown("Canvas/UI/GameOver/LastwordsCN"));
        Assert.Equal("70/70", TextOf("Canvas/UI/GameOver/LastwordsCN/Number"));
    }

    [Fact]
    public void ABareHeroGetsTheWatchPanelAndAWatchedAdRevivesBothHeroesOnce()
    {
        using Game game = new Game();
        ToGame(game);
        // With no pieces left hero 0's chest hair drops, and the bare landing offers the ad.
        StripAndClimbUntil(game, "Canvas/UI/Watch");
        // With every piece gone, hero 0's chest-hair flag is off. The game-over's WearCN child is
        // active on its own, while the game-over panel itself stays hidden under the watch offer.
        Assert.False(Game.Field<bool>(Layout, "m_bHero0ChestHair"));
        Assert.True(Game.At("Canvas/UI/GameOver/WearCN").gameObject.activeSelf && !Game.Shown("Canvas/UI/GameOver"));
        // The hero counts and score are kept to check the revive, and to check that a swipe made
        // during the pause scores nothing.
        int hero0 = Layout.HERO0NUM, hero1 = Layout.HERO1NUM, score = Layout.m_CurrentScore;

        // ShowVideo shows the callback overlay and pauses the game. One frame later the ad
        // completes: the watch panel and the overlay go, m_AlreadyPlay is set, and the reward
        // dialog with OK shows.
        game.Run("send Canvas/UI ShowVideo");
        Assert.True(Game.Shown("Canvas/CallbackUI") && UI.m_isPause);
        game.Run("frames 1");
        Assert.False(Game.Shown("Canvas/UI/Watch") || Game.Shown("Canvas/CallbackUI"));
        Assert.True(Layout.m_AlreadyPlay && Game.Shown("Canvas/Confirm/Dialog/OK"));
        Assert.Equal(GlobalData.Instance.GetLanContent("Played video successfully, get ad reward !"), TextOf("Canvas/Confirm/Dialog/Text"));
        // The game stays paused under the dialog until OK: a swipe there is ignored.
        Assert.True(UI.m_isPause);
        Step(game, 1);
        Assert.Equal(score, Layout.m_CurrentScore);
        // The release of the touch that pressed OK, which LayoutCtrl swallows.
        game.Run("send Canvas/Confirm PressOK", "touch ended 375 300");
        // The OK press adds 3 to each hero's count and ends the pause. After 300 frames, one more
        // row adds 2 to the score.
        Assert.Equal((hero0 + 3, hero1 + 3), (Layout.HERO0NUM, Layout.HERO1NUM));
        Assert.False(UI.m_isPause);
        game.Run("frames 300");
        Climb(game, 1);
        Assert.Equal(score + 2, Layout.m_CurrentScore);

        // The ad is used: the next bare hero ends the run at once.
        StripAndClimbUntil(game, "Canvas/UI/GameOver");
        Assert.False(Game.Shown("Canvas/UI/Watch"));
        Assert.True(Game.Field<bool>(Layout, "m_bRestart"));
    }

    [Fact]
    public void ASkippedAdGivesATipAndExitVideoEndsTheRun()
    {
        using Game game = new Game();
        ToGame(game);
        StripAndClimbUntil(game, "Canvas/UI/Watch");
        // With CompletedView false, the ad reports a skip. A tip shows, the watch panel stays up,
        // no reward is marked, and after one frame the overlay, the pause and the dialog are all
        // gone.
        Vungle.CompletedView = false;
        game.Run("send Canvas/UI ShowVideo", "frames 1");
        Assert.Equal(GlobalData.Instance.GetLanContent("Skiped video, failed to get reward !"), TextOf(TipText));
        Assert.True(Game.Shown("Canvas/UI/Watch") && !Layout.m_AlreadyPlay);
        Assert.False(Game.Shown("Canvas/CallbackUI") || UI.m_isPause);
        Assert.False(Game.Shown("Canvas/Confirm/Dialog"));

        // Declining with ExitVideo shows the game over with WearCN, and neither WearEN nor
        // CliffCN.
        game.Run("send Canvas/UI ExitVideo", "frames 1");
        Assert.False(Game.Shown("Canvas/UI/Watch"));
        Assert.True(Game.Shown("Canvas/UI/GameOver") && Game.Shown("Canvas/UI/GameOver/WearCN"));
        Assert.False(Game.Shown("Canvas/UI/GameOver/WearEN") || Game.Shown("Canvas/UI/GameOver/CliffCN"));
    }
}
