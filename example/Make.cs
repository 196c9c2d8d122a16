using UnityEngine;

/// <summary>
/// Small builders for the scenes: what the scene files would hold, made in code.
/// </summary>
public static class Make
{
    public static GameObject Object(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f) where T : Component
    {
        return Object(name, parent, x, y, z).AddComponent<T>();
    }

    public static T Sprite<T>(string name, Transform parent, PPSpriteBundle bundle, string start, float x = 0f, float y = 0f) where T : PPSprite
    {
        var sprite = Add<T>(name, parent, x, y);
        sprite.bundle = bundle;
        sprite.startSprite = start;
        return sprite;
    }

    public static PPTextMesh Text(string name, Transform parent, string text = "", float x = 0f, float y = 0f)
    {
        var mesh = Add<PPTextMesh>(name, parent, x, y);
        mesh.text = text;
        return mesh;
    }

    public static T Button<T>(string name, Transform parent, float x = 0f, float y = 0f, GameObject target = null, string message = null) where T : PPButtonBase
    {
        var button = Add<T>(name, parent, x, y);
        button.target = target;
        button.message = message;
        return button;
    }

    /// <summary>
    /// An opacity controller on the object, under a parent controller, over the given drawables.
    /// </summary>
    public static PPOpacityController Fader(GameObject go, PPOpacityController parent, float opacity, params MonoBehaviour[] controllables)
    {
        var fader = go.AddComponent<PPOpacityController>();
        fader.opacityController = parent;
        fader.controllables = controllables;
        fader.opacity = opacity;
        return fader;
    }

    public static Camera Camera(string name, float size, float x = 0f, float y = 0f)
    {
        var camera = Add<Camera>(name, null, x, y, -100f);
        camera.orthographicSize = size;
        return camera;
    }

    /// <summary>
    /// Turns the object into an asset: it stays out of the scene and is used through Instantiate.
    /// </summary>
    public static T Prefab<T>(T root) where T : Component
    {
        Host.MakePrefab(root.gameObject);
        return root;
    }
}
