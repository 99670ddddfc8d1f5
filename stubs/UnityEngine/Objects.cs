// A plain stand-in for the Unity engine, so that the scripts build and run outside it: objects,
// components and the scene that holds them. A transform's position is its place in the world; a
// child does not move with its parent.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

  public class RequireComponent : Attribute {
    /// <summary>
    /// The type is ignored, so AddComponent adds nothing extra, unlike Unity, which adds the
    /// required component as well.
    /// </summary>
    public RequireComponent (Type requiredComponent) { }
  }

  public class AddComponentMenu : Attribute {
    public AddComponentMenu (string menuName) { }
  }

  public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

  public class Object {
    public string name;

    // Carried out at the end of the frame.
    public static void Destroy (Object obj) {
      // Only a GameObject is accepted: a component passed here throws InvalidCastException, where
      // Unity removes just that component.
      Engine.destroyed.Add((GameObject)obj);
    }

    public static void DestroyObject (Object obj) {
      Destroy(obj);
    }

    public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
      GameObject source = (GameObject)original;
      GameObject clone = new GameObject(source.name + "(Clone)");
      clone.tag = source.tag;
      clone.transform.position = position;
      clone.transform.rotation = rotation;
      clone.transform.localScale = source.transform.localScale;
      // Only the object's own components are copied, shallowly and without its children, where
      // Unity clones the whole hierarchy.
      foreach (Component component in source.components) {
        if (component is Transform)
          continue;
        Component copy = (Component)component.MemberwiseClone();
        copy.gameObject = clone;
        clone.components.Add(copy);
      }
      return clone;
    }
  }

  public class GameObject : Object {
    internal static List<GameObject> scene = new List<GameObject>();
    internal List<Component> components = new List<Component>();
    public string tag = "Untagged";
    public bool active = true;
    public Transform transform;

    public GameObject (string name) {
      this.name = name;
      transform = AddComponent<Transform>();
      scene.Add(this);
    }

    public Renderer renderer { get { return GetComponent<Renderer>(); } }

    // Only active objects, as in Unity.
    public static GameObject Find (string name) {
      return scene.Find(gameObject => gameObject.active && gameObject.name == name);
    }

    public static GameObject FindWithTag (string tag) {
      return scene.Find(gameObject => gameObject.active && gameObject.tag == tag);
    }

    public void SetActiveRecursively (bool state) {
      active = state;
      foreach (Transform child in transform.children)
        child.gameObject.SetActiveRecursively(state);
    }

    public Component GetComponent (Type type) {
      return components.Find(type.IsInstanceOfType);
    }

    public T GetComponent<T> () where T : Component {
      return (T)GetComponent(typeof(T));
    }

    // As Unity's editor and serializer do: a public field left null whose class is serializable gets a
    // new instance, then Reset is called.
    public T AddComponent<T> () where T : Component, new() {
      T component = new T();
      component.gameObject = this;
      components.Add(component);
      foreach (FieldInfo field in typeof(T).GetFields())
        if (field.GetValue(component) == null && field.FieldType.IsDefined(typeof(SerializableAttribute), false) && field.FieldType.GetConstructor(Type.EmptyTypes) != null)
          field.SetValue(component, Activator.CreateInstance(field.FieldType));
      component.Call("Reset");
      return component;
    }

    // Calls the named method on each component that has one.
    internal void Send (string methodName, params object[] args) {
      foreach (Component component in components.ToArray())
        component.Call(methodName, args);
    }

    internal void Remove () {
      scene.Remove(this);
      transform.parent = null;
      foreach (Transform child in transform.children.ToArray())
        child.gameObject.Remove();
    }
  }

  public class Component : Object {
    public GameObject gameObject;

    public Transform transform { get { return gameObject.transform; } }
    public AudioSource audio { get { return GetComponent<AudioSource>(); } }
    public Renderer renderer { get { return GetComponent<Renderer>(); } }
    public Camera camera { get { return GetComponent<Camera>(); } }

    public Component GetComponent (Type type) {
      return gameObject.GetComponent(type);
    }

    public T GetComponent<T> () where T : Component {
      return gameObject.GetComponent<T>();
    }

    // The object's own components first, then its children's.
    public Component[] GetComponentsInChildren (Type type) {
      List<Component> found = gameObject.components.FindAll(type.IsInstanceOfType);
      foreach (Transform child in transform.children)
        found.AddRange(child.GetComponentsInChildren(type));
      return found.ToArray();
    }

    public void SendMessage (string methodName, SendMessageOptions options) {
      // The options are ignored, so a message that no component takes passes silently, where Unity
      // with RequireReceiver logs an error.
      gameObject.Send(methodName);
    }

    // A method that returns IEnumerator runs as a coroutine. An exception is printed, as Unity's
    // console does, and the caller goes on.
    internal void Call (string methodName, params object[] args) {
      MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
      if (method == null)
        return;
      try {
        IEnumerator routine = method.Invoke(this, args) as IEnumerator;
        if (routine != null)
          ((MonoBehaviour)this).StartCoroutine(routine);
      }
      catch (Exception e) {
        e = e.InnerException ?? e;
        Console.WriteLine(e.GetType().Name + ": " + e.Message);
      }
    }
  }

  public class Transform : Component {
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public Vector3 localScale = new Vector3(1, 1, 1);
    internal List<Transform> children = new List<Transform>();
    private Transform parentTransform;

    public Transform parent {
      get { return parentTransform; }
      set {
        if (parentTransform != null)
          parentTransform.children.Remove(this);
        parentTransform = value;
        if (value != null)
          value.children.Add(this);
      }
    }

    public Vector3 TransformDirection (Vector3 direction) {
      return rotation * direction;
    }

    public Vector3 TransformPoint (Vector3 point) {
      return position + rotation * new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z);
    }

    public Vector3 InverseTransformPoint (Vector3 point) {
      Vector3 local = Quaternion.Inverse(rotation) * (point - position);
      return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
    }

    public void Rotate (Vector3 eulerAngles) {
      rotation = rotation * Quaternion.Euler(eulerAngles);
    }

    public void DetachChildren () {
      foreach (Transform child in children.ToArray())
        child.parent = null;
    }
  }

  public class MonoBehaviour : Component {
    // Runs to its first yield now, as in Unity.
    public void StartCoroutine (IEnumerator routine) {
      Engine.Resume(new Engine.Timed { owner = this, routine = routine });
    }

    public void Invoke (string methodName, float time) {
      Engine.timed.Add(new Engine.Timed { owner = this, methodName = methodName, time = Time.time + time });
    }
  }

  public class WaitForSeconds {
    internal float seconds;

    public WaitForSeconds (float seconds) {
      this.seconds = seconds;
    }
  }
}
