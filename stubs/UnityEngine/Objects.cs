// Stand-in for the game engine's object model (UnityEngine): objects, game objects, components,
// behaviours, transforms and messages by name. Plain, not a rebuild: no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		// False for null and for destroyed objects, as the engine's objects are.
		public static implicit operator bool(Object o) => o is not null && !o.destroyed;

		public override string ToString() => name;

		// Deep copy of the object's hierarchy; references inside it point at the copies.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = (original as GameObject ?? ((Component)original).gameObject).Clone(map);
			foreach (Component c in map.Values.OfType<MonoBehaviour>()) {
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
						if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return map[original];
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object o) => Engine.destroyQueue.Add(o);

		public static Object[] FindObjectsOfType(Type type) =>
			Engine.objects.Where(g => g.active).SelectMany(g => g.components.Prepend<Object>(g)).Where(type.IsInstanceOfType).ToArray();
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public bool active = true;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			Engine.objects.Add(this);
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
		public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type);
		public Component[] GetComponents(Type type) => components.FindAll(type.IsInstanceOfType).ToArray();
		public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));
		public AudioSource audio => (AudioSource)GetComponent(typeof(AudioSource));
		public Animation animation => (Animation)GetComponent(typeof(Animation));
		public GUIText guiText => (GUIText)GetComponent(typeof(GUIText));
		public GUITexture guiTexture => (GUITexture)GetComponent(typeof(GUITexture));

		// By name, or by path a/b/c from an object named a.
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/', 2);
			GameObject found = Engine.objects.Find(g => g.active && g.name == path[0]);
			if (path.Length == 1 || found is null) return found;
			Transform t = found.transform.Find(path[1]);
			return t ? t.gameObject : null;
		}

		public static GameObject FindWithTag(string tag) => Engine.objects.Find(g => g.active && g.tag == tag);

		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Engine.Send(this, method, value) && options == SendMessageOptions.RequireReceiver)
				Engine.Log("SendMessage " + method + " has no receiver!");
		}

		internal GameObject Clone(Dictionary<Object, Object> map)
		{
			// The copy keeps the original's name here, unlike Unity, whose Instantiate appends
			// (Clone) to the root copy's name.
			var copy = new GameObject(name) { tag = tag, active = active };
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			foreach (Component c in components.Where(c => c is not Transform)) {
				Component k = c.Clone();
				k.gameObject = copy;
				copy.components.Add(k);
				map[c] = k;
			}
			foreach (Transform child in transform.children) {
				Transform t = child.gameObject.Clone(map).transform;
				t.parentTransform = copy.transform;
				copy.transform.children.Add(t);
			}
			return copy;
		}

		internal void Remove()
		{
			destroyed = true;
			components.ForEach(c => c.destroyed = true);
			Engine.objects.Remove(this);
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Remove();
			transform.parentTransform?.children.Remove(transform);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Renderer renderer => gameObject.renderer;
		public AudioSource audio => gameObject.audio;
		public Animation animation => gameObject.animation;
		public GUIText guiText => gameObject.guiText;
		public GUITexture guiTexture => gameObject.guiTexture;

		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public Component GetComponent(string type) => gameObject.GetComponent(type);

		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
			gameObject.SendMessage(method, value, options);

		public void SendMessageUpwards(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			for (Transform t = transform; t != null; t = t.parent) received |= Engine.Send(t.gameObject, method, value);
			if (!received && options == SendMessageOptions.RequireReceiver) Engine.Log("SendMessage " + method + " has no receiver!");
		}

		internal virtual Component Clone() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get => isEnabled;
			// Changing enabled prints a line in this stub and calls neither OnEnable nor
			// OnDisable. Unity prints nothing and calls those methods.
			set { if (value != isEnabled) Engine.Log((value ? "enabled " : "disabled ") + name + " " + GetType().Name); isEnabled = value; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public static void print(object message) => Engine.Log("print: " + message);
		public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StartCoroutine_Auto(IEnumerator routine) => Engine.StartCoroutine(this, routine);

		internal override Component Clone()
		{
			var copy = (MonoBehaviour)base.Clone();
			copy.started = false;
			return copy;
		}
	}

	public sealed class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		// Setting the parent keeps the world position and rotation.
		public Transform parent
		{
			get => parentTransform;
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Transform root => parentTransform == null ? this : parentTransform.root;

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
			set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
		}

		public Quaternion rotation
		{
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 localEulerAngles
		{
			get => localRotation.eulerAngles;
			set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
		}

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}
}
