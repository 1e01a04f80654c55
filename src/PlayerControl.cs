using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Only the owning client applies input and aims; other copies return early, so rigid and pointer
/// stay unset on them.
/// </summary>
public class PlayerControl : NetworkBehaviour {

    public Rigidbody2D rigid;

    float torqueForce = 7;
    float moveForce = 5;
    float jumpForce = 400;
    private Transform pointer;
    private bool inAir;
    private bool hasJumped;




	// Use this for initialization
	void Start () {
        if (!isLocalPlayer) {
            return;
        }
        rigid = GetComponent<Rigidbody2D>();
        //reticle corresponds to child "Reticle" in prefab "Cube"
        pointer = transform.GetChild(0);
    }
	
	// Update is called once per frame
	void Update () {
        if (!isLocalPlayer) {
            return;
        }
        pointer.position = transform.position;

        // Points the reticle's up axis at the cursor, then pushes it one unit out from the cube
        // along that line.
        pointer.rotation = Quaternion.LookRotation(Vector3.forward, GameObject.Find("Cursor").transform.position - pointer.position);
        pointer.Translate(Vector2.up);

        //torque is angular acceleration. force stops increasing when 500 is reached
        // Both pushes are impulses of force x frame time, so the rate of frames does not change them.
        if (Mathf.Abs(rigid.angularVelocity) < 500) {
            // Negated so pressing right gives clockwise spin, which rolls the cube to the right.
            rigid.AddTorque(Input.GetAxis("Horizontal") * torqueForce * -1 * Time.deltaTime, ForceMode2D.Impulse);
        }
        rigid.AddForce(Input.GetAxis("Horizontal") * Time.deltaTime * new Vector2(moveForce, 0), ForceMode2D.Impulse);

        //Jump
        if (!hasJumped && (Input.GetButtonDown("Jump"))) {
            //double jumping mechanic
            if (inAir) {
                // Only a jump started in the air sets this, so one ground jump plus one air jump
                // are allowed before landing.
                hasJumped = true;
            }
            //cancel y velocity before jumping
            rigid.velocity = new Vector2(rigid.velocity.x, 0);
            // Zeroing vertical speed first makes the second jump as high as the first even while
            // falling.
            rigid.AddForce(new Vector2(0, jumpForce), ForceMode2D.Force);
        }
    }

    void OnCollisionEnter2D(Collision2D col) {
        inAir = false;
        hasJumped = false;
    }

    /// <summary>
    /// Stay also resets the flags so a touch whose Enter was missed still counts as grounded.
    /// </summary>
    void OnCollisionStay2D(Collision2D col) {
        inAir = false;
        hasJumped = false;
    }

    void OnCollisionExit2D(Collision2D col) {
        // Leaving any collider counts as airborne, including sliding off a wall.
        inAir = true;
        hasJumped = false;
    }


}
