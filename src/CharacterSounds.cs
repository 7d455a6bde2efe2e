/*
 * Plays the clip of an AnimationSoundSerialized once at a world position, at its volume.
 */
using UnityEngine;

public static class CharacterSounds {
	public static void playCustomSound(AnimationSoundSerialized sound, Vector3 position) {
		AudioSource.PlayClipAtPoint(sound.clip, position, sound.volume);
	}
}
