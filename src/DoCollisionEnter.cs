/*
 * On collision with another hierarchy's object, calls CheckCollision on the root's DoCollision
 * component.
 */
using UnityEngine;

[System.Serializable]
public class DoCollisionEnter : MonoBehaviour {

	public virtual void OnCollisionEnter(Collision collision) {
		if (collision.other.transform.root != transform.root) {
			((DoCollision)transform.root.gameObject.GetComponent("DoCollision")).CheckCollision();
		}
	}

	public virtual void Main() { }
}
