using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>play/'s scene with the server stand-in on a free loopback port, for one test.</summary>
public abstract class Play : IDisposable
{
    protected readonly string tickets = Directory.CreateTempSubdirectory().FullName;
    protected readonly Scene scene;
    protected TrippleChance game => scene.game;

    protected Play(int credit = 1000)
    {
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        scene = new Scene($"http://127.0.0.1:{port}/", "alice", credit, tickets);
    }

    public void Dispose()
    {
        scene.Dispose();
    }

    protected void Run(params string[] lines)
    {
        Array.ForEach(lines, scene.Command);
    }

    /// <summary>Plays steps until the condition holds; fails after a round and a half.</summary>
    protected void WaitFor(Func<bool> condition)
    {
        for (int step = 0; !condition(); step++)
        {
            Assert.True(step < 9000, "waited too long");
            Frames.Play(Time.deltaTime);
        }
    }

    protected void WaitForTimer(int seconds)
    {
        WaitFor(() => game.timer_txt.text == seconds.ToString());
    }

    /// <summary>What a stake marker shows, or null when it is hidden.</summary>
    protected static string Marker(GameObject slot)
    {
        GameObject marker = slot.transform.GetChild(0).gameObject;
        return marker.activeSelf ? marker.transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>().text : null;
    }

    /// <summary>A bet of one chip of 10 on every single slot, sent and settled.</summary>
    protected void BetAllSingles()
    {
        Run("OnCoinClick 10");
        Enumerable.Range(0, 10).ToList().ForEach(game.OnSingleClick);
        Run("Bet_BTN");
    }
}
