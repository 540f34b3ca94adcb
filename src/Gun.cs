using UnityEngine;

/// <summary>
/// Receives Fire and fires at most once each fireRate seconds: the collider hit forward within
/// range gets ApplyDamage. The player's gun fires while fireButton is held.
/// </summary>
[System.Serializable]
public class Gun : MonoBehaviour {
	public float range = 100.0f;
	public float fireRate = 0.5f;
	public float damage = 10.0f;
	public string fireButton = "";
	private float nextFireTime = 0.0f;

	public virtual void Update() {
		if (fireButton != "" && Input.GetButton(fireButton)) {
			Fire();
		}
	}

	public virtual void Fire() {
		if (Time.time < nextFireTime) {
			return;
		}
		nextFireTime = Time.time + fireRate;
		RaycastHit hit;
		if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit, range)) {
			hit.collider.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
		}
		if (audio) {
			audio.Play();
		}
	}

	public virtual void Main() { }
}
