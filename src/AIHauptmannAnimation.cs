using UnityEngine;

[System.Serializable]
public class AIHauptmannAnimation : MonoBehaviour {
	public
	float   minimumRunSpeed       = 1;
	public object animationContainer;

	public virtual void Start() {
		Transform container = transform.Find("HauptmannContainer");
		animationContainer = container.transform.Find("hauptmann115");
		// The field first holds the found Transform, then its Animation; all later code casts it
		// to Animation.
		animationContainer = ((Transform)animationContainer).gameObject.animation;
		((Animation)animationContainer).wrapMode = WrapMode.Loop;
		((Animation)this.animationContainer)["shoot"].wrapMode = WrapMode.Once;
		((Animation)this.animationContainer)["idle"].layer = -1;
		((Animation)this.animationContainer)["walk"].layer = -1;
		((Animation)this.animationContainer)["run"].layer = -1;
		((Animation)animationContainer).Stop();
	}

	public virtual void SetSpeed(float speed) {
		if ((Animation)animationContainer) {
			// Speeds at or below minimumRunSpeed, zero included, fade to idle; walk is never
			// chosen.
			if (speed > minimumRunSpeed) {
				((Animation)animationContainer).CrossFade("run");
			} else {
				((Animation)animationContainer).CrossFade("idle");
			}
		}
	}
	
	public virtual void Main() { }
}
