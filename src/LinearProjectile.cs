/*
 * Moves along its local right axis at speed units per second each frame. It destroys itself
 * autoDestroyTime seconds after Start, and SpeedChange can change its speed mid-flight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Simple for a projectile but needs expanding for AI use yet
public class LinearProjectile : MonoBehaviour {
    public float speed;
    public float damage;
    public float autoDestroyTime;

	void Start () {
        StartCoroutine(autoDestroy());
	}

    public void SpeedChange(float newSpeed)
    {
        speed = newSpeed;
    }
    void Update()
    {
        transform.Translate(Vector3.right * speed * Time.deltaTime);
    }

    IEnumerator autoDestroy()
    {
        yield return new WaitForSeconds(autoDestroyTime);
        Destroy(gameObject);
    }
}
