/*
 * Turns the target component on while paused and off while running.
 */
using System;
using UnityEngine;

[Serializable]
public class EnableWhenPaused : MonoBehaviour
{			
	public MonoBehaviour target;

	public void  DidPause ( bool pause  ){
		this.target.enabled = pause;
	}

	public void  Main (){
	}	
			
}
