/*
 * Helpers that start the game on a chosen or fresh save folder with shared static state reset,
 * press a button and then let one second of steps pass, and look up components by name or logged
 * text by substring.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game as the example joins it, on a fresh save folder unless one is given.</summary>
public static class Play
{
    public static string Boot(string saveFolder = null)
    {
        // A new GUID per call keeps each test's saved data apart unless a folder is passed in to
        // reuse.
        saveFolder = saveFolder ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
        Application.persistentDataPath = saveFolder;
        IntersceneData.currentLevel = 0;
        IntersceneData.gamesPlayed = 0;
        StoreStandIn.approvePurchases = false;
        PurchaseManager.m_StoreController = null;
        Program.Start();
        return saveFolder;
    }

    public static void Tap(string name, int n = 1)
    {
        Assert.True(Program.Tap(name, n), "no enabled button " + name + " " + n);
        // One simulated second lets animations and scene changes finish before the caller asserts.
        Host.Run(1f, Program.Step);
    }

    public static T Find<T>(string name) where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);
    }

    public static bool Logged(string text)
    {
        return Host.logs.Any(l => l != null && l.Contains(text));
    }
}
