/*
 * Plays this object's collision sound at its position each time processCustomCollision is called.
 */
using UnityEngine;

public class CustomCollision : MonoBehaviour {
	public AnimationSoundSerialized soundOnCollision;

	public void processCustomCollision() {
		CharacterSounds.playCustomSound(soundOnCollision, transform.position);
	}
}
