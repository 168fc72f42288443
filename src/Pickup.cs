using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lets the player grab, group and ungroup parts, then assembles a weapon from parts near the work
/// bench and fires it. Only one of the three modes acts on Fire1 each frame.
/// </summary>
public class Pickup : MonoBehaviour
{
	private GameObject 				mainCam, 		// Holds the main camera.
									pickup, 		// Holds the object currently being held/picked up.
									attach1,		// Holds the first attach object
									attach2;		// Holds the second attach object
	private float					baseParts,		// Number of base parts in current weapon.
									attachNum;		// Used for attaching objects.
	private Rigidbody 				pickupRb; 		// The rigidbody object of the currently held/picked up object.
	[SerializeField] private LayerMask 	mask; 				// Used so that the character can not push items through walls.
	[SerializeField] private LayerMask  dropen; 			// Used for detecting work bench objects.
	[SerializeField] private GameObject itemName; 			// Holds the item name text object.
	[SerializeField] private GameObject ammoDisplay; 		// Holds the ammo display text object.
	[SerializeField] private GameObject workBench; 		// Holds the work bench object that the player interacts with.
	[SerializeField] private GameObject bulletHole;		// Holds the bullet hole prefab.
	
	private bool 	carrying; 	// Used to know if the player is holding something.
	private float 	mode,		// Can be 0f = grab, 1f = attach and 2f = detach.
					barrelParts, // Number of barrel parts.
					magParts, // Number of magazine parts.
					receiverParts, // Number of receiver parts.
					wepAccuracy, // How accurate the weapon will be.
					wepCapacity, // How much ammo the gun has.
					wepDamage, // How much damage the gun will do on hit.
					wepFirerate, // Firerate of the weapon.
					wepShootmode, // Holds shootmode, ie automatic, single shots or burst
					wepRecoil, // Holds recoil amount.
					wepZoom, // Zoom capacity.
					wepVelocity, // Bullet velocity.
					currentAmmo, // Holds current ammo in mag.
					totalAmmo; // Holds total ammo.
	private RaycastHit hit; // Detects items by shooting invisible rays and grabbing the object they hit.
	private Collider[] colEnDis = new Collider[20], // Used for turning on and off item colliders.
						wbCols = new Collider[20]; // Work bench colliders.
	private bool 	weaponReady; // Used to know whether the player has built a weapon and can shoot.
	private GameObject[] 	workBenchObjs = new GameObject[20], // Array of objects on the work bench.
							activeBarrel = new GameObject[20], // Holds active barrel
							activeMag = new GameObject[20], // Holds active magazines
							activeScope = new GameObject[20], // Holds active scope
							activeReceiver = new GameObject[20], // Holds active receivers
							wepProjectile = new GameObject[20]; // Holds active projectiles
	private Transform[] 	activeEject = new Transform[20]; // Holds gun eject positions

	void Start () // This code called first.
	{
		mainCam = GameObject.FindWithTag("MainCamera"); // Makes a variable to hold the main camera meshes/objects.
	}

	void Update() // This code repeats every frame.
	{
		// Change attatch/grab modes.
		if (Input.GetKeyDown(KeyCode.Alpha1)) // Detects 1 key press.
		{
			itemName.GetComponent<TextMesh>().text = "Grab mode";
			mode = 0f;
		}
		if (Input.GetKeyDown(KeyCode.Alpha2))  // Detects 2 key press.
		{
			if (carrying)
				Drop();
			itemName.GetComponent<TextMesh>().text = "Attach mode; choose item base to attach to";
			mode = 1f;
			attachNum = 0;
		}
		if (Input.GetKeyDown(KeyCode.Alpha3)) // Detects 3 key press.
		{
			if (carrying)
				Drop();
			itemName.GetComponent<TextMesh>().text = "Detach mode (super glitchy don't recommend)";
			mode = 2f;
		}
		
		// Attach weapon
		if (Input.GetKeyDown(KeyCode.Alpha4)) // Detects 4 key press.
		{
			// Whatever OverlapSphere returns replaces the buffer, and workBenchObjs is sized to it.
			wbCols = Physics.OverlapSphere(workBench.transform.position,2.5f,dropen); // Sends out an invisible sphere and records all the colliders in its range.
			workBenchObjs = new GameObject[wbCols.Length]; // Clear objects from any previous scan
			// Each collider becomes one entry, so a part with several colliders on the dropen
			// layer is counted once per collider in FinishWep.
			for (int a = 0; a < wbCols.Length; a++) // Sorts through all the objects and puts them in an array.
			{
				workBenchObjs[a] = wbCols[a].gameObject; // "
			}
			FinishWep(); // Assembles the weapon from the work bench objects
		}

		// Shoot gun
		if (Input.GetKeyDown(KeyCode.P) && weaponReady)
			Shoot();
		
		// Reload current firing assembly
		if (Input.GetKeyDown(KeyCode.R) && weaponReady)
		{
			currentAmmo = wepCapacity;
			ammoDisplay.GetComponent<TextMesh>().text = currentAmmo.ToString() + "/" + wepCapacity.ToString();
		}

		// Grab and carry objects
		if (mode == 0) // If detect mode is set to grab
		{
			if (Input.GetButtonDown("Fire1")) // Detect press of primary mouse button
			{
				if (carrying == false) // If player is not holding an item
				{
					// The ray has no layer mask, so the first collider in front of the camera
					// decides the result. A wall in front of an item blocks the grab.
					if (Physics.Raycast(mainCam.transform.position, mainCam.transform.forward, out hit, 2.5f)) // Make invisible ray go forward
					{
						if (hit.transform.gameObject.layer == 10) // Only detect objects on layer 10 (see unity user manual Edit>Project Settings>Tags & Layers)
							Grab(); // Call the Grab() function
					}
				}
				else
				{
					// Dropping is refused while landscape is within 1.8 units in front of the
					// camera. This keeps a held item from being released inside a wall.
					if (Physics.Raycast(mainCam.transform.position, mainCam.transform.forward, out hit, 1.8f, mask) == false) // Detect mask landscape only)
						Drop(); // Call the Drop() function
				}
			}

			// Scroll-throw
			if (carrying) // If the player is holding an item
			{
				// R is also the reload key, so holding it while carrying both rotates the item and
				// refills ammo if a weapon is ready.
				if (Input.GetKey(KeyCode.R)) // Detect R key
				{
					// Each scroll notch turns the item by the axis value times 30 degrees.
					// Translate below moves it along its own forward axis, not the camera's.
					pickup.transform.Rotate(Input.GetAxis("Mouse ScrollWheel") * 30f,0,0); // Rotate held item on the x axis
				}
				else
					pickup.transform.Translate(Vector3.forward*Input.GetAxis("Mouse ScrollWheel")*2.5f); // Otherwise, move the held item on the z axis
			}
		}

		// Attach objects mode
		if (mode == 1) // If detect mode is set to attach
		{
			if (Input.GetButtonDown("Fire1")) // Detect primary mouse button down
			{
				// Attaching is a two-click exchange. The first click must hit a "base", and
				// attachNum stays 1 until a second item close enough is attached.
				if (attachNum == 0) // If no item has been selected yet
				{
					if (Physics.Raycast(mainCam.transform.position, mainCam.transform.forward, out hit, 2.5f)) // Make invisible ray go forward
					{
						if (hit.transform.gameObject.layer == 10) // Only detect objects on layer 10 (see unity user manual Edit>Project Settings>Tags & Layers)
						{
							if (hit.transform.tag == "base") 
							{	
								attach1 = hit.transform.gameObject; // Set tentative base object
								attachNum = 1; // Tag has been set
								itemName.GetComponent<TextMesh>().text = "Choose item to attach";
							}
							else
								itemName.GetComponent<TextMesh>().text = "Error: the item you selected is not a base";
						}
					}
				}
				else
				{
					if (Physics.Raycast(mainCam.transform.position, mainCam.transform.forward, out hit, 2.5f)) // Make invisible ray go forward
					{
						// The base itself, or a group that holds it, can't be attached to the base.
						if (hit.transform.gameObject.layer == 10 && !attach1.transform.IsChildOf(hit.transform)) // Only detect objects on layer 10 (see unity user manual Edit>Project Settings>Tags & Layers)
						{
							attach2 = hit.transform.gameObject; // Set tentative attachment object
							// The distance is measured between the two pivots, not between the
							// surfaces. Large parts can touch and still fail this check.
							if (Vector3.Distance(attach2.transform.position,attach1.transform.position) < 2) // Proceed if the two objects are close to one another
							{
								// From here on the child moves with the base. Grab climbs to the
								// root, so picking up any part carries the whole group.
								attach2.transform.parent = attach1.transform; // Assign child status of second object to first object
								// Drop and Grab only change the root's Rigidbody, so a child that
								// kept its own body would fall away from the group.
								Destroy(attach2.GetComponent<Rigidbody>()); // Destroy rigidbody of second object
								attach1.transform.name = "Grouped Objects"; // Rename the grouped objects
								attachNum = 0; // Reset itemnum
								itemName.GetComponent<TextMesh>().text = "Attached items";
							}
							else
								itemName.GetComponent<TextMesh>().text = "Items too far to attach";
						}
					}
				}
			}
		}

		// Detach mode
		if (mode == 2) // If detect mode is set to detach
		{
			if (Input.GetButtonDown("Fire1")) // If primary mouse button is pressed
			{
				if (Physics.Raycast(mainCam.transform.position, mainCam.transform.forward, out hit, 2.5f)) // Make invisible ray go forward
				{
					if (hit.transform.gameObject.layer == 10) // Only detect objects on layer 10 (see unity user manual Edit>Project Settings>Tags & Layers)
					{
						// Only the direct children of the hit transform are released. Clicking a
						// child leaves it attached to its parent, and detached parts keep no
						// Rigidbody.
						hit.transform.DetachChildren(); // Detach children
						itemName.GetComponent<TextMesh>().text = "Detached objects";
					}
				}
			}
		}
	}

	void Drop ()
	{
		itemName.GetComponent<TextMesh>().text = "Dropped item";
		// Drop needs pickup and pickupRb from an earlier Grab. Mode keys only call it while
		// carrying is true.
		pickup.transform.gameObject.GetComponent<Collider>().enabled = true; // Turn the object's collider box back on
		colEnDis = pickup.GetComponentsInChildren<Collider>(); // Detect all of the objects child's collider boxes
		for (int a = 0; a < colEnDis.Length; a++) // Turn the object full collider boxes back on
			{
				colEnDis[a].enabled = true;
			}
		pickupRb.useGravity = true; // Return gravity to object
		pickup.transform.parent = null; // Remove child status from object
		carrying = false; // Tell the program that the player is no longer holding something
	}

	void Grab ()
	{
		pickup = hit.transform.gameObject; // Detect object
		// Grabbing any part of a group moves the root, so the whole assembly is carried as one
		// object.
		while (pickup.transform.parent != null) // Seek out most central object; if a child, set to parent and so on
		{
			pickup = pickup.transform.parent.gameObject; // Set item object to most central object
		}
		// A part detached from a group has lost its Rigidbody, so it gets a new one.
		if (!pickup.GetComponent<Rigidbody>()) // If object has no rigid body...
			pickup.AddComponent<Rigidbody>();
		pickupRb = pickup.GetComponent<Rigidbody>(); // Obtain reference
		// The colliders are disabled so the held item does not push against the player or the
		// world while it is parented to the camera.
		pickup.GetComponent<Collider>().enabled = false; // Disable main collider
		colEnDis = pickup.GetComponentsInChildren<Collider>(); // Detect all of the objects child's collider boxes
		for (int a = 0; a < colEnDis.Length; a++) // Disable full collider boxes
			{
				colEnDis[a].enabled = false;
			}
		// The root must carry a Specs component; its category is shown next to the name.
		itemName.GetComponent<TextMesh>().text = pickup.transform.name + " (" + pickup.GetComponent<Specs>().category + ")"; // Set item name text to the object and its category
		pickupRb.useGravity = false; // Disable gravity on object
		pickupRb.velocity = Vector3.zero; // de-accelerate item
		pickupRb.angularVelocity = Vector3.zero; // de-rotate item
		// Parenting to the camera makes the item follow the view without any physics. Gravity is
		// already off, so it does not drift.
		pickup.transform.parent = mainCam.transform; // Assign child status of the object to the player's main camera	
		carrying = true; // Tell script the player is holding an item
	}
	
	/// <summary>
	/// The stats are rebuilt from zero on every scan. Parts are matched by tag, and each part adds
	/// its Specs stats to the totals.
	/// </summary>
	void FinishWep() // This function sums up the stats of the work bench objects and checks whether they make a weapon
	{
		activeBarrel = new GameObject[workBenchObjs.Length]; // Reset active barrel array
		activeEject = new Transform[workBenchObjs.Length]; // Reset gun eject array
		activeMag = new GameObject[workBenchObjs.Length]; // Reset active mag array
		activeScope = new GameObject[workBenchObjs.Length]; // Reset active scope array
		activeReceiver = new GameObject[workBenchObjs.Length]; // Reset active reciever array
		magParts = 0; // Reset mag count
		barrelParts = 0; // Reset barrel count
		receiverParts = 0; // Reset receiver count
		baseParts = 0; // Reset base count
		wepAccuracy = 0; // Reset wep accuracy
		wepCapacity = 0; // Reset wep capacity
		wepDamage = 0; // Reset wep dmg
		wepFirerate = 0; // Reset wep firerate
		wepRecoil = 0; // Reset wep recoil
		wepVelocity = 0; // Reset wep velocity

		for (int a = 0; a < workBenchObjs.Length; a++) // Cycle through all work bench objects
		{
			Specs specsScript;
			if (workBenchObjs[a] != null) 
			{
				specsScript = workBenchObjs[a].GetComponent<Specs>();
				if (workBenchObjs[a].tag == "barrel") // If object is a barrel
				{
					// Only the direct children of a barrel are searched for "projhole", and each
					// barrel keeps one eject point. If it has several holes, the last one found
					// wins.
					Transform barScanner = workBenchObjs[a].transform; // Find GameObject transform
					foreach (Transform child in barScanner) // Search through the object
					{
						if (child.tag == "projhole") // If the object has a projectile exit hole...
						{
							// activeEject uses the same index a as the bench object, so Shoot can
							// reach the barrel's Specs through the eject point's parent.
							activeEject[a] = child; // ...add it to the array
						}
					}
					barrelParts += 1; // Add part to the number of barrel parts
					activeBarrel[a] = workBenchObjs[a];
					wepAccuracy += specsScript.stat1;
					wepRecoil += specsScript.stat2;
				}
				if (workBenchObjs[a].tag == "magazine") // If object is a magazine
				{
					magParts += 1; // Add one to the count of mag parts
					activeMag[a] = workBenchObjs[a];
					wepDamage += specsScript.stat1;
					wepCapacity += specsScript.stat2;
					wepVelocity += specsScript.stat3;
				}
				if (workBenchObjs[a].tag == "receiver") // If object is a receiver
				{
					receiverParts += 1; // Add one to the count of receiver parts
					activeReceiver[a] = workBenchObjs[a];
					wepFirerate += specsScript.stat1;
				}
				if (workBenchObjs[a].tag == "scope") // If object is a scope...
				{
					activeScope[a] = workBenchObjs[a];
				}
				if (workBenchObjs[a].tag == "base") // If object is a base
				{
					baseParts += 1; // Add one to the count of base parts
				}
			}
		}
		// Exactly one base is needed. Two bases, or a missing mag, receiver or barrel, clears
		// weaponReady even when a weapon was ready before.
		if (baseParts == 1 && magParts >= 1 && receiverParts >= 1 && barrelParts >= 1) // If objects are present to assemble a weapon:
		{
			weaponReady = true; // Set weapon as ready
			// Firerate is averaged over the receivers, while accuracy, recoil, damage, capacity
			// and velocity are plain sums. Two receivers with firerate 4 and 6 give 5.
			wepFirerate = wepFirerate / receiverParts; // Determine average firerate
			itemName.GetComponent<TextMesh>().text = "Finished assembling weapon";
			// The magazine refills on every successful build.
			currentAmmo = wepCapacity; // Reset reload state
			ammoDisplay.GetComponent<TextMesh>().text = currentAmmo.ToString() + "/" + wepCapacity.ToString();
		}
		else
		{
			weaponReady = false; // Set weapon as not ready
			itemName.GetComponent<TextMesh>().text = "Error: Missing essential components";
		}
	}

	void Shoot() // This function shoots a weapon
	{
		// One trigger pull fires each barrel with each magazine, so it costs barrelParts*magParts
		// rounds. With 2 barrels, 3 mags and 5 rounds left, nothing fires.
		if (barrelParts*magParts <= currentAmmo) // If the current ammo is greater than the number of parts necessary to shoot...
		{
			for (int ejectIndex = 0; ejectIndex < activeEject.Length; ejectIndex++) // For every possible eject port:
			{
				if (activeEject[ejectIndex] != null) // If a projectile eject port exists...
				{
					Specs barrelTrail = activeEject[ejectIndex].parent.gameObject.GetComponent<Specs>(); // ...get its spec script...
					for (int magIndex = 0; magIndex < activeMag.Length; magIndex++) // For every possible magazine:
					{
						if (activeMag[magIndex] != null) // If a magazine exists...
						{
							Specs magTrail = activeMag[magIndex].GetComponent<Specs>(); // ...get its spec script
							if (magTrail.stat4 != null) // Check to see if the spec script has a projectile object...
							{
								GameObject newProjectile; // If so, initialize a new projectile
								// The eject point's rotation sets the direction, and the push
								// below uses the projectile's up axis with the magazine's stat3 as
								// the force.
								newProjectile = Instantiate(magTrail.stat4, activeEject[ejectIndex].position, activeEject[ejectIndex].rotation); // ...shoot the projectile from the eject port.
								newProjectile.GetComponent<Rigidbody>().AddForce(newProjectile.transform.up * magTrail.stat3); // Add projectile velocity from magazine
							}
							else
							{
								// Spread is a random offset scaled by the barrel's stat2. The
								// offset is added to a unit forward vector, so 1 gives very wide
								// scatter.
								if (Physics.Raycast(activeEject[ejectIndex].transform.position, activeEject[ejectIndex].forward + Random.insideUnitSphere*barrelTrail.stat2, out hit, Mathf.Infinity)) // Spawn a ray from the eject port
								{
									// Enemies get no bullet hole. No damage is applied here.
									if (hit.transform.tag != "enemy") // Check if the ray has hit something that is not tagged enemy
									{
										Instantiate(bulletHole, hit.point, Quaternion.identity); // Spawn a bullet hole where the ray has hit the object
									}
								}
							}
						}
					}
				}
			}
			// A shot that spawns nothing, for example when no barrel has a projhole, still uses up
			// the rounds.
			currentAmmo -= barrelParts*magParts; // Subtract current ammo takes from number of barrel and mag parts
			ammoDisplay.GetComponent<TextMesh>().text = currentAmmo.ToString() + "/" + wepCapacity.ToString(); // Update ammo display
		}
	}
}
