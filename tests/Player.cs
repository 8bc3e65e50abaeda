using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the host's own scenes and commands, as a player of the game would.</summary>
static class Player
{
    static Player() => Scenes.Register();

    /// <summary>
    /// A new start of the player: what the last run held in memory is gone, and what it saved stays
    /// where keepSaved is set.
    /// </summary>
    public static void Start(bool keepSaved = false)
    {
        if (!keepSaved)
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory().FullName);
        }
        typeof(GlobalDataContainer).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(PlayerPrefs).GetField("values", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        SceneManager.LoadScene(0);
    }

    /// <summary>A game from the menu: a new one, or with seed a replay of that saved level.</summary>
    public static string StartGame(int difficulty = 2, int seed = 0, bool vr = false)
    {
        Start();
        UIgeneralControl.storeSeed(seed);
        return Run(vr ? "Menu VRClick" : "", seed == 0 ? "Menu newGameClick" : "Menu replayLastClick", "Menu onDifficultClick " + difficulty);
    }

    /// <summary>What the host prints for these command lines.</summary>
    public static string Run(params string[] lines)
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            Array.ForEach(lines, Program.Run);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static int Stored(string name) => GlobalDataContainer.Instance.getIntValue(name);

    public static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    /// <summary>The obstacle slots that the last frame drew on each ring for the main camera, the live ring first.</summary>
    public static List<HashSet<int>> Slots()
    {
        List<Draw> draws = Graphics.draws.Where(d => d.camera.name == "Main Camera").ToList();
        List<object> rings = draws.Where(d => d.mesh.name == "ring").Select(d => d.properties["p3"]).ToList();
        List<HashSet<int>> slots = rings.Select(r => new HashSet<int>()).ToList();
        foreach (Draw d in draws.Where(d => d.mesh.name == "obstacle"))
        {
            Matrix4x4 m = (Matrix4x4)d.properties["modelMatrix"];
            int turn = (int)Math.Round(Math.Atan2(m.m10, m.m00) * Mathf.Rad2Deg / 60);
            slots[rings.IndexOf(d.properties["p3"])].Add((turn + 6) % 6 + (((Vector3)d.properties["zOffset"]).y > 0.5f ? 6 : 0));
        }
        return slots;
    }
}
