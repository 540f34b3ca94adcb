/*
 * Empty component with an empty Main and no behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class Idea : MonoBehaviour
{


    public void Main()
    {

    }
}
