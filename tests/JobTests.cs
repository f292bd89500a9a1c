/*
 * Drives the game through the Play helper. Each test starts a scene from given saved preferences
 * and feeds text commands such as swipes, taps, stick moves, waits and menu presses. It then
 * checks the text that Play.Run returns, component and engine state, and the values written back
 * to PlayerPrefs. Play.Start returns the started scene's GameManager, so tests reach the fighters,
 * the UI and the spawner through it. Play.Fight plays on until its condition holds or its time
 * runs out, and returns the text printed meanwhile.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

/// <summary>
/// One test a job of ../shared/jobs.md, through the example's scene and commands.
/// </summary>
public class JobTests
{
    [Fact]
    public void BuildPutsEveryScriptOfSrcInTheScene()
    {
        // The spawner's template block is taken apart from the scene search, and its BaseProjectil
        // is appended to the found behaviours on the next line.
        GameObject block = Play.Start().gameUiInstance.mBookSparner.mProjectil;
        IEnumerable<System.Type> placed = Object.FindObjectsOfType<MonoBehaviour>().Append(block.GetComponent<BaseProjectil>()).Select(b => b.GetType());
        // Explode is left out of the required scripts. Except then yields each script type with no
        // placed instance, so an empty result means every other one is in the scene.
        IEnumerable<System.Type> scripts = typeof(GameManager).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(MonoBehaviour)) && !t.IsAbstract && t != typeof(Explode));
        Assert.Empty(scripts.Except(placed));
    }

    [Fact]
    public void StartPrintsTheScreenAndRunsCommandsUntilQuit()
    {
        StringWriter output = new StringWriter();
        // The input holds look, quit and then a second look that must not run, because commands
        // stop at quit.
        Program.Run(new StringReader("look\nquit\nlook\n"), output, Play.Prefs(Play.Trained));
        // Splitting on the pause button's line and subtracting one counts its occurrences. Two
        // means the start-up screen and the first look printed it, and the look after quit printed
        // nothing.
        Assert.Equal(2, output.ToString().Split("PauseButton: [button]").Length - 1);
        Assert.True(EngineHost.HasQuit);
    }

    [Fact]
    public void IntroShowsThreeLinesThenPlayAndIsSkippedOnTheNextStart()
    {
        // The same prefs file serves both Begin calls, so the second start reads what the first
        // saved.
        string prefs = Play.Prefs();
        Program.Begin(prefs);
        Assert.Contains("IntroText: Welcome young apprentice", Play.Run("look"));
        // Five seconds of waiting bring the second intro line; the first skip shows the third, and
        // the second skip closes the intro and starts play.
        Assert.Contains("IntroText: This martial art", Play.Run("wait 5"));
        Assert.Contains("IntroText: If you are ready", Play.Run("skip"));
        string screen = Play.Run("skip");
        Assert.Contains("IntroScreen: gone", screen);
        Assert.Contains("MainScreen: shown", screen);
        Assert.Equal(GameManager.GameState.Play, GameManager.instance.gamestate);
        // A fresh start from the saved file must skip the intro entirely.
        Program.Begin(prefs);
        Assert.DoesNotContain("IntroScreen", Play.Run("look"));
    }

    [Fact]
    public void EachDeviceSendsSwipes()
    {
        Play.Start(Play.Trained);
        // Play.Swipes collects the directions sent while the commands run. The key, the downward
        // swipe and the tap give one entry each, and the three stick steps together give a single
        // Up.
        List<EventControl.SwipeDirection> seen = Play.Swipes(() => Play.Run("left", "swipe 0 -50", "tap", "stick 0.5 0.5", "wait 0.2", "stick 0.1 0.05", "wait 0.2", "stick 0 0"));
        Assert.Equal(new[] { EventControl.SwipeDirection.Left, EventControl.SwipeDirection.Down, EventControl.SwipeDirection.touch, EventControl.SwipeDirection.Up }, seen);
    }

    [Fact]
    public void MovesRaiseTheAttackColliderAndWaitForReactTime()
    {
        GameObject fighter = Play.Start(Play.Trained).PlayerList[0];
        Collider2D attack = fighter.GetComponent<Collider2D>();
        Animator anim = fighter.GetComponent<Animator>();
        // After 0.06 s the punch is under way, with the attack collider enabled at offset y 1.06.
        Play.Run("right", "wait 0.06");
        Assert.True(anim.GetBool("punch"));
        Assert.True(attack.enabled);
        Assert.Equal(1.06f, attack.offset.y);
        // An up swipe during the punch does not start a kick: the next move waits for the reaction
        // time.
        Play.Run("up");
        Assert.False(anim.GetBool("Kick"));
        // By 0.3 s the punch is over and the collider is off again.
        Play.Run("wait 0.3");
        Assert.False(attack.enabled);
        // Each move sets its own collider height: 2.11 for the kick, and -0.06 for the down move.
        Play.Run("up", "wait 0.06");
        Assert.Equal(2.11f, attack.offset.y);
        Play.Run("wait 0.3", "down", "wait 0.06");
        Assert.Equal(-0.06f, attack.offset.y);
    }
    [Fact]
    public void HittingABlockScoresExplodesAndPlaysTheHitSound()
    {
        GameManager game = Play.Start(Play.Trained);
        // Play.Sequence queues the blocks its string describes.
        Play.Sequence("S-M-0.5-B-L-0.5");
        // Fights for up to 5 s, stopping at the first point scored.
        string screen = Play.Fight(5.0f, () => game.scoreCount > 0);
        Assert.Equal(10, game.scoreCount);
        Assert.Contains("Explosion", screen);
        // One block of the two is left once the first is hit.
        Assert.Single(Object.FindObjectsOfType<BaseProjectil>());
        Assert.True(game.PlayerList[0].GetComponent<PlayerControl>().Hit.isPlaying);
        Play.Fight(5.0f, () => game.scoreCount > 10);
        // The total goes from 10 to 30, so the second hit is worth 20.
        Assert.Equal(30, game.scoreCount);
        Assert.Equal(5, game.NbGold);
        // A second later the explosion's text is gone and no Explode object remains.
        Assert.Contains("gone", Play.Run("wait 1"));
        Assert.Null(Play.Find<Explode>());
    }

    [Fact]
    public void BlocksSpawnMoveLeftAndCostALifeWhenABadOnePasses()
    {
        GameManager game = Play.Start(Play.Trained);
        // 5.1 s gives the spawner time to release its first block.
        string screen = Play.Run("wait 5.1");
        BaseProjectil block = Play.Find<BaseProjectil>();
        float x = block.transform.position.x;
        Play.Run("wait 0.5");
        Assert.True(block.transform.position.x < x);
        // Special blocks carry a good word and a red channel of 1; the others carry a bad word and
        // a red channel of 0.82.
        Assert.Contains(block.BlockName.text, block.Special ? new[] { "Hope", "Faith", "Joy", "Trust" } : new[] { "Shame", "Fear", "Anger", "Hate" });
        Assert.Equal(block.Special ? 1.0f : 0.82f, block.BlockName.color.r);
        // The condition never holds, so the full 30 s run with no input, letting blocks pass at
        // all three heights and leaving one life.
        screen = Play.Fight(30.0f, () => false);
        Assert.Contains(" low x=", screen);
        Assert.Contains(" mid x=", screen);
        Assert.Contains(" high x=", screen);
        Assert.Equal(1, game.nblives);
        // The first sequence's block passes without a life lost, and the second one's takes the
        // last life.
        Play.Sequence("B-M-0.5");
        Play.Run("wait 2");
        Assert.Equal(1, game.nblives);
        Play.Sequence("S-M-0.5");
        Play.Run("wait 2");
        Assert.Equal(0, game.nblives);
        // With a life added back, ForceLose with a block's collider takes it at once, without
        // waiting for the block to pass.
        game.AddLive();
        block = Play.Sequence("S-M-0.5").mProjList[0].GetComponent<BaseProjectil>();
        game.PlayerList[0].GetComponent<PlayerControl>().ForceLose(block.GetComponent<Collider2D>());
        Assert.Equal(0, game.nblives);
    }

    [Fact]
    public void CombosComePastFiftyAndPayWhenCleared()
    {
        GameManager game = Play.Start(Play.Trained);
        BookSpaner spawner = game.gameUiInstance.mBookSparner;
        // Runs until the spawner's mProjList holds blocks; the extra 0.1 s lets the combo message
        // print.
        string screen = Play.Fight(300.0f, () => spawner.mProjList.Count > 0) + Play.Run("wait 0.1");
        Assert.Contains("Message: Combo Time!", screen);
        Assert.True(game.scoreCount > 50);
        // Gold and XP are sampled once no block is left, so the 10 gold and 5 XP counted after the
        // message are the combo's reward alone.
        Play.Fight(30.0f, () => Object.FindObjectsOfType<BaseProjectil>().Length == 0);
        int gold = game.NbGold;
        int exp = game.TotalXP;
        Assert.Contains("Message: Well done!", Play.Run("wait 3"));
        Assert.Equal(gold + 10, game.NbGold);
        Assert.Equal(exp + 5, game.TotalXP);
    }

    [Fact]
    public void TrainingRunsFourLessonsWithoutScoreThenPays()
    {
        // Only the intro is saved as seen; CurrentTraining is absent, so GetInt gives 0 and
        // training starts from the first lesson.
        GameManager game = Play.Start("IntroScenePlayerPrefs=10");
        // Fights until the saved lesson counter reaches 4; the extra second lets the closing
        // message print.
        string screen = Play.Fight(60.0f, () => Play.Saved("CurrentTraining") == 4) + Play.Run("wait 1");
        Assert.Contains("Message: Lesson 1 (Punch) Swipe right", screen);
        Assert.Contains("Message: Lesson 2 (Swipe) Swipe down", screen);
        Assert.Contains("Message: Lesson 3 (Air Kick) Swipe Up", screen);
        Assert.Contains("Message: Lesson 4 Swipe right/Down", screen);
        Assert.Contains("Message: Well done!", screen);
        // Lessons add no score, and GetTrainingState is false once training is over.
        Assert.Equal(0, game.scoreCount);
        Assert.Equal(5 * 5 + 10, game.NbGold);
        Assert.False(game.GetTrainingState());
    }

    [Fact]
    public void HitsRaiseScoreHighScoreGoldAndLevel()
    {
        GameManager game = Play.Start(Play.Trained);
        // Twenty-five calls of UpdateScore(10) give 250 points; the 0.3 s wait lets the texts
        // refresh.
        for (int i = 0; i < 25; i++)
            game.UpdateScore(10);
        string screen = Play.Run("wait 0.3");
        Assert.Contains("Score: Score: 250", screen);
        Assert.Contains("HighScore: High Score: 250", screen);
        Assert.Contains("Rank: 1", screen);
        Assert.Equal(20 + 10 + 25, game.NbGold);
        // The new high score of 250 is saved, and so is the bonus index that the score reached.
        Assert.Equal(250, Play.Saved("HighScorePlayerPrefs"));
        Assert.Equal(2, Play.Saved("IndexBonusHighScorePlayerPrefs"));
    }

    [Fact]
    public void GameOverShowsTheMenuWithTheContinueVideo()
    {
        GameManager game = Play.Start(Play.Trained);
        GameUI ui = game.gameUiInstance;
        // The sequence's two blocks pass and take both lives; two seconds later the game-over menu
        // is up.
        Play.Sequence("S-M-0.5-S-M-5");
        string screen = Play.Run("wait 2");
        Assert.Contains("PauseMenu: shown", screen);
        Assert.Contains("VideoButton: Watch Video to Continue [button]", screen);
        // After game over the menu offers the video to continue, with no resume button.
        Assert.DoesNotContain("ResumeButton", screen);
        Assert.Null(Play.Find<BaseProjectil>());
        // The menu slows time to 0.05 and switches to the pause snapshot.
        Assert.Equal(0.05f, Time.timeScale);
        Assert.Equal(ui.PauseSnap, AudioMixerSnapshot.current);
        Assert.Equal(GameManager.GameState.Pause, game.gamestate);
    }

    [Fact]
    public void PauseOpensAndClosesTheMenu()
    {
        // The prefs mark the intro and the training as done and give 5 gold, so the pause menu
        // offers the gold video.
        GameManager game = Play.Start("IntroScenePlayerPrefs=10", "CurrentTraining=4", "NbGoldPlayerPrefs=5");
        string screen = Play.Run("pause");
        Assert.Contains("PauseMenu: shown", screen);
        Assert.Contains("ResumeButton: [button]", screen);
        Assert.Contains("VideoButton: Watch Video Win 10 Gold [button]", screen);
        Assert.Equal(0.05f, Time.timeScale);
        Assert.Equal(GameManager.GameState.Pause, game.gamestate);
        // A second pause, then 0.5 s, closes the menu and restores the time scale to 1.
        Assert.Contains("PauseMenu: gone", Play.Run("pause", "wait 0.5"));
        Assert.Equal(1.0f, Time.timeScale);
        Assert.Equal(GameManager.GameState.Play, game.gamestate);
    }

    [Fact]
    public void VideoContinuesAfterGameOverAndPaysGoldInPause()
    {
        GameManager game = Play.Start("IntroScenePlayerPrefs=10", "CurrentTraining=4", "NbGoldPlayerPrefs=5");
        Play.Sequence("S-M-0.5");
        // After the game over, the video restores one life, closes the menu and resumes play.
        Play.Run("wait 2", "video", "wait 0.5");
        Assert.Equal(1, game.nblives);
        Assert.False(game.gameUiInstance.PauseMenu.activeSelf);
        Assert.Equal(GameManager.GameState.Play, game.gamestate);
        // From the pause menu the video pays gold instead: 5 becomes 15.
        Play.Run("pause", "video");
        Assert.Equal(15, game.NbGold);
    }

    [Fact]
    public void BuyingTakesTheGoldAndShowsTheNextFighter()
    {
        // 500 gold and 225 hits allow the buy, and 50 gold is left afterwards, so the fighter cost
        // 450.
        GameManager game = Play.Start("IntroScenePlayerPrefs=10", "CurrentTraining=4", "NbGoldPlayerPrefs=500", "TotalHitPlayerPrefs=225");
        Assert.Contains("BuyButton: [button]", Play.Run("look"));
        string screen = Play.Run("buy");
        Assert.Equal(50, game.NbGold);
        Assert.Contains("NewCharacter: shown", screen);
        Assert.Contains("SOON", screen);
        Assert.True(game.PlayerList[1].activeSelf);
        Assert.False(game.PlayerList[0].activeSelf);
        Assert.Equal(1, Play.Saved("CharacterPlayerPrefs"));

        // With four fighters in the scene, the last one can be bought and is saved.
        GameScene.Register();
        EngineHost.Start(GameScene.Name, Play.Prefs("IntroScenePlayerPrefs=10", "CurrentTraining=4", "NbGoldPlayerPrefs=2300", "TotalHitPlayerPrefs=1300", "CharacterPlayerPrefs=2"));
        game = GameManager.instance;
        // Two plain objects extend PlayerList to four entries. With character 2 saved, a buy
        // activates index 3 and saves 3.
        game.PlayerList = game.PlayerList.Append(new GameObject("Fighter3")).Append(new GameObject("Fighter4")).ToArray();
        // One engine frame runs before the buy command.
        EngineHost.Step();
        Play.Run("buy");
        Assert.True(game.PlayerList[3].activeSelf);
        Assert.Equal(3, Play.Saved("CharacterPlayerPrefs"));
    }

    [Fact]
    public void MusicAndSoundSwitchIconsMixerAndSavedChoice()
    {
        GameManager game = Play.Start(Play.Trained);
        GameUI ui = game.gameUiInstance;
        // music off sets MusicVol to -100 and saves 0; sound on sets SfxVol to 0 and saves 1;
        // select plays the GUIMove sound.
        Play.Run("music off", "sound on", "select");
        Assert.True(ui.MusicOff.activeSelf && !ui.MusicOn.activeSelf && ui.SoundOn.activeSelf && !ui.SoundOff.activeSelf);
        game.MasterMixer.GetFloat("MusicVol", out float music);
        game.MasterMixer.GetFloat("SfxVol", out float sound);
        Assert.Equal(-100.0f, music);
        Assert.Equal(0.0f, sound);
        Assert.Equal(0, Play.Saved("MusicEnablePlayerPrefs"));
        Assert.Equal(1, Play.Saved("SoundEnablePlayerPrefs"));
        Assert.True(game.GUIMove.isPlaying);
    }

    [Fact]
    public void ResetClearsTheSavedProgress()
    {
        Play.Start("IntroScenePlayerPrefs=10", "CurrentTraining=4", "HighScorePlayerPrefs=300", "NbGoldPlayerPrefs=40", "CharacterPlayerPrefs=1", "TotalHitPlayerPrefs=30");
        Play.Run("reset");
        // Every progress key checked here reads 0 after reset; the intro key is not among them.
        foreach (string key in new[] { "HighScorePlayerPrefs", "CurrentTraining", "NbGoldPlayerPrefs", "CharacterPlayerPrefs", "TotalHitPlayerPrefs" })
            Assert.Equal(0, Play.Saved(key));
    }

    [Fact]
    public void PlayAndRestartLoadTheSceneAgainAndQuitEnds()
    {
        GameManager first = Play.Start(Play.Trained);
        // The handler count is sampled before the reloads and compared after restart, so loading
        // the scene twice must leave it unchanged.
        int handlers = Play.Handlers();
        // The play command loads asynchronously: the loading screen shows at once, and 0.1 s later
        // it is gone and a new GameManager has replaced the first.
        Assert.Contains("LoadScreen: Loading...", Play.Run("play Game"));
        Assert.Contains("LoadScreen: gone", Play.Run("wait 0.1"));
        GameManager second = GameManager.instance;
        Assert.NotSame(first, second);
        Play.Run("restart");
        Assert.NotSame(second, GameManager.instance);
        Assert.Equal(handlers, Play.Handlers());
        StringWriter log = new StringWriter();
        // Debug writes to standard error, so it is swapped for a StringWriter around quit to catch
        // the quit message, then put back.
        TextWriter error = System.Console.Error;
        System.Console.SetError(log);
        Play.Run("quit");
        System.Console.SetError(error);
        Assert.True(EngineHost.HasQuit);
        Assert.Contains("Quitting the Player", log.ToString());
    }

    [Fact]
    public void MessagesHideFiveSecondsAfterShowing()
    {
        MessageControl message = Play.Start(Play.Trained).DisplayMessage;
        message.ShowMessage("Keep going");
        // At 0.3 s plus 4.5 s, 4.8 s in all, the message still shows and is busy. One more second,
        // 5.8 s, hides it and makes it ready again.
        Assert.Contains("Message: Keep going", Play.Run("wait 0.3"));
        Assert.False(message.IsReady());
        Assert.DoesNotContain("Message", Play.Run("wait 4.5"));
        Assert.Contains("Message: gone", Play.Run("wait 1"));
        Assert.True(message.IsReady());
    }

    [Fact]
    public void CameraFollowsTheFighterAndTheShadowCopiesIt()
    {
        GameObject fighter = Play.Start(Play.Trained).PlayerList[0];
        Camera view = Camera.main;
        // The fighter stands at y 2; after a second the camera has eased to between 2.9 and 3.0,
        // about one unit above it.
        fighter.transform.position = new Vector3(1.0f, 2.0f);
        fighter.GetComponent<SpriteRenderer>().sprite = new Sprite();
        Play.Run("wait 1");
        Assert.InRange(view.transform.position.y, 2.9f, 3.0f);
        Assert.InRange(view.orthographicSize, 5.1f, 6.78f);
        AnimShadow shadow = Play.Find<AnimShadow>();
        // The shadow takes the fighter's x and the very same sprite object.
        Assert.Equal(1.0f, shadow.transform.position.x);
        Assert.Same(fighter.GetComponent<SpriteRenderer>().sprite, shadow.GetComponent<SpriteRenderer>().sprite);
        fighter.transform.position = new Vector3(1.0f, 5.0f);
        // CenterOnPlayer moves the camera at once: fighter y 5 plus one gives 6.
        Play.Find<CameraFollow>().CenterOnPlayer();
        Assert.Equal(6.0f, view.transform.position.y);
    }

    [Fact]
    public void SwipesPushTheBodyAndTapsOrHoldsStopIt()
    {
        Play.Start(Play.Trained);
        Rigidbody2D body = Play.Find<MoveSwipe>().GetComponent<Rigidbody2D>();
        Play.Run("swipe 300 400");
        // A swipe of 300 by 400 sets an x velocity of 3, checked to three decimals.
        Assert.Equal(3.0f, body.velocity.x, 3);
        // A tap stops the body and turns its gravity off.
        Play.Run("tap");
        Assert.Equal(0.0f, body.velocity.magnitude);
        Assert.Equal(0.0f, body.gravityScale);
        Play.Run("swipe 300 400");
        // A stationary touch is fed directly for one frame after a swipe, and it stops the body
        // too.
        EngineHost.SetTouch(TouchPhase.Stationary, Vector2.zero);
        EngineHost.Step();
        Assert.Equal(0.0f, body.velocity.magnitude);
        Assert.Equal(0.0f, body.gravityScale);
        // Gravity returns 0.1 s after the hold, so the body starts to fall.
        Play.Run("wait 0.1");
        Assert.Equal(1.0f, body.gravityScale);
        Assert.True(body.velocity.y < 0.0f);
    }

    [Fact]
    public void RecordWritesNumberedFramesAtItsFrameRate()
    {
        Play.Start(Play.Trained);
        string folder = Directory.CreateTempSubdirectory().FullName;
        // Frames go to a fresh temporary folder, so the file count covers this recording only.
        GameScene.Recorder.folder = folder;
        Play.Run("record", "wait 0.1");
        // While recording, the frame step is fixed at 0.04 s, that is 25 frames per second.
        Assert.Equal(0.04f, Time.deltaTime, 4);
        Play.Run("record");
        Assert.Equal(6, Directory.GetFiles(folder).Length);
        // The second record stops the capture; the newest frame is named after the previous frame
        // count, padded to four digits.
        Assert.True(File.Exists(Path.Combine(folder, $"Output_{Time.frameCount - 1:D04}.jpg")));
    }
}
