/*
 * Plays the object's audio the first time CheckCollision finds the Chest bone below a y of 5.
 * After that, Update counts frames in countDead.
 */
using UnityEngine;

[System.Serializable]
public class DoCollision : MonoBehaviour {
	private bool	firstCollision;
	private bool	dieNow = false;
	private int countDead = 0;

	public virtual void Update() {
		if (countDead == 0 && dieNow) {
			countDead = 1;
		}
		
		if (countDead > 0) {
			countDead++;
		}
	}

	public virtual void CheckCollision() {
		Transform t = transform.Find("HauptmannContainer/hauptmann115/Chest");
		if (t.transform.position.y < 5 && !firstCollision) {
			audio.Play();
			firstCollision		= true;
			dieNow				= true;
		}
	}
	
	public virtual void Main() { }
}
