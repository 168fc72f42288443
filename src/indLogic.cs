/*
 * Runs LogicLoop at a fixed 60 steps per second regardless of frame rate, counting rendered frames
 * against logic steps and printing both once 500 steps are reached.
 */
using UnityEngine;

public class indLogic : MonoBehaviour {

	private float frames;
	private float logicIterations;
	private float time;
	private bool finished;

	// Use this for initialization
	void Start () {
		Application.targetFrameRate = -1;
	}
	
	// Update is called once per frame
	void Update () {
		time += Time.deltaTime;
		frames++;

		// Example: a 0.04 s frame runs two steps and carries about 0.0067 s forward.
		while (time > (1000.0f/60.0f)/1000.0f) {
			time -= (1000.0f/60.0f)/1000.0f;
			LogicLoop ();
		}
	}

	void Timer() {
		Invoke ("LogicLoop", 0);
		Invoke ("Timer", 0.0167f);
	}

	void LogicLoop() {
		logicIterations++;
		gameObject.transform.Translate (new Vector3 (0.5f, 0, 0));
		if (logicIterations >= 500 & !finished) {
			finished = true;
			print ("Frames: " + frames + " Logic iterations: " + logicIterations + " Time: " + Time.time);
		} 
	}

}
