// Stand-in for NGUI's event delivery (NGUI library): UICamera sends OnPress/OnClick to the touched object as
// NGUI does; UIEventListener and UIEventTrigger pass them on to the game's handlers; EventDelegate keeps a
// handler (a script's method, kept by target and name so that Instantiate points it at the clone, or any
// callback).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    private static readonly List<UICamera> list = new List<UICamera>();
    private static UICamera mCurrent;

    /// <summary>The camera sending the current event; between events, the last enabled UI camera.</summary>
    public static UICamera current
    {
        get
        {
            if (mCurrent != null) return mCurrent;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (list[i] != null && list[i].isActiveAndEnabled) return list[i];
            }
            return null;
        }
    }

    private void OnEnable()
    {
        list.RemoveAll(c => c == null || c == this);
        list.Add(this);
    }

    private void OnDisable()
    {
        list.Remove(this);
    }

    /// <summary>Sends an event to an active object, as NGUI does: every script on it that has the method gets it.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy) return;
        UICamera previous = mCurrent;
        UICamera own = null;
        for (Transform t = go.transform; t != null && own == null; t = t.parent) own = t.GetComponent<UICamera>();
        mCurrent = own != null ? own : current;
        try
        {
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
        finally
        {
            mCurrent = previous;
        }
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    private void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    private void OnPress(bool isPressed)
    {
        if (onPress != null) onPress(gameObject, isPressed);
    }

    /// <summary>The object's listener, added if it has none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();
    public List<EventDelegate> onClick = new List<EventDelegate>();

    private void OnPress(bool pressed)
    {
        EventDelegate.Execute(pressed ? onPress : onRelease);
    }

    private void OnClick()
    {
        EventDelegate.Execute(onClick);
    }
}

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField]
    private MonoBehaviour mTarget;
    [SerializeField]
    private string mMethodName;
    private Callback mCallback;

    private EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        mCallback = call;
        MonoBehaviour target = call.Target as MonoBehaviour;
        if (target != null && !call.Method.IsStatic)
        {
            mTarget = target;
            mMethodName = call.Method.Name;
        }
    }

    private Callback callback
    {
        get
        {
            if (mCallback == null && mTarget != null && !string.IsNullOrEmpty(mMethodName))
            {
                MethodInfo m = mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (m != null) mCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, m);
            }
            return mCallback;
        }
    }

    private bool Matches(Callback call)
    {
        Callback own = callback;
        return own != null && call != null && own.Equals(call);
    }

    public void Execute()
    {
        Callback call = callback;
        if (call != null) call();
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        foreach (EventDelegate d in list)
        {
            if (d.Matches(callback)) return d;
        }
        EventDelegate added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev)
    {
        foreach (EventDelegate d in list)
        {
            if (d == ev || d.Matches(ev.callback)) return;
        }
        list.Add(ev);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        return list.RemoveAll(d => d.Matches(callback)) > 0;
    }

    public static bool Remove(List<EventDelegate> list, EventDelegate ev)
    {
        return list.RemoveAll(d => d == ev || d.Matches(ev.callback)) > 0;
    }

    /// <summary>Calls every delegate of the list, in order; the list may change meanwhile.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray()) d.Execute();
    }
}
