/*
 * Holds the lobby's game name and list of player names as networked state that survives scene
 * loads. On the server, a coroutine refreshes both once a second. The game name is read from the
 * GameNameText field when that field exists. The list is cleared and filled again with the
 * userName of each object tagged LobbyPlayer.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ScoreKeeper : NetworkBehaviour {

    [SyncVar(hook = "OnGameNameChanged")]
    public string gameName;

    public SyncListString nameList = new SyncListString();

    GameObject playerList;
    GameObject[] lobbyPlayerList;
    LobbyManager manager;

	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Runs on clients when the synced game name changes; the assignment keeps the field equal to
    /// the value received.
    /// </summary>
    public void OnGameNameChanged(string name) {
        gameName = name;
        Debug.Log("Game Name: " + name);
    }

    // Use this for initialization
    void Start () {
        DontDestroyOnLoad(this.gameObject);
        manager = GameObject.Find("NetworkManager").GetComponent<LobbyManager>();
        playerList = GameObject.Find("PlayerList");
        if (isServer) {
            StartCoroutine(UpdateGameName());
        }
    }

    IEnumerator UpdateGameName() {
        while (true) {

            //updates game name variable, while the lobby's field is there
            if (GameObject.Find("GameNameText")) {
                gameName = GameObject.Find("GameNameText").GetComponent<Text>().text;
            }

            //updates lobby player list array
            GameObject[] lobbyPlayerList = GameObject.FindGameObjectsWithTag("LobbyPlayer");
            //clears the name list of everything
            nameList.Clear();
            // The list is rebuilt from scratch on every pass, so players who have left drop out,
            // and the order follows what FindGameObjectsWithTag returns.
            for (int i = 0; i < lobbyPlayerList.Length; i++) {
                //adds name
                nameList.Add(lobbyPlayerList[i].GetComponent<LobbyPlayer>().userName);
                Debug.Log(lobbyPlayerList[i].GetComponent<LobbyPlayer>().userName + " Registered");
            }
            yield return new WaitForSeconds(1);
        }
    }

    public override void OnStartServer() {
        base.OnStartServer();
        LobbyPlayer[] players = FindObjectsOfType<LobbyPlayer>();
        for (int i = 0; i < players.Length; i++) {
            playerList.GetComponent<Text>().text += players[i].name;
        }
    }
}
