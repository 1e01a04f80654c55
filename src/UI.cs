using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

/// <summary>
/// Menu controller on the EventSystem; shows a panel by setting its scale to 1 and hides it by
/// setting its scale to 0.
/// </summary>
public class UI : NetworkBehaviour {

    Transform[] things;

    LobbyManager manager;
    ScoreKeeper scoreKeeper;

    // Use this for initialization
    void Start () {
        manager = GameObject.Find("NetworkManager").GetComponent<LobbyManager>();
        // "Player" is the default name, so it means no name has been entered yet and the name
        // prompt is left showing.
        if (manager.userName == "Player") {
            HidePanel(GameObject.Find("Lobby"));
            HidePanel(GameObject.Find("Main"));
        }
        else {
            //show main menu just with username
            HidePanel(GameObject.Find("Lobby"));
            HidePanel(GameObject.Find("NameInput"));
            ShowPanel(GameObject.Find("Main"));
        }

        GameObject.Find("UserNameLabel").GetComponent<Text>().text = manager.userName;
        GameObject.Find("UserNameLabel").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
    }
	
	// Update is called once per frame
	void Update () {
        if (GameObject.Find("ScoreKeeper") && !isServer) {
            scoreKeeper = GameObject.Find("ScoreKeeper").GetComponent<ScoreKeeper>();

            // Copies the synced name onto every client's label each frame; skipped on the host,
            // where the object under that name is the input after the swap.
            GameObject.Find("GameNameText").GetComponent<Text>().text = scoreKeeper.gameName;
        }

        // Called every frame, including on clients where no server is running.
        NetworkServer.SpawnObjects();
    }

    public void QuitGame() {
        Application.Quit();
    }

    // Hides the panels
    public void HidePanel(GameObject panel) {
        panel.GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
    }

    // Shows the panels
    public void ShowPanel(GameObject panel) {
        panel.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
    }

    /** The following changes the lobby menu (called by other scripts or other buttons)
     * and makes sure that the host can use manager.s**/

    // SETS TO HOST MODE
    public void HostMode() {
        scoreKeeper = GameObject.Find("ScoreKeeper").GetComponent<ScoreKeeper>();
        GameObject.Find("ReadyText").GetComponent<Text>().text = "Start";
        GameObject.Find("GameNameText").name = "GameNameTextClient";
        GameObject.Find("GameNameTextInput").name = "GameNameText";
        GameObject.Find("GameNameClient").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        GameObject.Find("GameNameHost").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
    }

    // SETS UP FOR THE NON HOST CLIENT
    public void ClientMode() {
        // Reverses HostMode's renaming, so the two must be used in pairs or the name lookups will
        // be wrong.
        GameObject.Find("ReadyText").GetComponent<Text>().text = "Ready";
        GameObject.Find("GameNameText").name = "GameNameTextInput";
        GameObject.Find("GameNameTextClient").name = "GameNameText";
        GameObject.Find("GameNameClient").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        GameObject.Find("GameNameHost").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
    }

    public override void OnStartClient() {
        Debug.Log("Connected to server");
        scoreKeeper = GameObject.Find("ScoreKeeper").GetComponent<ScoreKeeper>();
        StartCoroutine(AddPlayer());
        base.OnStartClient();
    }

    IEnumerator AddPlayer() {
        for (int i = 0; i < 5; i++) {
            // Tries to add first, then waits, unlike LobbyManager.AddPlayer.
            manager.TryToAddPlayer();
            yield return new WaitForSeconds(0.5f);
        }
        Debug.Log("Added player to lobby");
    }

    public void readyUp() {
        if (GameObject.Find("LocalLobbyPlayer")) {
            var localPlayer = GameObject.Find("LocalLobbyPlayer").GetComponent<LobbyPlayer>();

            // Toggles ready state; the button turns green when ready and white when not ready.
            if (!localPlayer.readyToBegin) {
                localPlayer.SendReadyToBeginMessage();
                GameObject.Find("Ready").GetComponent<Image>().color = new Color(0.5f, 1f, 0.5f, 1f);
            } else {
                localPlayer.SendNotReadyToBeginMessage();
                GameObject.Find("Ready").GetComponent<Image>().color = new Color(1f,1f,1,1f);
            }
        } else {
            Debug.LogError("Lobby player does not exist, cannot ready up");
        }
    }
	
}
