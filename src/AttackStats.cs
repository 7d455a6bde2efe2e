using UnityEngine;

[System.Serializable]
public class AttackStats {
	public enum AttackType { hand }

	// The attack origin; its children are the attack points of the multiplayer pass.
	public Transform transform_;
	public AttackStatsSerialized stats = new AttackStatsSerialized();
}
