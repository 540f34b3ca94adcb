/*
 * At Start, sets a time 3 to 10 seconds ahead, finds the Player object and zeroes a counter;
 * Update does nothing with these values.
 */
using System;
using UnityEngine;

[Serializable()]
public class Spawner : MonoBehaviour
{
    public object timeStart;
    public GameObject generateObjectType = null;
    private GameObject player;
    private object spawnCounter;

    public void Start()
    {
        timeStart = Time.time + UnityEngine.Random.Range(3f, 10f);
        player = GameObject.Find("Player");
        spawnCounter = 0;
    }

    public void Update()
    {
    }

    public void Main()
    {
    }
}
