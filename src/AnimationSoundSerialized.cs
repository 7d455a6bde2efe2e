/*
 * Pairs an audio clip with its playback volume, full volume 1 by default.
 */
using UnityEngine;

[System.Serializable]
public class AnimationSoundSerialized {
	public AudioClip clip;
	public float volume = 1;
}
