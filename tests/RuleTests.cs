/*
 * Checks the rules the job tests rest on with the same Game.Run commands and Play helpers, reading
 * scene fields and saved ObscuredPrefs after each step. JellyOfColour picks a jelly on screen by
 * colour, and FloatComparer lets positions be compared within 0.001. The Korean test sets
 * CurrentUICulture only around its own launch and restores it in finally. As in the job tests,
 * STAR, score and stage values carry 123 on top of what is shown.
 */
using System.Globalization;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The rules the jobs rest on: colours, splits, waves and bosses, the end of a run, the shop, the store,
// the reward timer, the back key, skipping waves and the challenge's rewards and items.
public class RuleTests
{
    /// <summary>
    /// Matches jellyNum, the colour, among active Jelly-tagged objects; First throws if none has
    /// that colour.
    /// </summary>
    static GameObject JellyOfColour(int colour)
    {
        return Play.Jellies().First(j => j.GetComponent<JellyControl>().jellyNum == colour);
    }

    /// <summary>
    /// In challenge stage 0 a ball breaks only a jelly of its own colour: the first hit on jellyNum
    /// 1 repaints Ball_0 to colour 1 with one change effect, and the second breaks it. The rainbow
    /// ball from item 4 breaks the colour 0 jelly while Ball_0 is still colour 1, which clears the
    /// two-jelly stage (window 14).
    /// </summary>
    [Fact]
    public void ABallBreaksItsOwnColourAndTakesAnother()
    {
        Game game = Play.Launch();
        Play.Start(game, 2, 0);
        BallControl ball = game.scene.gameManager._ballControl[0];
        GameObject yellow = JellyOfColour(1);
        Play.Hit(game, "Ball_0", yellow);
        Assert.True(yellow.activeSelf);
        Assert.Equal(1, ball.ballNum);
        Assert.Equal(ball.ballColor[1], ball._spriteRenderer.color);
        Assert.Equal(1, Play.Active("BallChangeEffect_1_"));
        Play.Hit(game, "Ball_0", yellow);
        Assert.False(yellow.activeSelf);

        game.Run("call PlayerControl.ItemActive 4");
        GameObject red = JellyOfColour(0);
        Assert.Equal(1, ball.ballNum);
        Play.Hit(game, "RainbowBall_0", red);
        Assert.False(red.activeSelf);
        Assert.Equal(14, game.scene.uiManager.openWindow);
    }

    /// <summary>
    /// A jellyCode 0 jelly splits into two jellyCode 1 halves 0.3 either side of it, in its colour;
    /// a half splits into jellyCode 2, and a jellyCode 2 jelly just disappears. Three hits of one
    /// point each give a score field of 126.
    /// </summary>
    [Fact]
    public void ABigJellySplitsIntoTwoOfTheNextSizeAndASmallOneDoesNot()
    {
        Game game = Play.Launch();
        Play.Start(game, 0);
        GameObject big = Play.Jellies().First(j => j.GetComponent<JellyControl>().jellyCode == 0);
        Play.Hit(game, "Ball_0", big);
        var halves = Play.Jellies().Where(j => j.GetComponent<JellyControl>().jellyCode == 1).ToList();
        Assert.Equal(2, halves.Count);
        // The halves' x values are sorted to line up with left then right.
        Assert.Equal(new[] { big.transform.position.x - 0.3f, big.transform.position.x + 0.3f }, halves.Select(j => j.transform.position.x).OrderBy(x => x), new FloatComparer());
        Assert.All(halves, j => Assert.Equal(big.GetComponent<JellyControl>().jellyNum, j.GetComponent<JellyControl>().jellyNum));
        Play.Hit(game, "Ball_0", halves[0]);
        GameObject small = Play.Jellies().First(j => j.GetComponent<JellyControl>().jellyCode == 2);
        int count = Play.Jellies().Count;
        Play.Hit(game, "Ball_0", small);
        Assert.Equal(count - 1, Play.Jellies().Count);
        Assert.Equal(126, game.scene.gameManager.score);
    }

    /// <summary>
    /// Treats floats within 0.001 as equal; every value hashes to 0, so only Equals decides, which
    /// is all the sequence comparison above uses.
    /// </summary>
    class FloatComparer : System.Collections.Generic.IEqualityComparer<float>
    {
        public bool Equals(float a, float b) { return System.Math.Abs(a - b) < 0.001f; }
        public int GetHashCode(float f) { return 0; }
    }

    /// <summary>
    /// When the last three jellies are small, 2.1 s later the finishItDialog shows and balls grow
    /// to scale 1.5; clearing the wave puts them back to 1.
    /// </summary>
    [Fact]
    public void TheLastFewJelliesMakeBigBalls()
    {
        Game game = Play.Launch();
        Play.Start(game, 0);
        // Runs until exactly three jellies are left, all jellyCode 2; ordering by jellyCode hits
        // the biggest first, so big ones are split down before small ones are broken.
        while (Play.Jellies().Count(j => j.GetComponent<JellyControl>().jellyCode == 2) != 3 || Play.Jellies().Count > 3)
        {
            Play.Hit(game, "Ball_0", Play.Jellies().OrderBy(j => j.GetComponent<JellyControl>().jellyCode).First());
        }
        game.Run("wait 2.1");
        Assert.True(game.scene.gameManager.finishItDialog.activeSelf);
        Assert.Equal(1.5f, game.scene.gameManager.ball[0].transform.localScale.x);
        Play.ClearWave(game);
        Assert.Equal(1f, game.scene.gameManager.ball[0].transform.localScale.x);
    }

    /// <summary>
    /// Setting stageLevel to 9 and clearing the wave reaches wave 10, which shows
    /// bossJellyObject[1] instead of tagged jellies. The boss survives two hits, leaving two
    /// BossEffect_, falls on the third into one Puff_, moves the run to wave 11 and three seconds
    /// later has paid one star.
    /// </summary>
    [Fact]
    public void WaveTenBringsABossThatTakesThreeHitsAndDropsAStar()
    {
        Game game = Play.Launch();
        Play.Start(game, 0);
        game.scene.gameManager.stageLevel = 9;
        Play.ClearWave(game);
        game.Run("wait 1.2");
        GameObject boss = game.scene.gameManager.bossJellyObject[1];
        Assert.True(boss.activeSelf);
        Assert.Empty(Play.Jellies());
        game.Run("wait 3");
        int stars = game.scene.gameManager.star;
        Play.Hit(game, "Ball_0", boss);
        Play.Hit(game, "Ball_0", boss);
        Assert.True(boss.activeSelf);
        Assert.Equal(2, Play.Active("BossEffect_"));
        Play.Hit(game, "Ball_0", boss);
        Assert.False(boss.activeSelf);
        Assert.Equal(1, Play.Active("Puff_"));
        Assert.Equal(11, game.scene.gameManager.stageLevel);
        game.Run("wait 3");
        Assert.Equal(stars + 1, ObscuredPrefs.GetInt("STAR", 0));
        Assert.NotEmpty(Play.Jellies());
    }

    /// <summary>
    /// The rainbow ball counts as a ball: while it is up, three balls in the water do not end the
    /// run, and its own fall does. A jelly reaching the water ends the run at once with the revive
    /// offer (window 10).
    /// </summary>
    [Fact]
    public void TheRunEndsOnlyWhenNoBallIsLeftOrAJellyReachesTheBottom()
    {
        Game game = Play.Launch();
        Play.Start(game, 0);
        game.Run("call PlayerControl.ItemActive 4");
        game.Run("enter Ball_0 Water");
        game.Run("enter Ball_1 Water");
        game.Run("enter Ball_2 Water");
        Assert.False(game.scene.gameManager.gameOver);
        game.Run("enter RainbowBall_0 Water");
        Assert.True(game.scene.gameManager.gameOver);

        game = Play.Launch(false);
        Play.Start(game, 0);
        game.Run("enter " + Play.Jellies()[0].name + " Water");
        Assert.True(game.scene.gameManager.gameOver);
        Assert.Equal(10, game.scene.uiManager.openWindow);
    }

    /// <summary>
    /// The revive restarts the run in fever; losing every ball again skips the offer and opens
    /// window 11. In challenge mode the loss opens window 15 and the fail window instead.
    /// </summary>
    [Fact]
    public void ReviveIsOfferedOnceAndOnlyInEndless()
    {
        Game game = Play.Launch();
        Play.Start(game, 0);
        Play.AllBallsInWater(game);
        Assert.Equal(10, game.scene.uiManager.openWindow);
        game.Run("call GameManager.Revive");
        game.Run("call PlayerControl.Revive");
        game.Run("wait 0.1");
        Assert.False(game.scene.gameManager.gameOver);
        Assert.True(game.scene.playerControl.fever);
        game.Run("wait 4");
        Play.AllBallsInWater(game);
        Assert.Equal(11, game.scene.uiManager.openWindow);

        Play.Start(game, 2, 0);
        Play.AllBallsInWater(game);
        Assert.Equal(15, game.scene.uiManager.openWindow);
        Assert.True(game.scene.gameManager.failWindow.gameObject.activeSelf);
    }

    /// <summary>
    /// With three stages cleared, losing challenge stage 3 and resuming opens the review window
    /// (openWindow 7). After MoveOut closes it, the same loss does not show it again.
    /// </summary>
    [Fact]
    public void TheReviewIsAskedOnceWhenAChallengeRunEnds()
    {
        Game game = Play.LaunchWith(("CLEAR_STAGE", 123 + 3));
        Play.Start(game, 2, 3);
        Play.AllBallsInWater(game);
        game.Run("call UIManager.Resume");
        game.Run("wait 0.2");
        Assert.True(game.scene.uiManager.reviewWindow.gameObject.activeSelf);
        Assert.Equal(7, game.scene.uiManager.openWindow);
        game.scene.uiManager.reviewWindow.MoveOut();
        Play.Start(game, 2, 3);
        Play.AllBallsInWater(game);
        game.Run("call UIManager.Resume");
        Assert.False(game.scene.uiManager.reviewWindow.gameObject.activeSelf);
    }

    /// <summary>
    /// The share dialog shows when a run ends; ShareOn pays 50 stars about a second later, and the
    /// next run's end no longer shows the dialog.
    /// </summary>
    [Fact]
    public void TheShareRewardIsPaidOnce()
    {
        Game game = Play.Launch();
        Play.Start(game, 0);
        Play.AllBallsInWater(game);
        Assert.True(game.scene.gameManager.shareDialog.activeSelf);
        game.Run("call GameManager.ShareOn");
        game.Run("wait 1.1");
        Assert.Equal(123 + 50, ObscuredPrefs.GetInt("STAR", 0));
        Play.Start(game, 0);
        Play.AllBallsInWater(game);
        Assert.False(game.scene.gameManager.shareDialog.activeSelf);
    }

    /// <summary>
    /// Ball 16 with bar 5 makes set 5, shown as "+25 % ". Eight one-point hits end as 10 points, 8
    /// × 1.25, also saved as the best score, 133. Choosing ball 0 breaks the set and hides its
    /// effect.
    /// </summary>
    [Fact]
    public void AMatchingBallAndBarGiveTheSetBonusAtGameOver()
    {
        Game game = Play.LaunchWith(("STAR", 123 + 2000), ("BALL_LOCK_16", 1), ("BALL_NUM", 16));
        game.Run("call ShopManager.WantBuyBar 5");
        game.Run("call ShopManager.Buy");
        Assert.Equal(5, game.scene.gameManager.setNum);
        Assert.Equal("+25 % ", game.scene.shopManager.setBonusScoreLabel.text);
        Assert.True(game.scene.shopManager.setEffect.activeSelf);
        Play.Start(game, 0);
        for (int i = 0; i < 8; i++)
        {
            Play.HitAJelly(game);
        }
        Play.AllBallsInWater(game);
        game.Run("call UIManager.NoContinue");
        game.Run("wait 2");
        Assert.Equal("10", game.scene.gameManager.scoreLabel.text);
        Assert.Equal(123 + 10, ObscuredPrefs.GetInt("BEST_SCORE", 0));
        game.Run("call ShopManager.ChoiceBall 0");
        Assert.Equal(0, game.scene.gameManager.setNum);
        Assert.False(game.scene.shopManager.setEffect.activeSelf);
    }

    /// <summary>
    /// An approved purchase of item 2 opens window 23, adds 2500 stars, counts one purchase and
    /// logs a star_2500 transaction; the next, unapproved, fails in window 25 with no stars. A
    /// purchase queued as owed is paid, 1100 stars, when the game next starts.
    /// </summary>
    [Fact]
    public void APaidPurchaseOrAnOwedOneGivesStars()
    {
        Game game = Play.Launch();
        UnityPlayerActivity.current.ApproveNextPurchase();
        game.Run("call IAPManager.Purchase 2");
        game.Run("wait 0.1");
        Assert.Equal(23, game.scene.uiManager.openWindow);
        Assert.Equal(123 + 2500, ObscuredPrefs.GetInt("STAR", 0));
        Assert.Equal(1, ObscuredPrefs.GetInt("BUY_COUNT", 0));
        Assert.Contains(game.scene.gameManager.googleAnalytics.hits, h => h.StartsWith("transaction") && h.Contains("star_2500"));
        game.Run("call IAPManager.Purchase 2");
        game.Run("wait 0.1");
        Assert.Equal(25, game.scene.uiManager.openWindow);
        Assert.Equal(123 + 2500, ObscuredPrefs.GetInt("STAR", 0));

        // A new UnityPlayerActivity.current replaces the one used above, so the relaunched game
        // meets the queued cbking_iap_02.
        UnityPlayerActivity.current = new UnityPlayerActivity();
        UnityPlayerActivity.current.QueueOwedPurchase("cbking_iap_02");
        game = Play.Launch(false);
        game.Run("wait 0.1");
        Assert.Equal(123 + 2500 + 1100, ObscuredPrefs.GetInt("STAR", 0));
    }

    /// <summary>
    /// Five seconds pass in all, two of them paused, so about 295 of 300 seconds are left: "4:55"
    /// gives 4 × 60 + 55 = 295, and the range down to 293 allows for timing.
    /// </summary>
    [Fact]
    public void TheFreeStarTimerKeepsCountingWhileTheAppIsPaused()
    {
        Game game = Play.Launch();
        game.Run("call UIManager.RewardStar");
        game.Run("wait 2");
        game.Run("pause");
        game.Run("wait 2");
        game.Run("resume");
        game.Run("wait 1");
        string[] parts = game.scene.uiManager.rewardStarCountLabel.text.Split(':');
        int left = int.Parse(parts[0]) * 60 + int.Parse(parts[1]);
        Assert.InRange(left, 293, 295);
    }

    /// <summary>
    /// The back key clicks the open window's back button: options (window 1) returns openWindow to
    /// -1, while the star shop's button leaves it at 22.
    /// </summary>
    [Theory]
    [InlineData(1, -1, "optionBackButton")]
    [InlineData(22, 22, "starShopBackButton")]
    public void TheBackKeyClosesTheOpenWindow(int window, int after, string button)
    {
        Game game = Play.Launch();
        game.Run("call UIManager.OpenWindowSet " + window);
        Assert.Contains("Button clicked: UIManager." + button, game.Run("key escape"));
        Assert.Equal(after, game.scene.uiManager.openWindow);
    }

    /// <summary>
    /// During play the back key clicks pauseButton; the test calls Pause itself, which stops time
    /// and shows the pause window. The next back key clicks resumeButton with openWindow at 3, and
    /// DelayResume brings back full speed.
    /// </summary>
    [Fact]
    public void TheBackKeyPausesAPlayedGameAndResumesIt()
    {
        Game game = Play.LaunchWith(("FIRST_TUTORIAL", 5));
        Play.Start(game, 0);
        Assert.Contains("Button clicked: UIManager.pauseButton", game.Run("key escape"));
        game.Run("call UIManager.Pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(game.scene.uiManager.pauseWindow.gameObject.activeSelf);
        Assert.Contains("Button clicked: UIManager.resumeButton", game.Run("key escape"));
        Assert.Equal(3, game.scene.uiManager.openWindow);
        game.Run("call UIManager.DelayResume");
        Assert.Equal(1f, Time.timeScale);
    }

    /// <summary>
    /// With MAX_WAVE 12 the skip costs 30 stars and starts wave 6 with WAVE_SCORE_6, 163, shown as
    /// 40. One star short opens window 34 and the not-enough-money window and spends nothing; with
    /// exactly 30 the skip leaves STAR at 123.
    /// </summary>
    [Fact]
    public void SkippingFromALongRunStartsHalfWayAndTooFewStarsWarn()
    {
        Game game = Play.LaunchWith(("MAX_WAVE", 12), ("WAVE_SCORE_6", 123 + 40), ("STAR", 123 + 29), ("FIRST_TUTORIAL", 5));
        Play.Start(game, 0);
        Assert.Equal("30", game.scene.uiManager.waveWindowStarLabel.text);
        game.Run("call GameManager.SkipWave");
        Assert.Equal(34, game.scene.uiManager.openWindow);
        Assert.True(game.scene.shopManager.notEnoughMoneyWindow.gameObject.activeSelf);
        Assert.Equal(123 + 29, ObscuredPrefs.GetInt("STAR", 0));

        game = Play.LaunchWith(("MAX_WAVE", 12), ("WAVE_SCORE_6", 123 + 40), ("STAR", 123 + 30), ("FIRST_TUTORIAL", 5));
        Play.Start(game, 0);
        game.Run("call GameManager.SkipWave");
        Assert.Equal("WAVE 6", game.scene.gameManager.stageLevelLabel.text);
        Assert.Equal("40", game.scene.gameManager.scoreLabel.text);
        Assert.Equal(123, ObscuredPrefs.GetInt("STAR", 0));
    }

    /// <summary>
    /// Challenge stage 19's first clear opens window 23, pays at least 60 stars and marks
    /// CHALLENGE_REWARD_0. A second clear shows window 14 without StageClearStar and adds at most 4
    /// stars.
    /// </summary>
    [Fact]
    public void AChallengeRewardIsPaidOnlyTheFirstTime()
    {
        Game game = Play.Launch();
        Play.Start(game, 2, 19);
        Play.BreakJellies(game);
        Assert.Equal(23, game.scene.uiManager.openWindow);
        game.Run("wait 2");
        int stars = ObscuredPrefs.GetInt("STAR", 0);
        Assert.True(stars >= 123 + 50 + 10);
        Assert.Equal(1, ObscuredPrefs.GetInt("CHALLENGE_REWARD_0", 0));
        Play.Start(game, 2, 19);
        Play.BreakJellies(game);
        game.Run("wait 2");
        Assert.Equal(14, game.scene.uiManager.openWindow);
        Assert.False(game.scene.gameManager.StageClearStar.activeSelf);
        Assert.InRange(ObscuredPrefs.GetInt("STAR", 0) - stars, 0, 4);
    }

    /// <summary>
    /// The first use of challenge item 0 is free: toggled on while the paddle is released, one more
    /// release and press later there are four balls, CHALLENGE_ITEM_USE_0 is saved and no star is
    /// spent. In the next game item 0 shows its price, and with no stars choosing it opens window
    /// 34 and leaves slowItemToggle[1] hidden.
    /// </summary>
    [Fact]
    public void ChallengeItemsAreFreeOnceThenCostStars()
    {
        Game game = Play.Launch();
        Play.Start(game, 2, 0);
        game.Run("call PlayerControl.Press false");
        Assert.True(game.scene.playerControl.slowItemBox.activeSelf);
        Assert.True(game.scene.playerControl.free[0].activeSelf);
        game.Run("call PlayerControl.SlowItemOnOff 0");
        game.Run("call PlayerControl.Press true");
        game.Run("call PlayerControl.Press false");
        game.Run("call PlayerControl.Press true");
        game.Run("wait 0.3");
        Assert.Equal(4, Play.Active("Ball_"));
        Assert.True(ObscuredPrefs.GetBool("CHALLENGE_ITEM_USE_0", false));
        game.Run("call PlayerControl.Press false");
        game.Run("call PlayerControl.SlowItemOnOff 0");
        Assert.Equal(123, game.scene.gameManager.star);
        Play.Start(game, 2, 0);
        game.Run("call PlayerControl.Press false");
        Assert.True(game.scene.playerControl.price[0].activeSelf);
        game.Run("call PlayerControl.SlowItemOnOff 0");
        Assert.Equal(34, game.scene.uiManager.openWindow);
        Assert.False(game.scene.playerControl.slowItemToggle[1].activeSelf);
    }

    /// <summary>
    /// With CLEAR_STAGE 133, ten stages, stage10Lock[1] is shown. OpenStage 3 changes nothing;
    /// OpenStage 2 opens the stage reward window (32), whose button saves OPEN_LOCK_STAGE 2, and
    /// after a restart stage10Lock[1] is hidden but stage10Lock[2] is not.
    /// </summary>
    [Fact]
    public void AFinishedStageBlockOpensTheNextThroughTheRewardWindow()
    {
        Game game = Play.LaunchWith(("CLEAR_STAGE", 123 + 10));
        Assert.True(game.scene.gameManager.stage10Lock[1].activeSelf);
        game.Run("call GameManager.OpenStage 3");
        Assert.Equal(0, game.scene.uiManager.openWindow);
        game.Run("call GameManager.OpenStage 2");
        Assert.Equal(32, game.scene.uiManager.openWindow);
        Assert.True(game.scene.gameManager.stageRewardWindow.gameObject.activeSelf);
        game.Run("call UIManager.RewardButtonClick");
        game.Run("wait 1.1");
        Assert.Equal(2, ObscuredPrefs.GetInt("OPEN_LOCK_STAGE", 0));
        game = Play.Launch(false);
        Assert.False(game.scene.gameManager.stage10Lock[1].activeSelf);
        Assert.True(game.scene.gameManager.stage10Lock[2].activeSelf);
    }

    /// <summary>
    /// Bar 4 turns item 2 into a SuperLaser_, whose beam breaks a jelly after 1.1 s. Choosing bar 0
    /// gives both bars the gameBar[0] sprite; item 1 then fires a bullet within 0.2 above the
    /// paddle, and the bullet and the jelly it enters are both hidden.
    /// </summary>
    [Fact]
    public void TheShopBarChangesItemsAndBulletsAndLasersBreakJellies()
    {
        Game game = Play.LaunchWith(("BAR_LOCK_4", 1), ("BAR_NUM", 4));
        Play.Start(game, 0);
        game.Run("call PlayerControl.ItemActive 2");
        Assert.Equal(1, Play.Active("SuperLaser_"));
        Assert.Equal(0, Play.Active("Laser_"));
        game.Run("wait 1.1");
        GameObject jelly = Play.Jellies()[0];
        game.Run("enter SuperLaserBeam_0 " + jelly.name);
        game.Run("wait 0.15");
        Assert.False(jelly.activeSelf);

        game.Run("call ShopManager.ChoiceBar 0");
        Assert.Same(game.scene.shopManager.gameBar[0], game.scene.playerControl._spriteRenderer.sprite);
        Assert.Same(game.scene.shopManager.gameBar[0], game.scene.playerControl.upPlayer.GetComponent<SpriteRenderer>().sprite);
        game.Run("call PlayerControl.ItemActive 1");
        game.Run("wait 0.5");
        GameObject bullet = EngineHost.Objects.First(o => o.activeInHierarchy && o.name.StartsWith("Bullet_"));
        Assert.InRange(bullet.transform.position.y - game.scene.playerControl.transform.position.y, 0f, 0.2f);
        jelly = Play.Jellies()[0];
        game.Run("enter " + bullet.name + " " + jelly.name);
        game.Run("wait 0.15");
        Assert.False(jelly.activeSelf);
        Assert.False(bullet.activeSelf);
    }

    /// <summary>
    /// At battle level 9, MakeJelly adds 0.5 to the ball's speed and shows speedUpDialog[0].
    /// Winning both points marks BATTLE_REWARD_0 and pays 250 stars plus the 10 of a win, 383 in
    /// all.
    /// </summary>
    [Fact]
    public void BattleSpeedRisesWithNewJelliesAndLevelNineRewardsOnce()
    {
        Game game = Play.Launch();
        Play.Start(game, 3, 9);
        float speed = game.scene.gameManager._ballControl[0].speed;
        game.Run("call JellyMaker.MakeJelly");
        Assert.Equal(speed + 0.5f, game.scene.gameManager._ballControl[0].speed, 3);
        Assert.True(game.scene.gameManager.speedUpDialog[0].activeSelf);
        for (int point = 0; point < 2; point++)
        {
            game.Run("enter Ball_0 TopZone");
            game.Run("wait 3");
        }
        Assert.Equal(1, ObscuredPrefs.GetInt("BATTLE_REWARD_0", 0));
        Assert.Equal(123 + 250 + 10, ObscuredPrefs.GetInt("STAR", 0));
        // A high level's speed is held at 7.5, from the start and after a point.
        Play.Start(game, 3, 35);
        Assert.Equal(7.5f, game.scene.gameManager._ballControl[0].speed);
        game.Run("enter Ball_0 TopZone");
        game.Run("wait 3");
        Assert.Equal(7.5f, game.scene.gameManager._ballControl[0].speed);
    }

    /// <summary>
    /// The culture is set before the launch, so the game starts in Korean, with the purchase rule
    /// and agreement window up. The agreement stays up until both toggles are on; AgreeCheck then
    /// clicks startButton, unmutes the audio and saves AGREE as 1. Stage index 4 is labelled as
    /// stage 5.
    /// </summary>
    [Fact]
    public void AKoreanPhoneShowsKoreanAndTheAgreementUntilBothBoxesAreTicked()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo("ko-KR");
        try
        {
            Game game = Play.Launch();
            UIManager ui = game.scene.uiManager;
            Assert.Equal("공 1", game.scene.shopManager.ballName.text);
            Assert.True(game.scene.stringManager.purchaseRule.activeSelf);
            Assert.True(ui.agreeWindow.gameObject.activeSelf);
            game.Run("toggle UIManager.agreeToggle 0");
            game.Run("call UIManager.AgreeCheck");
            Assert.True(ui.agreeWindow.gameObject.activeSelf);
            game.Run("toggle UIManager.agreeToggle 1");
            Assert.Contains("Button clicked: UIManager.startButton", game.Run("call UIManager.AgreeCheck"));
            Assert.False(ui.agreeWindow.gameObject.activeSelf);
            Assert.False(ui._audioSource.mute);
            Assert.Equal(1, ObscuredPrefs.GetInt("AGREE", 0));
            game.Run("call GameManager.StageLevelSet 4");
            Assert.Equal("5단계", game.scene.gameManager.stageLabel[0].text);
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }
}
