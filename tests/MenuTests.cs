/*
 * Runs the splash, menu and story scenes through Play and checks what they draw, load, open or
 * play, counted with Play.Count. Menu points are hovered to check their text, textures and sounds,
 * and clicked to check each point's action, including the actual point that repeats the last one.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void SplashDrawsItsImageThenOpensTheMenu()
	{
		Play.Start("Splash", "frames 300");
		// At 300 frames the splash has drawn StoryScreen2 once and has not yet loaded the menu;
		// two more frames load it.
		Assert.Equal(1, Play.Count("draw StoryScreen2"));
		Assert.Equal(0, Play.Count("loaded LaichenbergMenu"));
		Play.Run("frames 2");
		Assert.Equal("LaichenbergMenu", Application.loadedLevelName);
		Assert.StartsWith("laichenberg(defect3)", Play.Text("infoText"));
		// Any key skips the splash straight to the menu after one frame.
		Play.Start("Splash", "key x\nframes 1");
		Assert.Equal("LaichenbergMenu", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("play", "laichenberg is an egoshootergame.", "textureIngame1")]
	[InlineData("mountain", "look into the worldwide stream", "textureMountain0")]
	[InlineData("globe", "look at the fraqs globe", "textureGlobe0")]
	[InlineData("story", "\nthis gameart project", "textureStory0")]
	[InlineData("zallevel", "velarte is an art group", "textureWeb0")]
	[InlineData("web", "\nlook at the webpage", "textureWebsite0")]
	[InlineData("quit", "\nexit to desktop.", "textureExit0")]
	public void HoverShowsThePointsTextAndPictures(string point, string text, string texture)
	{
		Play.Start("LaichenbergMenu", "frames 1");
		// Before any hover, box 1 shows textureIngame0.
		Assert.Equal("textureIngame0", Play.Get<Renderer>("backgroundBox1").material.mainTexture.name);
		Play.Run("hover " + point + "\nframes 3");
		Assert.StartsWith(text, Play.Text("infoText"));
		Assert.Equal(texture, Play.Get<Renderer>("backgroundBox1").material.mainTexture.name);
		Assert.Equal(texture, Play.Get<Renderer>("backgroundBox3").material.mainTexture.name);
		// Boxes 1 and 3 both take the point's texture while box 0 is cleared.
		Assert.Equal("textureClear", Play.Get<Renderer>("backgroundBox0").material.mainTexture.name);
		// The sound plays on entry (twice, as a click) and once when the point changes.
		Assert.Equal(3, Play.Count("sound MenuLogic"));
	}

	[Theory]
	[InlineData("play", "loaded LaichenbergStoryThenGame")]
	[InlineData("mountain", "loaded LaichenbergTrashContainer")]
	[InlineData("globe", "loaded LaichenbergWorld")]
	[InlineData("story", "loaded LaichenbergStory")]
	[InlineData("zallevel", "open http://www.velarte.example/")]
	[InlineData("web", "open http://laichenberg.velarte.example/")]
	[InlineData("about", "print: about")]
	[InlineData("quit", "quit")]
	public void ClickRunsThePoint(string point, string seen)
	{
		Play.Start("LaichenbergMenu", "frames 1\nclick " + point + "\nframes 2");
		// Each action must be seen exactly once, and only quit sets Engine.quit.
		Assert.Equal(1, Play.Count(seen));
		Assert.Equal(point == "quit", Engine.quit);
		// actual replays the last point as a click.
		Play.Start("LaichenbergMenu", "frames 1\nhover " + point + "\nframes 1\nclick actual\nframes 2");
		// The count is back at one, so a fresh Play.Start begins with an empty record.
		Assert.Equal(1, Play.Count(seen));
	}

	[Theory]
	[InlineData("LaichenbergStoryThenGame", "Laichenberg124")]
	[InlineData("LaichenbergStory", "LaichenbergMenu")]
	public void StoryShowsSevenImagesThenMovesOn(string scene, string next)
	{
		Play.Start(scene, "frames 1406");
		string[] images = { "StoryScreen00", "StoryScreen0", "StoryScreen1", "StoryScreen2", "StoryScreen3", "StoryScreen4", "StoryScreen5" };
		// The seven draws must appear in order on consecutive lines; removing carriage returns
		// keeps the match independent of line endings.
		Assert.Contains(string.Join("\n", System.Array.ConvertAll(images, i => "draw " + i)), Play.Output.ToString().Replace("\r", ""));
		Assert.Equal(scene, Application.loadedLevelName);
		// One more frame after 1406 moves to the next scene; a key press at frame 5 skips there
		// too.
		Play.Run("frames 1");
		Assert.Equal(next, Application.loadedLevelName);
		Play.Start(scene, "frames 5\nkey x\nframes 1");
		Assert.Equal(next, Application.loadedLevelName);
	}
}
