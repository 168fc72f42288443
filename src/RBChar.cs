/*
 * Moves a Rigidbody character from keyboard and mouse input: Update builds a smoothed input
 * vector, mouse look, jump and debug keys, and FixedUpdate turns that vector into a MovePosition
 * step each physics tick. Rotation starts frozen; fast horizontal speed or rolling with Left Shift
 * frees it so the body tumbles. After more than five seconds off the ground, FixedUpdate stops the
 * spin, which lets Update blend the body upright over one second and freeze it again. A WingHelmet
 * trigger lets held Space hold vertical speed at zero for fifteen seconds.
 */
using UnityEngine;
using System.Collections;

public class RBChar : MonoBehaviour {
	private Rigidbody rb;
	private bool grounded;
	private float offGroundTime;
	private bool offGroundLock;
	private bool rollMode;
	private bool wingHelm;
	private float xRot;
	private float yRot;
	private float upM;
	private Vector2 inputVect, lastInput;
	private Vector3 freezeAngles;
	private float tumbleTime;
	public LayerMask mask;
	public GameObject testBlock;
	private AudioSource myAudio;
	public AudioClip everyFucking2008videoever;
	private GameObject mainCamera;
	private GameObject player; // For testing rotation only
	public bool testMode;
	private GameObject[][] attachments = new GameObject[10][];

	// Use this for initialization
	void Start () {
		rb = gameObject.GetComponent<Rigidbody> ();
		mainCamera = GameObject.FindWithTag ("MainCamera");
		myAudio = gameObject.GetComponent<AudioSource> ();
		player = GameObject.FindWithTag ("Player");
		rb.freezeRotation = true;
		if (testMode) {
			mainCamera.transform.parent = null;
		}
	}

	// Update is called once per frame
	void Update () {
		if (testMode) {
			mainCamera.transform.LookAt (player.transform.position);
		}

		inputVect = new Vector2 (Input.GetAxisRaw ("Horizontal"), Input.GetAxisRaw ("Vertical"));
		if (inputVect.magnitude != 0 && !rollMode) {
			// Input ramps lastInput at 12 per second, so from rest a held key reaches the clamped
			// length 1 after about 1/12 s.
			lastInput += inputVect.normalized * 12f * Time.deltaTime;
			lastInput = Vector2.ClampMagnitude (lastInput, 1f);
		}

		xRot += Input.GetAxis ("Mouse X") * 10f;
		yRot += Input.GetAxis ("Mouse Y") * 10f;
		// Only pitch is clamped; xRot grows freely and serves as the upright yaw target during
		// recovery.
		yRot = Mathf.Clamp (yRot, -90f, 90f);
		// The body turns from mouse X here, once a frame.
		transform.Rotate (new Vector3 (0, Input.GetAxis ("Mouse X") * 10f, 0));
		mainCamera.transform.localEulerAngles = new Vector3 (-(yRot), 0, 0);

		if ((grounded || rb.freezeRotation)){
			// Grounded or frozen: no recovery blend.
		} else if (rb.angularVelocity.magnitude <0.001f && !rollMode) {
			tumbleTime += Time.deltaTime;
			if (tumbleTime >= 1f) {
				rb.freezeRotation = true;
			}
			// tumbleTime is the blend factor: at 0.5 s the body is halfway from freezeAngles to
			// level with yaw xRot, and Lerp stops at 1.
			transform.eulerAngles = Vector3.Lerp (freezeAngles, new Vector3 (0, xRot, 0), tumbleTime);
			transform.position += new Vector3 (0, 8f, 0) * Time.deltaTime;
		}

		if (Input.GetKeyDown (KeyCode.P)) {
			testBlock.transform.position = new Vector3 (250f, 2.52f, 255.242f);
			testBlock.transform.rotation = Quaternion.identity;
			testBlock.GetComponent<Rigidbody> ().velocity = Vector3.zero;
			testBlock.GetComponent<Rigidbody> ().AddForce (Vector3.back * 30000);
		}
			
		// The press is read on its own frame; the force acts on the next physics step.
		if (Input.GetKeyDown(KeyCode.Space) && grounded) {
			if (rb.velocity.y < 50f) {
				rb.AddForce (transform.up * 400f);
			}
		}

		if (Input.GetKey(KeyCode.Space) && rollMode) {
			rollMode = false;
		}

		if (Input.GetKeyDown (KeyCode.Z)) {
			gameObject.transform.position = new Vector3 (250, 10, 250);
		}
	}

	void FixedUpdate () { // Physics update
		float currentSpeed = new Vector2 (rb.velocity.x, rb.velocity.z).magnitude;
		// Above 30 units/s horizontally rotation unfreezes and tumbleTime restarts, so a later
		// recovery blends from the start again.
		if (rb.freezeRotation && currentSpeed > 30 && tumbleTime != 1) { // Unfreeze rotation if at a certain speed
			myAudio.PlayOneShot (everyFucking2008videoever);
			tumbleTime = 0f;
			rb.freezeRotation = false;
		}

		if (!rb.freezeRotation && offGroundTime > 5f && !rollMode) { // And freeze
			if (rb.angularVelocity.magnitude > 0.001f) {
				freezeAngles = transform.eulerAngles;
				rb.angularVelocity = Vector3.zero;
			}
		}
			
		if (inputVect.magnitude == 0) {
			// With no input lastInput shrinks 15% per physics step, e.g. 1, 0.85, 0.72, gliding to
			// a stop.
			lastInput *= 0.85f;
		}

		// The 1.3-unit ray follows the body's own down axis, so a tilted body tests a tilted
		// direction.
		grounded = Physics.Raycast (gameObject.transform.position, -transform.up, 1.3f, mask);
		if (grounded == false)
			offGroundTime += Time.deltaTime;
		else
			offGroundTime = 0f;

		if (wingHelm && Input.GetKey (KeyCode.Space)) {
			// Zeroing vertical velocity each step cancels falling while the helmet is active and
			// Space is held.
			rb.velocity = new Vector3 (rb.velocity.x, 0, rb.velocity.z);
			upM = 1;
		} else
			upM = 0;

		if (Input.GetKey (KeyCode.LeftShift) && inputVect.magnitude != 0) {
			tumbleTime = 0f;
			rollMode = true;
			rb.freezeRotation = false;
			rb.AddForceAtPosition (new Vector3 (inputVect.x, 0f, inputVect.y)*2f, transform.TransformPoint (0, 0.546f, 0)); // tbh what I do here idk, seems to work though
		}
	
		// Each step moves 0.2 × lastInput in local space; upM adds 0.2 up, so with a 0.02 s fixed
		// step full input is 10 units/s.
		rb.MovePosition (transform.position + transform.TransformDirection (new Vector3 (lastInput.x, upM, lastInput.y)) * 0.2f);
	}

	void OnTriggerEnter (Collider other) {
		if (other.tag == "WingHelmet") {
			wingHelm = true;
			StopAllCoroutines ();
			StartCoroutine (wingCountdown ());
		}
	}

	IEnumerator wingCountdown() {
		// Each helmet stops the timer before it, so the effect lasts 15 s from the latest pickup.
		yield return new WaitForSeconds (15f);
		wingHelm = false;
	}

	float boolToFloat (bool btf) {
		if (btf)
			return 1;
		else
			return 0;
	}

	Vector3 inputToVect () {
		return new Vector3 (lastInput.x, 0, lastInput.y);
	}
}
