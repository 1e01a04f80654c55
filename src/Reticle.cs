/*
 * For the local player only, each frame places this object at its parent's position, turns it
 * toward the object named Cursor, and moves it one unit in that direction.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Reticle : NetworkBehaviour
{

    GameObject cursor;

    Transform cube;

    // Use this for initialization
    void Start()
    {
        if (!isLocalPlayer)
        {
            return;
        }
        cube = transform.parent;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isLocalPlayer)
        {
            return;
        }
        transform.position = transform.parent.position;

        transform.rotation = Quaternion.LookRotation(Vector3.forward, GameObject.Find("Cursor").transform.position - transform.position);
        transform.Translate(Vector2.up);
    }
}
