/*
 * Moves the enemy straight forward at one unit per second and publishes, through statics read by
 * WaypointGameManager, the index of the last waypoint it touched and its distance to the next one.
 */
using UnityEngine;

public class WaypointEnemy : MonoBehaviour {

	Rigidbody rb;

	public static int enemwayPoint; 
	public static float nwpDistance;

	[SerializeField]
	private GameObject[] waypoints;
	// Use this for initialization
	void Start () {
		rb = gameObject.GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () {
		if(enemwayPoint < waypoints.Length-1) {
			nwpDistance = Vector3.Distance(transform.position, waypoints[enemwayPoint+1].transform.position);
		}
		else
			nwpDistance = 0;
	}

	void OnTriggerEnter(Collider other) {
		if(other.tag == "waypoint") {
			enemwayPoint = int.Parse(other.transform.name);
		}
	}

	void FixedUpdate() {
		rb.MovePosition(gameObject.transform.position + transform.forward * Time.fixedDeltaTime);
	}

}
