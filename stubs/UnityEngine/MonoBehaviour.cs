// Stand-in for the Unity engine: scripts, their messages found by reflection, and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>
/// Starts and runs the routine even when the GameObject is inactive, unlike Unity, which logs an
/// error and starts nothing in that case.
/// </summary>
public class MonoBehaviour : Behaviour
{
    static readonly Dictionary<(Type, string, int), MethodInfo> methods = new();
    internal bool awoken, live, started;
    internal readonly List<Coroutine> routines = new();

    public Coroutine StartCoroutine(string methodName) => Send(methodName) is IEnumerator e ? StartCoroutine(e) : null;
    public void StopCoroutine(IEnumerator routine) => Stop(c => c.routine == routine);
    public void StopAllCoroutines() => Stop(c => true);
    internal override void Changed() => Refresh();

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        var c = new Coroutine(routine);
        routines.Add(c);
        c.Run();
        return c;
    }

    void Stop(Func<Coroutine, bool> which)
    {
        foreach (Coroutine c in routines.Where(which))
        {
            c.done = true;
        }
    }

    internal void Tick()
    {
        foreach (Coroutine c in routines.ToArray().Where(c => !c.done && c.Ready()))
        {
            c.Run();
        }
        routines.RemoveAll(c => c.done);
    }

    // The most derived method of that name, any visibility, 0 or 1 parameter; exceptions are logged.
    internal object Send(string name, object value = null)
    {
        var key = (GetType(), name, value == null ? 0 : 1);
        MethodInfo m = methods.TryGetValue(key, out MethodInfo found) ? found : methods[key] = Find(GetType(), name, key.Item3);
        try
        {
            return m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
        }
        catch (Exception e)
        {
            Debug.LogException(e is TargetInvocationException t ? t.InnerException : e);
            return null;
        }
    }

    static MethodInfo Find(Type type, string name, int count) => type == typeof(MonoBehaviour) ? null
        : type.GetMethods(Declared)
            .Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
            .OrderBy(m => m.GetParameters().Length != count).FirstOrDefault() ?? Find(type.BaseType, name, count);

    // Once, when first active in the scene; a scene build defers it to the build's end.
    internal void Awaken()
    {
        if (awoken || dying || go.prefab || !go.activeInHierarchy || Host.deferred?.Contains(this) == true)
        {
            return;
        }
        if (Host.deferred != null)
        {
            Host.deferred.Add(this);
            return;
        }
        awoken = true;
        Send("Awake");
    }

    // OnEnable/OnDisable on a change of state; deactivation stops the coroutines.
    internal void Refresh()
    {
        Awaken();
        bool on = awoken && enabled && go.activeInHierarchy;
        if (on != live && !dying)
        {
            live = on;
            Send(on ? "OnEnable" : "OnDisable");
        }
        if (!go.activeInHierarchy)
        {
            StopAllCoroutines();
        }
    }

    internal static void Wake(IList<MonoBehaviour> behaviours)
    {
        behaviours.ToList().ForEach(b => b.Awaken());
        behaviours.ToList().ForEach(b => b.Refresh());
    }

    internal override void OnKill()
    {
        if (live)
        {
            live = false;
            Send("OnDisable");
        }
        StopAllCoroutines();
        if (awoken)
        {
            Send("OnDestroy");
        }
        base.OnKill();
    }
}

public class YieldInstruction
{
}

public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

// A yielded IEnumerator runs nested; null or anything unknown waits for the next frame.
public sealed class Coroutine : YieldInstruction
{
    internal readonly IEnumerator routine;
    internal bool done;
    readonly Stack<IEnumerator> stack = new();
    object wait;
    int frame;
    double until;

    internal Coroutine(IEnumerator routine)
    {
        this.routine = routine;
        stack.Push(routine);
    }

    /// <summary>
    /// Anything yielded besides a Coroutine or a WaitForSeconds resumes only on a later frame in
    /// this stub, unlike Unity, where WaitForEndOfFrame resumes at the end of the same frame.
    /// </summary>
    internal bool Ready() => wait is Coroutine c ? c.done : Time.frameCount > frame && Time.now + 1e-5 >= until;

    internal void Run()
    {
        while (!done && stack.Count > 0)
        {
            IEnumerator top = stack.Peek();
            bool more;
            try
            {
                more = top.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
                stack.Clear();
            }
            if (!more)
            {
                stack.TryPop(out top);
            }
            else if (top.Current is IEnumerator nested)
            {
                stack.Push(nested);
            }
            else
            {
                wait = top.Current;
                frame = Time.frameCount;
                until = wait is WaitForSeconds w ? Time.now + w.seconds : 0;
                return;
            }
        }
        done = true;
    }
}
