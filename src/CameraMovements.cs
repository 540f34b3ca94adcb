/*
 * Bobs the object up and down by up to 0.1 around the local height it had at Start, advancing the
 * sine phase by 0.01 each frame.
 */
using UnityEngine;

[System.Serializable]
public class CameraMovements : MonoBehaviour {
	private float schaukel = 0f;
	private Vector3 positionLocalHere;
	public virtual void Start() {
		positionLocalHere = new Vector3();
		positionLocalHere.x = transform.localPosition.x;
		positionLocalHere.y = transform.localPosition.y;
		positionLocalHere.z = transform.localPosition.z;
	}
	
	public virtual void Update() {
		schaukel += 0.01f;		
		
		// Wrapping the phase back into 0 to 2π keeps the float small without changing the sine.
		if (schaukel > 2 * Mathf.PI) {
			schaukel -= 2 * Mathf.PI;
		}
		
		
		Vector3 localPosition = transform.localPosition;
		localPosition.y = positionLocalHere.y + ( Mathf.Sin(schaukel) * 0.1f );
		transform.localPosition = localPosition;

	}
	
	public virtual void Main() { }
}
