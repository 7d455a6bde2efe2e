/*
 * Plays the clip named by attackClip, "attack" by default, on the Animation of the same object.
 */
using UnityEngine;

public class AnimationManager : MonoBehaviour {
	public string attackClip = "attack";

	public void playAttackAnimation() {
		GetComponent<Animation>().Play(attackClip);
	}
}
