// Stand-in for the Unity engine: the objects of a scene, with only the members that the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
	internal bool destroyed;
	public virtual string name { get; set; }

	static bool Alive(Object o) => (object)o != null && !o.destroyed;
	public static bool operator ==(Object a, Object b) => Alive(a) ? (object)a == b : !Alive(b);
	public static bool operator !=(Object a, Object b) => !(a == b);

	public static void Destroy(Object obj) => Engine.doomed.Add(obj);
	/// <summary>
	/// This and Instantiate accept only a GameObject here, and a component throws
	/// InvalidCastException; Unity accepts components for both.
	/// </summary>
	public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
	public static Object Instantiate(Object original) => Engine.Copy((GameObject)original);

	public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

	public static Object[] FindObjectsOfType(Type type)
	{
		// Only components are searched, so asking for GameObject finds nothing, unlike Unity.
		Component[] found = Engine.Live<Component>().Where(type.IsInstanceOfType).ToArray();
		Array array = Array.CreateInstance(type, found.Length);
		found.CopyTo(array, 0);
		return (Object[])array;
	}
}

public class GameObject : Object
{
	internal bool self = true;
	internal bool kept;
	// Stand-in only: the components, in the order added.
	public readonly List<Component> components = new List<Component>();
	public Transform transform { get; }

	public GameObject(string name)
	{
		this.name = name;
		transform = new Transform { gameObject = this };
		components.Add(transform);
		Engine.objects.Add(this);
	}

	public bool active
	{
		get { return self; }
		set
		{
			bool was = activeInHierarchy;
			self = value;
			if (!was && activeInHierarchy) Engine.Enable(this);
		}
	}

	// Stand-in only: whether it and all its parents are active.
	public bool activeInHierarchy => self && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

	internal IEnumerable<GameObject> Tree() => activeInHierarchy ? transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this) : Enumerable.Empty<GameObject>();

	public Component AddComponent(Type componentType)
	{
		Component component = Activator.CreateInstance(componentType) as Component;
		component.gameObject = this;
		components.Add(component);
		// No Awake is sent here, unlike Unity, which calls Awake before OnEnable.
		if (activeInHierarchy) Engine.Send(component, "OnEnable", null);
		return component;
	}

	public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

	public void BroadcastMessage(string methodName) => transform.BroadcastMessage(methodName);
}

public class Component : Object
{
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	public override string name { get => gameObject.name; set => gameObject.name = value; }
	public Collider collider => GetComponent(typeof(Collider)) as Collider;
	public Rigidbody rigidbody => GetComponent(typeof(Rigidbody)) as Rigidbody;
	public Animation animation => GetComponent(typeof(Animation)) as Animation;
	public ParticleEmitter particleEmitter => GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;

	public Component GetComponent(Type type) => gameObject.GetComponent(type);
	public Component GetComponentInChildren(Type type) => InChildren(type).FirstOrDefault();
	public T[] GetComponentsInChildren<T>() where T : Component => InChildren(typeof(T)).Cast<T>().ToArray();
	IEnumerable<Component> InChildren(Type type) => gameObject.Tree().SelectMany(g => g.components).Where(type.IsInstanceOfType);

	public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
	{
		bool received = false;
		foreach (Component component in InChildren(typeof(Component)).ToList())
			received |= Engine.Send(component, methodName, parameter);
		if (!received && options == SendMessageOptions.RequireReceiver)
			Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
	}
}

public class Behaviour : Component
{
	bool on = true;
	public bool enabled
	{
		get { return on; }
		set
		{
			bool was = on;
			on = value;
			// Turning a behaviour or object off sends no OnDisable in this stub, unlike Unity.
			if (value && !was && gameObject.activeInHierarchy) Engine.Send(this, "OnEnable", null);
		}
	}
}

public class MonoBehaviour : Behaviour
{
	public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
}

public class Transform : Component
{
	Transform up;
	Vector3 local;
	internal readonly List<Transform> children = new List<Transform>();
	public Quaternion rotation { get; set; } = Quaternion.identity;

	public Vector3 position
	{
		get { return up is null ? local : up.position + local; }
		set { local = up is null ? value : value - up.position; }
	}

	public Transform parent
	{
		get { return up; }
		set
		{
			Vector3 world = position;
			up?.children.Remove(this);
			up = value;
			up?.children.Add(this);
			position = world;
		}
	}

	public bool IsChildOf(Transform parent) => (object)this == parent || (up is not null && up.IsChildOf(parent));
	/// <summary>
	/// This only adds or subtracts the position and ignores rotation and scale, which Unity
	/// applies.
	/// </summary>
	public Vector3 TransformPoint(Vector3 position) => this.position + position;
	public Vector3 InverseTransformPoint(Vector3 position) => position - this.position;
	public void Translate(Vector3 translation, Space relativeTo = Space.Self) => position += relativeTo == Space.Self ? rotation * translation : translation;
}
