/*
 * Adds its points, 10 by default, to the crash total of PointController.Instance, which must
 * already exist.
 */
using UnityEngine;

public class PointsOnCollision : Points {
	public LayerMask instantPointsMask;
	public LayerMask conditionalPointsMask;
	public float minVelocityToConditionalPoints;
	public int points = 10;

	public void crashObject(float velocity) {
		PointController.Instance.crashPoints += points;
	}
}
