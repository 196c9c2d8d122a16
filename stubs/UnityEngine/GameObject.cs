// Stand-in for the Unity engine: game objects, components, behaviours and transforms.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new();
    internal readonly Transform tr;
    internal bool active = true, prefab, keep;

    public GameObject(string name)
    {
        this.name = name;
        tr = (Transform)Add(typeof(Transform));
        Host.scene.Add(this);
    }

    public Transform transform => tr;
    public bool activeSelf => active;
    public bool activeInHierarchy => active && (tr.parentT == null || tr.parentT.go.activeInHierarchy);

    public void SetActive(bool value)
    {
        if (active != value)
        {
            active = value;
            MonoBehaviour.Wake(GetComponentsInChildren<MonoBehaviour>(true));
        }
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type componentType)
    {
        Component c = Add(componentType);
        Fill(c, componentType, typeof(Component), 0);
        (c as MonoBehaviour)?.Refresh();
        return c;
    }

    internal Component Add(Type type)
    {
        var c = (Component)Activator.CreateInstance(type, true);
        c.go = this;
        components.Add(c);
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        var list = new List<T>();
        Collect(list, includeInactive);
        return list.ToArray();
    }

    /// <summary>
    /// Inactive objects are searched too, unlike Unity, which skips them unless includeInactive is
    /// passed.
    /// </summary>
    public T GetComponentInParent<T>()
    {
        T c = GetComponent<T>();
        return c != null || tr.parentT == null ? c : tr.parentT.go.GetComponentInParent<T>();
    }

    // Every script here with a method of that name (0 or 1 parameter, any visibility).
    public void SendMessage(string methodName, object value = null) => Array.ForEach(GetComponents<MonoBehaviour>(), b => b.Send(methodName, value));

    // Self first, then children depth first.
    internal void Collect<T>(List<T> list, bool includeInactive)
    {
        if (includeInactive || activeInHierarchy)
        {
            list.AddRange(components.OfType<T>());
            tr.children.ForEach(c => c.go.Collect(list, includeInactive));
        }
    }

    internal override void OnKill()
    {
        components.ToList().ForEach(Kill);
        tr.children.ToList().ForEach(c => Kill(c.go));
        tr.parentT?.children.Remove(tr);
        Host.scene.Remove(this);
    }
}

public class Component : Object
{
    internal GameObject go;

    public GameObject gameObject => go;
    public Transform transform => go.tr;
    public override string name { get => go.name; set => go.name = value; }
    public Camera camera => GetComponent<Camera>();
    public T GetComponent<T>() => go.GetComponent<T>();
    public T[] GetComponents<T>() => go.GetComponents<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
    internal override void OnKill() => go.components.Remove(this);
}

public class Behaviour : Component
{
    [SerializeField] bool _enabled = true;

    public bool isActiveAndEnabled => _enabled && go.activeInHierarchy;

    public bool enabled
    {
        get => _enabled;
        set
        {
            if (_enabled != value)
            {
                _enabled = value;
                Changed();
            }
        }
    }

    internal virtual void Changed()
    {
    }
}

// No rotation: world = parent's world + parent's lossyScale × local.
public class Transform : Component
{
    [SerializeField] Vector3 local, scale = Vector3.one;
    internal Transform parentT;
    internal readonly List<Transform> children = new();

    public Vector3 localPosition { get => local; set => local = value; }
    public Vector3 localScale { get => scale; set => scale = value; }
    public Vector3 lossyScale => parentT == null ? scale : Vector3.Scale(parentT.lossyScale, scale);
    public Transform parent { get => parentT; set => SetParent(value, true); }
    public Transform root => parentT == null ? this : parentT.root;
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    /// <summary>
    /// This is an empty struct, not the transform's matrix as in Unity.
    /// </summary>
    public Matrix4x4 localToWorldMatrix => default;
    public void Translate(float x, float y, float z) => position += new Vector3(x, y, z);

    public Vector3 position
    {
        get => parentT == null ? local : parentT.position + Vector3.Scale(parentT.lossyScale, local);
        set => local = parentT == null ? value : Divide(value - parentT.position, parentT.lossyScale);
    }

    // A child of a prefab becomes part of it.
    public void SetParent(Transform parent, bool worldPositionStays)
    {
        // Only the world position is kept. Local scale stays as it is, so world scale follows the
        // new parent, unlike Unity, which also adjusts local scale to keep it.
        Vector3 p = position;
        Attach(parent);
        if (worldPositionStays)
        {
            position = p;
        }
        if (parent?.go.prefab == true)
        {
            Host.MakePrefab(go);
        }
        MonoBehaviour.Wake(go.GetComponentsInChildren<MonoBehaviour>(true));
    }

    internal void Attach(Transform parent)
    {
        parentT?.children.Remove(this);
        parentT = parent;
        parent?.children.Add(this);
    }

    static Vector3 Divide(Vector3 a, Vector3 b) => new(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));
    static float Div(float a, float b) => b == 0 ? 0 : a / b;
}
