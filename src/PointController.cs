/*
 * Keeps running hit and crash point totals; the most recent PointController to wake becomes the
 * shared Instance.
 */
using UnityEngine;

public class PointController : MonoBehaviour {
	public static PointController Instance;
	public int hitPoints;
	public int crashPoints;

	void Awake() {
		Instance = this;
	}

	public void addPlayerHitPoints(int points) {
		hitPoints += points;
	}
}
