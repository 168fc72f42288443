/*
 * Moves the player forward or back at three units per second on the arrow keys and publishes its
 * waypoint progress through statics that WaypointGameManager compares against WaypointEnemy.
 */
using UnityEngine;

public class WaypointTestChar : MonoBehaviour {

	[SerializeField]
	private GameObject[] waypoints;

	public static int waypoint; 
	public static float nwpDistance;

	Rigidbody rb;

	Vector3 moveVect;

	// Use this for initialization
	void Start () {
		rb = gameObject.GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () {
		// Past the last waypoint there is no next one to measure, so distance reads 0.
		if(waypoint < waypoints.Length-1) {
			nwpDistance = Vector3.Distance(transform.position, waypoints[waypoint+1].transform.position);
		}
		else
			nwpDistance = 0;

		if(Input.GetKey(KeyCode.UpArrow)){
			moveVect = transform.forward*3f;
		}
		else if(Input.GetKey(KeyCode.DownArrow)){
			moveVect = -transform.forward*3f;
		}
		else {
			moveVect = Vector3.zero;
		}
	}

	void OnTriggerEnter(Collider other) {
		if(other.tag == "waypoint") {
			waypoint = int.Parse(other.transform.name);
		}
	}

	void FixedUpdate() {
		rb.MovePosition(gameObject.transform.position + moveVect * Time.fixedDeltaTime);
	}
}
