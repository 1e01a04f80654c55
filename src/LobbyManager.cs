/*
 * Runs the lobby flow: hosting, joining by a typed address, saving the player's name and moving
 * everyone to the level scene. Hosting and joining both end the same way: the Main panel is
 * hidden, the Lobby panel is shown, and AddPlayer retries TryToAddPlayer a few times. Joining
 * finds out that it worked by polling for objects tagged LobbyPlayer, not by waiting for a
 * callback. A coroutine started in Start copies the host's typed game name into the ScoreKeeper
 * once a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;

public class LobbyManager : NetworkLobbyManager {

    List<MatchInfoSnapshot> serverInfo;
    NetworkMatch networkMatch;
    UI uiController;
    ScoreKeeper scoreKeeper;

    public string userName = "Player";
    bool inLobby;
    bool isHost = false;
    bool matchCreated;

    // Use this for initialization
    void Awake () {
        // The NetworkMatch component is added in Awake, so it exists before any Start runs.
        networkMatch = gameObject.AddComponent<NetworkMatch>();
    }
	
	void Start () {
        uiController = GameObject.Find("EventSystem").GetComponent<UI>();
        StartCoroutine(UpdateGameName());
	}

    void Update() {
    }

    public void HostGame() {
        StartHost();
        isHost = true;
        GameObject.Find("ScoreKeeper").GetComponent<ScoreKeeper>().enabled = true;
        GameObject.Find("ReadyText").GetComponent<Text>().text = "Start";
        // Swaps the names so that "GameNameText" now points to the host's input field, which is
        // what UpdateGameName looks up.
        GameObject.Find("GameNameText").name = "GameNameTextClient";
        GameObject.Find("GameNameTextInput").name = "GameNameText";
        GameObject.Find("GameNameClient").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        GameObject.Find("GameNameHost").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
    }

    public void ConnectIp() {
        // An empty address does not connect; it only tints the input field red.
        if (GameObject.Find("InputText").GetComponent<Text>().text.Length > 0) {
            string address = GameObject.Find("InputText").GetComponent<Text>().text;
            networkAddress = address;
            Network.Connect(address, 22);
            Debug.Log("Attempting to connect to " + address);
            StartClient();
            StartCoroutine(WaitForConnection());
        } else {
            GameObject.Find("InputField").GetComponent<InputField>().image.color = new Color(1f, 0.6f, 0.6f);
        }
    }

    public void StartGame() {
        // Loads the scene named "Level" through the server, so connected clients change to it as
        // well.
        ServerChangeScene("Level");
    }

    // Saves the name
    public void SaveUserName() {
        userName = GameObject.Find("NameInputText").GetComponent<Text>().text;
        GameObject.Find("UserNameLabel").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        GameObject.Find("UserNameLabel").GetComponent<Text>().text = userName;
        Destroy(GameObject.Find("NameInput"));
        uiController.ShowPanel(GameObject.Find("Main"));
    }

    public override void OnLobbyStartHost() {
        Debug.Log("Lobby Created");
        uiController.HidePanel(GameObject.Find("Main"));
        uiController.ShowPanel(GameObject.Find("Lobby"));
        
        StartCoroutine(AddPlayer());
    }

    IEnumerator UpdateGameName() {
        while (true) {
            // Only in the lobby, where the name field is.
            if (isHost && GameObject.Find("GameNameText")) {
                Debug.Log("Updating game name");
                GameObject.Find("ScoreKeeper").GetComponent<ScoreKeeper>().gameName = GameObject.Find("GameNameText").GetComponent<Text>().text;
            }

            yield return new WaitForSeconds(1);
        }
    }

    IEnumerator WaitForConnection() {
        bool hasFailed = false;

        // Polls up to 10 times, 0.5 s apart, so it gives up after about 5 seconds; hasFailed is
        // set only when the last check is still empty.
        for (int i = 0; i < 10; i++) {
            if (GameObject.FindGameObjectsWithTag("LobbyPlayer").Length > 0) {
                uiController.HidePanel(GameObject.Find("Main"));
                uiController.ShowPanel(GameObject.Find("Lobby"));
                StartCoroutine(AddPlayer());

                Debug.Log("Joined Lobby Successfully.");

                break;
            } else {
                if (i == 9) {
                    hasFailed = true;
                }
                yield return new WaitForSeconds(0.5f);
            }
        }
        if (hasFailed) {
            Debug.LogError("Connection Timed Out. Aborting.");
        }
    }

    IEnumerator AddPlayer() {
        // Makes five attempts, each after a 0.5 s wait, so the last one runs about 2.5 s after the
        // coroutine starts.
        for (int i = 0; i < 5; i++) {
            yield return new WaitForSeconds(0.5f);
            TryToAddPlayer();
        }
    }

}
