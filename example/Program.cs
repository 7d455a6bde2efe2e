// Does the engine's part: builds a small scene, calls the game's controls, runs the clock and
// sends OnDrawGizmos as the editor does.
using UnityEngine;

// Every sound keeps the default volume 1, so only the clip name tells the printed lines apart.
AnimationSoundSerialized sound(string name) => new AnimationSoundSerialized { clip = new AudioClip { name = name } };

// Adding the SphereCollider registers the body with Physics in its Awake, which is what lets a
// sphere cast find it; the Rigidbody sums the pushes so they can be printed.
GameObject body(Vector3 position, int layer, float mass) {
	GameObject obj = new GameObject { layer = layer };
	obj.transform.position = position;
	obj.AddComponent<Rigidbody>().mass = mass;
	obj.AddComponent<SphereCollider>();
	return obj;
}

// Created before anything can score, so its Awake has already made it PointController.Instance.
PointController score = new GameObject().AddComponent<PointController>();
Time.time = 1;

GameObject player = new GameObject { layer = 8 };
player.AddComponent<Animation>();
player.AddComponent<AnimationManager>();
AttackStats attackStats = player.AddComponent<CharacterStats>().attackStats;
attackStats.transform_ = new GameObject().transform;
Transform attackPoint = new GameObject().transform;
attackPoint.position = new Vector3(3, 0, 0);
attackPoint.SetParent(attackStats.transform_);
attackStats.stats.soundOnAttack = sound("swing");
attackStats.stats.attackSoundDelay = 0.2f;
attackStats.stats.soundOnHiOtherPlayers = sound("hit player");
AttackController attackController = player.AddComponent<AttackController>();
attackController.layersToHit = 1;
attackController.layersToHitMultiplayer = 1 << attackController.otherPlayerLayer;
attackController.setPlayerObject(player);

// The box is on layer 0, the only layer in layersToHit, 1.5 along the stub's fixed forward axis.
GameObject box = body(new Vector3(0, 0, 1.5f), 0, 2);
PointsOnCollision boxPoints = box.AddComponent<PointsOnCollision>();
boxPoints.soundOnHit = new AudioClip { name = "box hit" };
boxPoints.instantPointsMask = 1 << player.layer;
box.AddComponent<CustomCollision>().soundOnCollision = sound("box crash");

System.Console.WriteLine("-- single player: three attacks, the second inside the cooldown");
attackController.attack();
// At 1.3 only 0.3 of the default 0.5 timeBetweenAttacks has passed; at 1.5 the full 0.5 has.
Time.time = 1.3f;
attackController.attack();
Time.time = 1.5f;
attackController.attack();
// Moving to 1.7 lets the swing, delayed 0.2 after the attack at 1.5, play before the totals print.
Time.time = 1.7f;
System.Console.WriteLine($"box pushed by {box.rigidbody.force}, crash points {score.crashPoints}");

System.Console.WriteLine("-- multiplayer");
GameState.MultiplayerMode = true;
GameObject local = new GameObject();
local.AddComponent<PhotonView>().ownerId = 1;
local.AddComponent<NetworkPlayer>();
// Same x as the attack point and mass 50, as in the multiplayer test, which expects a push of 300
// along z and 2 hit points.
GameObject otherPlayer = body(new Vector3(3, 0, 1.5f), attackController.otherPlayerLayer, 50);
otherPlayer.AddComponent<NetworkHitReceiver>().soundOnHitOtherPlayers = sound("ouch");
Time.time = 2;
attackController.attack();
System.Console.WriteLine($"other player pushed by {otherPlayer.rigidbody.force}, hit points {score.hitPoints}");

System.Console.WriteLine("-- editor gizmos");
player.SendMessage("OnDrawGizmos");
