// The start: does the engine's part and no more. It builds the scenes' objects that the scripts find
// by name, runs the frames, and takes a player's typed actions from standard input, one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

static class Program {

    static void Main() {
        // Invariant culture makes typed numbers and printed vectors use a dot as the decimal point
        // on any locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        BuildLobby();
        // Frame calls this after ServerChangeScene; only the name Level adds objects to those
        // kept.
        Engine.loadScene = scene => { if (scene == "Level") BuildLevel(); };
        // A first frame runs every script's Start before any command.
        Engine.Frame();
        for (string line; (line = Console.ReadLine()) != null; ) {
            // At most three parts, so type GameNameText Friday game keeps the text Friday game
            // whole.
            var words = line.Split(' ', 3);
            string name = words.ElementAtOrDefault(1), rest = words.ElementAtOrDefault(2) ?? "";
            switch (words[0]) {
                case "type": Find(name)?.GetComponent<Text>()?.text = rest; break;
                case "click": if (Find(name) is GameObject g) Engine.Broadcast(g, rest); break;
                case "show": Show(name); break;
                case "mouse": Input.mousePosition = new Vector3(float.Parse(name), float.Parse(rest), 0); break;
                case "axis": Input.axes[name] = float.Parse(rest); break;
                case "press": Input.pressed.Add(name); break;
                case "frame": Time.deltaTime = float.Parse(name); break;
                case "wait":
                    // Rounded frame count: wait 1 is 50 frames at 0.02 s and 200 at 0.005 s.
                    for (int i = 0, frames = (int)Math.Round(float.Parse(name) / Time.deltaTime); i < frames; i++) {
                        // Sleeping in real time gives pending TCP connects time to finish.
                        Thread.Sleep((int)(Time.deltaTime * 1000));
                        Engine.Frame();
                    }
                    // Skips the frame below, so a wait runs exactly its counted frames.
                    continue;
                default: Console.WriteLine("unknown: " + line); break;
            }
            // Any other command is followed by one frame; a press is seen only in this frame, as
            // Frame clears pressed at its end.
            Engine.Frame();
        }
    }

    static GameObject Find(string name) {
        var g = GameObject.Find(name);
        // Reports NAME not found and returns null, so callers do nothing.
        if (!g) Console.WriteLine(name + " not found");
        return g;
    }

    static void Show(string name) {
        var g = Find(name);
        if (!g) return;
        // The parts keep this order, which the tests' patterns match.
        var line = name + " scale=" + g.transform.localScale.x;
        if (g.GetComponent<Text>() is Text text) line += " text=\"" + text.text + "\"";
        if (g.GetComponent<Graphic>() is Graphic graphic) line += " color=" + graphic.color;
        line += " position=" + g.transform.position;
        if (g.GetComponent<Rigidbody2D>() is Rigidbody2D body) line += " velocity=" + body.velocity;
        Console.WriteLine(line);
    }

    // A UI object: its transform is a RectTransform.
    static GameObject Panel(string name, GameObject parent, params Type[] components) {
        // With a RectTransform listed, the constructor adds no plain Transform.
        var g = new GameObject(name, components.Prepend(typeof(RectTransform)).ToArray());
        g.transform.parent = parent?.transform;
        return g;
    }

    internal static void BuildLobby() {
        var manager = new GameObject("NetworkManager", typeof(LobbyManager)).GetComponent<LobbyManager>();
        // A NETWORK_PORT that parses replaces the default port; the tests give each run its own.
        if (int.TryParse(Environment.GetEnvironmentVariable("NETWORK_PORT"), out int port)) manager.networkPort = port;
        manager.playScene = "Level";
        manager.lobbyPlayerPrefab = () => new GameObject("LobbyPlayer", typeof(LobbyPlayer)) { tag = "LobbyPlayer" };
        manager.gamePlayerPrefab = () => {
            var cube = new GameObject("Cube", typeof(Rigidbody2D), typeof(PlayerControl));
            // As the cube's child, the reticle is marked local along with the cube.
            new GameObject("Reticle", typeof(Reticle)).transform.parent = cube.transform;
            return cube;
        };
        new GameObject("EventSystem", typeof(UI));
        // Disabled, it gets no Start or Update until something enables it.
        new GameObject("ScoreKeeper", typeof(ScoreKeeper)).GetComponent<ScoreKeeper>().enabled = false;
        Panel("PlayerList", null, typeof(Text));
        Panel("UserNameLabel", null, typeof(Text)).transform.localScale = new Vector3(0, 0, 0);
        Panel("NameInputText", Panel("NameInput", null), typeof(Text));
        var main = Panel("Main", null);
        Panel("InputText", Panel("InputField", main, typeof(InputField), typeof(Image)), typeof(Text));
        var lobby = Panel("Lobby", null);
        Panel("GameNameText", Panel("GameNameClient", lobby), typeof(Text));
        Panel("GameNameTextInput", Panel("GameNameHost", lobby), typeof(Text));
        for (int i = 0; i < 4; i++) Panel("Slot" + i + "Text", lobby, typeof(Text));
        Panel("ReadyText", Panel("Ready", lobby, typeof(Image)), typeof(Text));
    }

    // The game players are made by the lobby manager once the scene is built.
    static void BuildLevel() {
        // The tag lets Camera.main find it.
        new GameObject("Main Camera", typeof(Camera), typeof(MainCamera)).tag = "MainCamera";
        new GameObject("Cursor", typeof(Cursor));
    }
}
