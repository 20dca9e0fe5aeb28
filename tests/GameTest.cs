/*
 * Base for the xUnit game tests. Each test instance starts with console output captured,
 * PlayerPrefs wiped, time and audio unpaused and the quit flag cleared. Tests drive the game
 * through text commands and read back what it printed. Save writes the device id followed by the
 * number, Base64-encoded, so Saved returns that same concatenation.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the typed commands through player/, from a clean PlayerPrefs file.
public abstract class GameTest
{
    protected static readonly string id = SystemInfo.deviceUniqueIdentifier;
    StringWriter output = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        AudioListener.pause = false;
        Engine.quit = false;
    }

    protected string Play(params string[] commands)
    {
        // Clearing first makes each Play return only the output of its own commands, not
        // everything since the test began.
        output.GetStringBuilder().Clear();
        foreach (string command in commands)
            Player.Run(command);
        return output.ToString();
    }

    protected static void Save(string key, int level)
    {
        PlayerPrefs.SetString(key, Base64.Base64Encode(id + level));
    }

    protected static string Saved(string key)
    {
        return Base64.Base64Decode(PlayerPrefs.GetString(key));
    }

    protected static T Get<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }
}
