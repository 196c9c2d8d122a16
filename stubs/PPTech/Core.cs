// Stand-in for the 2D framework's core: singleton bases, graphics core, texture and sound managers (no audio).
using UnityEngine;

public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    static T _current;

    public static T current
    {
        get { return Get(false, false); }
    }

    private protected static T Get(bool create, bool global)
    {
        if (!_current)
        {
            _current = FindObjectOfType<T>();
        }

        if (!_current && create)
        {
            GameObject go = new GameObject(typeof(T).Name);
            if (global)
            {
                DontDestroyOnLoad(go);
            }

            _current = go.AddComponent<T>();
        }

        return _current;
    }

    void Awake()
    {
        if (!_current)
        {
            _current = this as T;
        }
    }
}

public class AutoSingletonBehaviour<T> : SingletonBehaviour<T> where T : MonoBehaviour
{
    public static new T current
    {
        get { return Get(true, false); }
    }
}

public class GlobalSingletonBehaviour<T> : SingletonBehaviour<T> where T : MonoBehaviour
{
    public static new T current
    {
        get { return Get(true, true); }
    }
}

public class PPGraphicsCore : AutoSingletonBehaviour<PPGraphicsCore>
{
    public float originalCameraSize;

    void Start()
    {
        if (originalCameraSize <= 0f)
        {
            originalCameraSize = camera.orthographicSize;
        }

        foreach (Transform t in FindObjectsOfType<Transform>())
        {
            t.SendMessage("OnPPGraphicsCoreConfigured");
        }
    }
}

public class PPTextureManager : GlobalSingletonBehaviour<PPTextureManager>
{
    public bool isLoading
    {
        get { return false; }
    }
}

public class PPSound
{
}

public class PPSoundAliasAttribute : System.Attribute
{
}

public class PPSoundManager : GlobalSingletonBehaviour<PPSoundManager>
{
    public bool isLoading
    {
        get { return false; }
    }

    public PPSound RequestSound(string alias)
    {
        return new PPSound();
    }

    public void ReleaseSound(PPSound sound)
    {
    }

    public void PlaySound(PPSound sound)
    {
    }
}
