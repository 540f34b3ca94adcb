/*
 * Drives the Laichenberg124 level through the Play harness with scripted frames, keys and
 * messages, then reads scene state to check how enemies spawn, aim and fire, how the player dies
 * and respawns, and how pause, the FPS counter, camera bob, light pulse, fade-out and enemy
 * animation behave. Every test restarts the scene with Play.Start and advances it with Play.Run,
 * so each assertion reads state after an exact number of frames and never depends on an earlier
 * test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Keeps only children of Enemies that still carry HauptmannCharacterDamage, so the
	/// HauptmannCorpse objects that deaths leave under Enemies are not counted as living.
	/// </summary>
	static Transform[] Living() => Play.Children("Enemies").Where(t => t.GetComponent("HauptmannCharacterDamage")).ToArray();

	[Fact]
	public void EnemiesSpawnWhileGameLogicAgrees()
	{
		Play.Start("Laichenberg124", "frames 1");
		Transform enemy = Assert.Single(Living());
		var damage = (HauptmannCharacterDamage)enemy.GetComponent("HauptmannCharacterDamage");
		Renderer chest = enemy.Find("HauptmannContainer/hauptmann115/Chest").renderer;
		// Chest texture must match charakterType: type 1 means the green variant and any other
		// type means not green; the null-conditional makes a missing texture count as not green
		// instead of throwing.
		Assert.Equal(damage.charakterType == 1, chest.material.mainTexture?.name == "textureVariantGreen");
		// Six hundred more frames bring a second enemy.
		Play.Run("frames 600");
		Assert.Equal(2, Living().Length);
		// With the cap raised to 2, the count stays at 2 after another 600 frames, so spawning
		// stops at maxLivingEnemies.
		Play.Get<GameLogic>("GameLogic").maxLivingEnemies = 2;
		Play.Run("frames 600");
		Assert.Equal(2, Living().Length);
	}

	/// <summary>
	/// Player at z 0 in the open is hit; at z -20 it is too far; at z 0 behind the wall it is
	/// hidden.
	/// </summary>
	[Theory]
	[InlineData(0, false, true)]
	[InlineData(-20, false, false)]
	[InlineData(0, true, false)]
	public void EnemyInRangeAndSightTurnsAndFires(float playerZ, bool wall, bool fires)
	{
		Play.Start("Laichenberg124");
		Play.Find("Player").transform.position = new Vector3(0, 1, playerZ);
		if (wall) {
			var between = new GameObject("Wall");
			// A 4 by 4 by 1 box at z 10 stands between the player and the enemy.
			between.transform.position = new Vector3(0, 1, 10);
			((Collider)between.AddComponent(typeof(Collider))).size = new Vector3(4, 4, 1);
		}
		Play.Run("frames 150");
		// An enemy facing yaw 180 looks toward negative z, where the player stands; under 10
		// degrees counts as turned, and lost hit points confirm it fired.
		float aim = Quaternion.Angle(Living()[0].rotation, Quaternion.Euler(0, 180, 0));
		Assert.Equal(fires, aim < 10);
		Assert.Equal(fires, Play.Get<CharacterDamage>("Player").hitPoints < 100);
	}

	[Fact]
	public void PlayerDiesAndRespawnsAtTheSpawnPoint()
	{
		Play.Start("Laichenberg124", "frames 1");
		GameObject player = Play.Find("Player");
		var damage = Play.Get<CharacterDamage>("Player");
		var logic = Play.Get<GameLogic>("GameLogic");
		player.transform.position = new Vector3(3, 1, 5);
		player.transform.rotation = Quaternion.Euler(0, 90, 0);
		// One hundred damage kills a player at full health.
		player.SendMessage("ApplyDamage", 100f);
		// The death camera keeps the player's x and z but sits at height 10: (3, 1, 5) becomes (3,
		// 10, 5).
		Assert.Equal(new Vector3(3, 10, 5), damage.playerDieCamera.transform.position);
		Transform spawn = Play.Find("PlayerSpawnFirst").transform;
		// Respawn restores the spawn point's position and rotation and full health.
		Assert.Equal(spawn.position, player.transform.position);
		Assert.Equal(spawn.rotation, player.transform.rotation);
		Assert.Equal(100, damage.hitPoints);
		Assert.Equal(1, Play.Count("sound dieSound at (0.00, 1.00, -2.00)"));
		Assert.Single(Play.Children("Enemies"), t => t.name == "HauptmannCorpse");
		// Damage waits until justDied has counted down.
		player.SendMessage("ApplyDamage", 50f);
		Assert.Equal(100, damage.hitPoints);
		// After justDied frames, damage applies again: 100 minus 50 leaves 50.
		Play.Run("frames " + logic.justDied);
		player.SendMessage("ApplyDamage", 50f);
		Assert.Equal(50, damage.hitPoints);
		// Once Enemies holds enough bodies, a death leaves none.
		logic.maxBodies = 1;
		// This second kill finds one corpse already present, so with maxBodies 1 the corpse count
		// stays at one.
		player.SendMessage("ApplyDamage", 50f);
		Assert.Single(Play.Children("Enemies"), t => t.name == "HauptmannCorpse");
		player.transform.position = new Vector3(7, 1, 7);
		// Pressing n returns the player from (7, 1, 7) to the spawn point.
		Play.Run("key n\nframes 1");
		Assert.Equal(spawn.position, player.transform.position);
	}

	[Fact]
	public void EscapePausesAndResumes()
	{
		// Key 0 switches the FPS counter on before pausing, so its hidden state during the pause
		// can be seen.
		Play.Start("Laichenberg124", "key 0\nframes 1\nkey escape\nframes 1");
		Light light = Play.Get<Light>("Light");
		float intensity = light.intensity;
		Play.Run("frames 5");
		// While paused, the light pulse is frozen over five frames.
		Assert.Equal(intensity, light.intensity);
		Assert.Equal("0", Play.Get<GUIText>("FPS").text);
		Assert.False(Play.Get<GUIText>("FPS").enabled);
		Assert.True(Play.Get<Idea>("EnableWhenPaused").enabled);
		// A second escape resumes the pulse, shows the counter again and disables
		// EnableWhenPaused.
		Play.Run("key escape\nframes 2");
		Assert.NotEqual(intensity, light.intensity);
		Assert.True(Play.Get<GUIText>("FPS").enabled);
		Assert.False(Play.Get<Idea>("EnableWhenPaused").enabled);
	}

	[Fact]
	public void KeyZeroTogglesTheFpsCounter()
	{
		Play.Start("Laichenberg124", "frames 2");
		Assert.Equal("", Play.Get<GUIText>("FPS").text);
		Play.Run("key 0\nframes 1");
		// The first press shows 50 and the second clears the text again.
		Assert.Equal("50", Play.Get<GUIText>("FPS").text);
		Play.Run("key 0\nframes 1");
		Assert.Equal("", Play.Get<GUIText>("FPS").text);
	}

	[Fact]
	public void FrameRateAveragesOverItsInterval()
	{
		Play.Start("Laichenberg124", "frames 20");
		// The rate is still 0 after 20 frames and reads 50 after 10 more, so a value appears only
		// once an interval completes.
		Assert.Equal(0, Play.Get<FrameRate>("FrameRate").frameRate);
		Play.Run("frames 10");
		Assert.Equal(50, Play.Get<FrameRate>("FrameRate").frameRate);
	}

	[Fact]
	public void CameraBobsAroundItsStartHeight()
	{
		Play.Start("Laichenberg124");
		Transform camera = Play.Find("Main Camera").transform;
		// Tracks the lowest and highest local y over 500 frames; both excursions from the start
		// must be about 0.1, with a small margin for float error.
		float start = camera.localPosition.y, low = start, high = start;
		for (int i = 0; i < 500; i++) {
			Play.Run("frames 1");
			low = System.Math.Min(low, camera.localPosition.y);
			high = System.Math.Max(high, camera.localPosition.y);
		}
		Assert.InRange(high - start, 0.099f, 0.1001f);
		Assert.InRange(start - low, 0.099f, 0.1001f);
	}

	[Fact]
	public void LightPulsesAndWraps()
	{
		Play.Start("Laichenberg124", "frames 66");
		// After 66 frames the intensity is 0.99 to three places, and the next frame wraps it to 0.
		Assert.Equal(0.99f, Play.Get<Light>("Light").intensity, 3);
		Play.Run("frames 1");
		Assert.Equal(0, Play.Get<Light>("Light").intensity);
	}

	[Fact]
	public void FadeOutDeactivatesAfter351Steps()
	{
		Play.Start("Laichenberg124", "frames 350");
		GameObject fading = Play.Find("FadeOut");
		Assert.True(fading.active);
		Play.Run("frames 1");
		Assert.False(fading.active);
	}

	[Fact]
	public void HauptmannAnimationSetsUpClipsAndFades()
	{
		Play.Start("Laichenberg124", "frames 2");
		Transform enemy = Living()[0];
		Animation clips = enemy.Find("HauptmannContainer/hauptmann115").animation;
		Assert.Equal(WrapMode.Loop, clips.wrapMode);
		Assert.Equal(WrapMode.Once, clips["shoot"].wrapMode);
		Assert.All(new[] { "idle", "walk", "run" }, c => Assert.Equal(-1, clips[c].layer));
		// After setup nothing plays until SetSpeed is sent: 1.5 plays run and 1 plays idle.
		Assert.Null(clips.playing);
		enemy.SendMessage("SetSpeed", 1.5f);
		Assert.Equal("run", clips.playing);
		enemy.SendMessage("SetSpeed", 1f);
		Assert.Equal("idle", clips.playing);
	}
}
