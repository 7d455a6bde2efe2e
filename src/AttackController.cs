/*
 * Performs a character's melee attack. attack enforces a cooldown, plays the animation and an
 * optional sound, and for hand attacks calls handHit, which sphere-casts forward and passes any
 * rigidbody it hits to proceedAttackOnObject. That method either pushes another player through its
 * NetworkHitReceiver and awards hit points, or pushes a scenery object with mass-scaled force and
 * scores it through whichever points component it carries. GameState.MultiplayerMode chooses
 * between the network and local points components. setPlayerObject must run first, because it
 * fills the stats, animation and layer fields that every other method reads.
 */
using UnityEngine;

public class AttackController : MonoBehaviour {
	public bool attackAutomatic = false;
	public bool attackOnCollision;
	public bool rayDistanceToAutoAttack = false;
	private AttackStats stats;
	public float multiplayerRangeFactor = 1.2f;
	public float singleplayerRadiusFactor = 1.2f;
	public bool useSecondRaycastForMultiplayer = true;
	public LayerMask layersToHit;
	public LayerMask layersToHitMultiplayer;
	public float forceToVolumeFactor = 150;
	private AnimationManager playerAnimation;
	private float lastAttack = 0;
	private RaycastHit hit;
	public int otherPlayerLayer = 29;
	private int playerLayer;

	public void attack () {
		// Rejected calls leave lastAttack unchanged, so repeated presses do not extend the wait.
		// With timeBetweenAttacks 0.5 and the last attack at 10.0, a call at 10.4 returns and a
		// call at 10.5 proceeds.
		if (lastAttack + stats.stats.timeBetweenAttacks > Time.time) {
			return;
		}

		lastAttack = Time.time;
        playerAnimation.playAttackAnimation();

        // soundProbability works as a chance per attack, so 0.3 plays the sound on roughly three
        // attacks in ten.
        if (stats.stats.playAttackSound && stats.stats.soundOnAttack != null && Random.value < stats.stats.soundProbability) {
            if (stats.stats.attackSoundDelay > 0f) {
                // Invoke looks the method up by its string name, so renaming playAttackSound
                // silently breaks only the delayed path.
                Invoke("playAttackSound", stats.stats.attackSoundDelay);
            } else {
                playAttackSound();
            }
        }

		// Only the hand type casts for hits; other types get just the animation and sound.
		switch (stats.stats.type) {
		case AttackStats.AttackType.hand:
			handHit ();
			break;
		}
	}

	public void handHit () {
		// On a hit, this facing is replaced by the inverse surface normal, so the push goes into
		// the struck face rather than along the character's facing.
		Vector3 hitDirection = stats.transform_.forward;

		// primo raycast
		if (Physics.SphereCast (stats.transform_.position, stats.stats.attackSphereRadius * singleplayerRadiusFactor, hitDirection, out hit, stats.stats.range, layersToHit)) {
			// proviamo a colpire qualcosa
			hitDirection = -hit.normal;
        
			// Colliders without a rigidbody are ignored.
			if(hit.rigidbody != null) {
                proceedAttackOnObject(hit.rigidbody.gameObject, hitDirection);
            }
        }

        // Runs even when the first cast hit, so both passes can act on the same object in one
        // attack.
        if(GameState.MultiplayerMode) {
            foreach(Transform point in stats.transform_) {
                Debug.Log("SINGLE SPHERECAST");

                // Casts from each child of the attack origin, with the radius scaled by the
                // child's local Y scale and the range stretched by multiplayerRangeFactor. It
                // reuses the hit field and pushes along the origin's forward, and the loop stops
                // at the first child whose cast reaches a rigidbody.
                if(Physics.SphereCast (point.position, stats.stats.attackSphereRadius * point.localScale.y, point.forward, out hit, stats.stats.range * multiplayerRangeFactor, layersToHitMultiplayer)) {
                    // proviamo a colpire qualcosa
                    hitDirection = stats.transform_.forward;

                    if(hit.rigidbody != null) {
                        proceedAttackOnObject(hit.rigidbody.gameObject, hitDirection);
                        break;
                    }
                }
            }
        }
	}

	public void proceedAttackOnObject(GameObject obj, Vector3 hitDirection) {
        // The layer alone decides between the player branch and the object branch.
        if (obj.layer == otherPlayerLayer) {
			// ho colpito un altro player
			NetworkHitReceiver player = obj.GetComponent<NetworkHitReceiver>();
			if(player != null && player.Cached_rigidbody != null) {
				// With force 300, mass 20 gives 15, which is above 12 and earns 1 point, while
				// mass 50 gives 6 and earns 2 points.
				float velocity = stats.stats.force / player.Cached_rigidbody.mass;

				playHitOtherPlayerSound(player.soundOnHitOtherPlayers);

				if(velocity > 12) {
					PointController.Instance.addPlayerHitPoints(1);
				} else {
					PointController.Instance.addPlayerHitPoints(2);
				}

				// The full force is passed on, regardless of the player's mass.
				player.ApplyForce(hitDirection * stats.stats.force);
			}
		} else {
			Rigidbody tmpRigidbody = obj.rigidbody;

			// spostiamolo verso l'alto
			if(hitDirection.y < 0.1f) {
				// Gives every push at least a slight lift. The direction is not renormalized, so
				// (0,-0.5,1) becomes (0,0.1,1).
				hitDirection.y = 0.1f;
			}
			
			// Nominal impact speed taken from the force alone; with force 300 and the default
			// factor of 150 it is 2.
			float velocity = stats.stats.force / forceToVolumeFactor;
			
			if(tmpRigidbody != null) {
                addForceToTarget(tmpRigidbody, hitDirection, stats.stats.force);
                tryToAddPoints(obj, velocity);
            }
			
			velocity *= Random.Range(1.01f, 3.0f);

			// Objects with a CustomCollision component run their own reaction after the push.
			CustomCollision collision = tmpRigidbody.gameObject.GetComponent<CustomCollision>();
			if(collision != null) {
				collision.processCustomCollision();
			}
		}
	}

    private void tryToAddPoints(GameObject obj, float velocity) {
        Debug.Log("TryToAdPoints");
        // The on-collision variant is checked first, so an object carrying both components is
        // scored only as on-collision.
        if(GameState.MultiplayerMode) {
            NetworkPointsOnCollision networkCollisionPoints = obj.GetComponent<NetworkPointsOnCollision>();
            if(networkCollisionPoints != null) {
                processPoints(networkCollisionPoints, velocity);
            } else {
                NetworkPoints networkPoints = obj.GetComponent<NetworkPoints>();
                if(networkPoints != null) {
                    processPoints(networkPoints, velocity);
                }
            }
        } else {
            PointsOnCollision pointsOnCollision = obj.GetComponent<PointsOnCollision>();
            if(pointsOnCollision != null) {
                processPoints(pointsOnCollision, velocity);
            } else {
                Points points = obj.GetComponent<Points>();
                if(points != null) {
                    processPoints(points, velocity);
                }
            }
        }
}

    private void processPoints(PointsOnCollision pts, float velocity) {

        pts.playSoundVelocity(velocity);

        // Tests the attacker's layer bit in each mask; layer 8, for example, is bit 256. The
        // instant mask is checked first, so a layer in both masks scores instantly, and the
        // conditional mask scores only above its speed threshold.
        if((1 << playerLayer & pts.instantPointsMask.value) != 0) {
            // sono punti istantanei
            pts.crashObject(velocity);
        } else if((1 << playerLayer & pts.conditionalPointsMask.value) != 0) {
            // sono punti condizionali
            if (velocity > pts.minVelocityToConditionalPoints) {
                pts.crashObject(velocity);
            }
        }

    }

    private void processPoints(Points pts, float velocity) {
            // Plain points components only play a sound and never crash.
            pts.playSoundVelocity(velocity);
    }

    private void processPoints(NetworkPoints pts, float velocity) {
        // Records the local player's Photon owner id as the last hitter before any scoring, so
        // points can be attributed to this player.
        pts.LastPlayerID = NetworkPlayer.MyInstance.photonView.ownerId;

        pts.playSoundVelocity(velocity);
    }

    private void processPoints(NetworkPointsOnCollision pts, float velocity) {
        pts.LastPlayerID = NetworkPlayer.MyInstance.photonView.ownerId;

        pts.playSoundVelocity(velocity);

        if((1 << playerLayer & pts.instantPointsMask.value) != 0) {
            // sono punti istantanei
            pts.crashObject(velocity);
        } else if((1 << playerLayer & pts.conditionalPointsMask.value) != 0) {
            // sono punti condizionali
            if (velocity > pts.minVelocityToConditionalPoints) {
                pts.crashObject(velocity);
            }
        }
    }

    private void addForceToTarget(Rigidbody tmpRigidbody, Vector3 hitDirection, float force) {
        float localforce = stats.stats.force;
        // Below mass 0.25 the force shrinks with mass (0.2 gives 0.2x), from 0.25 to 1 it is
        // unchanged, from 1 to 10 it grows with mass (4 gives 4x), and above 10 it is capped at
        // 10x. The scale is continuous at mass 10.
        if(tmpRigidbody.mass < 0.25f) {
            localforce *= tmpRigidbody.mass; // aumenta con la massa
        } else if(tmpRigidbody.mass > 10) {
            localforce *= 10.0f;
        } else if(tmpRigidbody.mass > 1) {
            localforce *= tmpRigidbody.mass; // aumenta con la massa
        }
        tmpRigidbody.AddForce(hitDirection * localforce);
    }

    public void playAttackSound() {
        CharacterSounds.playCustomSound(stats.stats.soundOnAttack, stats.transform_.position);
    }

    /// <summary>
    /// Must be called before attack, handHit or the sound methods, since all of them read stats.
    /// </summary>
    public void setPlayerObject(GameObject playerObject) {
        playerAnimation = playerObject.GetComponent<AnimationManager>();
        stats = playerObject.GetComponent<CharacterStats>().attackStats;
        playerLayer = playerObject.layer;
    }

    /// <summary>
    /// Uses the attacker's own sound, while proceedAttackOnObject calls the overload below with the
    /// sound of the player that was struck.
    /// </summary>
    public void playHitOtherPlayerSound() {
        CharacterSounds.playCustomSound(stats.stats.soundOnHiOtherPlayers, stats.transform_.position);
    }

    public void playHitOtherPlayerSound(AnimationSoundSerialized newSound) {
        CharacterSounds.playCustomSound(newSound, stats.transform_.position);
    }

    /// <summary>
    /// Shows the multiplayer cast volume for each child point in the editor, and draws nothing
    /// until setPlayerObject has filled stats.
    /// </summary>
    private void OnDrawGizmos () {
        Gizmos.color = Color.red;
        if(stats == null || stats.transform_ == null)
            return;

        foreach(Transform point in stats.transform_) {
            // spherecast center
            Gizmos.DrawWireSphere(point.position, stats.stats.attackSphereRadius * point.localScale.y);

            // spherecast other point
            Gizmos.DrawWireSphere(point.position + point.forward * stats.stats.range * multiplayerRangeFactor, stats.stats.attackSphereRadius * point.localScale.y);

            // These edge lines are offset by the scaled radius along up and right, outlining the
            // swept sphere between its start and end positions.
            Gizmos.DrawLine(point.position + point.up * stats.stats.attackSphereRadius * point.localScale.y, point.position + point.forward * stats.stats.range * multiplayerRangeFactor + point.up * stats.stats.attackSphereRadius * point.localScale.y);
            Gizmos.DrawLine(point.position - point.up * stats.stats.attackSphereRadius * point.localScale.y, point.position + point.forward * stats.stats.range * multiplayerRangeFactor - point.up * stats.stats.attackSphereRadius * point.localScale.y);

            Gizmos.DrawLine(point.position + point.right * stats.stats.attackSphereRadius * point.localScale.y, point.position + point.forward * stats.stats.range * multiplayerRangeFactor + point.right * stats.stats.attackSphereRadius * point.localScale.y);
            Gizmos.DrawLine(point.position - point.right * stats.stats.attackSphereRadius * point.localScale.y, point.position + point.forward * stats.stats.range * multiplayerRangeFactor - point.right * stats.stats.attackSphereRadius * point.localScale.y);
        }
    }
}
