/*
 * Plays a character's idle, run and one-shot shoot clips: Start sets up the Animation found on
 * HauptmannContainer/hauptmann115 and stops it, and SetSpeed then picks a clip from a speed.
 */
using UnityEngine;

[System.Serializable]
public class AIHauptmannAnimation : MonoBehaviour {
	public
	float   minimumRunSpeed       = 1;
	public Animation animationContainer;

	public virtual void Start() {
		Transform container = transform.Find("HauptmannContainer");
		Transform model = container.transform.Find("hauptmann115");
		animationContainer = model.gameObject.animation;
		animationContainer.wrapMode = WrapMode.Loop;
		animationContainer["shoot"].wrapMode = WrapMode.Once;
		// Layer -1 lies below the default layer 0 that shoot keeps, so shoot takes precedence
		// while it plays.
		animationContainer["idle"].layer = -1;
		animationContainer["walk"].layer = -1;
		animationContainer["run"].layer = -1;
		animationContainer.Stop();
	}

	public virtual void SetSpeed(float speed) {
		if (animationContainer) {
			// Strictly greater: with the default of 1, a speed of exactly 1 still fades to idle.
			if (speed > minimumRunSpeed) {
				animationContainer.CrossFade("run");
			} else {
				animationContainer.CrossFade("idle");
			}
		}
	}
	
	public virtual void Main() { }
}
