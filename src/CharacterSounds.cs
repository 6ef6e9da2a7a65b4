using UnityEngine;

// Sounds of a character.
public class CharacterSounds : MonoBehaviour {

	public AudioClip audioDie;
}
