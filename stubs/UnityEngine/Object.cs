// Stand-in for the Unity engine: the base of engine objects, destruction, lookup and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable CS0660, CS0661

namespace UnityEngine;

public class Object
{
    internal bool destroyed, dying;
    internal const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    public virtual string name { get; set; }

    static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
    public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object exists) => !Dead(exists);

    public static void Destroy(Object obj)
    {
        if (Host.inFrame)
        {
            Host.doomed.Add(obj);
        }
        else
        {
            // Outside a frame the object is destroyed at once, unlike Unity, which always delays
            // Destroy until after the current update loop.
            Kill(obj);
        }
    }

    internal static void Kill(Object obj)
    {
        if (obj && !obj.dying)
        {
            obj.dying = true;
            obj.OnKill();
            obj.destroyed = true;
        }
    }

    internal virtual void OnKill()
    {
    }

    static GameObject Owner(Object o) => o as GameObject ?? (o as Component)?.gameObject;
    public static void DontDestroyOnLoad(Object target) => Owner(target).transform.root.gameObject.keep = true;
    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    public static T[] FindObjectsOfType<T>() where T : Object => Host.scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
    public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
    public static Object Instantiate(Object original) => Clone(original, null);
    /// <summary>
    /// The rotation is ignored in this stub, unlike Unity, which gives the copy this rotation.
    /// </summary>
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position);

    // Copies the hierarchy, then the components' serialized fields, then wakes the copy.
    static Object Clone(Object original, Vector3? position)
    {
        GameObject source = Owner(original);
        var map = new Dictionary<Object, Object>();
        GameObject copy = CopyTree(source, map);
        foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component))
        {
            CopyFields(pair.Key, pair.Value, pair.Key.GetType(), typeof(Component), map);
        }
        copy.name = source.name + "(Clone)";
        copy.transform.position = position ?? source.transform.position;
        MonoBehaviour.Wake(copy.GetComponentsInChildren<MonoBehaviour>(true));
        return map[original];
    }

    static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
    {
        var go = new GameObject(source.name) { active = source.active };
        map[source] = go;
        map[source.transform] = go.transform;
        foreach (Component c in source.components.Where(c => !(c is Transform)))
        {
            map[c] = go.Add(c.GetType());
        }
        foreach (Transform child in source.transform.children)
        {
            CopyTree(child.gameObject, map).transform.Attach(go.transform);
        }
        return go;
    }

    // Serialized fields: public or [SerializeField], not [NonSerialized], not readonly.
    static IEnumerable<FieldInfo> Fields(Type type, Type stop) => type == stop ? Enumerable.Empty<FieldInfo>()
        : type.GetFields(Declared)
            .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly)
            .Concat(Fields(type.BaseType, stop));

    // The game's own [Serializable] classes and structs, copied field by field.
    static bool Custom(Type t) => t.IsDefined(typeof(SerializableAttribute), false) && !t.IsEnum && t.Assembly != typeof(object).Assembly
        && !t.IsSubclassOf(typeof(Object)) && !t.IsSubclassOf(typeof(Delegate));

    static void CopyFields(object source, object target, Type type, Type stop, Dictionary<Object, Object> map)
    {
        foreach (FieldInfo f in Fields(type, stop).Where(f => !typeof(Delegate).IsAssignableFrom(f.FieldType)))
        {
            f.SetValue(target, CopyValue(f.GetValue(source), map));
        }
    }

    static object CopyValue(object value, Dictionary<Object, Object> map)
    {
        Type t = value?.GetType();
        if (value is Object o)
        {
            return map.TryGetValue(o, out Object copy) ? copy : o;
        }
        bool isList = t != null && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        if (value is Array || isList)
        {
            object[] items = ((IList)value).Cast<object>().Select(v => CopyValue(v, map)).ToArray();
            Array array = Array.CreateInstance(isList ? t.GetGenericArguments()[0] : t.GetElementType(), items.Length);
            Array.Copy(items, array, items.Length);
            return isList ? Activator.CreateInstance(t, array) : array;
        }
        if (t == null || !Custom(t))
        {
            return value is Delegate ? null : value;
        }
        object clone = t.IsValueType ? value : Activator.CreateInstance(t, true);
        CopyFields(value, clone, t, null, map);
        return clone;
    }

    // New instances for null fields of [Serializable] classes, as AddComponent does.
    internal static void Fill(object target, Type type, Type stop, int depth)
    {
        foreach (FieldInfo f in Fields(type, stop).Where(f => depth < 7 && Custom(f.FieldType) && f.FieldType.IsClass && !f.FieldType.IsAbstract && f.GetValue(target) == null))
        {
            object value = Activator.CreateInstance(f.FieldType, true);
            Fill(value, f.FieldType, null, depth + 1);
            f.SetValue(target, value);
        }
    }
}
