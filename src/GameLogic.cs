using System.Collections;
using UnityEngine;

[System.Serializable]
public class GameLogic : MonoBehaviour {
	public float playerHealth = 100.0f;
	// Fixed steps left in which the player takes no damage after a death.
	public int justDied = 0;
	public int justDiedSteps = 100;
	public int maxBodies = 250;
	public int maxLivingEnemies = 3;
	private bool paused = false;

	public virtual void JustDied() {
		justDied = justDiedSteps;
	}

	public virtual void FixedUpdate() {
		if (justDied > 0) {
			justDied--;
		}
	}

	// Read here, because Update runs while the game is paused.
	public virtual void Update() {
		if (Input.GetKeyDown("escape")) {
			paused = !paused;
			Time.timeScale = paused ? 0 : 1;
			foreach (GameObject pausable in Object.FindObjectsOfType(typeof(GameObject))) {
				pausable.SendMessage("DidPause", paused, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	// 1 once Enemies holds maxBodies children, else 0.
	public virtual int enoughBodies() {
		int bodies = 0;
		foreach (Transform child in GameObject.Find("Enemies").transform) {
			bodies++;
		}
		return bodies >= maxBodies ? 1 : 0;
	}

	// True while fewer than maxLivingEnemies children of Enemies are alive.
	public virtual bool checkNewEnemies() {
		int living = 0;
		foreach (Transform child in GameObject.Find("Enemies").transform) {
			if (child.GetComponent("HauptmannCharacterDamage")) {
				living++;
			}
		}
		return living < maxLivingEnemies;
	}

	public virtual void saveDeadBodyExt(Transform body, bool flag, int uniform) {
		StartCoroutine(saveDeadBody(string.Format(System.Globalization.CultureInfo.InvariantCulture,
			"http://laichenberg.velarte.example/load.php?action=set&virtualx={0}&virtualy={1}&uniform={2}&flag={3}",
			body.position.x, body.position.z, uniform, flag)));
	}

	public IEnumerator saveDeadBody(string url) {
		WWW www = new WWW(url);
		yield return www;
		if (www.error != null) {
			print("could not save the body: " + www.error);
		}
	}

	public virtual void Main() { }
}
