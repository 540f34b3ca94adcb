using System;
using UnityEngine;

[Serializable]
public class HauptmannGun :MonoBehaviour
{

	/// <summary>
	/// Beyond this many units CanSeeTarget returns false, so the character neither turns nor fires.
	/// </summary>
	public float attackRange =30;		// Distance within which to use gun.
	/// <summary>
	/// In degrees. Fire is sent only while the forward direction is less than this angle from the
	/// direction to the target.
	/// </summary>
	public float shootAngleDistance =10;	// How closely should character face the player before attacking.
	public Transform target   ;			// The transform that we want to head towards

	
	/// <summary>
	/// FindWithTag is called twice. When no object is tagged Player, target stays null and Update
	/// does nothing.
	/// </summary>
	public void Start ()
	{
        // if no target specified, assume the player
		if (target == null)
		if (GameObject.FindWithTag("Player"))
				target = GameObject.FindWithTag("Player").transform;
	}





    public void Update()
    {

		if (target == null) return;

        if (CanSeeTarget())
        {

			Vector3 direction =  target.position;

			Quaternion look_rotation = Quaternion.LookRotation(direction - transform.position, Vector3.up);
			
			// Slerp factor deltaTime*2 moves a fraction of the remaining angle each frame, so
			// turning eases in. At 60 fps each frame covers about 3% of the gap.
			transform.rotation = Quaternion.Slerp(transform.rotation, look_rotation, Time.deltaTime * 2);

            Vector3 forward = transform.TransformDirection(Vector3.forward); 
            Vector3 target_dir = target.position - transform.position;
            if ((Vector3.Angle(forward, target_dir) < shootAngleDistance))
            {
                // SendMessage reaches every component on this object that has a Fire method. It
                // fires every frame while aimed, so any rate limiting must happen in the receiver.
                SendMessage("Fire");
            }
            
        }


    }


    /// <summary>
    /// Assumes target is not null; Update checks that before calling it.
    /// </summary>
    public bool CanSeeTarget()
    {
		if (Vector3.Distance(transform.position, target.position) > attackRange)
            return false;
        RaycastHit raycastHit = new RaycastHit();
			
		// The line must first hit the target's own transform. A hit on a child collider or
		// anything in between counts as not seen.
		if (Physics.Linecast(transform.position, target.position, out raycastHit)){
				return raycastHit.transform == target;
		}
		else
				return false;
	}
	
    public void Main()
    {

    }
}
