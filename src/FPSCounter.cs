/*
 * Shows a whole-number frame rate in the attached GUIText, switched on and off with the 0 key.
 * While stopped it shows 0, because deltaTime is zero then.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(GUIText))]
public class FPSCounter : MonoBehaviour
{		
	private bool show = false;

    	public void  Update (){
		if (Input.GetKeyDown("0"))
			show = !show;

		if (show) {
			if (Time.timeScale != 0)
				this.guiText.text = ((int)(1.0f / Time.deltaTime)).ToString();
			else
				this.guiText.text = "0";				
		} else {
			this.guiText.text = "";
		}		
	}

	public void  Main (){
	}	
}
