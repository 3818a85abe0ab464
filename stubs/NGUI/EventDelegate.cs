// Stands in for the NGUI library's EventDelegate: a callback, or a target and a method name run through reflection.
// A prefab keeps the target, method and parameter (so its clone calls its own copy of the target); a callback is not kept.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;
    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [SerializeField] UnityEngine.Object mParameter;

    public EventDelegate(Callback call) { mCallback = call; }

    public EventDelegate(MonoBehaviour target, string methodName, UnityEngine.Object parameter = null) { mTarget = target; mMethodName = methodName; mParameter = parameter; }

    public void Execute()
    {
        if (mCallback != null) { mCallback(); return; }
        if (mTarget == null) return;
        MethodInfo m = mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (m != null) m.Invoke(mTarget, m.GetParameters().Length == 1 ? new object[] { mParameter } : null);
    }

    // Runs each delegate of the list; a callback may change the list meanwhile.
    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray()) d.Execute();
    }
}
