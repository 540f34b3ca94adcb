/*
 * Steps through story images by index, advancing every 201 fixed steps, and leaves when the index
 * passes 6 or a key is held. It loads the menu level if the current level is the story level, and
 * the other named level otherwise.
 */
using System;
using UnityEngine;

[Serializable()]
public class Story : MonoBehaviour
{
    public Texture2D StoryScreen00;
    public Texture2D StoryScreen0;
    public Texture2D StoryScreen1;
    public Texture2D StoryScreen2;
    public Texture2D StoryScreen3;
    public Texture2D StoryScreen4;
    public Texture2D StoryScreen5;
    public Texture2D SplashScreen;
    /// <summary>
    /// Fixed steps each image stays before the index advances; the counter restarts from this
    /// value, so each image lasts 201 steps.
    /// </summary>
    private int countImage = 200;
    private int counter;
    private int storyIndex = 0;

    public Story()
    {
        this.counter = this.countImage;
    }

    public void OnGUI()
    {
        // SplashScreen is reused as the slot for the image to draw and is reassigned from
        // storyIndex on every GUI event; index 0 uses StoryScreen00, and index 6 and above use
        // StoryScreen5.
        this.SplashScreen = this.StoryScreen0;
        if (this.storyIndex == 0) this.SplashScreen = this.StoryScreen00;
        if (this.storyIndex == 1) this.SplashScreen = this.StoryScreen0;
        if (this.storyIndex == 2) this.SplashScreen = this.StoryScreen1;
        if (this.storyIndex == 3) this.SplashScreen = this.StoryScreen2;
        if (this.storyIndex == 4) this.SplashScreen = this.StoryScreen3;
        if (this.storyIndex == 5) this.SplashScreen = this.StoryScreen4;
        if (this.storyIndex == 6) this.SplashScreen = this.StoryScreen5;
        if (this.storyIndex > 6) this.SplashScreen = this.StoryScreen5;
        int screenSize = Screen.width;
        float splashHeight = Screen.width / 2f;
        // Same layout as the splash screen: right-aligned by the texture's width, in a rect half a
        // screen tall and centred vertically.
        int imgX = Screen.width - SplashScreen.width;
        float imgY = Screen.height / 2f - (splashHeight / 2);
        GUI.Label(new Rect(imgX, imgY, screenSize, splashHeight), this.SplashScreen);
    }

    public void Start()
    {
        Screen.showCursor = false;
        this.counter = this.countImage;
        this.storyIndex = 0;
        if (Application.loadedLevelName != "LaichenbergStory")
            this.countImage = 200;
    }

    public void FixedUpdate()
    {
        this.counter -= 1;
        if (this.counter < 0)
        {
            this.storyIndex += 1;
            this.counter = this.countImage;
        }
        // Without input, index 7 is reached after 7 × 201 = 1407 steps, which ends the story.
        if (this.storyIndex > 6) GoToMenu();
        if (Input.anyKey) GoToMenu();
    }

    public void GoToMenu()
    {
        if (Application.loadedLevelName == "LaichenbergStory")
            Application.LoadLevel("LaichenbergMenu");
        else
            Application.LoadLevel("Laichenberg124");
    }

    public void Main()
    {
    }
}
