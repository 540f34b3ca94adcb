/*
 * A component whose Update and Main are empty, so it adds no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class Ideen : MonoBehaviour {
	public virtual void Update() { }
	public virtual void Main() { }
}
