/*
 * Plays the hit clip here, louder with velocity: 2 gives 2 / 5 = 0.4, and 5 or more gives 1.
 */
using UnityEngine;

public class Points : MonoBehaviour {
	public AudioClip soundOnHit;
	public float velocityForFullVolume = 5;

	public void playSoundVelocity(float velocity) {
		AudioSource.PlayClipAtPoint(soundOnHit, transform.position, System.Math.Min(1, velocity / velocityForFullVolume));
	}
}
