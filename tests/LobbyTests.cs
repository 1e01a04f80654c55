/*
 * Checks the lobby screens: most tests run the program through Game.Run, while the first also
 * builds the lobby in this process and sets a name before the first frame; the joining tests pass
 * a Game.Listen listener whose port the client connects to.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyTests {

    [Fact]
    public void StartScreen_AsksForANameUnlessOneIsSet() {
        string output = Game.Run("show NameInput\nshow Main\nshow Lobby\n");
        Assert.Contains("NameInput scale=1", output);
        Assert.Contains("Main scale=0", output);
        Assert.Contains("Lobby scale=0", output);

        // Setting userName before the first Frame means Start already finds a name.
        Engine.objects.Clear();
        Program.BuildLobby();
        GameObject.Find("NetworkManager").GetComponent<LobbyManager>().userName = "Bob";
        Engine.Frame();
        Assert.Equal(0, GameObject.Find("NameInput").transform.localScale.x);
        Assert.Equal(1, GameObject.Find("Main").transform.localScale.x);
        Assert.Equal(0, GameObject.Find("Lobby").transform.localScale.x);
        Assert.Equal("Bob", GameObject.Find("UserNameLabel").GetComponent<Text>().text);
    }

    [Fact]
    public void EnterName_LabelsItAndShowsTheMainMenu() {
        // After the name is saved the NameInput object is destroyed, so show reports it not found.
        string output = Game.Run("type NameInputText Alice\nclick NetworkManager SaveUserName\nshow UserNameLabel\nshow Main\nshow NameInput\n");
        Assert.Contains("UserNameLabel scale=1 text=\"Alice\"", output);
        Assert.Contains("Main scale=1", output);
        Assert.Contains("NameInput not found", output);
    }

    [Fact]
    public void Quit_EndsTheProgram() {
        // QuitGame exits the process, so the later show never runs and nothing prints Main.
        Assert.DoesNotContain("Main", Game.Run("click EventSystem QuitGame\nshow Main\n"));
    }

    [Fact]
    public void HostGame_OpensTheLobbyWithTheHostInIt() {
        // wait 3 runs 150 frames before the lobby's parts are read.
        string output = Game.Run(Game.Hosted + "wait 3\nshow Lobby\nshow Main\nshow Slot0Text\nshow GameNameHost\nshow GameNameClient\nshow ReadyText\nshow LocalLobbyPlayer\n");
        Assert.Contains("Lobby Created", output);
        Assert.Contains("Alice Registered", output);
        Assert.Contains("Lobby scale=1", output);
        Assert.Contains("Main scale=0", output);
        Assert.Contains("Slot0Text scale=1 text=\"Alice\"", output);
        Assert.Contains("GameNameHost scale=1", output);
        Assert.Contains("GameNameClient scale=0", output);
        Assert.Contains("ReadyText scale=1 text=\"Start\"", output);
        Assert.Contains("LocalLobbyPlayer scale=1", output);
    }

    [Fact]
    public void NameGame_TheHostsTypingBecomesTheGameName() {
        string output = Game.Run(Game.Hosted + "type GameNameText Friday game\nwait 2\nshow GameNameText\n");
        Assert.Contains("Updating game name", output);
        Assert.Contains("Game Name: Friday game", output);
        Assert.Contains("GameNameText scale=1 text=\"Friday game\"", output);
    }

    [Fact]
    public void ConnectIp_EmptyFieldTurnsRedAndNoHostTimesOut() {
        // The first ConnectIp, with an empty field, prints nothing before show InputField; the
        // second targets a port where nothing listens, and wait 6 gives the timeout 300 frames.
        string output = Game.Run("click NetworkManager ConnectIp\nshow InputField\ntype InputText 127.0.0.1\nclick NetworkManager ConnectIp\nwait 6\nshow Lobby\n");
        Assert.StartsWith("InputField scale=1 color=RGBA(1.0, 0.6, 0.6, 1.0)", output);
        Assert.Contains("Error: Connection Timed Out. Aborting.", output);
        Assert.Contains("Lobby scale=0", output);
    }

    [Fact]
    public void JoinByIp_EntersTheHostsLobby() {
        using var host = Game.Listen();
        // The listener's port becomes the client's NETWORK_PORT, so its TCP connect succeeds.
        string output = Game.Run("type InputText 127.0.0.1\nclick NetworkManager ConnectIp\nwait 1\nshow Lobby\n", host);
        Assert.Contains("Connected to server", output);
        Assert.Contains("Joined Lobby Successfully.", output);
        Assert.Contains("Lobby scale=1", output);
    }

    [Fact]
    public void ReadyUp_NeedsAPlayerTogglesOnAClientAndStartsALoneHost() {
        using var host = Game.Listen();
        // The first readyUp, before any lobby player exists, logs the first line; after joining,
        // two readyUp calls turn Ready green then back to white, with no scene change on a client.
        string client = Game.Run("click EventSystem readyUp\ntype InputText 127.0.0.1\nclick NetworkManager ConnectIp\nwait 1\nclick EventSystem readyUp\nshow Ready\nclick EventSystem readyUp\nshow Ready\n", host);
        Assert.Matches(@"^Error: Lobby player does not exist, cannot ready up\n(.*\n)*Ready scale=1 color=RGBA\(0.5, 1.0, 0.5, 1.0\).*\nReady scale=1 color=RGBA\(1.0, 1.0, 1.0, 1.0\)", client);

        // A lone host's only player ready means all are ready, so the scene changes and Lobby, not
        // kept, is destroyed.
        Assert.Contains("Lobby not found", Game.Run(Game.Hosted + "click EventSystem readyUp\nshow Lobby\n"));
    }

    [Fact]
    public void StartGame_LoadsTheLevelKeepingTheLobbysPlayers() {
        // The scene change destroys unkept objects; these three are still found afterwards while
        // Lobby is not.
        string output = Game.Run(Game.InLevel + "show Lobby\nshow NetworkManager\nshow ScoreKeeper\nshow LocalLobbyPlayer\n");
        Assert.Contains("Lobby not found", output);
        Assert.Contains("NetworkManager scale=1", output);
        Assert.Contains("ScoreKeeper scale=1", output);
        Assert.Contains("LocalLobbyPlayer scale=1", output);
    }

    [Fact]
    public void LayoutSwitch_HostModeThenClientMode() {
        // BuildLobby makes no GameNameTextClient; one is found after HostMode and none after
        // ClientMode.
        string output = Game.Run("click EventSystem HostMode\nshow GameNameHost\nshow GameNameClient\nshow GameNameTextClient\nclick EventSystem ClientMode\nshow GameNameHost\nshow GameNameClient\nshow GameNameTextClient\n");
        Assert.Matches(@"GameNameHost scale=1.*\nGameNameClient scale=0.*\nGameNameTextClient scale=1.*\nGameNameHost scale=0.*\nGameNameClient scale=1.*\nGameNameTextClient not found", output);
    }
}
