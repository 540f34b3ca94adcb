/*
 * Tracks hit points and handles the player's death. Each FixedUpdate copies the hit points into
 * GameLogic, and ApplyDamage lowers them only while GameLogic's justDied is 0. When they reach
 * zero, Detonate acts only if the root is named Player: it moves the death camera, notifies
 * GameLogic, restores 100 hit points and teleports the player to PlayerSpawnFirst. Start must run
 * first, because it caches the GameLogic script that the other methods use.
 */
using UnityEngine;

[System.Serializable]
public class CharacterDamage : MonoBehaviour {
	public float hitPoints = 100.0f;
	public Transform deadReplacement;
	public AudioClip dieSound;
	private GameObject enemies;
	public GameObject playerDieCamera;
	
	private GameLogic gameLogicObjectScript;
	
	public virtual void Start() {
		enemies = GameObject.Find("enemies");
		
		 GameObject gameLogicObject = GameObject.Find("GameLogic");
		 gameLogicObjectScript = (GameLogic)gameLogicObject.GetComponent("GameLogic");
	}

	public virtual void FixedUpdate() {
		gameLogicObjectScript.playerHealth = hitPoints;
		
		if (Input.GetKey("n")) {
			print ("go to the next spawnpoint");
			JumpToNextSpawnPoint();
		}
	}

	public virtual void ApplyDamage(float damage) {
		// At 0 or below, damage is ignored; a root not named Player is never reset by Detonate, so
		// it stays there.
		if (!(hitPoints > 0)) {
			return;
		}	
		if (gameLogicObjectScript.justDied == 0 ) {
			hitPoints -= damage;
			if (!(hitPoints > 0)) {
				Detonate();
			}
		}
	}
	
	public virtual void Detonate() {
		GameObject thisGameObject = this.transform.root.gameObject;
		if (thisGameObject.name == "Player") {
			// Only x and z are taken from the body, so the death camera keeps its own height.
			Vector3 cameraPosition = playerDieCamera.transform.position;
			cameraPosition.x = transform.position.x;
			cameraPosition.z = transform.position.z;
			playerDieCamera.transform.position = cameraPosition;
			
			gameLogicObjectScript.JustDied();
			hitPoints = 100;
			JumpToNextSpawnPoint();
			
			// A corpse is spawned only when enoughBodies returns 0, and it is parented under the
			// object named Enemies.
			if (gameLogicObjectScript.enoughBodies() == 0) {
				Transform clone = (Transform)Object.Instantiate(deadReplacement, transform.position, transform.rotation);
				GameObject enemies = GameObject.Find("Enemies");
				clone.transform.parent = enemies.transform;
			}
			
			if (dieSound) {
				AudioSource.PlayClipAtPoint(dieSound, transform.position);
			}
		}
	}

	public virtual void JumpToNextSpawnPoint() {
		GameObject target = GameObject.Find("PlayerSpawnFirst");
		
		Vector3 position = transform.position;
		position.x = target.transform.position.x;
		position.y = target.transform.position.y;
		position.z = target.transform.position.z;
		transform.position = position;
		Quaternion rotation = transform.localRotation;
		// All four parts of the quaternion are copied, so the player takes the spawn point's rotation.
		rotation.x = target.transform.localRotation.x;
		rotation.y = target.transform.localRotation.y;
		rotation.z = target.transform.localRotation.z;
		rotation.w = target.transform.localRotation.w;
		transform.localRotation = rotation;
		
	}

	/// <summary>
	/// Copies world position and rotation, then recurses into each dst child that has a same-named
	/// direct child in src.
	/// </summary>
	public static void CopyTransformsRecurse(Transform src, Transform dst) {
		dst.position = src.position;
		dst.rotation = src.rotation;
		
		foreach (Transform dstChild in dst) {
			Transform srcChild = src.Find(dstChild.name);
			
			if (srcChild) {
				CopyTransformsRecurse(srcChild, dstChild);
			}
		}
	}
	
	public virtual void Main() { }
}
