/*
 * Plays the game's scene end to end through text commands given to Game.Run (wait, call, enter,
 * hit, touch, key) and the Play helpers, then checks scene fields, saved ObscuredPrefs and the
 * output and logs a run leaves. Each test launches its own Game, and prefs saved before a launch
 * are what that launch reads, so the assembly runs tests one at a time. The STAR, BEST_SCORE and
 * CLEAR_STAGE prefs and the score field hold 123 more than the labels show: a stored STAR of 163
 * is shown as "40".
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// One short test for each job of the game, driven through the example's scene as a player would.
public class JobTests
{
    /// <summary>
    /// Prefs are saved before the Game is built so the title reads them: BEST_SCORE 130 shows "7",
    /// BALL_NUM 2 is named "Ball 3", and CLEAR_STAGE 126, three stages, leaves stageLock[3] open
    /// while stageLock[4] stays shut.
    /// </summary>
    [Fact]
    public void LaunchShowsTheTitleWithWhatWasSaved()
    {
        Play.Saved(("STAR", 123 + 40), ("BEST_SCORE", 123 + 7), ("BALL_LOCK_2", 1), ("BALL_NUM", 2), ("CLEAR_STAGE", 123 + 3));
        // Built directly, not through Play.Launch, so the output of the first three seconds comes
        // back from Run; false is the freshDevice value Play.LaunchWith also passes after saving
        // prefs.
        var game = new Game(1, false);
        string shown = game.Run("wait 3");
        Scene s = game.scene;
        Assert.Contains("Google Play sign-in refused", shown);
        Assert.Contains("Check Recovery Purchase", shown);
        // openWindow 0 together with startTop shown marks the title screen.
        Assert.Equal(0, s.uiManager.openWindow);
        Assert.True(s.uiManager.startTop.gameObject.activeSelf);
        Assert.True(Play.Jellies().Count > 0);
        Assert.Equal("40", s.gameManager.starLabel[0].text);
        Assert.Equal("7", s.gameManager.bestScoreLabel.text);
        Assert.Equal("Ball 3", s.shopManager.ballName.text);
        Assert.False(s.gameManager.stageLock[3].activeSelf);
        Assert.True(s.gameManager.stageLock[4].activeSelf);
        Assert.Contains("session start", s.gameManager.googleAnalytics.hits);
        Assert.Empty(EngineHost.errors);
    }

    /// <summary>
    /// Endless mode (mode 0) starts with three balls. A big jelly (jellyCode 0) splits when hit, so
    /// the original is hidden and one point is scored; clearing the wave saves MAX_WAVE as 1, with
    /// no 123 added.
    /// </summary>
    [Fact]
    public void EndlessBreaksJelliesAndClearsAWave()
    {
        Game game = Play.Launch();
        Play.Start(game, 0);
        Assert.Equal(3, Play.Active("Ball_"));
        GameObject big = Play.Jellies().First(j => j.GetComponent<JellyControl>().jellyCode == 0);
        Play.Hit(game, "Ball_0", big);
        Assert.False(big.activeSelf);
        Assert.Equal("1", game.scene.gameManager.scoreLabel.text);
        Play.ClearWave(game);
        Assert.Equal("WAVE 1", game.scene.gameManager.stageLevelLabel.text);
        Assert.Equal(1, ObscuredPrefs.GetInt("MAX_WAVE", 0));
        // One second after a wave is cleared, the next wave's jellies are on screen.
        game.Run("wait 1");
        Assert.NotEmpty(Play.Jellies());
        Assert.Empty(EngineHost.errors);
    }

    /// <summary>
    /// Hits jellies until an item drops, catches it with the paddle and checks the effect its
    /// itemNum gives, then fills the fever gauge and starts fever.
    /// </summary>
    [Fact]
    public void ACaughtItemTakesEffectAndFeverRunsThroughThePhone()
    {
        Game game = Play.Launch();
        Play.Start(game, 0);
        // At most 300 hits; if no item has dropped by then, the First below throws and the test
        // fails there.
        for (int i = 0; i < 300 && Play.Active("Item_") == 0; i++)
        {
            Play.HitAJelly(game);
        }
        GameObject item = EngineHost.Objects.First(o => o.activeInHierarchy && o.name.StartsWith("Item_"));
        int kind = item.GetComponent<ItemControl>().itemNum;
        int balls = Play.Active("Ball_");
        game.Run("enter " + item.name + " Player");
        game.Run("wait 1.5");
        PlayerControl player = game.scene.playerControl;
        Assert.False(item.activeSelf);
        // itemNum 0 adds balls, 1 gives bullets, 2 one laser, 3 widens the bar, 4 adds a rainbow
        // ball, and any other number gives a shield.
        Assert.True(kind == 0 ? Play.Active("Ball_") > balls : kind == 1 ? player.bulletCount > 0 : kind == 2 ? Play.Active("Laser_") == 1
            : kind == 3 ? player.barScaleX > 1 : kind == 4 ? Play.Active("RainbowBall_") == 1 : player.shieldCount > 0);

        game.Run("call PlayerControl.FeverGaugeSet");
        // The gauge must reach 200 within 100 hits; the fever button then shows, and FeverCheck
        // starts fever with one FeverBall_.
        for (int i = 0; i < 100 && player.feverGauge < 200; i++)
        {
            Play.HitAJelly(game);
        }
        Assert.True(player.feverButton.activeSelf);
        game.Run("call PlayerControl.FeverCheck");
        game.Run("wait 0.1");
        Assert.True(player.fever);
        Assert.Equal(1, Play.Active("FeverBall_"));
    }

    /// <summary>
    /// Letting go of the paddle (Press false) drops timeScale to 0.05 and shows slowBlack; pressing
    /// again puts it back to 1.
    /// </summary>
    [Fact]
    public void ReleasingThePaddleSlowsTime()
    {
        Game game = Play.Launch();
        Play.Start(game, 0);
        game.Run("call PlayerControl.Press false");
        Assert.Equal(0.05f, Time.timeScale);
        Assert.True(game.scene.playerControl.slowBlack.activeSelf);
        game.Run("call PlayerControl.Press true");
        Assert.Equal(1f, Time.timeScale);
    }

    /// <summary>
    /// With every ball in the water, an endless run first opens window 10, the revive offer;
    /// declining leads two seconds later to window 11 and "GAME OVER".
    /// </summary>
    [Fact]
    public void LosingEveryBallOffersReviveThenEndsTheRun()
    {
        Game game = Play.Launch();
        Play.Start(game, 0);
        // One hit gives the run a score of 1, so BEST_SCORE is saved as 124 and "high score 1" is
        // reported.
        Play.HitAJelly(game);
        Play.AllBallsInWater(game);
        Assert.Equal(10, game.scene.uiManager.openWindow);
        game.Run("call UIManager.NoContinue");
        game.Run("wait 2");
        Assert.Equal(11, game.scene.uiManager.openWindow);
        Assert.Equal("GAME OVER", game.scene.uiManager.gameOverLabel.text);
        Assert.Equal(124, ObscuredPrefs.GetInt("BEST_SCORE", 0));
        Assert.Contains("high score 1", game.scene.gameManager._googlePlayManager.reports);
    }

    /// <summary>
    /// MAX_WAVE 7 makes the start open window 12 priced at "10" stars; the skip lands on wave 5 and
    /// leaves STAR at 143, shown as 20.
    /// </summary>
    [Fact]
    public void SkippingWavesCostsStars()
    {
        Game game = Play.LaunchWith(("MAX_WAVE", 7), ("STAR", 123 + 30), ("FIRST_TUTORIAL", 5), ("FEVER_COUNT", 2));
        Play.Start(game, 0);
        Assert.Equal(12, game.scene.uiManager.openWindow);
        Assert.Equal("10", game.scene.uiManager.waveWindowStarLabel.text);
        game.Run("call GameManager.SkipWave");
        Assert.Equal("WAVE 5", game.scene.gameManager.stageLevelLabel.text);
        Assert.Equal(123 + 20, ObscuredPrefs.GetInt("STAR", 0));
        // A second tap before the first one's black-out ends: the fever window that opens stays up over a stopped game.
        game.Run("call GameManager.SkipWave");
        game.Run("wait 0.5");
        Assert.True(game.scene.uiManager.feverWindow.gameObject.activeSelf);
        Assert.True(game.scene.uiManager.blackImage[0].activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    /// <summary>
    /// In hundred-balls mode (mode 1) the ball count is under 100 once play has begun. Hitting
    /// stops at a score field of 223, which is 100 points; thirty seconds later the run has ended
    /// in window 11, paying one star, so STAR goes from 123 to 124.
    /// </summary>
    [Fact]
    public void HundredBallsCountsDownAndPaysAStarPerHundredPoints()
    {
        Game game = Play.Launch();
        Play.Start(game, 1);
        Assert.True(int.Parse(game.scene.gameManager.leftBallLabel.text) < 100);
        for (int i = 0; i < 400 && game.scene.gameManager.score < 223; i++)
        {
            Play.HitAJelly(game);
        }
        game.Run("wait 30");
        Assert.Equal(11, game.scene.uiManager.openWindow);
        Assert.Equal("1", game.scene.gameManager.ball100Star.text);
        Assert.Equal(124, ObscuredPrefs.GetInt("STAR", 0));
    }

    /// <summary>
    /// Challenge stage 0 is labelled "STAGE 1" and holds two jellies. Clearing it opens window 14,
    /// saves CLEAR_STAGE 124 and shows "x 10"; three seconds later STAR is 133 and the next stage's
    /// lock is hidden.
    /// </summary>
    [Fact]
    public void ClearingAChallengeStageSavesItAndPaysStars()
    {
        Game game = Play.Launch();
        Play.Start(game, 2, 0);
        Assert.Equal("STAGE 1", game.scene.gameManager.stageLabel[0].text);
        Assert.Equal(2, Play.Jellies().Count);
        Play.BreakJellies(game);
        Assert.Equal(14, game.scene.uiManager.openWindow);
        Assert.Equal(124, ObscuredPrefs.GetInt("CLEAR_STAGE", 0));
        Assert.Equal("x 10", game.scene.gameManager.clearStarLabel.text);
        game.Run("wait 3");
        Assert.Equal(133, ObscuredPrefs.GetInt("STAR", 0));
        Assert.False(game.scene.gameManager.stageLock[1].activeSelf);
    }

    /// <summary>
    /// In battle mode (mode 3) at level 1 the computer's upper bar moves toward a ball placed at x
    /// 1.5. Two balls into TopZone, each followed by three seconds, win the match; level 2 is saved
    /// under BATTLE_CLAER_LEVEL and ten stars are paid.
    /// </summary>
    [Fact]
    public void TheComputersBarFollowsTheBallAndAWinPaysStars()
    {
        Game game = Play.Launch();
        Play.Start(game, 3, 1);
        GameObject ball = EngineHost.Find("Ball_0");
        ball.transform.position = new Vector3(1.5f, 0);
        game.Run("wait 1");
        Assert.True(game.scene.gameManager.upPlayer.transform.position.x > 1f);
        game.Run("enter Ball_0 TopZone");
        game.Run("wait 3");
        game.Run("enter Ball_0 TopZone");
        game.Run("wait 3");
        Assert.Equal("YOU WIN", game.scene.uiManager.gameOverLabel.text);
        Assert.Equal(2, ObscuredPrefs.GetInt("BATTLE_CLAER_LEVEL", 0));
        Assert.Equal(123 + 10, ObscuredPrefs.GetInt("STAR", 0));
    }

    /// <summary>
    /// Mode 4 gives each bar its own touch: with both pressed, the two touch points send the lower
    /// bar left and the upper bar right.
    /// </summary>
    [Fact]
    public void TwoTouchesMoveTheTwoBars()
    {
        Game game = Play.Launch();
        game.Run("call GameManager.BattleModeLevelSet 35");
        Play.Start(game, 4);
        game.Run("call PlayerControl.Press true");
        game.Run("call PlayerControl.UpPress true");
        game.Run("touch 200 200 600 1100");
        game.Run("wait 0.2");
        Assert.True(game.scene.playerControl.transform.position.x < -1f);
        Assert.True(game.scene.gameManager.upPlayer.transform.position.x > 1f);
        game.Run("enter Ball_0 Water");
        game.Run("wait 3");
        // After a point the ball restarts at speed 6 and MakeJelly adds 0.5; the second ball into
        // Water makes battleScore {2, 0} and ends the match.
        Assert.Equal(6f, game.scene.gameManager._ballControl[0].speed);
        game.Run("call JellyMaker.MakeJelly");
        Assert.Equal(6.5f, game.scene.gameManager._ballControl[0].speed);
        game.Run("enter Ball_0 Water");
        game.Run("wait 1");
        Assert.Equal(new[] { 2, 0 }, game.scene.gameManager.battleScore);
        Assert.Equal(11, game.scene.uiManager.openWindow);
    }

    /// <summary>
    /// With 200 stars shown, ball 3 costs 150 and leaves 50; it becomes the chosen ball, named
    /// "Ball 4", and Ball_0 takes ballSprite[3]. Bar 1 then opens window 34, the not-enough-money
    /// window, and its lock stays.
    /// </summary>
    [Fact]
    public void BuyingABallSpendsStarsAndChoosesIt()
    {
        Game game = Play.LaunchWith(("STAR", 123 + 200));
        game.Run("call ShopManager.WantBuyBall 3");
        game.Run("call ShopManager.Buy");
        Assert.Equal(123 + 50, ObscuredPrefs.GetInt("STAR", 0));
        Assert.False(game.scene.shopManager.ballLock[3].activeSelf);
        Assert.Equal(3, ObscuredPrefs.GetInt("BALL_NUM", 0));
        Assert.Equal("Ball 4", game.scene.shopManager.ballName.text);
        Assert.Same(game.scene.shopManager.ballSprite[3], game.scene.gameManager._ballControl[0]._spriteRenderer.sprite);
        game.Run("call ShopManager.WantBuyBar 1");
        game.Run("call ShopManager.Buy");
        Assert.Equal(34, game.scene.uiManager.openWindow);
        Assert.True(game.scene.shopManager.barLock[1].activeSelf);
        // A cheaper one bought after a dearer one keeps what the dearer one opened, after a restart too.
        game = Play.LaunchWith(("STAR", 123 + 1000));
        foreach (string want in new[] { "WantBuyBall 3", "WantBuyBall 1", "WantBuyBar 2", "WantBuyBar 1" })
        {
            game.Run("call ShopManager." + want);
            game.Run("call ShopManager.Buy");
        }
        // Play.Launch(false) does not clear prefs, so this relaunch reads what the four purchases
        // saved.
        game = Play.Launch(false);
        Assert.False(game.scene.shopManager.ballBuyLock[4].activeSelf);
        Assert.False(game.scene.shopManager.barBuyLock[3].activeSelf);
    }

    /// <summary>
    /// GetPrice fills the four price labels from the store. A purchase finished without
    /// ApproveNextPurchase ends in window 25 with the purchase-fail window, and star stays at 123.
    /// </summary>
    [Fact]
    public void TheStarShopShowsStorePricesAndAnUnpaidPurchaseFails()
    {
        Game game = Play.Launch();
        game.Run("call IAPManager.GetPrice");
        Assert.Equal(new[] { "$2.00", "$3.00", "$5.00", "$10.00" }, game.scene.iapManager.price.Select(p => p.text));
        game.Run("call IAPManager.Purchase 1");
        game.Run("call VelrovoIABManager.OnPurchaseFinished cbking_iap_02");
        game.Run("wait 0.1");
        Assert.Equal(25, game.scene.uiManager.openWindow);
        Assert.True(game.scene.gameManager.purchaseFailWindow.gameObject.activeSelf);
        Assert.Equal(123, game.scene.gameManager.star);
    }

    /// <summary>
    /// Asking for free stars starts a five-minute count: one second later the label shows "4:59"
    /// and the second button replaces the first.
    /// </summary>
    [Fact]
    public void FreeStarsCountDownFiveMinutes()
    {
        Game game = Play.Launch();
        Assert.True(game.scene.uiManager.rewardStarButton[0].activeSelf);
        game.Run("call UIManager.RewardStar");
        game.Run("wait 1");
        Assert.Equal("4:59", game.scene.uiManager.rewardStarCountLabel.text);
        Assert.True(game.scene.uiManager.rewardStarButton[1].activeSelf);
        Assert.False(game.scene.uiManager.rewardStarButton[0].activeSelf);
    }

    /// <summary>
    /// The music and vibration toggles switch off and the music is muted; language 1 changes the
    /// shop names. Launch(false) keeps prefs, so after the restart MUSIC_ON is 0 and the bar name
    /// is still in the chosen language.
    /// </summary>
    [Fact]
    public void OptionsAreSavedAndALanguageIsChosen()
    {
        Game game = Play.Launch();
        game.Run("call UIManager.MusicOnOff");
        game.Run("call UIManager.VibeOnOff");
        Assert.False(game.scene.uiManager.optionToggle[0].isOn);
        Assert.True(game.scene.uiManager.musicManager.mute);
        Assert.False(game.scene.uiManager.optionToggle[2].isOn);
        game.Run("call StringManager.OptionLanguageNumSet 1");
        Assert.Equal("공 1", game.scene.shopManager.ballName.text);
        game = Play.Launch(false);
        Assert.Equal(0, ObscuredPrefs.GetInt("MUSIC_ON", 1));
        Assert.False(game.scene.uiManager.optionToggle[0].isOn);
        Assert.Equal("막대 1", game.scene.shopManager.barName.text);
    }

    /// <summary>
    /// On the title the back key opens the quit window (openWindow -2); a second press clicks
    /// noQuitButton and returns to 0. QuitGame sets EngineHost.quit and logs "session stop".
    /// </summary>
    [Fact]
    public void TheBackKeyOpensTheQuitWindowAndQuitEndsTheApp()
    {
        Game game = Play.Launch();
        game.Run("key escape");
        Assert.Equal(-2, game.scene.uiManager.openWindow);
        Assert.True(game.scene.uiManager.quitWindow.gameObject.activeSelf);
        Assert.Contains("Button clicked: UIManager.noQuitButton", game.Run("key escape"));
        Assert.Equal(0, game.scene.uiManager.openWindow);
        game.Run("call UIManager.QuitGame");
        Assert.True(EngineHost.quit);
        Assert.Contains("session stop", game.scene.gameManager.googleAnalytics.hits);
    }

    /// <summary>
    /// userIdLabel shows the last twelve characters of the device id. Each door call opens window
    /// 21: a failed call shows the confirm window with its first label, a granted reward is paid
    /// once, and a repeat call pays nothing.
    /// </summary>
    [Fact]
    public void TheRewardDoorPaysTheServersStarsOnce()
    {
        Game game = Play.Launch();
        Assert.Equal(SystemInfo.deviceUniqueIdentifier.Substring(SystemInfo.deviceUniqueIdentifier.Length - 12), game.scene.velrovoDoor.userIdLabel.text);
        var offline = new RewardServer();
        offline.Stop();
        // The door's host is pointed at a server stopped right after it was made, so the call
        // fails; it is pointed back at Game.rewardServer before the next call.
        WWW.hostAddresses["rewards.example:33364"] = offline.address;
        game.Run("call VelrovoDoor.VelrovoDoorCall");
        game.Run("wait 0.1");
        WWW.hostAddresses["rewards.example:33364"] = Game.rewardServer.address;
        Assert.Equal(21, game.scene.uiManager.openWindow);
        Assert.True(game.scene.velrovoDoor.zenDeskConfirmWindow.gameObject.activeSelf);
        Assert.True(game.scene.velrovoDoor.zendeskLabel[0].activeSelf);
        game.GrantRewardStars(30);
        game.Run("call VelrovoDoor.VelrovoDoorCall");
        game.Run("wait 0.1");
        Assert.Equal(21, game.scene.uiManager.openWindow);
        Assert.Equal("30", game.scene.velrovoDoor.rewardLabel.text);
        Assert.Equal(123 + 30, ObscuredPrefs.GetInt("STAR", 0));
        game.Run("call VelrovoDoor.VelrovoDoorCall");
        game.Run("wait 0.1");
        Assert.True(game.scene.velrovoDoor.zendeskLabel[0].activeSelf);
        Assert.Equal(123 + 30, ObscuredPrefs.GetInt("STAR", 0));
        Assert.Contains("OpenURL https://helpdesk.example/hc/en-us", game.Run("call VelrovoDoor.OpenZendesk"));
    }

    /// <summary>
    /// Starts endless directly rather than through Play.Start, which would close the tutorial. The
    /// first game stops at window -3 with timeScale 0; a second start in the same launch goes
    /// straight to play, window 3, at full speed.
    /// </summary>
    [Fact]
    public void TheFirstGameShowsTheTutorialOnce()
    {
        Game game = Play.Launch();
        game.Run("call GameManager.GameModeSet 0");
        game.Run("call GameManager.StartGame");
        game.Run("wait 0.1");
        Assert.Equal(-3, game.scene.uiManager.openWindow);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(game.scene.uiManager.firstTutorialObject[0].activeSelf);
        game.Run("call UIManager.DelayResume");
        Play.AllBallsInWater(game);
        game.Run("call GameManager.StartGame");
        game.Run("wait 0.1");
        Assert.Equal(3, game.scene.uiManager.openWindow);
        Assert.Equal(1f, Time.timeScale);
    }

    /// <summary>
    /// After CircleImageChange every title circle has the same sprite, taken from ballImage, and
    /// the same colour.
    /// </summary>
    [Fact]
    public void TitleCirclesTakeOneBallImageAndColour()
    {
        Game game = Play.Launch();
        game.Run("call TitleBounce.CircleImageChange");
        TitleBounce title = game.scene.titleBounce;
        Assert.Single(title.titleCircle.Select(c => c.sprite).Distinct());
        Assert.Contains(title.titleCircle[0].sprite, title.ballImage);
        Assert.Single(title.titleCircle.Select(c => c.color).Distinct());
    }

    /// <summary>
    /// Each link call's Run output names the address passed to OpenURL. PlayerControl.Test sets the
    /// paddle's collider width to 4, OpenAllStage hides stageLock[1], and after Reset CLEAR_STAGE
    /// reads 123.
    /// </summary>
    [Fact]
    public void LinksOpenTheirAddressesAndTestHelpersWork()
    {
        Game game = Play.Launch();
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.ballgame", game.Run("call UIManager.ReviewURLOpen"));
        Assert.Contains("OpenURL mailto:support@studio.example", game.Run("call UIManager.SendEmail"));
        Assert.Contains("OpenURL https://www.facebook.com/examplestudiopage", game.Run("call UIManager.OpenFaceBook"));
        Assert.Contains("OpenURL http://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID", game.Run("call UIManager.OpenVelroRen"));
        Assert.Contains("OpenURL http://www.studio.example/refundkr.html", game.Run("call UIManager.OpenPurchaseCancelRule"));
        game.Run("call PlayerControl.Test");
        Assert.Equal(4f, game.scene.playerControl._boxCollider.size.x);
        game.Run("call GameManager.OpenAllStage");
        Assert.False(game.scene.gameManager.stageLock[1].activeSelf);
        game.Run("call GameManager.Reset");
        Assert.Equal(123, ObscuredPrefs.GetInt("CLEAR_STAGE", 123));
    }

    /// <summary>
    /// A lost endless run logs its mode event, its screen name and a DiePoint event in the x&lt;100
    /// bucket; declining revive and resuming request both an interstitial and a rewarded ad.
    /// </summary>
    [Fact]
    public void ModesDeathsAndAdsAreLogged()
    {
        Game game = Play.Launch();
        Play.Start(game, 0);
        Play.AllBallsInWater(game);
        game.Run("call UIManager.NoContinue");
        game.Run("call UIManager.Resume");
        var hits = game.scene.gameManager.googleAnalytics.hits;
        Assert.Contains("event GameMode/EndlessMode/EndlessMode/1", hits);
        Assert.Contains("screen EndlessMode", hits);
        Assert.Contains("event DiePoint/x<100/x<100/1", hits);
        Assert.Contains("interstitial", game.scene.gameManager._adMobMediation.requests);
        Assert.Contains("rewarded", game.scene.gameManager._adMobMediation.requests);
    }
}
