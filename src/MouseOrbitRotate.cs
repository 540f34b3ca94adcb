using UnityEngine;

[System.Serializable]
public class MouseOrbitRotate : MonoBehaviour {
	public Transform target;
	public float distance = 10.0f;

	// Places the camera at rotation Euler(x, y, 0), distance away from target, looking at it.
	public virtual void jumpTo(float x, float y) {
		Quaternion rotation = Quaternion.Euler(x, y, 0);
		transform.rotation = rotation;
		transform.position = rotation * new Vector3(0, 0, -distance) + target.position;
	}

	public virtual void Main() { }
}
