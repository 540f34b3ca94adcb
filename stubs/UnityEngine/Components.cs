// Stand-in for the game engine's visible components (UnityEngine): texts, renderers, materials,
// textures, lights, sounds and animations. Nothing is drawn or heard: each change a player would
// see or hear is printed.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class TextMesh : Component
	{
		string shown = "";
		public string text
		{
			get => shown;
			set { if (value != shown) Engine.Log("text " + name + ": " + value?.Replace("\n", "\\n")); shown = value; }
		}
	}

	public class GUIText : Behaviour
	{
		string shown = "";
		public string text
		{
			get => shown;
			set { if (value != shown) Engine.Log("text " + name + ": " + value); shown = value; }
		}
	}

	public class GUITexture : Behaviour { }

	// The texture a renderer shows is printed at the end of a frame in which it changed.
	public class Renderer : Component
	{
		public Material material = new Material();

		internal void Show()
		{
			if (material.texture != material.shown) Engine.Log("texture " + name + ": " + material);
			material.shown = material.texture;
		}

		internal override Component Clone()
		{
			var copy = (Renderer)base.Clone();
			copy.material = new Material { texture = material.texture, shown = material.shown };
			return copy;
		}
	}

	public class Material : Object
	{
		internal Texture texture, shown;
		public Texture mainTexture { get => texture; set => texture = value; }
		public override string ToString() => texture?.name;
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public int width;
		public Texture2D(int width, int height) { this.width = width; }
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public void Play() => Engine.Log("sound " + name);
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Engine.Log("sound " + clip + " at " + position);
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public class AnimationState
	{
		public WrapMode wrapMode;
		public int layer;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public WrapMode wrapMode;
		public string playing;

		public AnimationState this[string clip] => states[clip];
		// Stand-in: the host adds the clips by name.
		public void AddClip(string clip) => states[clip] = new AnimationState();
		public void CrossFade(string clip) => playing = clip;
		public void Stop() => playing = null;

		internal override Component Clone()
		{
			var copy = (Animation)base.Clone();
			copy.states = states.ToDictionary(s => s.Key, s => new AnimationState { wrapMode = s.Value.wrapMode, layer = s.Value.layer });
			return copy;
		}
	}
}
