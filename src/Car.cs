using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Rigidbody kart. Forward speed builds while forward is held and decays otherwise. Turning scales
/// with speed.
/// </summary>
public class Car : MonoBehaviour {
    private float speed;
    // When space is pressed, this is toggled to decide if they should jump or not, as falling too fast will result in them not jumping.
    private bool queueJump;
    // Is the player on the ground? yes/no
    private bool grounded;

    private float jumps;
    // Final speed: how fast they will accelerate - additional things such as grounded/ wall climbing speeds will be auto applied after
    private float topSpeed = 25.0f;

    private float acceleration = 5.0f;

    private Rigidbody rb;
    // Input system calculations: gets the correct directional inputs to determine turn/jump amoutn. Perhaps replaced later with events
    private Vector3 input;
    // Movement speed calc - 
    private Vector3 movement;

    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody>();
        // Makes the player object not rotate at all. One of the key problems that plagued the original, the object kept falling over!
        rb.freezeRotation = true;
    }
	
	void Update () {
        // Input gathering        
        input = new Vector3(Input.GetAxisRaw("Horizontal"), 0, Input.GetAxisRaw("Vertical"));

        // Jump key check, key may be changed later
        if (Input.GetButtonDown("Jump") && !queueJump)
        {
            queueJump = true;
        }
    }
    // Controls acceleration and momentum, from the base script I decided to AGAIN completely rework it, becuase 
    // that is 150% more comprehensible IMO than Vectors 
    void FixedUpdate()
    {

        // If player holding fw & speed does not exceed top speed, add spd.
        // Make sure this is independent of framerate!
        if (input.z > 0 && speed < topSpeed)
        {
            // At 5 per second, reaching top speed takes 5 seconds. The check happens before the
            // add, so speed can end one step above topSpeed.
            speed += acceleration * Time.fixedDeltaTime;
        }
        // If player does not hold BTN fw, slightly deaccelerate.
        else if (speed > 0)
        {
            // Holding back also lands here, so it only slows the kart. Speed never goes below
            // zero, so there is no reversing.
            speed -= acceleration * Time.fixedDeltaTime;
        }
        // If speed falls below zero, clamp it at zero
        if (speed < 0)
        {
            speed = 0;
        }

        // Essential: Check for space-jumping not working due to the logic restraints.
        // Jump when grounded, might be tweaked change to timer based jumping for quality.
        // Misc jumping mechanics & physics. Queue jump is toggled so the player does not constantly jump, may be changed later.
        if (queueJump && grounded)
        {
            queueJump = false;
            Jump();
        }
        else
        {
            queueJump = false;
        }

        // Player remains grounded logic
        RaycastHit hit;
        // grounded is updated after the jump check, so jumping uses the previous step's result.
        // The ray is 1.1 units along the kart's own down.
        grounded = Physics.Raycast(gameObject.transform.position, -transform.up, out hit, 1.1f);
        

        // Applies movement to player after calculations, 
        movement = transform.TransformDirection(0, 0, speed);
        // Delta-time: frame-rate independent
        rb.MovePosition(gameObject.transform.position + (movement * Time.fixedDeltaTime));

        // Applies rotation from H axis input for steering.
        transform.Rotate(0, input.x * 2.5f * speed / topSpeed, 0);
    }

    private void Jump()
    {
        // A single push on the step the jump happens.
        rb.AddForce(Vector3.up * 200);
    }
}
