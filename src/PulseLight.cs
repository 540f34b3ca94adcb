/*
 * Ramps the attached Light's intensity up by 0.015 each fixed step and drops it to zero once it
 * passes 1, giving a sawtooth pulse.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable()]
public class PulseLight : MonoBehaviour
{
    private float t = 0f;
    private object comp;

    public void Start()
    {
        t = 0f;
        comp = GetComponent("Light");
    }

    public void FixedUpdate()
    {
        t += 0.015f;
        if (t > 1f) t = 0f;
        RuntimeServices.SetProperty(comp, "intensity", t);
    }

    public void Main()
    {
    }
}
