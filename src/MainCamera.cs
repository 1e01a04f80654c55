using UnityEngine;

/// <summary>
/// No behaviour yet; both methods are empty.
/// </summary>
public class MainCamera : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

	void Update () {

	}
}
