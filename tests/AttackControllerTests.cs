using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// One class, so that the tests run one after another on the stand-ins' static state.
public class AttackControllerTests {
	readonly StringWriter output = new StringWriter();
	readonly PointController score = new GameObject().AddComponent<PointController>();
	readonly GameObject player = new GameObject { layer = 8 };
	readonly AttackController attacker;
	readonly AttackStatsSerialized stats;

	public AttackControllerTests() {
		System.Console.SetOut(output);
		Physics.colliders.Clear();
		GameState.MultiplayerMode = false;
		Time.time = 10;
		player.AddComponent<Animation>();
		player.AddComponent<AnimationManager>();
		AttackStats attackStats = player.AddComponent<CharacterStats>().attackStats;
		attackStats.transform_ = new GameObject().transform;
		Transform point = new GameObject().transform;
		// At x 5, like the other players that the tests place with body(5, ...).
		point.position = new Vector3(5, 0, 0);
		point.SetParent(attackStats.transform_);
		stats = attackStats.stats;
		stats.soundOnAttack = sound("swing");
		stats.soundOnHiOtherPlayers = sound("player hit");
		attacker = player.AddComponent<AttackController>();
		// Mask 1 is layer 0, where body(0, 0, ...) puts the boxes.
		attacker.layersToHit = 1;
		attacker.layersToHitMultiplayer = 1 << attacker.otherPlayerLayer;
		attacker.setPlayerObject(player);
	}

	static AnimationSoundSerialized sound(string name) => new AnimationSoundSerialized { clip = new AudioClip { name = name } };

	/// <summary>
	/// The line is a regex pattern, so a parenthesis must be escaped, as the gizmo test does.
	/// </summary>
	int count(string line) => Regex.Matches(output.ToString(), line).Count;

	/// <summary>
	/// z 2 lies ahead along the stub's fixed forward axis.
	/// </summary>
	static GameObject body(float x, int layer, float mass) {
		GameObject obj = new GameObject { layer = layer };
		obj.transform.position = new Vector3(x, 0, 2);
		obj.AddComponent<Rigidbody>().mass = mass;
		obj.AddComponent<SphereCollider>();
		return obj;
	}

	static void goMultiplayer() {
		GameState.MultiplayerMode = true;
		GameObject local = new GameObject();
		// Owner 7 is the id the multiplayer tests expect to find in LastPlayerID.
		local.AddComponent<PhotonView>().ownerId = 7;
		local.AddComponent<NetworkPlayer>();
	}

	[Fact]
	public void attackPlaysAnimationAndTheSoundAfterItsDelay() {
		stats.attackSoundDelay = 0.2f;
		attacker.attack();
		Assert.Equal(1, count("Animation.Play attack"));
		Assert.Equal(0, count("swing"));
		Time.time += 0.2f;
		Assert.Equal(1, count("swing"));
	}

	[Fact]
	public void handHitPushesUpwardGivesPointsAndRunsCustomCollision() {
		GameObject box = body(0, 0, 1);
		box.AddComponent<PointsOnCollision>().instantPointsMask = 1 << player.layer;
		box.AddComponent<CustomCollision>().soundOnCollision = sound("crash");
		attacker.attack();
		// 300 is the default force along forward; the 30 upward is a tenth of it.
		Assert.Equal(300, box.rigidbody.force.z, 3);
		Assert.Equal(30, box.rigidbody.force.y, 3);
		Assert.Equal(10, score.crashPoints);
		Assert.Equal(1, count("crash"));
	}

	[Fact]
	public void multiplayerHitsAnotherPlayerAndTagsNetworkPointsWithTheOwner() {
		goMultiplayer();
		GameObject other = body(5, attacker.otherPlayerLayer, 50);
		other.AddComponent<NetworkHitReceiver>().soundOnHitOtherPlayers = sound("ouch");
		GameObject crate = body(0, 0, 1);
		crate.AddComponent<NetworkPoints>();
		NetworkPointsOnCollision points = crate.AddComponent<NetworkPointsOnCollision>();
		points.instantPointsMask = 1 << player.layer;
		// The other player is ahead of the child point at x 5 and the crate is ahead of the origin
		// at x 0, and the asserts expect one attack to score on both.
		attacker.attack();
		Assert.Equal(2, score.hitPoints);
		Assert.Equal(300, other.rigidbody.force.z);
		Assert.Equal(1, count("ouch"));
		Assert.Equal(7, points.LastPlayerID);
		Assert.Equal(10, score.crashPoints);
	}

	[Fact]
	public void hitOtherPlayerSoundPlaysTheStatsSound() {
		attacker.playHitOtherPlayerSound();
		Assert.Equal(1, count("player hit"));
	}

	[Fact]
	public void gizmosDrawForEachAttackPoint() {
		player.SendMessage("OnDrawGizmos");
		// Expects two wire spheres centred on the point at x 5 and four lines.
		Assert.Equal(2, count(@"DrawWireSphere \(5, 0"));
		Assert.Equal(4, count("DrawLine"));
	}

	[Fact]
	public void cooldownIsStrictAndOnlyAnAcceptedAttackRestartsIt() {
		// Tries at 10, 10.4 and 10.5 against the default 0.5 timeBetweenAttacks. 10.4 is 0.4 after
		// the first try; 10.5 is exactly 0.5 after the first but only 0.1 after the 10.4 try. Two
		// plays are expected.
		attacker.attack();
		Time.time = 10.4f;
		attacker.attack();
		Time.time = 10.5f;
		attacker.attack();
		Assert.Equal(2, count("Animation.Play"));
	}

	[Theory]
	[InlineData(0.2f, 60)]
	[InlineData(0.5f, 300)]
	[InlineData(5f, 1500)]
	[InlineData(20f, 3000)]
	public void forceScalesByMassBand(float mass, float force) {
		// The expected pushes are 0.2, 1, 5 and 10 times the default 300, for masses 0.2, 0.5, 5
		// and 20.
		GameObject box = body(0, 0, mass);
		attacker.attack();
		Assert.Equal(force, box.rigidbody.force.z, 2);
	}

	// The attack's speed here is force 300 / 150 = 2.
	[Theory]
	[InlineData(1 << 8, 1 << 8, 5f, 10)]
	[InlineData(0, 1 << 8, 1.9f, 10)]
	[InlineData(0, 1 << 8, 2f, 0)]
	[InlineData(1 << 3, 1 << 3, 0f, 0)]
	public void instantPointsWinAndConditionalOnesNeedMoreThanTheMinimum(int instant, int conditional, float minimum, int points) {
		// Row one scores because layer 8 is in the instant mask, despite a minimum of 5. In rows
		// two and three layer 8 is only conditional, so speed 2 beats a minimum of 1.9 but not 2.
		// Row four's masks hold layer 3 only, so it scores nothing even with a minimum of 0.
		PointsOnCollision box = body(0, 0, 1).AddComponent<PointsOnCollision>();
		box.instantPointsMask = instant;
		box.conditionalPointsMask = conditional;
		box.minVelocityToConditionalPoints = minimum;
		attacker.attack();
		Assert.Equal(points, score.crashPoints);
	}

	// force 300 over mass 25 is exactly 12.
	[Theory]
	[InlineData(25f, 2)]
	[InlineData(24f, 1)]
	public void otherPlayerHitPointsDependOnSpeed(float mass, int points) {
		// Mass 24 gives 300 / 24 = 12.5, for which the second row expects 1 hit point instead of
		// 2.
		goMultiplayer();
		body(5, attacker.otherPlayerLayer, mass).AddComponent<NetworkHitReceiver>().soundOnHitOtherPlayers = sound("ouch");
		attacker.attack();
		Assert.Equal(points, score.hitPoints);
	}

	// Points comes first on the box, so only the preference picks the collision variant.
	[Theory]
	[InlineData(false, 10)]
	[InlineData(true, 0)]
	public void collisionVariantIsPreferredAndOnlyTheModesComponentsCount(bool multiplayer, int points) {
		if (multiplayer) {
			goMultiplayer();
		}
		// Single player expects the PointsOnCollision to score 10 while LastPlayerID stays 0;
		// multiplayer expects no crash points and LastPlayerID set to owner 7.
		GameObject box = body(0, 0, 1);
		NetworkPoints networkPoints = box.AddComponent<NetworkPoints>();
		box.AddComponent<PointsOnCollision>().instantPointsMask = 1 << player.layer;
		attacker.attack();
		Assert.Equal(points, score.crashPoints);
		Assert.Equal(multiplayer ? 7 : 0, networkPoints.LastPlayerID);
	}
}
