using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A player's hands on the example's scene: launch, start a mode, hit what is on the screen.
public static class Play
{
    /// <summary>
    /// Every test starts here, on a new Game given three seconds to settle. LaunchWith passes false
    /// after writing prefs.
    /// </summary>
    public static Game Launch(bool freshDevice = true)
    {
        var game = new Game(1, freshDevice);
        game.Run("wait 3");
        return game;
    }

    // A device that played before: these prefs were saved by an earlier run.
    public static void Saved(params (string key, int value)[] saved)
    {
        // Cleared first, so only the listed pairs exist and nothing is left from an earlier test.
        ObscuredPrefs.DeleteAll();
        foreach (var (key, value) in saved)
        {
            ObscuredPrefs.SetInt(key, value);
        }
    }

    public static Game LaunchWith(params (string key, int value)[] saved)
    {
        Saved(saved);
        return Launch(false);
    }

    /// <summary>
    /// Only modes 2 and 3 take a level, and it is set before the mode and the start. Every mode
    /// except 2 gets an explicit MakeJelly after StartGame.
    /// </summary>
    public static void Start(Game game, int mode, int level = 0)
    {
        if (mode == 2)
        {
            game.Run("call GameManager.StageLevelSet " + level);
        }
        else if (mode == 3)
        {
            game.Run("call GameManager.BattleModeLevelSet " + level);
        }
        game.Run("call GameManager.GameModeSet " + mode);
        game.Run("call GameManager.StartGame");
        if (mode != 2)
        {
            game.Run("call JellyMaker.MakeJelly");
        }
        game.Run("wait 0.1");
        // When openWindow reads -3 after starting, TutorialClose and DelayResume run before the
        // final wait.
        if (game.scene.uiManager.openWindow == -3)
        {
            game.Run("call UIManager.TutorialClose");
            game.Run("call UIManager.DelayResume");
        }
        game.Run(mode == 2 ? "wait 5" : "wait 3");
    }

    public static List<GameObject> Jellies()
    {
        // Only active objects count, so a jelly that was broken and deactivated drops out.
        return EngineHost.Objects.Where(o => o.activeInHierarchy && o.tag == "Jelly").ToList();
    }

    public static int Active(string prefix)
    {
        return EngineHost.Objects.Count(o => o.activeInHierarchy && o.name.StartsWith(prefix));
    }

    public static void Hit(Game game, string ball, GameObject target)
    {
        game.Run("hit " + ball + " " + target.name);
        // The pause lets the hit take effect before the caller inspects the scene.
        game.Run("wait 0.15");
    }

    // Hits the first jelly on the screen, once the next wave is there when none is.
    public static void HitAJelly(Game game, string ball = "Ball_0")
    {
        // With nothing on screen, this waits 1.2 s once for the next wave. If nothing arrives, no
        // hit is made.
        if (Jellies().Count == 0)
        {
            game.Run("wait 1.2");
        }
        if (Jellies().Count > 0)
        {
            Hit(game, ball, Jellies()[0]);
        }
    }

    // Hits the jellies on the screen with the ball until none is left or the limit of hits is reached.
    public static void BreakJellies(Game game, string ball = "Ball_0", int hits = 200)
    {
        // Jellies is queried again on each pass because a hit can remove or split jellies.
        for (int i = 0; i < hits && Jellies().Count > 0; i++)
        {
            Hit(game, ball, Jellies()[0]);
        }
    }

    // Hits until the wave number goes up.
    public static void ClearWave(Game game)
    {
        int wave = game.scene.gameManager.stageLevel;
        // The cap of 200 turns a wave that never ends into a failed assertion instead of an
        // endless loop.
        for (int i = 0; i < 200 && game.scene.gameManager.stageLevel == wave; i++)
        {
            HitAJelly(game);
        }
        Assert.Equal(wave + 1, game.scene.gameManager.stageLevel);
    }

    public static void AllBallsInWater(Game game)
    {
        // The list is taken first, so the commands run in the loop do not change the sequence
        // being walked.
        foreach (GameObject ball in EngineHost.Objects.Where(o => o.activeInHierarchy && o.tag == "Ball" && o.name != "TitleBall").ToList())
        {
            game.Run("enter " + ball.name + " Water");
        }
        game.Run("wait 0.5");
    }
}
