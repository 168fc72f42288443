using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SFGMenus : MonoBehaviour {

	public Image p1;
	public Image p2;

	int p1select;
	int p2select;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}

		if(Input.GetKeyDown(KeyCode.A)) {
			p1select--;
			// Five slots, indexes 0 to 4; the clamp stops the cursor at either end instead of
			// wrapping.
			p1select = Mathf.Clamp(p1select, 0, 4);
		}
		if(Input.GetKeyDown(KeyCode.D)) {
			p1select++;
			p1select = Mathf.Clamp(p1select, 0, 4);
		}

		if(Input.GetKeyDown(KeyCode.LeftArrow)) {
			p2select--;
			p2select = Mathf.Clamp(p2select, 0, 4);
		}
		if(Input.GetKeyDown(KeyCode.RightArrow)) {
			p2select++;
			p2select = Mathf.Clamp(p2select, 0, 4);
		}

		//-465 maximum left, 220 step for each character.
		p1.rectTransform.localPosition = new Vector3(-465 + (p1select*220), 73, 3.8f);
		// Slot 2 sits at -465 + 2*220 = -25.
		p2.rectTransform.localPosition = new Vector3(-465 + (p2select*220), 73, 3.8f);

		if(Input.GetKeyDown(KeyCode.Return)) {
			// The slot itself is saved; SFChar indexes the database with it directly.
			PlayerPrefs.SetInt("p1Char", p1select);
			PlayerPrefs.SetInt("p2Char", p2select);
			SceneManager.LoadScene("2dMovement");
		}
	}
}
