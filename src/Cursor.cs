/*
 * Each frame, moves this object to the mouse's world position at z -1.
 */
using UnityEngine;

public class Cursor : MonoBehaviour {

    Vector3 cursorPos;

	void Start () {

	}

	void Update () {
        cursorPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        cursorPos.z = -1;
        transform.position = cursorPos;
    }
}
