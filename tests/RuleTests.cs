/*
 * Checks single game rules by restarting the scene from a fresh set of saved values with
 * Play.Start, then driving it through Play.Run commands, key presses or direct GameManager calls
 * and asserting on fields, saved values and UI state. Each test makes its own Play.Start because
 * the engine state is static and tests run one at a time.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on: their branches, thresholds and error paths.
/// </summary>
public class RuleTests
{
    [Fact]
    public void SequencesParseTypesHeightsEntryWaitAndDelaysInAnyLocale()
    {
        Play.Start(Play.Trained);
        // The current culture is swapped for one with a comma decimal separator, so the delays 0.5
        // and 1.25 in the sequence text must still parse. It is restored right after the sequence
        // is built so later steps run under the usual culture.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        CultureInfo.CurrentCulture = comma;
        List<GameObject> blocks = Play.Sequence("S-L-P-0.5-B-H-1.25").mProjList;
        CultureInfo.CurrentCulture = culture;
        // The asserts below tie S with L to a normal block at LowY waiting 0.5 s, and B with H to
        // a special block at HighY waiting 1.25 s.
        BaseProjectil first = blocks[0].GetComponent<BaseProjectil>();
        BaseProjectil second = blocks[1].GetComponent<BaseProjectil>();
        Assert.False(first.Special);
        Assert.Equal(GameScene.LowY, first.transform.position.y);
        Assert.Equal(0.5f, first.TimeBeforeNext);
        Assert.True(second.Special);
        Assert.Equal(GameScene.HighY, second.transform.position.y);
        Assert.Equal(1.25f, second.TimeBeforeNext);
        // At 4.5 s both blocks still wait: the first at spawn x 10, the second at speed 0. After
        // 1.5 s more, 6 s in all, the first has moved and the second runs at speed 8.
        Play.Run("wait 4.5");
        Assert.Equal(10.0f, first.transform.position.x);
        Assert.Equal(0.0f, second.Speed);
        Play.Run("wait 1.5");
        Assert.True(first.transform.position.x < 10.0f);
        Assert.Equal(8.0f, second.Speed);
    }

    [Fact]
    public void SwipeDirectionsBreakTiesAndIgnoreShortDrags()
    {
        Play.Start(Play.Trained);
        List<EventControl.SwipeDirection> seen = Play.Swipes(() =>
        {
            // Up and Right in one frame give a single Up, and Left with Right gives Left.
            EngineHost.PressKey(KeyCode.UpArrow);
            EngineHost.PressKey(KeyCode.RightArrow);
            Play.Run("wait 0");
            EngineHost.PressKey(KeyCode.LeftArrow);
            EngineHost.PressKey(KeyCode.RightArrow);
            // The equal-sided drags 50,50 and 50,-50 give Up and Down. The 1,1 drag counts as
            // touch and 3,0 as Right. The stick at -0.5,0.2 gives Left, and the centred stick adds
            // nothing.
            Play.Run("wait 0", "swipe 50 50", "swipe 50 -50", "swipe 1 1", "swipe 3 0", "stick -0.5 0.2", "stick 0 0");
        });
        Assert.Equal(new[] { EventControl.SwipeDirection.Up, EventControl.SwipeDirection.Left, EventControl.SwipeDirection.Up, EventControl.SwipeDirection.Down,
            EventControl.SwipeDirection.touch, EventControl.SwipeDirection.Right, EventControl.SwipeDirection.Left }, seen);
    }

    [Fact]
    public void LevelFollowsExpAndNextExpInvertsIt()
    {
        // With 24 hits saved, 25 are needed next. One more hit reaches level 1 and raises the
        // target to 100, and 199 more, 224 in all, raise it to 225.
        GameManager game = Play.Start("IntroScenePlayerPrefs=10", "CurrentTraining=4", "TotalHitPlayerPrefs=24");
        Assert.Equal(25, game.GetNextExp());
        game.IncreaseExp(1);
        Assert.Equal(100, game.GetNextExp());
        Assert.Contains("Message: You're Level  1", Play.Run("wait 0.3"));
        game.IncreaseExp(199);
        Assert.Equal(225, game.GetNextExp());
    }

    [Fact]
    public void EachHundredPointsPayTenGoldAndCarryTheRest()
    {
        GameManager game = Play.Start("IntroScenePlayerPrefs=10", "CurrentTraining=4", "IndexBonusHighScorePlayerPrefs=5");
        // Running totals of 95, 105, 195 and 200 pay 0, 10, 10 and 20 gold, so the part above each
        // hundred carries over.
        game.UpdateScore(95);
        Assert.Equal(0, game.NbGold);
        game.UpdateScore(10);
        Assert.Equal(10, game.NbGold);
        game.UpdateScore(90);
        Assert.Equal(10, game.NbGold);
        game.UpdateScore(5);
        Assert.Equal(20, game.NbGold);
    }

    [Fact]
    public void HighScoreTiersArePaidOnceAcrossStarts()
    {
        GameManager game = Play.Start("IntroScenePlayerPrefs=10", "CurrentTraining=4", "HighScorePlayerPrefs=120", "IndexBonusHighScorePlayerPrefs=1");
        // At 130 only the first hundred pays 10 gold. At 260 the second hundred adds 10 and the
        // next high-score tier adds 25, and the saved tier index moves from 1 to 2.
        game.UpdateScore(90);
        game.UpdateScore(40);
        Assert.Equal(10, game.NbGold);
        game.UpdateScore(130);
        Assert.Equal(10 + 10 + 25, game.NbGold);
        Assert.Equal(2, Play.Saved("IndexBonusHighScorePlayerPrefs"));
    }

    [Fact]
    public void NewFighterNeedsItsPriceAndLevel()
    {
        // With 224 hits the fighter stays locked even with 500 gold. With 225 hits, 449 gold is
        // one short of the 450 that enables buying.
        GameUI ui = Play.Start("IntroScenePlayerPrefs=10", "CurrentTraining=4", "NbGoldPlayerPrefs=500", "TotalHitPlayerPrefs=224").gameUiInstance;
        Assert.False(ui.BuyChar.interactable);
        Assert.Contains("LOCKED", ui.BuyText.text);
        ui = Play.Start("IntroScenePlayerPrefs=10", "CurrentTraining=4", "NbGoldPlayerPrefs=449", "TotalHitPlayerPrefs=225").gameUiInstance;
        Assert.False(ui.BuyChar.interactable);
        ui = Play.Start("IntroScenePlayerPrefs=10", "CurrentTraining=4", "NbGoldPlayerPrefs=450", "TotalHitPlayerPrefs=225").gameUiInstance;
        Assert.True(ui.BuyChar.interactable);
    }

    [Fact]
    public void TrainingDropsScoreAndOffersNoContinueVideo()
    {
        // Without CurrentTraining, score and XP stay zero. After 8 s the lives are gone and no
        // continue video is offered.
        GameManager game = Play.Start("IntroScenePlayerPrefs=10");
        Play.Run("wait 0");
        game.UpdateScore(10);
        Assert.Equal(0, game.scoreCount);
        Assert.Equal(0, game.TotalXP);
        Play.Run("wait 8");
        Assert.Equal(0, game.nblives);
        Assert.False(game.gameUiInstance.VideoAdsButton.activeSelf);
    }

    [Fact]
    public void LosingALifeAtZeroStaysAtZeroAndEndsTheGameAgain()
    {
        GameManager game = Play.Start(Play.Trained);
        int ends = 0;
        GameManager.OnPlayerDestroy count = () => ends++;
        GameManager.OnPlayerDestroyed += count;
        // The second call, at zero lives, keeps nblives at 0 but raises OnPlayerDestroyed again.
        // The handler is removed before the asserts so the count does not reach later tests.
        game.LoseLive();
        game.LoseLive();
        GameManager.OnPlayerDestroyed -= count;
        Assert.Equal(0, game.nblives);
        Assert.Equal(2, ends);
    }
}
