using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// LayoutCtrl's jobs on the game screen. The board is random, so a test sets the tiles it lands on.
/// </summary>
public class LayoutTests
{
    const string Grid = "Canvas/GridParent";
    const string Wall = "375 1000";
    const string Tip = "Canvas/Confirm/Tip/Text";

    static LayoutCtrl Layout => Game.At(Grid).GetComponent<LayoutCtrl>();
    static T Get<T>(string name) => Game.Field<T>(Layout, name);
    static Transform Hero(int i) => Game.At(Grid + "/HeroParent/" + i);
    static int Serial(int i) => Get<int>("m_iHero" + i + "Serial");
    static bool Ctrl0 => Get<bool>("m_Hero0Ctrled");
    static Dictionary<int, GridType> Types => Get<Dictionary<int, GridType>>("m_GridTypeMap");
    static Vector3 Tile(int serial) => Get<Dictionary<int, Transform>>("m_GridMap")[serial].localPosition;
    static Dictionary<Transform, BezierTask> Moves => Game.Field<Dictionary<Transform, BezierTask>>(Game.At(Grid).GetComponent<BezierCtrl>(), "m_BezierTask");
    static string Sprite(Transform t) => t.GetComponent<Image>().sprite.name;
    static string TextAt(string path) => Game.At(path).GetComponent<Text>().text;
    static string Lan(string key) => GlobalData.Instance.GetLanContent(key);
    static bool Idle => !Get<bool>("m_HeroMoving") && Get<bool>("m_CameMovSuc") && !Get<bool>("m_bGetting");

    static LayoutCtrl Play(Game game)
    {
        game.ToGame();
        return Layout;
    }

    // A swipe on an empty board, and the move settled.
    static void Jump(Game game, string axis)
    {
        Game.Calm();
        game.Swipe(axis);
        game.Until(() => Idle);
    }

    // A dialog button pressed by a touch: LayoutCtrl skips that touch's release.
    static void Press(Game game, string button) => game.Run("send Canvas/Confirm " + button, "touch ended " + Wall);

    static void Tap(Game game, Transform at)
    {
        string point = at.position.x + " " + at.position.y;
        game.Run("touch began " + point, "touch ended " + point);
    }

    // The heroes stand one row and one column apart.
    static void Neighbours() => Assert.Equal((1, 1), (System.Math.Abs(Serial(0) / 100 - Serial(1) / 100), System.Math.Abs(Serial(0) % 100 - Serial(1) % 100)));

    static void Strip(int hero)
    {
        Game.SetField(Layout, "m_bHero" + hero + "ChestHair", false);
        for (int i = 0; i < 5; i++)
        {
            Get<List<int>>("m_Hero" + hero + "_" + i + "List").Clear();
        }
    }

    // UICtrl shows hero 0's count under Hero1Num/Num03-04, hero 1's under Hero0Num/Num01-02.
    static string Counter(int hero)
    {
        string head = "Canvas/UI/Head/Hero" + (1 - hero) + "Num/Num0";
        int first = 3 - 2 * hero;
        return (Sprite(Game.At(head + first)) + Sprite(Game.At(head + (first + 1)))).Replace("s_", "");
    }

    [Fact]
    public void SwipesClimbTwoRowsHandOverControlAndScore()
    {
        using Game game = new Game();
        LayoutCtrl layout = Play(game);
        Transform shadow0 = Game.At(Grid + "/HeroParent/Shadow0");
        float rootY = layout.transform.localPosition.y;

        // A short move is a tap, not a jump.
        Game.Calm();
        game.Swipe("-2");
        game.Run("frames 30");
        Assert.Equal(205, Serial(0));

        // A swipe to the left: hero 0 jumps two rows on a shadowed Bezier curve, hero 1 swings.
        Game.Calm();
        game.Swipe("-6");
        Assert.Equal(405, Serial(0));
        Assert.Equal(BezierEnum.ClockStraight, Moves[Hero(0)].BeziType);
        Assert.Same(shadow0, Moves[Hero(0)].ShadowTran);
        game.Run("frames 12");
        Assert.True(Hero(0).localScale.x > 1.05f);
        Assert.Equal("Left3", Sprite(Hero(1)));
        game.Until(() => Idle);
        Assert.Equal(Tile(405), Hero(0).localPosition);
        Assert.Equal(Tile(405) + new Vector3(1, -8, 0), shadow0.localPosition);
        Assert.False(Ctrl0);
        Assert.Equal(rootY - 160, layout.transform.localPosition.y, 3);
        Assert.Equal(2, layout.m_CurrentScore);
        Assert.Equal("b_2", Sprite(Game.At("Canvas/UI/Number/Num03")));

        // Swipes to the right: control passes back and forth through the LeftBehind layout.
        for (int i = 0; i < 3; i++)
        {
            int hero = Ctrl0 ? 0 : 1;
            int serial = Serial(hero);
            float x = layout.transform.localPosition.x;
            Jump(game, "6");
            // Where the view pans, it pans 120 across while it glides 160 down, and stays there.
            Assert.Contains(System.Math.Round(x - layout.transform.localPosition.x, 3), new[] { 0, 120.0 });
            Assert.Equal(LayoutType.LeftBehind, Get<LayoutType>("m_LayoutType"));
            Assert.Equal(hero == 1, Ctrl0);
            Assert.True(Serial(hero) >= serial + 200);
            Neighbours();
        }

        // Swipes in turn, through LeftBehind and RightBehind: the heroes stay on neighbouring tiles, and
        // each new row adds 2 (the first swipe also shows the row that the right swipes held back).
        for (int i = 0, score = 0; i < 16; i++, score = layout.m_CurrentScore)
        {
            Jump(game, i % 2 == 0 ? "-6" : "6");
            Neighbours();
            Assert.True(i == 0 || layout.m_CurrentScore == score + 2);
        }

        // New rows come on top and the oldest go; at 50 the milestone shows; the best is saved.
        Assert.Equal(42, layout.m_CurrentScore);
        Assert.Contains(1800, Get<Dictionary<int, Transform>>("m_GridMap").Keys);
        layout.m_CurrentScore = 48;
        Jump(game, "-6");
        Assert.InRange(layout.m_CurrentScore, 50, 52);
        Assert.True(Game.Shown(Grid + "/Milestone/Text"));
        Assert.Equal("50m", TextAt(Grid + "/Milestone/Text"));
        Assert.Equal(layout.m_CurrentScore, PlayerPrefs.GetInt("BestScore"));
    }

    [Fact]
    public void LandingsWearClothesAndPacksAndLeavingDropsAPiece()
    {
        using Game game = new Game();
        LayoutCtrl layout = Play(game);
        Assert.Equal("06", Counter(0));

        // Hero 0 leaves 205, dropping a piece there, and lands on a piece of clothes at 405.
        Game.Calm();
        typeof(LayoutCtrl).GetMethod("ShowNewItems", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(layout, new object[] { Tile(405), GridType.Clothes, 405, 511, false });
        Types[405] = GridType.Clothes;
        game.Swipe("-6");
        Assert.Equal(GridType.Clothes, Types[205]);
        Assert.True(Get<Dictionary<int, Image>>("m_ItemsMap")[205].transform.parent.gameObject.activeSelf);
        Assert.Equal("05", Counter(0));
        game.Until(() => !Ctrl0);
        Assert.Equal("511", Sprite(Hero(0).GetChild(0)));
        Assert.Equal("06", Counter(0));
        Transform flying = Game.At("Canvas/UI/Clothes/0");
        Assert.True(flying.gameObject.activeSelf);
        game.Until(() => !flying.gameObject.activeSelf);
        Assert.Equal(Game.At("Canvas/UI/DestVec0").localPosition, flying.localPosition);

        // Hero 1 lands on a pack: its pieces fly out on curves, then on to the hero.
        Game.Calm();
        Types[506] = GridType.Pack;
        game.Swipe("6");
        game.Until(() => !Get<bool>("m_HeroMoving"));
        Assert.Equal(506, Serial(1));
        int pieces = layout.HERO1NUM - 5;
        Assert.InRange(pieces, 1, 5);
        Assert.Equal(pieces, Moves.Values.Count(m => m.BeziType >= BezierEnum.HeroGetClothe0));
        Assert.Equal(layout.HERO1NUM.ToString("00"), Counter(1));
        game.Until(() => !flying.gameObject.activeSelf);
        Assert.Equal(Game.At("Canvas/UI/DestVec1").localPosition, flying.localPosition);
    }

    [Fact]
    public void ATapOnTheControlledHeroOffersAnExchangeThatSwapsTheirTiles()
    {
        using Game game = new Game();
        Play(game);
        Game.Calm();
        Tap(game, Hero(0));
        Assert.True(Game.Shown("Canvas/Confirm/Dialog"));
        Assert.Equal(Lan("ExcPos"), TextAt("Canvas/Confirm/Dialog/Text"));

        game.Run("send Canvas/Confirm PressYes");
        Assert.Equal(BezierEnum.LeftUpEx, Moves[Hero(0)].BeziType);
        Assert.Equal(BezierEnum.LeftDownEx, Moves[Hero(1)].BeziType);
        game.Until(() => Moves.Count == 0 && Idle);
        Assert.Equal(new[] { Tile(306), Tile(205) }, new[] { Hero(0).localPosition, Hero(1).localPosition });
        Assert.False(Ctrl0);

        // Too soon after: the first touch ends the dialog press, the next one gets the tip.
        Tap(game, Hero(1));
        Tap(game, Hero(1));
        Assert.True(Game.Shown("Canvas/Confirm/Tip") && !Game.Shown("Canvas/Confirm/Dialog"));
        Assert.Equal(Lan("ExCD"), TextAt(Tip));
    }

    [Fact]
    public void RestartAfterTheGameOverStartsAFreshRun()
    {
        using Game game = new Game();
        LayoutCtrl layout = Play(game);
        float rootY = layout.transform.localPosition.y;
        Jump(game, "-6");
        game.Run("trigger " + Grid + "/HeroParent/1 " + Grid + "/Snake");
        Assert.True(Game.Shown("Canvas/UI/GameOver"));
        Jump(game, "6");
        Assert.Equal(306, Serial(1));

        foreach (string restart in new[] { "RestartGame", "Restart" })
        {
            game.Run("send Canvas/UI " + restart, "frames 1");
            Assert.False(Game.Shown("Canvas/UI/GameOver"));
            Assert.Equal(0, layout.m_CurrentScore);
            Assert.Equal(rootY, layout.transform.localPosition.y);
            Assert.Equal(new[] { Tile(205), Tile(306) }, new[] { Hero(0).localPosition, Hero(1).localPosition });
            Assert.Equal(new[] { 111, 211 }, Get<List<int>>("m_Hero0_0List"));
            Assert.True(Ctrl0);

            // A fresh board: lines 0 to 17, each tile once, every pooled tile used again.
            Assert.Equal(Enumerable.Range(0, 18).SelectMany(l => Enumerable.Range(l * 100, 12)),
                Get<Dictionary<int, Transform>>("m_GridMap").Keys.OrderBy(k => k));
            Assert.Equal(216, Game.At(Grid + "/Back").m_Children.Count(t => t.gameObject.activeSelf));

            Jump(game, "-6");
            Assert.Equal(405, Serial(0));
            Assert.Equal(2, layout.m_CurrentScore);
        }
    }

    [Fact]
    public void EveryEightSecondsAndEveryFifthRowTheGameAsksForLastWords()
    {
        using Game game = new Game();
        LayoutCtrl layout = Play(game);
        string[] Requests(string printed) => printed.Split('\n').Where(line => line.StartsWith("Last words ")).ToArray();
        for (int from = 10; from <= 50; from += 10)
        {
            // Ids 10 to 40; at 50 the requests stop until the next row.
            Assert.Equal(from < 50 ? new[] { "Last words 0 CHS from " + from + ": []" } : new string[0], Requests(game.Run("frames 481")));
        }

        // Rows restart the timer; the fifth asks from the start and moves on to the next words id.
        int start = game.Output.Length;
        for (int i = 0; i < 5 && layout.GetLastWordsID() == 0; i++)
        {
            Jump(game, i % 2 == 0 ? "-6" : "6");
        }
        Assert.Equal(1, layout.GetLastWordsID());
        Assert.Equal(new[] { "Last words 0 CHS from 0: []" }, Requests(game.Output.Substring(start)));
        game.Until(() => Requests(game.Output.Substring(start)).Length > 1);
        Assert.Equal("Last words 1 CHS from 10: []", Requests(game.Output.Substring(start))[1]);
    }

    [Fact]
    public void PressTipsBtnClosesTheTipsPanelAndTouchesWorkAgain()
    {
        using Game game = new Game();
        Play(game);
        Assert.True(Game.Shown(Grid + "/Tips"));
        Game.SetField(Layout, "m_TipsShowing", true);
        Jump(game, "-6");
        Assert.Equal(205, Serial(0));

        game.Run("send " + Grid + " PressTipsBtn");
        Assert.False(Game.Shown(Grid + "/Tips"));
        Jump(game, "-6");
        Assert.Equal(405, Serial(0));
    }

    [Fact]
    public void TheIdleHeroSwaysAndMirrorsAfterARightJump()
    {
        using Game game = new Game();
        Play(game);
        string[] poses = { "Nor", "Left3", "Nor", "Right3", "Nor" };
        for (int i = 0; i < 10; i++)
        {
            // Hero 1 is idle, then hero 0 after a jump to the right, which mirrors the sway.
            if (i == 5)
            {
                Jump(game, "6");
            }
            game.Run("send " + Grid + " HeroAnimatingWhenHorizontal " + i % 5);
            Assert.Equal(poses[i < 5 ? i : 9 - i], Sprite(Hero(i < 5 ? 1 : 0)));
            Assert.Equal("Nor", Sprite(Hero(i < 5 ? 0 : 1)));
        }
    }

    [Fact]
    public void AtTheWallsEdgeAJumpIsRefusedWithATipAndTouchesGoOn()
    {
        using Game game = new Game();
        Play(game);
        // Left jumps alternate heroes and walk both to column 0.
        for (int i = 0; i < 7; i++)
        {
            Jump(game, "-6");
        }
        Assert.Equal(new[] { 801, 900 }, new[] { Serial(0), Serial(1) });
        Assert.True(Idle);
        Assert.Equal(Lan("BorderAlert"), TextAt(Tip));
        Jump(game, "6");
        Assert.Equal(1001, Serial(0));
        // Right jumps walk the pair, one column a jump, to the last column, through LeftBehind.
        for (int i = 0; i < 10; i++)
        {
            Jump(game, "6");
            Neighbours();
        }
        Assert.Equal(new[] { 2011, 1910 }, new[] { Serial(0), Serial(1) });
        Assert.False(Game.Shown("Canvas/Confirm/Tip"));
        Jump(game, "6");
        Assert.Equal(new[] { 2011, 1910 }, new[] { Serial(0), Serial(1) });
        Assert.True(Game.Shown("Canvas/Confirm/Tip"));
    }

    [Fact]
    public void ExchangeIsRefusedOnNoSkippedOnceAfterARestartAndRefusedWithNothingToSwap()
    {
        using Game game = new Game();
        Play(game);
        Game.Calm();
        Tap(game, Hero(0));
        Press(game, "PressNo");
        game.Run("frames 30");
        Assert.Equal(205, Serial(0));
        Assert.True(Idle);

        // After an exchange and a restart the cooldown allows one again, but the first valid
        // tap is swallowed (m_DealBug); the first touch only ends the dialog press.
        Tap(game, Hero(0));
        game.Run("send Canvas/Confirm PressYes");
        game.Until(() => Moves.Count == 0 && Idle);
        game.Run("send Canvas/UI RestartGame", "frames 1");
        Game.Calm();
        Tap(game, Hero(0));
        Tap(game, Hero(0));
        Assert.False(Game.Shown("Canvas/Confirm"));
        Tap(game, Hero(0));
        Assert.True(Game.Shown("Canvas/Confirm/Dialog"));
        Press(game, "PressNo");

        Strip(0);
        Strip(1);
        Tap(game, Hero(0));
        Assert.False(Game.Shown("Canvas/Confirm/Dialog"));
        Assert.Equal(Lan("NoCloth"), TextAt(Tip));
    }

    [Fact]
    public void RestartInTheMiddleOfAJumpStartsClean()
    {
        using Game game = new Game();
        Play(game);
        Transform hero0 = Hero(0);
        Game.Calm();
        game.Swipe("-6");
        game.Run("frames 10", "send Canvas/UI Restart", "frames 1");
        Assert.Empty(Moves);
        Assert.True(Idle);
        Assert.Equal(Vector3.one, hero0.localScale);
        Assert.Equal(Tile(205), hero0.localPosition);
        Jump(game, "-6");
        Assert.Equal(Tile(405), hero0.localPosition);
    }
}
