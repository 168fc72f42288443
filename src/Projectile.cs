/*
 * Moves a projectile straight along its forward axis each frame and detonates it when a short ray
 * ahead meets something on the mask layers, or after eight seconds. Detonation spawns the
 * explosion object and pushes "Destructible" colliders within five units away. Both the explosion
 * object and the projectile are removed a tenth of a second later.
 */
using UnityEngine;
using System.Collections;

public class Projectile : MonoBehaviour {
	[SerializeField] private float speed;
	private Collider[] objects;
	[SerializeField] private LayerMask mask;
	[SerializeField] private LayerMask colMask;
	[SerializeField] private GameObject explosionObj;
	private bool detonated;

	void Start() {
		StartCoroutine (autoDestroy (8f));
		// Ignoring collisions with the Player's collider lets a projectile spawned beside the
		// player leave without hitting them.
		Physics.IgnoreCollision (gameObject.GetComponent<Collider> (), GameObject.FindWithTag ("Player").GetComponent<Collider> ());
	}

	void Update() {
		// Movement sets the position directly, scaled by frame time: with speed 20 it advances 20
		// units a second at any frame rate.
		gameObject.transform.position = gameObject.transform.position + gameObject.transform.forward * Time.deltaTime * speed;
		RaycastHit hit;
		if (Physics.Raycast (gameObject.transform.position, gameObject.transform.forward, out hit, 1f, mask)) {
			if (!detonated) {
				detonated = true;
				explode ();
			}
		}
	}

	/// <summary>
	/// Runs once: the impact ray and the 8-second timer both check the detonated flag first.
	/// </summary>
	void explode() {
		StartCoroutine (explosion(0.1f));
		objects = Physics.OverlapSphere (gameObject.transform.position, 5f, colMask);
		for (int i = 0; i < objects.Length; i++) {
			if (objects[i].gameObject.tag == "Destructible") {
				if (objects[i].GetComponent<Rigidbody> () == null) {
					objects[i].gameObject.AddComponent<Rigidbody> ();
				}
				// Force 1000 over the same 5-unit radius; the upwards modifier 2 also lifts
				// targets.
				objects[i].GetComponent<Rigidbody> ().AddExplosionForce (1000f, gameObject.transform.position, 5f, 2f);
			}
		}
	}

	IEnumerator explosion(float time) {
		GameObject eObj = Instantiate (explosionObj, gameObject.transform.position, Quaternion.identity);
		yield return new WaitForSeconds (time);
		Destroy (eObj);
		Destroy (gameObject);
	}

	IEnumerator autoDestroy(float time) {
		yield return new WaitForSeconds (time);
		if (!detonated) {
			detonated = true;
			explode ();
		}
	}
}
