/*
 * Deactivates its GameObject on the 351st fixed step, once stepsLeft drops below zero.
 */
using UnityEngine;

[System.Serializable]
public class FadeOut : MonoBehaviour {
	private int stepsLeft = 350;
	
	public virtual void FixedUpdate() {
		stepsLeft--;
		
		if (stepsLeft < 0){
			this.gameObject.active = false;
		}
	}
	
	public virtual void Main() { }
}
