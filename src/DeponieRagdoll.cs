using UnityEngine;

/// <summary>
/// All methods are empty, so this component does nothing.
/// </summary>
[System.Serializable]
public class DeponieRagdoll : MonoBehaviour {
	// Use this for initialization
	public virtual void Start() { }
	
	// Update is called once per frame
	public virtual void Update() { }
	
	public virtual void Main() { }
}
