// Stand-in for the game's JSON value tree; the LitJson package reads and writes the text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace LitJson;

// A JObject, a JArray, or a scalar holding an int, bool, string or float.
public abstract class JValue
{
    public static implicit operator JValue(int value) => new JScalar(value);
    public static implicit operator JValue(bool value) => new JScalar(value);
    public static implicit operator JValue(float value) => new JScalar(value);
    public static implicit operator JValue(string value) => value == null ? null : new JScalar(value);
    internal abstract void Write(JsonWriter writer);
    internal static void Write(JsonWriter writer, JValue value) => (value ?? new JScalar(null)).Write(writer);
    public static JValue Parse(string json) => From(JsonMapper.ToObject(json));

    public string ToJson()
    {
        var writer = new JsonWriter();
        Write(writer);
        return writer.ToString();
    }

    static JValue From(JsonData data)
    {
        if (data != null && data.IsObject)
        {
            var o = new JObject();
            data.Keys.ToList().ForEach(key => o[key] = From(data[key]));
            return o;
        }
        if (data != null && data.IsArray)
        {
            var a = new JArray(data.Count);
            ((IList)data).Cast<JsonData>().ToList().ForEach(item => a.Add(From(item)));
            return a;
        }
        return data == null ? null : data.IsString ? (string)data : data.IsBoolean ? (bool)data : data.IsInt ? (int)data
            : data.IsLong ? (int)(long)data : (JValue)(float)(double)data;
    }
}

sealed class JScalar : JValue
{
    internal readonly object value;

    internal JScalar(object value)
    {
        this.value = value;
    }

    // A float goes through its shortest text, so 0.1f is written as 0.1.
    internal override void Write(JsonWriter writer)
    {
        switch (value)
        {
            case int i: writer.Write(i); break;
            case bool b: writer.Write(b); break;
            case float f: writer.Write(double.Parse(f.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture)); break;
            default: writer.Write((string)value); break;
        }
    }
}

public class JObject : JValue
{
    readonly Dictionary<string, JValue> values = new();

    public JValue this[string key] { get => values.GetValueOrDefault(key); set => values[key] = value; }

    internal override void Write(JsonWriter writer)
    {
        writer.WriteObjectStart();
        foreach (KeyValuePair<string, JValue> pair in values)
        {
            writer.WritePropertyName(pair.Key);
            Write(writer, pair.Value);
        }
        writer.WriteObjectEnd();
    }
}

public class JArray : JValue
{
    readonly List<JValue> items;

    public JArray(int capacity)
    {
        items = new List<JValue>(capacity);
    }

    public int Count => items.Count;
    public JValue this[int index] { get => items[index]; set => items[index] = value; }
    public void Add(JValue value) => items.Add(value);

    internal override void Write(JsonWriter writer)
    {
        writer.WriteArrayStart();
        items.ForEach(v => Write(writer, v));
        writer.WriteArrayEnd();
    }
}

// Typed getters: a null receiver, a missing key or index gives the default.
public static class JValueExtensions
{
    static T To<T>(JValue value) => value is JScalar s ? (T)Convert.ChangeType(s.value, typeof(T), CultureInfo.InvariantCulture) : default;
    static JValue At(JArray array, int index) => array != null && index >= 0 && index < array.Count ? array[index] : null;
    public static int Int(this JObject value, string key) => To<int>(value?[key]);
    public static string String(this JObject value, string key) => To<string>(value?[key]);
    public static bool Bool(this JValue value, string key) => To<bool>((value as JObject)?[key]);
    public static JArray Array(this JObject value, string key) => value?[key] as JArray;
    public static JObject Object(this JObject value, string key) => value?[key] as JObject;
    public static string String(this JArray value, int index) => To<string>(At(value, index));
}
