/// <summary>
/// Holds an attack's settings with defaults: 0.5 between attacks, range 1, sphere radius 0.5, force
/// 300, and sound chance 1.
/// </summary>
[System.Serializable]
public class AttackStatsSerialized {
	public AttackStats.AttackType type;
	public float timeBetweenAttacks = 0.5f;
	public float range = 1;
	public float attackSphereRadius = 0.5f;
	public float force = 300;
	public bool playAttackSound = true;
	public AnimationSoundSerialized soundOnAttack;
	public float soundProbability = 1;
	public float attackSoundDelay;
	public AnimationSoundSerialized soundOnHiOtherPlayers;
}
