// The scenes, built in code with the objects named as the scripts look them up, and blank
// placeholder art. Prefabs are kept out of the scene.
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Maps each scene name to the method that builds it; LaichenbergStory and
	/// LaichenbergStoryThenGame share one builder.
	/// </summary>
	public static void Register()
	{
		Engine.scenes["Splash"] = () => Script<SplashScreen>(Obj("SplashScreen"));
		Engine.scenes["LaichenbergMenu"] = Menu;
		Engine.scenes["LaichenbergStory"] = Engine.scenes["LaichenbergStoryThenGame"] = () => Script<Story>(Obj("Story"));
		Engine.scenes["Laichenberg124"] = Level;
		Engine.scenes["LaichenbergTrashContainer"] = TrashContainer;
		Engine.scenes["LaichenbergWorld"] = World;
		Engine.scenes["WorldCardPositions"] = Positions;
	}

	/// <summary>
	/// The parent is set before the position. The parent setter keeps the world position, so
	/// setting it first makes the given numbers local to the parent; the other order would leave
	/// them as world coordinates.
	/// </summary>
	static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null)
	{
		var o = new GameObject(name);
		o.transform.parent = parent ? parent.transform : null;
		o.transform.localPosition = new Vector3(x, y, z);
		return o;
	}

	static T Add<T>(GameObject o) where T : Component => (T)o.AddComponent(typeof(T));

	// Every texture and sound field of the script gets a blank placeholder named after the field.
	static T Script<T>(GameObject o) where T : MonoBehaviour
	{
		T script = Add<T>(o);
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			if (f.FieldType == typeof(Texture2D)) f.SetValue(script, new Texture2D(1024, 512) { name = f.Name });
			if (f.FieldType == typeof(AudioClip)) f.SetValue(script, new AudioClip { name = f.Name });
		}
		return script;
	}

	static GameObject Text(string name, string text = "")
	{
		GameObject o = Obj(name);
		Add<TextMesh>(o).text = text;
		return o;
	}

	static GameObject Shown(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null)
	{
		GameObject o = Obj(name, x, y, z, parent);
		// The Renderer means lookups through renderer on this object find a component instead of
		// null.
		Add<Renderer>(o);
		return o;
	}

	/// <summary>
	/// The box is centred on the object's world position. For example, the floor at y -0.5 with
	/// height 1 spans -1 to 0, so its top is at 0.
	/// </summary>
	static void Box(GameObject o, float x, float y, float z) => Add<Collider>(o).size = new Vector3(x, y, z);

	static void Menu()
	{
		GameObject o = Obj("MenuLogic");
		Add<AudioSource>(o);
		MenuLogic menu = Script<MenuLogic>(o);
		menu.infoTextObject = Text("infoText");
		menu.gameobjectStatusText = Text("statusText", "offline");
		menu.gameobjectNewsText = Text("newsText", "no news");
		menu.backgroundBox0 = Shown("backgroundBox0");
		menu.backgroundBox1 = Shown("backgroundBox1");
		menu.backgroundBox2 = Shown("backgroundBox2");
		menu.backgroundBox3 = Shown("backgroundBox3");
		// Each menu point is its own object with a MenuPoint and a unit box, and all of them sit
		// at the origin.
		foreach (string point in new[] { "play", "mountain", "globe", "story", "zallevel", "about", "web", "quit", "actual" }) {
			GameObject p = Obj(point);
			Add<MenuPoint>(p);
			Box(p, 1, 1, 1);
		}
	}

	// The child path HauptmannContainer/hauptmann115/Chest that the scripts look up.
	static GameObject Figure(GameObject root)
	{
		// The inner call runs first, so the container is created under root and the model under
		// the container. Chest sits 0.5 above the model.
		GameObject model = Obj("hauptmann115", 0, 0, 0, Obj("HauptmannContainer", 0, 0, 0, root));
		Shown("Chest", 0, 0.5f, 0, model);
		return model;
	}

	// A corpse falls with its rigidbody until its colliders touch something; the trash container's
	// bodies play their sound on landing.
	static GameObject Corpse(string name, bool trash)
	{
		// The rigidbody is on the root and the boxes are on the model and the chest. Falling
		// ignores colliders inside the body's own hierarchy, so these two boxes never stop each
		// other; only touching another collider ends the fall.
		GameObject root = Obj(name);
		Add<Rigidbody>(root);
		GameObject model = Figure(root), chest = model.transform.Find("Chest").gameObject;
		Box(model, 0.6f, 0.4f, 0.6f);
		Box(chest, 0.4f, 0.4f, 0.4f);
		if (trash) {
			// DoCollisionEnter goes on both box objects because the collision message reaches only
			// the object whose own collider touched.
			Add<DoCollision>(root);
			Add<AudioSource>(root);
			Add<DoCollisionEnter>(model);
			Add<DoCollisionEnter>(chest);
		}
		return Engine.Prefab(root);
	}

	static GameObject Hauptmann(GameObject corpse)
	{
		GameObject root = Obj("Hauptmann");
		Box(root, 1, 2, 1);
		Add<AudioSource>(root);
		// Both this prefab and the player in Level point deadReplacement at the same corpse
		// prefab.
		Script<HauptmannCharacterDamage>(root).deadReplacement = corpse.transform;
		Add<HauptmannGun>(root);
		Add<Gun>(root);
		Add<AIHauptmannAnimation>(root);
		// The Animation sits on the model rather than the root and holds the four clip names.
		Animation clips = Add<Animation>(Figure(root));
		foreach (string clip in new[] { "shoot", "idle", "walk", "run" }) clips.AddClip(clip);
		return Engine.Prefab(root);
	}

	static void Level()
	{
		// The corpse is built first because the player and the Hauptmann prefab both reference it.
		GameObject corpse = Corpse("HauptmannCorpse", false);
		Add<GameLogic>(Obj("GameLogic"));
		Obj("Enemies");
		Obj("PlayerSpawnFirst", 0, 1, -2);
		Box(Obj("Floor", 0, -0.5f, 0), 200, 1, 200);
		// The player's 2-tall box at y 1 spans 0 to 2, so it sits exactly on the floor's top. It
		// has no rigidbody, so it never falls.
		GameObject player = Obj("Player", 0, 1, 0);
		// The tag lets FindWithTag("Player") find this object.
		player.tag = "Player";
		Box(player, 1, 2, 1);
		Add<AudioSource>(player);
		CharacterDamage damage = Script<CharacterDamage>(player);
		damage.deadReplacement = corpse.transform;
		damage.playerDieCamera = Obj("PlayerDieCamera", 0, 10, 0);
		Gun gun = Add<Gun>(player);
		gun.fireButton = "Fire1";
		gun.fireRate = 0.1f;
		gun.damage = 20;
		// As a child of the player, the camera follows it, 0.8 above the player's origin.
		Add<CameraMovements>(Obj("Main Camera", 0, 0.8f, 0, player));
		GameObject spawner = Obj("SpawnerHauptmann", 0, 1, 20);
		// A 90 degree turn about y, which turns the spawner's forward from +z to +x.
		spawner.transform.rotation = Quaternion.Euler(0, 90, 0);
		Script<SpawnerHauptmann>(spawner).generateObjectType = Hauptmann(corpse);
		GameObject fps = Obj("FPS");
		Add<GUIText>(fps);
		Add<FPSCounter>(fps);
		Add<HideGuiWhenPaused>(fps);
		GameObject pause = Obj("EnableWhenPaused");
		Idea pauseView = Add<Idea>(pause);
		// Disabled before EnableWhenPaused takes it as its target; the enabled setter also prints
		// a line for this change.
		pauseView.enabled = false;
		Add<EnableWhenPaused>(pause).target = pauseView;
		Add<FrameRate>(Obj("FrameRate"));
		GameObject light = Obj("Light", 0, 10, 0);
		Add<Light>(light).intensity = 0;
		Add<PulseLight>(light);
		Add<FadeOut>(Obj("FadeOut"));
	}

	static void TrashContainer()
	{
		Box(Obj("Floor", 0, -0.5f, 0), 20, 1, 20);
		// The projector sits 20 above a 20 by 20 floor. The Body it is given is a trash corpse,
		// whose landing sends the collision messages.
		ProjectorLogic projector = Script<ProjectorLogic>(Obj("ProjectorLogic", 0, 20, 0));
		projector.generateObjectType = Corpse("Body", true);
		Texts(projector);
	}

	static GameObject Marker()
	{
		// World and Positions each build their own Marker prefab from this.
		return Engine.Prefab(Shown("Marker"));
	}

	static void World()
	{
		GameObject globe = Shown("Globe");
		// The action points are children of the globe at its origin, so they move with it. The
		// camera starts 10 back along z and orbits the globe.
		WorldCard card = Script<WorldCard>(Obj("WorldCard"));
		card.generateObjectType = Marker();
		card.worldObject = globe;
		card.cameraObject = Obj("Camera", 0, 0, -10);
		MouseOrbitRotate orbit = Add<MouseOrbitRotate>(card.cameraObject);
		orbit.target = globe.transform;
		card.actionPointObject0 = Shown("ActionPoint0", 0, 0, 0, globe);
		card.actionPointObject1 = Shown("ActionPoint1", 0, 0, 0, globe);
		card.actionPointObject2 = Shown("ActionPoint2", 0, 0, 0, globe);
		Texts(card);
	}

	static void Positions()
	{
		WorldCardPositions card = Script<WorldCardPositions>(Obj("WorldCardPositions"));
		card.generateObjectType = Marker();
		card.worldObject = Shown("Globe");
		card.positionPointerObj = Shown("Pointer", 0, 0, 0, card.worldObject);
		Texts(card);
	}

	/// <summary>
	/// dynamic lets one method fill ProjectorLogic, WorldCard and WorldCardPositions, which share
	/// these field names. A script that lacks one of them fails only at run time, with a binder
	/// exception.
	/// </summary>
	static void Texts(dynamic script)
	{
		script.gameobjectStatusText = Text("statusText");
		script.gameobjectStatusId = Text("statusId");
		script.gameobjectLive = Text("liveText");
	}
}
