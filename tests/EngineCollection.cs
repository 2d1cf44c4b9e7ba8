using System;
using System.Globalization;
using System.IO;
using System.Linq;
using EasyMobile;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The engine stand-in's state is static, so every test class joins this collection and none run
/// in parallel.
/// </summary>
[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection
{
}

/// <summary>
/// What every test class starts from: invariant culture, a fresh data folder, a reset engine and
/// a seeded random;
/// afterwards the store answers unpaid again. Also the helpers the classes share.
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>Soft coins after the first launch: 2,500 given, and the version 7.0 bonus of 5,000.</summary>
    protected const int StartCoins = 7500;

    protected GameTest()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        EngineHost.DataPath = Path.Combine(Path.GetTempPath(), GetType().Name + "_" + Guid.NewGuid().ToString("N"));
        EngineHost.Reset();
        // The CPU's aim and the draws are random: a fixed seed makes each test play the same way.
        UnityEngine.Random.InitState(1);
    }

    public void Dispose()
    {
        InAppPurchasing.SetStorePaysForTests(false);
    }

    /// <summary>Starts the game and waits for the menu.</summary>
    protected static void Launch(float wait = 2f)
    {
        Host.Start();
        Host.Wait(wait);
        Assert.Equal("2.0_Menu-c#", EngineHost.SceneName);
    }

    protected static void Click(string name)
    {
        Assert.True(Host.Click(name), "click " + name);
    }

    protected static string Text(string name)
    {
        return Host.Find(name).GetComponent<Text>().text;
    }

    protected static bool Active(string name)
    {
        return Host.Find(name).activeInHierarchy;
    }

    protected static SavedPlayerData Player()
    {
        return FilesOperations.ReadSavedPlayerData();
    }

    protected static bool Logged(string part)
    {
        return EngineHost.Log.Any(l => l.Contains(part));
    }

    protected static Vector3 Pos(string name) { return Host.Find(name).transform.position; }

    protected static bool WaitFor(Func<bool> condition, float seconds)
    {
        for (float t = 0f; t < seconds && !condition(); t += 0.02f)
            EngineHost.Frame();
        return condition();
    }

    protected static bool PlayerTurn()
    {
        return GlobalGameManager.playersTurn && PlayerControllerMulti.canShoot && GlobalGameManager.isPlayerReady
            && GlobalGameManager.isOpponentReady && !GlobalGameManager.isChangingTurn
            && !GlobalGameManager.shootHappened && !GlobalGameManager.goalHappened
            && !Match().anyFoul;
    }

    /// <summary>Drags back from the piece, away from TARGET, so the release shoots it toward TARGET.</summary>
    protected static void Shoot(string piece, Vector3 target, float pull = 2.5f)
    {
        Vector3 p = Pos(piece);
        Vector3 d = target - p;
        d.z = 0f;
        Vector3 back = p - d.normalized * pull;
        Assert.True(Host.Drag(piece, back.x, back.y));
    }

    protected static GlobalGameManager Match()
    {
        return UnityEngine.Object.FindObjectOfType<GlobalGameManager>();
    }

    /// <summary>
    /// Waits for the restart after a foul and checks the ball is on its spot when play resumes.
    /// </summary>
    protected static void RestartedWithTheBallOnItsSpot()
    {
        GlobalGameManager gm = Match();
        Assert.True(WaitFor(() => !gm.anyFoul, 20f));
        Assert.Equal(GlobalGameManager.ballStartingPosition, Pos("Ball"));
    }

    /// <summary>The pieces PREFIX1..5 stand on the places of formation FORM on SIDE (1 home, -1 mirrored).</summary>
    protected static void InFormation(string prefix, int form, int side)
    {
        var places = Enumerable.Range(0, 5).Select(i => FormationsManager.GetFormationPositions(form, i))
            .Select(p => (Math.Round(p.x * side, 2), Math.Round(p.y, 2))).OrderBy(p => p);
        var pieces = Enumerable.Range(1, 5).Select(i => Pos(prefix + i))
            .Select(p => (Math.Round(p.x, 2), Math.Round(p.y, 2))).OrderBy(p => p);
        Assert.Equal(places, pieces);
    }

    /// <summary>The first bought team of league 0: the one the first launch gives.</summary>
    protected static int GiftTeam()
    {
        for (int i = 0; i < 8; i++)
        {
            TeamData td = FilesOperations.ReadTeamData(0, i);
            if (td != null && td.isPurchased)
                return i;
        }
        return -1;
    }
}
