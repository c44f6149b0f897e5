/*
 * Drives whole levels through GamePlayManager and checks what the player sees and what is saved.
 * The tests cover the level 1 cutscene and start placement, and the story steps and their rewards.
 * They also cover kill counting, completion and failure panels with their ads and analytics, and
 * level unlocking, the rate-us panel, the timer and pause. Further tests check scene changes,
 * rewarded videos, ammo persistence, analytics timing, music and the tutorial. Each test starts
 * through the shared Play helper and moves time only with Engine.Run, so timing assertions are
 * measured from that start. The log and PlayerPrefs carry over between Play calls inside one test,
 * which several counts rely on.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void Level1PlaysTheCutsceneThenSendsThePlayerToThePhoneBooth()
    {
        GamePlayManager gpm = Play(1);
        Assert.True(Shown("level1"));
        Assert.False(Shown("HUD"));
        Assert.False(Shown("minimap"));
        // At 11.1 seconds the camera fade has reached 1 while the objective box is still hidden.
        // One more second moves the player to start1 and shows the phone booth objective.
        Engine.Run(11.1f);
        Assert.Equal(1f, iTween.cameraFadeAmount);
        Assert.False(Shown("objectiveBox"));
        Engine.Run(1f);
        Assert.Equal(Find("start1").transform.position, gpm.player.transform.position);
        Assert.Equal("Goto the nearest Phone Booth to call Cousin Vinnie!", TextOf("objectiveText"));
        Assert.True(Shown("level1Phone"));
    }

    [Fact]
    public void LaterLevelsNameTheirMissionGiverAndFromTenOnOnlyPlaceThePlayer()
    {
        GamePlayManager gpm = Play(7);
        Assert.True(Shown("level7") && Shown("mainCam"));
        Assert.Equal("Goto Boss Alphonse Place For Next Mission", TextOf("objectiveText"));
        Assert.Equal(Find("start7").transform.position, gpm.player.transform.position);

        // From level 10 on, the level only places the player: level 12 shows neither the main
        // camera nor the objective box.
        gpm = Play(12);
        Assert.True(Shown("level12"));
        Assert.False(Shown("mainCam") || Shown("objectiveBox"));
        Assert.Equal(Find("start12").transform.position, gpm.player.transform.position);
    }

    [Fact]
    public void TestModeTakesTheLevelFromTheInspector()
    {
        // The setup callback turns on testMode and picks level 3, so the level that starts comes
        // from lm rather than from the number passed to Play.
        Play(1, gpm => { gpm.lm.testMode = true; gpm.lm.level = 3; });
        Assert.Equal(3, GameConstants.activeLevel);
        Assert.True(Shown("level3"));
        Assert.False(Shown("level1"));
    }

    [Theory]
    [InlineData(1, 28, 100, "Vinnie: Hello!")]
    [InlineData(2, 10, 200, "Tony: Shoot Cuz!")]
    [InlineData(3, 13, 200, "Tony: What Happened Vinnie!")]
    [InlineData(4, 19, 300, "Tony: Whats Up Cuz, Whats the Good News?")]
    [InlineData(5, 10, 300, "Donald: Tony! I Got Some Important Work For You")]
    [InlineData(6, 14, 400, "Donald: Tony! I Got Some Good News for You")]
    [InlineData(7, 14, 400, "Alphonse: Tony! Tony! Tony! Its Nice to Meet You")]
    [InlineData(8, 10, 500, "Alphonse: Tony! I was just thinking about You")]
    [InlineData(9, 13, 500, "Tony: Boss! Whats the Matter You Look Worried! ")]
    public void EachStoryWalksItsLinesThenPaysAndCompletes(int level, int steps, int reward, string firstLine)
    {
        GamePlayManager gpm = Play(level);
        var lines = new List<string>();
        // Each gameControl call advances one story step. A line is recorded only while the dialog
        // box is shown and its text differs from the last one kept, so a line that stays up for
        // several steps counts once.
        for (int step = 1; step <= steps; step++)
        {
            Assert.False(Shown("levelCompletePanel"));
            gpm.gameControl();
            if (Shown("dialogBox") && lines.LastOrDefault() != TextOf("dialogText")) lines.Add(TextOf("dialogText"));
        }
        Assert.Equal(firstLine, lines[0]);
        Assert.True(lines.Count >= 4);
        Assert.True(Shown("levelCompletePanel"));
        // Rewards rise with the level pairs: level 1 pays 100, levels 2 and 3 pay 200, up to 500
        // for levels 8 and 9.
        Assert.Equal(reward, Cash);
        Assert.Equal(1, gpm.objectiveCount);
    }

    [Fact]
    public void KillsCountOnceAndCompleteAndPayLevelFiveTwoSecondsAfterTheFourth()
    {
        GamePlayManager gpm = Play(5);
        // Nine steps stop one short of the ten that complete level 5 in the story test, leaving
        // the four enemies to finish it.
        for (int step = 1; step <= 9; step++) gpm.gameControl();
        EnemyAI[] enemies = Enumerable.Range(1, 4).Select(i => Find("enemy" + i).GetComponent<EnemyAI>()).ToArray();
        enemies[0].Damage(100);
        // A second hit on an enemy that is already dead must not raise the dead count past 1.
        enemies[0].Damage(100);
        Assert.Equal(1, GameConstants.enemyDeadCount);
        foreach (EnemyAI enemy in enemies.Skip(1)) enemy.Damage(100);
        // After 1.9 seconds enemy1 is already gone but the panel is not shown. At 2.1 seconds it
        // is shown, so completion waits about two seconds after the fourth kill.
        Engine.Run(1.9f);
        Assert.False(Shown("levelCompletePanel"));
        Assert.False(Find("enemy1"));
        Engine.Run(0.2f);
        Assert.True(Shown("levelCompletePanel"));
        Assert.Equal(300, Cash);
    }

    [Fact]
    public void ThreeKillsInLevelFourAdvanceTheStory()
    {
        GamePlayManager gpm = Play(4);
        // Each of the three enemies takes 60 damage twice. After the first round the objective
        // stays at 1, and after the second it moves to 2.
        for (int i = 1; i <= 3; i++) Find("enemy" + i).GetComponent<EnemyAI>().Damage(60);
        Engine.Run(0);
        Assert.Equal(1, gpm.objectiveCount);
        for (int i = 1; i <= 3; i++) Find("enemy" + i).GetComponent<EnemyAI>().Damage(60);
        Engine.Run(0);
        Assert.Equal(2, gpm.objectiveCount);
        Assert.True(Shown("vinniePoint"));
    }

    [Fact]
    public void LevelCompleteShowsThePanelUnlocksLogsAndStopsTimeOnce()
    {
        GamePlayManager gpm = Play(3);
        gpm.player.GetComponent<vAmmoManager>().ammos[0].count = 5;
        gpm.LevelComplete();
        // The second call must change nothing: one analytics event, one interstitial, unlocked
        // levels 4. The pistol count saved from ammos[0] is 5.
        gpm.LevelComplete();
        Assert.True(Shown("levelCompletePanel"));
        Assert.False(Shown("HUD") || Shown("minimap"));
        Assert.Equal(4, GameConstants.activeLevel);
        Assert.Equal(4, PlayerPrefs.GetInt(GameConstants.unlockedLevels));
        Assert.Equal(1, Count(Log, "Analytics progression event: Complete GamePlay:Level 3"));
        Assert.Equal(1, Count(Log, "AdMob interstitial shown"));
        Assert.Equal(5, PlayerPrefs.GetInt(GameConstants.pistol));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void NextLevelUnlocksOnlyPastTheHighestLevel()
    {
        PlayerPrefs.SetInt(GameConstants.unlockedLevels, 5);
        // With 5 already unlocked, finishing level 3 moves play to 4 but leaves the stored value
        // at 5. Only finishing level 5 raises it to 6.
        GamePlayManager gpm = Play(3);
        gpm.nextLevel();
        Assert.Equal(4, GameConstants.activeLevel);
        Assert.Equal(5, PlayerPrefs.GetInt(GameConstants.unlockedLevels));
        GameConstants.activeLevel = 5;
        gpm.nextLevel();
        Assert.Equal(6, PlayerPrefs.GetInt(GameConstants.unlockedLevels));
    }

    [Fact]
    public void RateUsPanelComesEveryThirdCompletionUnlessRated()
    {
        GamePlayManager gpm = Play(2);
        gpm.toggleRatePanel(true);
        gpm.toggleRatePanel(true);
        Assert.False(Shown("rateUsPanel"));
        // Only the third request shows the panel. After RateUs opens the link, three more requests
        // show nothing.
        gpm.toggleRatePanel(true);
        Assert.True(Shown("rateUsPanel"));
        gpm.RateUs();
        Assert.Contains("URL opened: " + GameConstants.rateUsLink, Log);
        Assert.False(Shown("rateUsPanel"));
        for (int i = 0; i < 3; i++) gpm.toggleRatePanel(true);
        Assert.False(Shown("rateUsPanel"));
    }

    [Fact]
    public void FailingShowsThePanelOnceAndAlternatesChartboostAndAdmob()
    {
        GamePlayManager gpm = Play(2);
        gpm.player.GetComponent<vAmmoManager>().ammos[1].count = 9;
        // The first failure is forced through the flag and shows a Chartboost interstitial. The
        // second, in a fresh run, drops health to 1 and shows the AdMob one, so the services
        // alternate across failures.
        GameConstants.isLevelFail = true;
        Engine.Run(0.1f);
        Assert.True(Shown("levelFailPanel"));
        Assert.False(Shown("HUD"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(9, PlayerPrefs.GetInt(GameConstants.smg));
        Assert.Equal(1, Count(Log, "Analytics progression event: Fail GamePlay:Level 2"));
        Assert.Equal(1, Count(Log, "Chartboost interstitial shown"));
        Assert.DoesNotContain("AdMob interstitial shown", Log);

        gpm = Play(2);
        gpm.health.value = 1;
        Engine.Run(0.1f);
        Assert.True(Shown("levelFailPanel"));
        Assert.Equal(1, Count(Log, "Chartboost interstitial shown"));
        Assert.Equal(1, Count(Log, "AdMob interstitial shown"));
    }

    [Theory]
    [InlineData(1, 360)]
    [InlineData(2, 150)]
    [InlineData(8, 600)]
    [InlineData(10, 500)]
    [InlineData(11, 300)]
    public void EachLevelHasItsTime(int level, float seconds)
    {
        GamePlayManager gpm = Play(level);
        // The timer may already have ticked a little by the time Play returns, so up to 0.1
        // seconds below the level's time is accepted.
        Assert.InRange(gpm.time.timeLeft, seconds - 0.1f, seconds);
    }

    [Fact]
    public void TimerShowsMinutesAndSecondsClampsAt59AndEndsTheGameAtOneSecond()
    {
        GamePlayManager gpm = Play(2);
        // 150 seconds reads 2:30, and 59.7 reads 0:59, so seconds are cut off, not rounded up to
        // 60.
        Assert.Equal("2:30", TextOf("timer"));
        gpm.time.timeLeft = 59.7f;
        Engine.Run(0);
        Assert.Equal("0:59", TextOf("timer"));
        gpm.time.timeLeft = 2.05f;
        // From 2.05, one second leaves 1.05 and no failure. Another 0.1 leaves 0.95 and the level
        // fails, with the timer frozen at 0:01.
        Engine.Run(1f);
        Assert.False(Shown("levelFailPanel"));
        Engine.Run(0.1f);
        Assert.True(Shown("levelFailPanel"));
        Assert.Equal("0:01", TextOf("timer"));
    }

    [Fact]
    public void PauseStopsTimeAndResumeRestoresTheHudThenClearsPauseCheckLater()
    {
        GamePlayManager gpm = Play(2);
        gpm.pauseGame();
        Assert.True(Shown("pausePanel"));
        Assert.False(Shown("HUD"));
        Assert.Equal(0f, Time.timeScale);
        gpm.resumeGame();
        Assert.True(Shown("HUD") && Shown("minimap"));
        Assert.False(Shown("pausePanel"));
        // pauseCheck stays true 0.3 seconds after resuming and is cleared by 0.45 seconds, giving
        // a short window after the pause ends.
        Engine.Run(0.3f);
        Assert.True(GameConstants.pauseCheck);
        Engine.Run(0.15f);
        Assert.False(GameConstants.pauseCheck);
    }

    [Fact]
    public void LeavingTheLevelLoadsEachScene()
    {
        GamePlayManager gpm = Play(2);
        gpm.toMainMenu();
        Assert.Equal("MainMenu", Scene);
        Play(2).gotoLevelSelection();
        Assert.Equal("LevelSelection", Scene);
        Play(2).toVehicleSelection();
        Assert.Equal("CharacterSelection", Scene);
        Play(2).toMainMenuWithAd();
        Assert.Equal("MainMenu", Scene);
        Play(2).restartGameWithAd();
        Assert.Equal(Scenes.GamePlay, Scene);
        // The log holds all five exits, and only some of them show an interstitial; together they
        // add up to three.
        Assert.Equal(3, Count(Log, "AdMob interstitial shown"));
    }

    [Fact]
    public void ACompletedLevelRestartsAsItself()
    {
        GamePlayManager gpm = Play(3);
        gpm.LevelComplete();
        // LevelComplete moves activeLevel ahead, yet the restart must replay level 3 with the
        // panel hidden and time running again.
        gpm.restartGame();
        Engine.Run(0);
        Assert.Equal(3, GameConstants.activeLevel);
        Assert.True(Shown("level3"));
        Assert.False(Shown("levelCompletePanel"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AFinishedUnityVideoSkipsTheLevelAndOtherResultsSayWhy()
    {
        Scenes.Open("2");
        GamePlayManager gpm = Find("GameManager").GetComponent<GamePlayManager>();
        // The scene is opened directly, so the first request fails with the not-ready message.
        // HandleShowResult is private and is invoked by reflection to feed a skipped result.
        gpm.ShowRewardedAd();
        Assert.Equal("No Reward At the Moment", TextOf("rewardText"));
        Engine.Run(0);
        typeof(GamePlayManager).GetMethod("HandleShowResult", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(gpm, new object[] { ShowResult.Skipped });
        Assert.Equal("No Reward At the Moment Or No Internet!", TextOf("rewardText"));
        // Once an ad can show, a finished result in the test setup skips level 2, making level 3
        // active and opening level selection.
        gpm.ShowRewardedAd();
        Assert.Equal(3, GameConstants.activeLevel);
        Assert.Equal("LevelSelection", Scene);
    }

    [Fact]
    public void AnAdmobRewardSkipsTheLevelOnceTheVideoHasLoaded()
    {
        GamePlayManager gpm = Play(4);
        gpm.showAdmobRewardedVideo();
        Assert.Equal("No Reward At the Moment", TextOf("rewardText"));
        // The video counts as loaded only after about a second. The second request then skips
        // level 4 to 5.
        Engine.Run(1.1f);
        gpm.showAdmobRewardedVideo();
        Assert.Equal(5, GameConstants.activeLevel);
        Assert.Equal("LevelSelection", Scene);
    }

    [Fact]
    public void AmmoIsLoadedAtStartAndSavedOnLeaving()
    {
        // Rifle ammo is slot 3. The stored total fills the ammo slot, and the loaded value fills
        // the gun's magazine.
        PlayerPrefs.SetInt(GameConstants.rifle, 30);
        PlayerPrefs.SetInt(GameConstants.rifleLoaded, 7);
        GamePlayManager gpm = Play(2);
        vAmmoManager ammo = gpm.player.GetComponent<vAmmoManager>();
        Assert.Equal(30, ammo.ammos[3].count);
        Assert.Equal(7, gpm.Guns[3].GetComponent<vShooterWeapon>().ammo);
        Assert.Equal(30, ammo.totalAmmo);
        ammo.ammos[3].count = 12;
        gpm.restartGame();
        // A restart writes the current count of 12 back to the rifle key.
        Assert.Equal(12, PlayerPrefs.GetInt(GameConstants.rifle));
    }

    [Fact]
    public void AnalyticsLogsTheStartAndTheMinutesPlayedOnQuit()
    {
        Play(2);
        Assert.Contains("Analytics design event: screenName:GamePlay:2", Log);
        Assert.Contains("Analytics progression event: Start GamePlay:Level 2", Log);
        // 61 seconds of play is logged as 1.0 minute only when the game quits.
        Engine.Run(61f);
        Engine.Quit();
        Assert.Contains("Analytics design event: GamePlay:MinutesPlayed:GreaterThanOne:1.0", Log);
    }

    [Fact]
    public void OneMusicObjectSurvivesRestartsAndPlaysLowInGameplay()
    {
        GamePlayManager gpm = Play(2);
        GameObject music = GameObject.FindGameObjectWithTag("Music");
        Assert.Equal(0.3f, music.GetComponent<AudioSource>().volume);
        gpm.restartGame();
        Engine.Run(0);
        // After a restart exactly one Music object exists, and it is the same instance as before.
        Assert.Same(music, Assert.Single(GameObject.FindGameObjectsWithTag("Music")));
    }

    [Fact]
    public void TheTutorialStaysHiddenOnceDismissed()
    {
        GamePlayManager gpm = Play(2);
        gpm.setTutorial();
        Assert.False(Shown("tutorial"));
        gpm.restartGame();
        Engine.Run(0);
        // Dismissing the tutorial is remembered, so it stays hidden after a restart.
        Assert.False(Shown("tutorial"));
    }
}
