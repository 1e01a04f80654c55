using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

// The runs share the engine's statics and the machine's ports: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the start as a player would: the typed lines in, what it prints out.
static class Game {
    public const string Hosted = "type NameInputText Alice\nclick NetworkManager SaveUserName\nclick NetworkManager HostGame\n";
    public const string InLevel = Hosted + "click NetworkManager StartGame\nwait 1\n";

    // A TCP listener on this machine, standing in for a host.
    public static TcpListener Listen() {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        return listener;
    }

    // On a port of its own: the host's, or one where nothing listens.
    public static string Run(string lines, TcpListener host = null) {
        var free = host ?? Listen();
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.Environment["NETWORK_PORT"] = ((IPEndPoint)free.LocalEndpoint).Port.ToString();
        if (host == null) free.Stop();
        using var game = Process.Start(start);
        game.StandardInput.Write(lines);
        game.StandardInput.Close();
        string output = game.StandardOutput.ReadToEnd();
        game.WaitForExit();
        return output;
    }

    // The numbers of each `show NAME` line's key=(…), in order.
    public static float[][] Shown(string output, string name, string key) {
        return Regex.Matches(output, "^" + name + " .*" + key + @"=\(([^)]*)\)", RegexOptions.Multiline)
            .Select(m => m.Groups[1].Value.Split(", ").Select(float.Parse).ToArray()).ToArray();
    }
}
