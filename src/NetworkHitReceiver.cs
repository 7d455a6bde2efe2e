/*
 * Caches its Rigidbody in Awake, so the Rigidbody must be added first, and adds the given forces
 * to it.
 */
using UnityEngine;

public class NetworkHitReceiver : Photon.MonoBehaviour {
	public AnimationSoundSerialized soundOnHitOtherPlayers;
	public Rigidbody Cached_rigidbody;

	void Awake() {
		Cached_rigidbody = GetComponent<Rigidbody>();
	}

	public void ApplyForce(Vector3 force) {
		Cached_rigidbody.AddForce(force);
	}
}
