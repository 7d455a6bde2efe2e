/*
 * Gives each character its own AttackStats, created with default settings.
 */
using UnityEngine;

public class CharacterStats : MonoBehaviour {
	public AttackStats attackStats = new AttackStats();
}
