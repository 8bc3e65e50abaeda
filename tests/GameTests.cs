/*
 * Plays whole games through Player and checks the tunnel, obstacles, flight and hits against what
 * the last frame drew and what the host stored. Each test resets with Player.Start or StartGame,
 * sends command lines such as "frames 70" or "look 90 0", then reads Graphics.draws, scene objects
 * or stored ints. Tunnel flattens each non-particle draw into its mesh name followed by its
 * property values, so two lists are equal only when the same meshes were drawn in the same order
 * with equal properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// A nonzero seed makes StartGame replay that level instead of starting a new game, so runs
    /// with it can be compared.
    /// </summary>
    const int Seed = 12345;

    /// <summary>
    /// Looked up on each use, so it always reads the camera of the scene loaded now.
    /// </summary>
    static Transform Camera => GameObject.Find("Main Camera").transform;

    /// <summary>
    /// Particles are left out because their count changes with quality (0, 100 or 800 in
    /// QualitySetsTheDrawDepths).
    /// </summary>
    static List<object> Tunnel() =>
        Graphics.draws.Where(d => d.mesh.name != "particle").SelectMany(d => d.properties.Values.Prepend(d.mesh.name)).ToList();

    /// <summary>
    /// Inactive children map to -1 and are dropped, so each kept index is still the child's
    /// position under Obstacles.
    /// </summary>
    static HashSet<int> LiveObstacles() =>
        GameObject.Find("Obstacles").transform.Cast<Transform>().Select((t, i) => t.gameObject.activeSelf ? i : -1).Where(i => i >= 0).ToHashSet();

    [Fact]
    public void NewGameSavesItsSeedAndReplayRebuildsTheSameTunnelInALaterRun()
    {
        Player.StartGame();
        Player.Run("frames 70");
        int seed = PlayerPrefs.GetInt("tunnelLastSeed");
        List<object> tunnel = Tunnel();

        // keepSaved resets memory but keeps the saved tunnelLastSeed, so replayLastClick can only
        // find the seed in what was saved.
        Player.Start(keepSaved: true);
        Player.Run("Menu replayLastClick", "Menu onDifficultClick 2", "frames 70");
        Assert.Equal(seed, Player.Stored("levelSeed"));
        Assert.Equal(tunnel, Tunnel());

        // A new game after the replay must save a different seed and draw a different tunnel.
        Player.Start(keepSaved: true);
        Player.Run("Menu newGameClick", "Menu onDifficultClick 2", "frames 70");
        Assert.NotEqual(seed, PlayerPrefs.GetInt("tunnelLastSeed"));
        Assert.NotEqual(tunnel, Tunnel());
    }

    /// <summary>
    /// Slots numbers 0 to 5 on one half of a ring and 6 to 11 on the other, by zOffset.y. With
    /// difficulty 1 each half holds at most one obstacle, yet at least one of the first seven rings
    /// fills both halves.
    /// </summary>
    [Fact]
    public void DifficultyCapsTheObstaclesOfEachHalfRing()
    {
        Player.StartGame(1, Seed);
        Player.Run("frames 1");
        List<HashSet<int>> rings = Player.Slots().Take(7).ToList();
        Assert.Contains(rings, r => r.Count == 2);
        Assert.All(rings, r => Assert.True(r.Count(s => s < 6) <= 1 && r.Count(s => s >= 6) <= 1));

        Player.Start();
        // A stored cap of 0 is expected to end up as maxObstacleCount 5 once the game scene loads
        // directly.
        GlobalDataContainer.Instance.storeIntValue(0, "maxObstacleCount");
        Player.Run("Menu swapScene 2", "frames 1");
        Assert.Equal(5, Player.Get<SplineCreator>("Tunnel").maxObstacleCount);
    }

    /// <summary>
    /// Rows give QualityClick presses, reported ring depth, rings holding obstacles and particle
    /// draws. Start stores quality 1 and clicks cycle 1, 2, 0, so the rows are quality 0 (6, 4, 0),
    /// quality 1 (15, 7, 100) and quality 2 (19, 10, 800).
    /// </summary>
    [Theory]
    [InlineData(2, 6, 4, 0)]
    [InlineData(0, 15, 7, 100)]
    [InlineData(1, 19, 10, 800)]
    public void QualitySetsTheDrawDepths(int qualityClicks, int rings, int obstacleRings, int particles)
    {
        Player.Start();
        Player.Run(Enumerable.Repeat("Menu QualityClick", qualityClicks).ToArray());
        UIgeneralControl.storeSeed(Seed);
        string report = Player.Run("Menu replayLastClick", "Menu onDifficultClick 3", "frames 1");
        Assert.Contains($"Main Camera: ring {rings}, obstacle ", report);
        Assert.Equal(particles, Graphics.draws.Count(d => d.mesh.name == "particle"));
        // FindLastIndex + 1 counts rings up to the farthest one with any obstacle, so empty rings
        // nearer the camera still count.
        Assert.Equal(obstacleRings, Player.Slots().FindLastIndex(r => r.Count > 0) + 1);
    }

    /// <summary>
    /// In VR the Right Eye Camera reports the same ring and obstacle counts as the main one. The VR
    /// draws equal the non-VR draws repeated twice, so the tunnel moved just as far over 70 frames
    /// with two cameras as with one.
    /// </summary>
    [Fact]
    public void VRGameDrawsEverythingToBothCamerasAndMovesOnOnceAFrame()
    {
        string report = Player.StartGame(2, Seed, vr: true) + Player.Run("frames 70");
        string[] lines = report.Split(Environment.NewLine);
        Assert.Contains("loading scene 3", lines);
        string main = lines.Single(l => l.StartsWith("Main Camera: ring 15, "));
        Assert.Contains("Right Eye Camera: " + main.Substring("Main Camera: ".Length), lines);
        List<object> bothCameras = Tunnel();

        Player.StartGame(2, Seed);
        Player.Run("frames 70");
        List<object> mainCamera = Tunnel();
        Assert.Equal(mainCamera.Concat(mainCamera), bothCameras);
    }

    /// <summary>
    /// After 60 frames the camera has crossed a segment and been carried back below z 0.05. The
    /// second ring is then live, and the first six rings have each moved down one place.
    /// </summary>
    [Fact]
    public void TheTunnelRollsOnARingForEachSegmentCrossed()
    {
        Player.StartGame(3, Seed);
        Player.Run("frames 1");
        List<HashSet<int>> before = Player.Slots();
        // The active children of Obstacles are exactly the slots drawn on the live ring.
        Assert.Equal(before[0], LiveObstacles());

        Player.Run("frames 60");
        Assert.True(Camera.position.z < 0.05f);
        List<HashSet<int>> after = Player.Slots();
        Assert.Equal(before[1], LiveObstacles());
        Assert.Equal(before.Skip(1).Take(6), after.Take(6));
    }

    [Fact]
    public void TheFlyerIsPushedWhereItFacesAndCarriedBackPastTheSegment()
    {
        Player.StartGame();
        Player.Run("frames 70");
        // At 1 unit per second and 60 frames a second, 70 frames cover 70/60 ≈ 1.167. Being
        // carried back by 1 past the segment leaves z ≈ 0.167.
        Assert.Equal(70 / 60f - 1, Camera.position.z, 0.01f);
        Assert.Equal(1, Camera.GetComponent<Rigidbody>().velocity.z, 0.01f);

        // Facing 90 degrees sideways turns the push toward +x.
        Player.Run("look 90 0", "frames 60");
        Assert.True(Camera.GetComponent<Rigidbody>().velocity.x > 0.03f);
        Assert.True(Camera.position.x > 0.01f);
    }

    /// <summary>
    /// Facing 90 degrees puts the three path icons at x 3, 1.5 and 1. With the camera then set at x
    /// 0.5 facing +z, one frame turns it toward negative x by rotationSpeed/60 degrees.
    /// </summary>
    [Fact]
    public void FlightPathPlacesIconsAlongTheGazeAndTurnsTheCameraTowardItsPoint()
    {
        Player.StartGame();
        Player.Run("look 90 0", "frames 1");
        flightpath path = Player.Get<flightpath>("FlightPath");
        Assert.Equal(new[] { 3f, 1.5f, 1f }, path.pathIcons.Select(i => (float)Math.Round(i.transform.position.x, 4)));

        Player.Run("look 0 0");
        Camera.rotation = Quaternion.identity;
        Camera.position = new Vector3(0.5f, 0, 0.2f);
        Player.Run("frames 1");
        Assert.True(Camera.forward.x < 0);
        Assert.Equal(path.rotationSpeed / 60, (float)Math.Acos(Camera.forward.z) * Mathf.Rad2Deg, 0.01f);
    }

    [Fact]
    public void EachNewContactWithTheCameraCostsAHit()
    {
        Player.StartGame(3, Seed);
        Player.Run("frames 1");
        // playerMaxHits starts at 6. Touch moves the camera off for a frame and then onto an
        // obstacle, so each touch is a new contact.
        Assert.Equal(6, Player.Stored("playerMaxHits"));
        Vector3 obstacle = GameObject.Find("Obstacles").transform.GetChild(LiveObstacles().First()).position;
        string Touch()
        {
            Camera.position = new Vector3(0, 0, 0.5f);
            Player.Run("frames 1");
            Camera.position = obstacle;
            return Player.Run("frames 2");
        }

        Touch();
        Assert.Equal(5, Player.Stored("playerMaxHits"));
        // Without the MainCamera tag a touch costs nothing.
        Camera.gameObject.tag = "Untagged";
        Touch();
        Assert.Equal(5, Player.Stored("playerMaxHits"));
        Camera.gameObject.tag = "MainCamera";
        // Four more hits take the count from 5 to 1 with no TOT printed. The next hit prints TOT
        // and leaves 0.
        for (int hits = 4; hits > 0; hits--)
        {
            Assert.DoesNotContain("TOT", Touch());
        }
        Assert.Contains("TOT", Touch());
        Assert.Equal(0, Player.Stored("playerMaxHits"));
    }
}
