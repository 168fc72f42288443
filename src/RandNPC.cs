using UnityEngine;

/// <summary>
/// Builds a random "First Last" name from consonant-and-vowel syllables and writes it to the log.
/// </summary>
public class RandNPC : MonoBehaviour
{ // This script generates names for an NPC; designed with the implication that multiple NPCs will eventually be also featured.
	int syllables;
	string npcName;
	string vowel = "aeiou"; // These are the vowels available for name generation.
	string consonant = "qwrtypsdfghjklzxcvbnm"; // In addition to the vowels, these are the consonants available for name generation.
	string special = "shphtrplgrfr"; // These conconants work together to create special two-consonant conocants

	void Start() // This code is called first, in conjuncture with the game starting.
	{
		RandomName(); // Call the RandomName function in order to populate the names on screen.
	}
	void Update() // This code is called every frame.
	{
		if (Input.GetButtonDown("Jump")) // Check for space bar press to update NPC name or names.
			RandomName(); // Call RandomName function again.
	}

	void RandomName() // This function gererates a random name.
	{
		npcName = null; // Reset name string.
		// Random.Range with ints excludes the upper bound, so this gives 2 or 3.
		syllables = Random.Range(2, 4); // First, determine the syllables of the first part of the name. Names exist between 2 and 3 syllables.
		int offset; // Offset from the beginning the string to gererate syllable points; Use the number and simple string logic to figure out how many chracters the syllable should be.
		for (int syll = 0; syll < syllables; syll++) // For each syllable..
		{
			offset = Random.Range(0,3); // Determine the probably of the syllable being a "special" syllable.
			if (offset == 0) // 1 in 3 probability
			{
				// special is read as fixed two-letter pairs. Its length must stay even, since
				// offset*2 indexes pairs: length 12 gives 6 pairs.
				offset = Random.Range(0,special.Length/2); // Slect one of the "special" combinations prefixes.
				// Concatenating with the null name starts an empty string.
				npcName += special.Substring(offset*2,2); // Return the special combination prefix.
			}
			else // Or if it's not a "special" syllable.
			{
				offset = Random.Range(0, consonant.Length); // Select a conicant.
				npcName += consonant.Substring(offset, 1); // Add it to the NPC name string.
			}
			offset = Random.Range(0, vowel.Length); // Select a vowel.
			npcName += vowel.Substring(offset, 1); // Add it to the NPC name string.
		}
		npcName += " "; // The secondary part of the name, or more likely, the last name of the NPC. Add in a lame "last name" : its lame, even for fictional lore.
		syllables = Random.Range(2,4); // Determine how many syllables will make up the "last name."
		for (int syll = 0; syll < syllables; syll++) // For each syllable..
		{
			offset = Random.Range(0,3); // Determine the probably of the syllable being a "special" syllable.
			if (offset == 0) // 1 in 3 probability
			{
				offset = Random.Range(0,special.Length/2); // Slect one of the "special" combinations prefixes.
				npcName += special.Substring(offset*2,2); // Return the special combination prefix.
			}
			else // Or if it's not a "special" syllable.
			{
				offset = Random.Range(0, consonant.Length); // Select a conicant.
				npcName += consonant.Substring(offset, 1); // Add it to the NPC name string.
			}
			offset = Random.Range(0, vowel.Length); // Select a vowel.
			npcName += vowel.Substring(offset, 1); // Add it to the NPC name string.
		}
		print(npcName); // Print the NPC name.
	}
}
