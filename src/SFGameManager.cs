/*
 * Runs one fight round. Awake sets the shared instance and takes the roster and projectile arrays
 * from SFDatabase, which SFChar reads in Start. Start and gameStart show a 3-2-1 countdown, then
 * unlock both SFChar instances and start CountDown, which lowers totalSecs once a second while
 * Update shows it as m:ss. A knockout (PlayerDie) or zero time (TimeUp) freezes both players, and
 * Return loads the menu scene three seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SFGameManager : MonoBehaviour {

	public static SFGameManager instance;

	public GameObject characterContainer;

	public CharacterData[] cd;
	public GameObject[] pj;

	int minutes;
	int seconds;
	int totalSecs = 180;

	public Text p1name;
	public Text p2name;
	public Image p1Health;
	public Image p2Health;

	public Text announcer;
	public Text timer;

	bool started;

	// Use this for initialization
	void Awake () {
		if(instance == null)
			instance = this;

		cd = characterContainer.GetComponent<SFDatabase>().database;
		pj = characterContainer.GetComponent<SFDatabase>().projectiles;
	}

	void Start() {
		timer.text = "3:00";
		announcer.rectTransform.localPosition = Vector3.zero;
		announcer.text = "3";
		announcer.fontSize = 200;
		announcer.color = Color.green;
		StartCoroutine(gameStart());
	}
	
	// Update is called once per frame
	void Update() {
		if(started) {
			// Example: totalSecs 125 gives 2 and 5, shown as 2:05.
			seconds = totalSecs % 60;
			minutes = totalSecs / 60;
			timer.text = minutes.ToString()+":"+seconds.ToString().PadLeft(2, '0');
		}
	}

	//Update character healthbar.
	public void HealthUpdate(float health, int player) {
		if(player == 0) {
			// Width scales with the health fraction: 40 health gives 0.4.
			p1Health.rectTransform.localScale = new Vector3(health/100, 1, 1);
		}
		else {
			p2Health.rectTransform.localScale = new Vector3(health/100, 1, 1);
		}
	}

	//Get that player's ass offa here.
	public void PlayerDie(int player) {
		started = false;
		announcer.rectTransform.localPosition = Vector3.zero;
		if(player == 0) {
			announcer.text = "P2 Wins!";
		}
		else {
			announcer.text = "P1 Wins!";
		}
		announcer.color = Color.red;
		SFChar.p1Instance.allowmove = false;
		SFChar.p1Instance.Stop();
		SFChar.p2Instance.allowmove = false;
		SFChar.p2Instance.Stop();
		// The clock and the countdown stop, so TimeUp can't follow the knockout.
		StopAllCoroutines();
		StartCoroutine(Return());
	}

	public void TimeUp() {
		started = false;
		announcer.rectTransform.localPosition = Vector3.zero;
		announcer.text = "Time!";
		announcer.color = Color.red;
		SFChar.p1Instance.allowmove = false;
		SFChar.p1Instance.Stop();
		SFChar.p2Instance.allowmove = false;
		SFChar.p2Instance.Stop();
		// CountDown has already ended when this runs from its last step, so nothing needs stopping
		// here.
		StartCoroutine(Return());
	}

	IEnumerator gameStart() {
		yield return new WaitForSeconds(1f);
		announcer.text = "2";
		announcer.color = Color.yellow;
		yield return new WaitForSeconds(1f);
		announcer.text = "1";
		announcer.color = Color.red;
		yield return new WaitForSeconds(1f);
		started = true;
		StartCoroutine(CountDown());
		announcer.fontSize = 90;
		announcer.text = "Fight!";
		announcer.color = Color.white;
		SFChar.p1Instance.allowmove = true;
		SFChar.p2Instance.allowmove = true;
		yield return new WaitForSeconds(1f);
		// Moves the announcer away; both endings put it back at local zero.
		announcer.rectTransform.position = new Vector3(-100, -100, -100);
	}

	IEnumerator CountDown() {
		yield return new WaitForSeconds(1f);
		totalSecs--;
		// Each step starts the next, so StopAllCoroutines ends the chain; from 1 the next step
		// reaches 0 and calls TimeUp.
		if(totalSecs >= 1) {
			StartCoroutine(CountDown());
		}
		else {
			timer.text = "0:00";
			TimeUp();
		}
	}

	IEnumerator Return() {
		yield return new WaitForSeconds(3f);
		SceneManager.LoadScene("SFMenus");
	}
}
