using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement; 
using System.Xml.Serialization;


[System.Serializable]
public class CharacterData {
	public string characterName;

	public Sprite charIcon;

	public int idleAnim;
	public float topSpeed;
	public float acceleration;
	public float fallSpeed;
	public float jumpHeight;

	public float a1cooldown;
	public float a2cooldown;

	public Vector2 size;

	public string attack1;
	public string attack2;
}

/// <summary>
/// One component per fighter; player 0 is P1 and any other value is P2.
/// </summary>
public class SFChar : MonoBehaviour {
	public int player;
	public GameObject graphics;
	float playerAxis;

	public static SFChar p1Instance;
	public static SFChar p2Instance;

	public Image icon;

	Rigidbody2D rb;

	float movement;
	float gravity;
	bool grounded;

	bool cooldown;

	float lastInput = 1;

	float health = 100;

	public LayerMask mask;

	public CharacterData cd;

	RaycastHit2D hit;



	public GameObject[] spawns;

	[HideInInspector]
	public bool allowmove;

	void Awake() {
		if(player == 0) {
			// Set in Awake so SFGameManager can reach both fighters before its countdown ends.
			p1Instance = this;
		}
		else {
			p2Instance = this;
		}
	}

	// Use this for initialization
	void Start () {
		rb = gameObject.GetComponent<Rigidbody2D>();
		// The projectile prefab table is indexed by the attack methods: 0 fireball, 1 sword, 2
		// arrow, 3 tracer, 4 death effect, 5 bullet.
		spawns = SFGameManager.instance.pj;

		//Get the characters selected for P1 and P2, unpack char data.
		if(player == 0) {
			// The menu saves the chosen slot, which is the database index.
			cd = SFGameManager.instance.cd[PlayerPrefs.GetInt("p1Char")];
			SFGameManager.instance.p1name.text = cd.characterName;
		}
		else {
			cd = SFGameManager.instance.cd[PlayerPrefs.GetInt("p2Char")];
			SFGameManager.instance.p2name.text = cd.characterName;
			// P2 starts facing left, which sets both sprite flip and projectile direction.
			lastInput = -1;
		}
		//Character parameters specified in Char_Data
		gameObject.GetComponent<BoxCollider2D>().size = cd.size;
		//Character preview specified in Char_Data container.
		icon.sprite = cd.charIcon;

		StartCoroutine(Start2());
		//Character size specified from Char_Data.
		graphics.transform.localScale = new Vector3(cd.size.x, cd.size.y, 1);
	}
	
	// Update is called once per frame
	void Update () {

		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
		//Disables input on allowmove which is a result of beginning or ending a fight.
		if(!allowmove) {
			// Input, movement and attacks are ignored until the fight starts and after it ends.
			return;
		}
		//Checks for players 1 and 2.
		if(player == 0) {
			playerAxis = Input.GetAxisRaw("Horizontal");
		}
		else {
			playerAxis = Input.GetAxisRaw("P2Horizontal");
		}

		//Persists the last direction that the player was moving in, relative to current.
		if(playerAxis != 0) {
			// Keeps the last non-zero direction, so facing and shots persist when the key is
			// released.
			lastInput = playerAxis;
		}

		//X axis movement
		movement += playerAxis * cd.acceleration * Time.deltaTime;
		movement = Mathf.Clamp(movement, -cd.topSpeed, cd.topSpeed);

		//Handling the character's orientation based on the previous direction pressed. (keys L and R)
		transform.localScale = new Vector3(lastInput,1,1);

		//Simple, K.I.S.S. gravity usage. Gravity is off when you're grounded, succumbs to vertical propulsion (jumps + momentum).
		if(!grounded) {
			gravity -= Time.deltaTime*cd.fallSpeed;
		}
		else {
			gravity = 0;
		}
		// Vertical speed stays between -25 and 50, whatever fallSpeed or jumpHeight set.
		gravity = Mathf.Clamp(gravity, -25, 50);

		//Input handling. For each player, respective key inputs that apply to their controls.
		//Include: jumps, attacks.
		if(player == 0) {
			//Jump commands and code.
			if (Input.GetKey(KeyCode.W) && grounded) {
				// The small lift clears the ground contact so the jump is not cut off on the next
				// frame.
				transform.position += new Vector3(0, 0.1f, 0);
				gravity = cd.jumpHeight;
			}

			//Attack cooldown
			if(!cooldown) {
				//Character animations coupled with attacks are character spritesheet-specific.
				//Traits for characters exist in CharacterData.
				if(Input.GetKeyDown(KeyCode.C)) {
					// Attacks are methods on this class called by the name stored in
					// CharacterData; a name with no matching method fires nothing but still starts
					// the cooldown.
					Invoke(cd.attack1, 0);
					// One cooldown covers both attacks, so either blocks the other.
					StartCoroutine(coolMove(cd.a1cooldown));
				}
				if(Input.GetKeyDown(KeyCode.V)) {
					Invoke(cd.attack2, 0);
					StartCoroutine(coolMove(cd.a2cooldown));
				}
			}
		}
		else {
			//Above coding, simnilar to P1 but with P2 keys instead.
			if (Input.GetKey(KeyCode.UpArrow) && grounded) {
				transform.position += new Vector3(0, 0.1f, 0);
				gravity = cd.jumpHeight;
			}

			if(!cooldown) {
				if(Input.GetKeyDown(KeyCode.Comma)) {
					Invoke(cd.attack1, 0);
					StartCoroutine(coolMove(cd.a1cooldown));
				}

				if(Input.GetKeyDown(KeyCode.Period)) {
					Invoke(cd.attack2, 0);
					StartCoroutine(coolMove(cd.a2cooldown));
				}
			}
		}
	}

	//Calculates the damage of the player to be sent to the healthbar in GameManager
	void Damage(float dmg) {
		health -= dmg;

		if(health <= 0) {
			SFGameManager.instance.PlayerDie(player);
			graphics.GetComponent<Renderer>().enabled = false;
			// Index 4 of the projectile table is the death effect.
			Instantiate(spawns[4], transform.position, Quaternion.identity);
		}
		// Clamped after the death check so the bar never scales below zero.
		health = Mathf.Clamp(health, 0, 100);
		SFGameManager.instance.HealthUpdate(health, player);
	}

	void OnCollisionStay2D() {
		// Any contact counts as ground, including walls and the other fighter.
		grounded = true;
	}

	void OnCollisionExit2D() {
		grounded = false;
	}

	void OnTriggerEnter2D(Collider2D other) {
		//Calculate damage from collided projectile to subtract from PH
		if(other.tag == "projectile") {
			// Projectiles need a LinearProjectile component; the projectile is destroyed on its
			// first hit.
			Damage (other.GetComponent<LinearProjectile>().damage);
			Destroy(other.gameObject);
		}
	}

	//Kill Momentum and Forwards/Backwards movement
	//Used to stop the player after the game ends
	public void Stop() {
		gravity = 0;
		movement = 0;
	}

	void FixedUpdate() {
		// Moves by the current horizontal and vertical speeds for one physics step.
		rb.MovePosition(transform.position + new Vector3(movement, gravity, 0)*Time.fixedDeltaTime);

		if(playerAxis == 0 && grounded) {
			//Artificial player decceleration.
			movement = movement * 0.85f;
		}

	}

	//Position of the player encapsulated as a Vector2
	Vector2 myPos() {
		return new Vector2(transform.position.x, transform.position.y);
	}

	//Attack cooldown from respective character stats
	IEnumerator coolMove(float cd) {
		cooldown = true;
		yield return new WaitForSeconds(cd);
		cooldown = false;
	}

	//Character idle animation
	//Run separately from the other corutines, GameObject must load in
	//for this to work
	IEnumerator Start2() {
		// Waits briefly before the first idle animation, so the graphics object is loaded when it
		// is played.
		yield return new WaitForSeconds(0.05f);
		HAnimationDatabase.instance.PlayHAnim(cd.idleAnim, graphics);
	}

	#region attacks

	//Name/methods for all characters' attacks are set in character's script.
	//Calls for characters' projectile spawn method
	//Method: Spawn/instantiate the projectile on the respective player,
	//Ignore collisions with players and projectiles,
	//Set projectiles speed towards the direction the character is facing.
	public void DebugFireball() {
		var projectile = Instantiate(spawns[0], transform.position, Quaternion.identity);
		// The shooter's own collider ignores the projectile so it cannot hit whoever fired it.
		Physics2D.IgnoreCollision(projectile.GetComponent<Collider2D>(), gameObject.GetComponent<Collider2D>(), true);
		// Speed sign follows the facing: 5 right, -5 left.
		projectile.GetComponent<LinearProjectile>().speed = 5*lastInput;
	}

	public void DoAWeirdAssAnimation() {
		HAnimationDatabase.instance.PlayHAnim(0, graphics);
	}

	public void Sword() {
		var projectile = Instantiate(spawns[1], transform.position, Quaternion.identity);
		Physics2D.IgnoreCollision(projectile.GetComponent<Collider2D>(), gameObject.GetComponent<Collider2D>(), true);
		projectile.GetComponent<LinearProjectile>().speed = 15*lastInput;
	}

	public void Arrow() {
		var projectile = Instantiate(spawns[2], transform.position, Quaternion.identity);
		Physics2D.IgnoreCollision(projectile.GetComponent<Collider2D>(), gameObject.GetComponent<Collider2D>(), true);
		projectile.GetComponent<LinearProjectile>().speed = 15*lastInput;
	}

	public void TracerShot() {
		var projectile = Instantiate(spawns[3], transform.position, Quaternion.identity);
		Physics2D.IgnoreCollision(projectile.GetComponent<Collider2D>(), gameObject.GetComponent<Collider2D>(), true);
		projectile.GetComponent<LinearProjectile>().speed = 20*lastInput;
	}

	public void Bullet() {
		var projectile = Instantiate(spawns[5], transform.position, Quaternion.identity);
		Physics2D.IgnoreCollision(projectile.GetComponent<Collider2D>(), gameObject.GetComponent<Collider2D>(), true);
		projectile.GetComponent<LinearProjectile>().speed = 25*lastInput;
	}

	#endregion attacks
}
