/*
 * Centres an orthographic camera between two targets, one unit back on z, and sets its size to
 * their x-y distance clamped to 3–5.
 */
using UnityEngine;

public class SFCam : MonoBehaviour {

	public GameObject target1; 
	public GameObject target2;
	private Camera myCam;

	// Use this for initialization
	void Start () {
		myCam = gameObject.GetComponent<Camera> ();
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = Vector3.Lerp (target1.transform.position, target2.transform.position, 0.5f);
		transform.position += new Vector3 (0, 0, -1);
		myCam.orthographicSize = Mathf.Clamp (Vector2.Distance (v3tv2(target1.transform.position),v3tv2(target2.transform.position)), 3, 5);
	}

	Vector2 v3tv2 (Vector3 v3) {
		return new Vector2 (v3.x, v3.y);
	}
}
