/*
 * Periodically instantiates an enemy prefab at this spawner and parents it under the Enemies
 * object, provided the player is more than one unit away and the GameLogic component's
 * checkNewEnemies call agrees. Start looks up the player and GameLogic and sets the first timer;
 * FixedUpdate then tries once at once and afterwards whenever more than 10 seconds have passed
 * since the last approved attempt. A random roll decides whether an approved attempt really
 * spawns, and about seven in ten spawned enemies get a green chest texture and a changed character
 * type.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable()]
public class SpawnerHauptmann : MonoBehaviour
{
    /// <summary>
    /// Reference time for the 10-second gap; Start puts it 3 to 10 seconds in the future, so the
    /// first timed attempt comes 13 to 20 seconds after Start.
    /// </summary>
    public object timeStart;
    public GameObject generateObjectType = null;
    private GameObject player;
    private object gameLogic;
    private object spawnCounter;
    private object startFlag;
    /// <summary>
    /// Counts fixed steps since the last enemy was instantiated; only an actual spawn resets it.
    /// </summary>
    private object lastDrop;
    public Texture2D textureVariantGreen;

    public void Start()
    {
        timeStart = Time.time + UnityEngine.Random.Range(3f, 10f);
        player = GameObject.Find("Player");
        GameObject gameObject = GameObject.Find("GameLogic");
        gameLogic = gameObject.GetComponent("GameLogic");
        spawnCounter = 0;
        lastDrop = 0;
        startFlag = true;
    }

    public void FixedUpdate()
    {
        lastDrop = RuntimeServices.InvokeBinaryOperator("op_Addition", lastDrop, 1);
        // startFlag lets the very first FixedUpdate try without waiting; it is cleared even if
        // that try is rejected, after which only the timer opens the check, and the check stays
        // open on every step until an attempt is approved.
        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", RuntimeServices.InvokeBinaryOperator("op_Subtraction", Time.time, timeStart), 10f)) || RuntimeServices.ToBool(startFlag))
        {
            startFlag = false;
            float distance = Vector3.Distance(this.transform.position, player.transform.position);
            // checkNewEnemies is called on every step while the window is open and the player is
            // farther than one unit.
            if (distance > 1f && RuntimeServices.ToBool(RuntimeServices.Invoke(gameLogic, "checkNewEnemies", new object[0])))
            {
                spawnCounter = RuntimeServices.InvokeBinaryOperator("op_Addition", spawnCounter, 1);
                // The timer restarts on every approved attempt, even when the random roll below
                // spawns nothing, so the next attempt waits another 10 seconds.
                timeStart = Time.time;
                if (generateObjectType && this.transform)
                {
                    // The final if/else decides the chance: 0.8 for distances under 10 and 1.0
                    // otherwise; for example, at distance 7, Random.value must be at most 0.8.
                    float smaller = 0.5f;
                    if (distance < 5) smaller = 0.5f;
                    if (distance < 10)
                        smaller = 0.8f;
                    else
                        smaller = 1.0f;
                    if (UnityEngine.Random.value <= smaller)
                    {
                        // The enemy copies this spawner's position and rotation, and its chest is
                        // reached through the HauptmannContainer/hauptmann115/Chest child path,
                        // which the prefab must contain.
                        object gameObject = UnityEngine.Object.Instantiate(generateObjectType, this.transform.position, this.transform.rotation);
                        object damageScript = UnityRuntimeServices.Invoke(gameObject, "GetComponent", new object[1]
                        {
                    "HauptmannCharacterDamage"
                        }, typeof (MonoBehaviour));
                        GameObject enemies = GameObject.Find("Enemies");
                        object container = UnityRuntimeServices.Invoke(RuntimeServices.GetProperty(gameObject, "transform"), "Find", new object[1]
                        {
                    "HauptmannContainer"
                        }, typeof (MonoBehaviour));
                        object model = UnityRuntimeServices.Invoke(RuntimeServices.GetProperty(container, "transform"), "Find", new object[1]
                        {
                    "hauptmann115"
                        }, typeof (MonoBehaviour));
                        object chest = UnityRuntimeServices.Invoke(RuntimeServices.GetProperty(model, "transform"), "Find", new object[1]
                        {
                    "Chest"
                        }, typeof (MonoBehaviour));
                        object chestObject = RuntimeServices.GetProperty(chest, "gameObject");
                        Transform enemiesTransform = enemies.transform;
                        object spawnedTransform = RuntimeServices.GetProperty(gameObject, "transform");
                        // Parenting under the Enemies object groups the spawned enemies; the
                        // propagation call then writes the transform back through the dynamic
                        // runtime after the property change.
                        RuntimeServices.SetProperty(spawnedTransform, "parent", enemiesTransform);
                        UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1]
                        {
                    new UnityRuntimeServices.MemberValueTypeChange(gameObject, "transform", spawnedTransform)
                        });
                        // With probability 0.7, the chest gets the green texture and the damage
                        // component's charakterType is set to 1 together, so the two always match.
                        if (UnityEngine.Random.value < 0.7f)
                        {
                            Texture2D texture = this.textureVariantGreen;
                            object chestRenderer = RuntimeServices.GetProperty(chestObject, "renderer");
                            object chestMaterial = RuntimeServices.GetProperty(chestRenderer, "material");
                            RuntimeServices.SetProperty(chestMaterial, "mainTexture", texture);
                            UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[2]
                            {
                        new UnityRuntimeServices.MemberValueTypeChange(chestRenderer, "material", chestMaterial),
                        new UnityRuntimeServices.MemberValueTypeChange(chestObject, "renderer", chestRenderer)
                            });
                            RuntimeServices.SetProperty(damageScript, "charakterType", 1);
                        }
                        lastDrop = 0;
                    }
                }
                else
                    MonoBehaviour.print("SpawnerHauptmann.couldnotfind");
            }
        }
    }

    public void Main()
    {
    }
}
