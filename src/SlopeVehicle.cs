/*
 * Drives a kinematic rigidbody vehicle over sloped ground. Update reads steering and throttle,
 * raycasts half a unit down for ground, tilts the body toward a smoothed surface normal and pins
 * its height 0.4 above the hit point. FixedUpdate applies drag and moves the body along its local
 * forward by speed plus a vertical fall term. CarData supplies the tuning limits.
 */
using UnityEngine;

public class SlopeVehicle : MonoBehaviour {

	public CarData cd;

	Rigidbody rb;

	float speed;
	float upM;
	float rot;
	bool grounded;
	bool noDir;
	float offGroundTime;

	Quaternion grndTilt = Quaternion.identity;

	Vector3 curNormal;
	Vector3 finalMove;

	float steerDirection;

	RaycastHit hit;

	Ray groundRay;

	public LayerMask mask;

	// Use this for initialization
	void Start () {
		rb = gameObject.GetComponent<Rigidbody>();
		rb.isKinematic = true;
	}
	
	// Update is called once per frame
	void Update () {
		groundRay = new Ray(transform.position, -transform.up);


		// Input still counts for 0.2 s after leaving the ground, so short hops can steer and
		// accelerate.
		if(offGroundTime < 0.2f) {
			steerDirection += 30 * Input.GetAxisRaw ("Horizontal") * Time.deltaTime;

			if (Input.GetKey (KeyCode.W)) {
				noDir = false;
				speed += cd.acceleration * Time.deltaTime;
			} 
			else if (Input.GetKey (KeyCode.S)) {
				noDir = false;
				speed -= cd.brakePower * Time.deltaTime;
			} 
			else {
				noDir = true;
			}
		}

		grounded = Physics.Raycast(groundRay, out hit, 0.5f, mask);
		if(grounded) {
			offGroundTime = 0.0f;
			// Blends toward the hit normal by 15 times deltaTime per frame so the tilt changes
			// smoothly across slope edges.
			curNormal = Vector3.Lerp(curNormal, hit.normal, 15*Time.deltaTime);
			grndTilt = Quaternion.FromToRotation(Vector3.up, curNormal);
			transform.position = new Vector3(transform.position.x, hit.point.y+0.4f, transform.position.z);
			upM = 0;
		}
		else {
			offGroundTime += Time.deltaTime;
			upM -= 30 * Time.deltaTime;
		}

		transform.rotation = grndTilt * Quaternion.Euler(0f, rot, 0f);


		steerDirection = Mathf.Clamp (steerDirection, -cd.handling, cd.handling);
		rot += steerDirection;
		upM = Mathf.Clamp(upM, -50, 50);
		// Reverse is capped at 75% of top speed: topSpeed 20 allows -15 to 20.
		speed = Mathf.Clamp (speed, -cd.topSpeed*0.75f, cd.topSpeed);
	}
	void FixedUpdate() {
		if(offGroundTime < 0.2f && noDir) {
			speed = speed * 0.85f;
		}



		if(Input.GetAxisRaw("Horizontal") == 0) {
			steerDirection = steerDirection * 0.85f;
		}

		finalMove.z = speed;

		rb.MovePosition(transform.position + (transform.TransformDirection(finalMove)+vertMove())*Time.deltaTime);
	}

	float speedPercent() {
		return speed / cd.topSpeed;
	}

	Vector3 vertMove() {
		// Within the grace period the fall follows the vehicle's tilted up axis; afterwards it is
		// straight down in world space.
		if(offGroundTime < 0.2f) {
			return transform.TransformDirection(new Vector3(0, upM, 0));
		}
		else {
			return new Vector3(0, upM, 0);
		}
	}

	
}

[System.Serializable]
public class CarData {
	public float topSpeed;
	public float acceleration;
	public float handling;
	public float weight;
	public float traction;
	public float brakePower;
}
