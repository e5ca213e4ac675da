// Stand-in for Unity's UnityEngine object model (Object, GameObject, Component): only the members
// that the project calls. Unity itself is not rebuilt; the example and the tests do the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
  public class Object {
    string _name = "";
    public virtual string name { get => _name; set => _name = value; }

    /// <summary>
    /// Only a null check here, unlike Unity, where a destroyed object also converts to false.
    /// </summary>
    public static implicit operator bool(Object o) => !(o is null);

    internal Object cloneShallow() => (Object) MemberwiseClone();

    public static T Instantiate<T>(T original) where T : Object {
      switch (original) {
        case GameObject go: return (T) (Object) go.clone(null);
        case Component c: {
          var copy = c.gameObject.clone(null);
          return (T) (Object) copy.components[c.gameObject.components.IndexOf(c)];
        }
        default: return (T) original.cloneShallow();
      }
    }

    /// <summary>
    /// Empty body; in Unity this keeps the object alive across scene loads.
    /// </summary>
    public static void DontDestroyOnLoad(Object target) { }

    public override string ToString() => $"{name} ({GetType().Name})";
  }

  public class ScriptableObject : Object { }

  public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public string tag { get => gameObject.tag; set => gameObject.tag = value; }
    public bool CompareTag(string t) => tag == t;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInParent<T>() {
      for (var t = transform; t; t = t.parent) {
        var c = t.GetComponent<T>();
        if (c != null) return c;
      }
      return default;
    }
    public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    public void GetComponentsInChildren<T>(List<T> results) => results.AddRange(GetComponentsInChildren<T>());
  }

  public class Behaviour : Component {
    public bool enabled = true;
  }

  public sealed class Coroutine { }

  public class MonoBehaviour : Behaviour {
    readonly List<IEnumerator> coroutines = new List<IEnumerator>();

    public Coroutine StartCoroutine(IEnumerator routine) {
      if (routine.MoveNext()) coroutines.Add(routine);
      return new Coroutine();
    }

    // The engine's part: a frame resumes each running coroutine once.
    public void resumeCoroutines() => coroutines.RemoveAll(c => !c.MoveNext());
  }

  public sealed class GameObject : Object {
    internal readonly List<Component> components = new List<Component>();
    public readonly Transform transform;
    public string tag = "Untagged";

    public GameObject(string name = "New Game Object") {
      this.name = name;
      transform = add(new Transform());
    }

    T add<T>(T c) where T : Component {
      c.gameObject = this;
      components.Add(c);
      return c;
    }

    public T AddComponent<T>() where T : Component => add((T) Activator.CreateInstance(typeof(T), true));

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T[] GetComponentsInChildren<T>() =>
      components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

    internal GameObject clone(Transform parent) {
      var copy = new GameObject(name) { tag = tag };
      copy.transform.localPosition = transform.localPosition;
      copy.transform.localRotation = transform.localRotation;
      copy.transform.localScale = transform.localScale;
      copy.transform.SetParent(parent, false);
      foreach (var c in components.Where(c => !(c is Transform))) copy.add((Component) c.cloneShallow());
      foreach (var child in transform.children.ToArray()) child.gameObject.clone(copy.transform);
      return copy;
    }
  }
}
