/*
 * Shows one image for about 300 fixed steps, or until any key is held, then loads the menu level;
 * OnGUI redraws the image and logs its size and position on every GUI event.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable()]
public class SplashScreen : MonoBehaviour
{
    public Texture2D StoryScreen2;
    private int counter = 300;

    public void OnGUI()
    {
        int screenSize = Screen.width;
        float splashHeight = Screen.width / 2f;
        MonoBehaviour.print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("size: ", screenSize), "/"), splashHeight));
        // imgX right-aligns the texture by its own width, while the label rect is screen-wide,
        // half a screen tall and vertically centred; for example, a 1024x768 screen gives a height
        // of 512 and a y of 128.
        int imgX = Screen.width - StoryScreen2.width;
        float imgY = Screen.height / 2f - (splashHeight / 2);
        MonoBehaviour.print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("pos: ", imgX), "/"), imgY));
        GUI.Label(new Rect(imgX, imgY, screenSize, splashHeight), StoryScreen2);
    }

    public void Start()
    {
        Screen.showCursor = false;
    }

    public void FixedUpdate()
    {
        this.counter -= 1;
        if (this.counter < 0) GoToMenu();
        if (Input.anyKey) GoToMenu();
    }

    public void GoToMenu()
    {
        Application.LoadLevel("LaichenbergMenu");
    }

    public void Main()
    {
    }
}
