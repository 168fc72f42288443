/*
 * Spawns the rocketL prefab one unit ahead of this camera on each Fire1 press, turned the way the
 * camera faces.
 */
using UnityEngine;
using UnityEngine.UI;

public class Rocket : MonoBehaviour {

	[SerializeField]
	private GameObject rocketL;
	private Camera cam;

	void Start() {
		cam = gameObject.GetComponent<Camera> ();
	}

	void Update() {
		if (Input.GetButtonDown ("Fire1")) {
			Instantiate (rocketL, gameObject.transform.position + gameObject.transform.forward, cam.transform.rotation);
		}
	}
}
