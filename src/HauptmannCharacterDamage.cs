/*
 * Tracks a character's health and turns it into a corpse when it runs out. ApplyDamage subtracts
 * damage, and the first time hitPoints reaches zero or below it reports the body to the GameLogic
 * component, then calls Detonate. Detonate removes the live object and spawns deadReplacement in
 * the same pose. It tints the chest of character type 1 and puts the corpse under the Enemies
 * object.
 */
using UnityEngine;
using System;
[Serializable]
public class HauptmannCharacterDamage : MonoBehaviour
{
    public float hitPoints = 100;
    public Transform deadReplacement ;

    public AudioClip dieSound ;
    public int charakterType = 0;
    public Texture2D textureVariantGreen ;
	public void ApplyDamage ( float damage  ) {
		// Guards against a second death: once health is at or below zero, later hits change
		// nothing, so the report and Detonate run only once.
		if (hitPoints <= 0) return;
		hitPoints -= damage;
		if (hitPoints <= 0) {
            GameObject gameLogicObject = GameObject.Find("GameLogic");
            // saveDeadBodyExt is called by name at runtime with this transform, false and
            // charakterType, before Detonate destroys the object.
            UnityScript.Lang.UnityRuntimeServices.Invoke ( gameLogicObject.GetComponent("GameLogic") ,"saveDeadBodyExt", new object[] {transform,false,charakterType}, typeof(MonoBehaviour)); 

			Detonate ();
		}
	}

	public void Detonate () {
        int charakterTypeBefore = charakterType;

		// Destroy only takes effect at the end of the frame, so transform and fields can still be
		// read below.
		Destroy (gameObject);
		if (dieSound) { 
			AudioSource.PlayClipAtPoint(dieSound, transform.position);
		}
		if (deadReplacement ) {
            Transform dead = (Transform)Instantiate(deadReplacement, transform.position, transform.rotation);

				// Make sure new dead body has prop rotations and 
				// such (only copies one skeleton; so no accessories / clothes
				// / shadow planes / whatever)
				CopyTransformsRecurse ( transform, dead );
            // Type 1 swaps the texture on the corpse's HauptmannContainer/hauptmann115/Chest
            // renderer, found by child name at each level.
            if (charakterTypeBefore == 1)
            {
                Transform hauptmannContainerTransform = dead.transform.Find("HauptmannContainer"  );

                Transform hauptmann115Transform = hauptmannContainerTransform.transform.Find("hauptmann115");
                Transform chestTransform = hauptmann115Transform.transform.Find("Chest");

                GameObject chestObject = chestTransform.gameObject;
                chestObject.renderer.material.mainTexture =  textureVariantGreen;
            }


            GameObject enemies = GameObject.Find("Enemies");
            dead.transform.parent =  enemies.transform;


		}
	}


    /// <summary>
    /// Walks dst's children and pairs each with the same-named child of src. A child without a
    /// match keeps its prefab pose, and its subtree is skipped.
    /// </summary>
    public static void CopyTransformsRecurse(Transform src, Transform dst)
    {
        dst.position = src.position ;
        dst.rotation = src.rotation;
        foreach ( Transform child  in  dst)
        {
            Transform curSrc = src.Find(child.name);
            if (curSrc) {
                CopyTransformsRecurse(curSrc, child);
            }

        }
    }
    public void Main()
    {

    }
}
