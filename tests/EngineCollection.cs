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
