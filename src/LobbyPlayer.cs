using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

/// <summary>
/// Per-player lobby entry; kept across scene loads so the name survives into the match.
/// </summary>
public class LobbyPlayer : NetworkLobbyPlayer {

    /// <summary>
    /// Written on the server by the command and copied to every client.
    /// </summary>
    [SyncVar]
    public string userName;

    LobbyManager manager;
    UI uiController;

    void Awake() {
        DontDestroyOnLoad(this.gameObject);
        manager = GameObject.Find("NetworkManager").GetComponent<LobbyManager>();
        uiController = GameObject.Find("EventSystem").GetComponent<UI>();
    }

    // Use this for initialization
    void Start () {
        Debug.Log(this.gameObject.name + " " + playerControllerId + " Entered Lobby");

        if (isLocalPlayer) {
            // Only the owning client knows its typed name, so it sends it to the server through a
            // command.
            // Renamed so UI.readyUp can find the local player by this name.
            this.name = "LocalLobbyPlayer";
            CmdAddUserName(gameObject, manager.userName);
            OnPlayerJoined();
            StartCoroutine(RefreshSlots());
        }
    }

    [Command]
    public void CmdAddUserName(GameObject player, string name) {
        userName = name;
    }
    
    public void OnPlayerJoined() {
        ScoreKeeper scoreKeeper = GameObject.Find("ScoreKeeper").GetComponent<ScoreKeeper>();

        for (int i = 0; i < scoreKeeper.nameList.Count; i++) {
            // Expects slots named Slot0Text, Slot1Text…; a name with no slot shown, as in the
            // level, is skipped.
            if (!GameObject.Find("Slot" + i + "Text")) {
                continue;
            }
            GameObject.Find("Slot" + i + "Text").GetComponent<Text>().text = scoreKeeper.nameList[i];
            Debug.Log(scoreKeeper.nameList[i] + " put in slot " + (i + 1));
        }
    }

    // Update is called once per frame
    void Update () {
	}

    /// <summary>
    /// Refreshes the slot labels every half second for as long as this object lives.
    /// </summary>
    IEnumerator RefreshSlots() {
        while (true) {
            OnPlayerJoined();
            userName = manager.userName;
            yield return new WaitForSeconds(0.5f);
        }
    }

}
