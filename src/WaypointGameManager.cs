/*
 * Ranks the player against the enemy each frame: the higher waypoint index wins, and on a tie the
 * one nearer its next waypoint is 1st.
 */
using UnityEngine;

public class WaypointGameManager : MonoBehaviour {

	public GameObject player1text;
	private TextMesh p1t;

	public GameObject player2text;
	private TextMesh p2t;

	// Use this for initialization
	void Start () {
		p1t = player1text.GetComponent<TextMesh>();
		p2t = player2text.GetComponent<TextMesh>();
	}
	
	// Update is called once per frame
	void Update () {

		if(WaypointTestChar.waypoint > WaypointEnemy.enemwayPoint) {
			p1t.text = "1st";
			p2t.text = "2nd";
		}

		if(WaypointTestChar.waypoint < WaypointEnemy.enemwayPoint) {
			p2t.text = "1st";
			p1t.text = "2nd";
		}

		if(WaypointTestChar.waypoint == WaypointEnemy.enemwayPoint) {
			if(WaypointTestChar.nwpDistance < WaypointEnemy.nwpDistance) {
				p1t.text = "1st";
				p2t.text = "2nd";
			}
			else {
				// Equal distances, including both 0 at the final waypoint, rank the enemy first.
				p2t.text = "1st";
				p1t.text = "2nd";
			}
		}

	}
}
