/*
 * These tests play the game through the Game harness. They read LayoutCtrl's private fields by
 * name and call its non-public RecycleItems and ShowNewItems by reflection. Each test builds a
 * fresh Game in a using block and enters play through Play. It then scripts swipes, touches and
 * frame runs, and polls with Until until a condition holds. StartRide is shared by most tests: it
 * plants a nest on tile 405 and waits until the eagle has caught the heroes. The asserts check
 * state flags, pools and which parent each transform hangs under.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The eagle ride (issue 7): a nest tile under a hero calls an eagle that carries both heroes up,
/// and the piece a hero drops stretches. The nests these tests need are planted on their tiles; the
/// rides themselves run through the game.
/// </summary>
public class EagleTests
{
    /// <summary>
    /// The layout is looked up again on each use rather than cached.
    /// </summary>
    static LayoutCtrl Layout => Game.At("Canvas/GridParent").GetComponent<LayoutCtrl>();

    /// <summary>
    /// Members are read by string, so a renamed LayoutCtrl field makes these tests fail only when
    /// they run.
    /// </summary>
    static T F<T>(string name) => Game.Field<T>(Layout, name);

    /// <summary>
    /// Hero(0) reads m_Hero0Tran, and Hero(1) reads m_Hero1Tran.
    /// </summary>
    static Transform Hero(int i) => F<Transform>("m_Hero" + i + "Tran");

    static Game Play()
    {
        Game game = new Game();
        game.ToGame();
        Assert.True(Game.Shown("Canvas/GridParent"));
        return game;
    }

    /// <summary>
    /// Order matters: whatever item is on the tile is recycled first, then the tile's type is set
    /// to EagleNest, and only then is a nest item shown at the tile's local position.
    /// </summary>
    static void PlantNest(int serial)
    {
        MethodInfo recycle = typeof(LayoutCtrl).GetMethod("RecycleItems", BindingFlags.Instance | BindingFlags.NonPublic);
        MethodInfo show = typeof(LayoutCtrl).GetMethod("ShowNewItems", BindingFlags.Instance | BindingFlags.NonPublic);
        recycle.Invoke(Layout, new object[] { serial });
        F<Dictionary<int, GridType>>("m_GridTypeMap")[serial] = GridType.EagleNest;
        show.Invoke(Layout, new object[] { F<Dictionary<int, Transform>>("m_GridMap")[serial].localPosition, GridType.EagleNest, serial, 0, true });
    }

    /// <summary>Hero 0 jumps from its start tile 205 onto a nest planted on 405 and is caught.</summary>
    static Transform StartRide(Game game)
    {
        PlantNest(405);
        game.Swipe("-6");
        // Until steps frames until m_CatchEagle is true, meaning the eagle has taken the heroes.
        game.Until(() => F<bool>("m_CatchEagle"));
        return F<Transform>("m_CurEagle");
    }

    /// <summary>
    /// Risen is the height above the recorded take-off point. For example, an origin y of 100 and
    /// an eagle at y 620 give 520, past the 480 the tests check.
    /// </summary>
    static float Risen(Transform eagle) => eagle.localPosition.y - F<Vector3>("m_EagleFlyOriginPos").y;

    [Fact]
    public void NestRideClimbsShedsFeathersLandsOnTilesAndTheEagleFallsAway()
    {
        using Game game = Play();
        Transform eagle = StartRide(game);
        // While carried, each hero hangs under its own RotPoint and the eagle hangs under
        // MovingEagles.
        Assert.Equal("RotPoint0", Hero(0).parent.name);
        Assert.Equal("RotPoint1", Hero(1).parent.name);
        Assert.Equal("MovingEagles", eagle.parent.name);
        Assert.True(eagle.gameObject.activeInHierarchy);
        // The score is noted here so a later assert can show that the climb itself added points.
        int score = F<int>("m_CurrentScore");

        // A feather falls, fades by 0.03 a frame and goes back to the pool at alpha 0.4.
        game.Until(() => F<List<Transform>>("m_FeaTranList").Count > 0);
        Transform feather = F<List<Transform>>("m_FeaTranList")[0];
        Image featherImg = feather.GetComponent<Image>();
        float alpha = featherImg.color.a;
        float y = feather.localPosition.y;
        game.Run("frames 1");
        // The comparison is to 3 decimal places. For example, an alpha of 1.0 should read 0.97
        // after one frame.
        Assert.Equal(alpha - 0.03f, featherImg.color.a, 3);
        Assert.True(feather.localPosition.y < y);
        // The poll is capped at 40 frames. A feather starting at alpha 1.0 needs 0.6 / 0.03 = 20
        // frames to reach 0.4.
        game.Until(() => !feather.gameObject.activeSelf, 40);
        Assert.Contains(feather, F<List<Transform>>("m_FeaRecList"));
        Assert.DoesNotContain(feather, F<List<Transform>>("m_FeaTranList"));

        // Once the eagle has risen 480 a touch lands the heroes; its release on the hero is no tap
        // (a tap there would open the exchange confirm).
        game.Until(() => F<bool>("m_CanLand"));
        Assert.True(Risen(eagle) >= 480f);
        Assert.True(F<int>("m_CurrentScore") > score);
        game.Run("touch began 375 300");
        // The release point is taken from whichever hero m_Hero0Ctrled says is controlled.
        Transform ctrled = Hero(F<bool>("m_Hero0Ctrled") ? 0 : 1);
        game.Run("touch ended " + ctrled.position.x + " " + (ctrled.position.y + 30f));
        Assert.False(Game.Shown("Canvas/Confirm"));
        Assert.False(F<bool>("m_CatchEagle"));
        Dictionary<int, Transform> grid = F<Dictionary<int, Transform>>("m_GridMap");
        // After landing, each hero is back under HeroParent, at the local position of the tile its
        // serial names.
        for (int i = 0; i < 2; i++)
        {
            Assert.Equal("HeroParent", Hero(i).parent.name);
            Assert.Equal(grid[F<int>("m_iHero" + i + "Serial")].localPosition, Hero(i).localPosition);
        }

        // Let go, the eagle goes on through its states, falls and is recycled.
        List<EagleState> seen = new List<EagleState>();
        // Each change in the head of the state queue is recorded once, so seen holds the distinct
        // sequence rather than one entry per frame. Polling stops when the eagle is deactivated.
        game.Until(() =>
        {
            List<EagleState> states = F<List<EagleState>>("m_EagleStateList");
            if (states.Count > 0 && (seen.Count == 0 || seen[seen.Count - 1] != states[0]))
            {
                seen.Add(states[0]);
            }
            return !eagle.gameObject.activeSelf;
        });
        Assert.Equal(new[] { EagleState.Whole, EagleState.HalfNake, EagleState.Naked, EagleState.Fall }, seen);
        Assert.Empty(F<List<Transform>>("m_FlyEagleList"));
        Assert.Contains(eagle, F<List<Transform>>("m_RecycleEagle"));
        // A recycled eagle has its rotation reset.
        Assert.Equal(Quaternion.identity, eagle.localRotation);

        // Swipes work again.
        game.Swipe("-6");
        // m_HeroMoving being true shows the swipe was accepted.
        Assert.True(F<bool>("m_HeroMoving"));
        // An exception logged during any frame fails the test even if every assert passed.
        Assert.DoesNotContain("[exception]", game.Output);
    }

    [Fact]
    public void DroppedPieceStretchesThenSettlesBackToItsSize()
    {
        using Game game = Play();
        // The swipe drops a piece onto the start tile 205.
        game.Swipe("-6");
        Transform piece = F<Transform>("m_StretchClotheTran");
        Assert.Equal("205", piece.parent.name);
        List<float> scales = new List<float>();
        // The piece's x scale is sampled each frame, for at most 20 frames, until
        // m_StretchClotheTran is cleared.
        game.Until(() =>
        {
            scales.Add(piece.localScale.x);
            return F<Transform>("m_StretchClotheTran") == null;
        }, 20);
        // The peak scale must lie between 1.45 and 1.5, and some later frame must dip below 0.9.
        // The end state is scale one and a stretch timer of 0.
        int top = scales.IndexOf(scales.Max());
        Assert.InRange(scales[top], 1.45f, 1.5f);
        Assert.True(scales.Skip(top).Min() < 0.9f);
        Assert.Equal(Vector3.one, piece.localScale);
        Assert.Equal(0f, F<float>("m_fStretchCurT"));
    }

    [Fact]
    public void RideThatNeverLandsEndsInTheCliffAndEarlyOrNakedTouchesDoNotLand()
    {
        using Game game = Play();
        Transform eagle = StartRide(game);
        // A touch before the eagle has risen 480 neither lands the heroes nor starts a move.
        game.Run("touch began 375 300", "touch ended 375 300");
        Assert.True(Risen(eagle) < 480f);
        Assert.Equal("RotPoint0", Hero(0).parent.name);
        Assert.False(F<bool>("m_HeroMoving"));

        // Once the eagle is Naked, m_CanLand is true, yet a touch still does not land the heroes.
        game.Until(() => F<List<EagleState>>("m_EagleStateList")[0] == EagleState.Naked);
        Assert.True(F<bool>("m_CanLand"));
        game.Run("touch began 375 300", "touch ended 375 300");
        Assert.True(F<bool>("m_CatchEagle"));
        Assert.Equal("RotPoint0", Hero(0).parent.name);

        // The falling eagle takes the heroes down with it: the cliff and the game over.
        game.Until(() => F<List<EagleState>>("m_EagleStateList")[0] == EagleState.Fall);
        // At Fall the heroes are already back under HeroParent.
        Assert.Equal("HeroParent", Hero(0).parent.name);
        game.Until(() => !eagle.gameObject.activeSelf);
        Assert.False(F<bool>("m_CatchEagle"));
        // A ride that never lands ends in game over, showing the cliff message as either its
        // CliffCN or its CliffEN child.
        Assert.True(F<bool>("m_bRestart"));
        Assert.True(Game.Shown("Canvas/UI/GameOver"));
        Assert.True(Game.Shown("Canvas/UI/GameOver/CliffCN") || Game.Shown("Canvas/UI/GameOver/CliffEN"));
        Assert.DoesNotContain("[exception]", game.Output);
    }

    [Fact]
    public void RestartDuringARideEndsItAndTheNextRideReusesTheEagle()
    {
        using Game game = Play();
        Transform eagle = StartRide(game);
        // Waiting for a negative x scale makes the restart hit while the eagle is drawn mirrored.
        // The asserts below then check that restart sets the scale back to one.
        game.Until(() => eagle.localScale.x < 0f);
        game.Run("send Canvas/UI RestartGame", "frames 1");
        Assert.Null(F<Transform>("m_CurEagle"));
        Assert.False(F<bool>("m_CatchEagle") || F<bool>("m_CanLand"));
        Assert.Empty(F<List<Transform>>("m_FlyEagleList"));
        Assert.Empty(F<List<Transform>>("m_FeaTranList"));
        Assert.False(eagle.gameObject.activeSelf);
        Assert.Equal(Vector3.one, eagle.localScale);
        Dictionary<int, Transform> grid = F<Dictionary<int, Transform>>("m_GridMap");
        Assert.Equal("HeroParent", Hero(0).parent.name);
        // Both heroes are back on their start tiles, 205 and 306, and the score is zero.
        Assert.Equal(grid[205].localPosition, Hero(0).localPosition);
        Assert.Equal(grid[306].localPosition, Hero(1).localPosition);
        Assert.Equal(0, F<int>("m_CurrentScore"));

        // The second ride takes the same eagle instance back from the pool.
        Assert.Same(eagle, StartRide(game));
        Assert.Equal("RotPoint0", Hero(0).parent.name);
        game.Until(() => F<bool>("m_CanLand"));
        Assert.DoesNotContain("[exception]", game.Output);
    }

    [Fact]
    public void LandingOnANestKnocksThatNestsEagleDown()
    {
        using Game game = Play();
        StartRide(game);
        game.Until(() => F<bool>("m_CanLand"));
        // The keys are copied into a list first, because enumerating the dictionary itself would
        // throw if planting changed it.
        foreach (int serial in new List<int>(F<Dictionary<int, Transform>>("m_GridMap").Keys))
        {
            PlantNest(serial);
        }
        // With a nest on every tile, the landing tile is certain to hold one.
        game.Run("touch began 375 300");
        int landed = F<int>(F<bool>("m_Hero0Ctrled") ? "m_iHero0Serial" : "m_iHero1Serial");
        Transform fallen = Game.At("Canvas/GridParent/FallenEagle");
        Assert.True(fallen.gameObject.activeSelf);
        // The comparison rounds to whole units. The fallen eagle must sit at the landed tile's
        // height.
        Assert.Equal(F<Dictionary<int, Transform>>("m_GridMap")[landed].localPosition.y, fallen.localPosition.y, 0);
        // The nest item on the landed tile is gone from m_ItemsMap.
        Assert.False(F<Dictionary<int, Image>>("m_ItemsMap").ContainsKey(landed));
        // The nest's eagle does not start a new ride; it drops out of sight.
        Assert.Single(F<List<Transform>>("m_FlyEagleList"));
        float y = fallen.localPosition.y;
        game.Run("touch ended 375 300");
        Assert.False(F<bool>("m_CatchEagle"));
        // After the release, the fallen eagle has moved down.
        Assert.True(fallen.localPosition.y < y);
        game.Until(() => !fallen.gameObject.activeSelf);
        Assert.DoesNotContain("[exception]", game.Output);
    }
}
