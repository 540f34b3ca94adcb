/*
 * Hides this object's GUITexture and GUIText, whichever exist, while paused and shows them
 * otherwise.
 */
using System;
using UnityEngine;

[Serializable]
public class HideGuiWhenPaused : MonoBehaviour
{				
	public void  DidPause ( bool pause  ){
		if (this.guiTexture)
			this.guiTexture.enabled = !pause;
		if (this.guiText)
			this.guiText.enabled = !pause;
    }

	public void  Main (){
	}	
}
