/*
 * Inspector-filled character and projectile arrays, copied by SFGameManager in Awake.
 */
using UnityEngine;

public class SFDatabase : MonoBehaviour {

	public CharacterData[] database;
	public GameObject[] projectiles;
}
