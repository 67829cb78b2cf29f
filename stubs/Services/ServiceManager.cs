// Stand-in for the event managers of the ad and analytics plugins (Prime31, Chartboost plugins): the native
// side answers a plugin call later, through a manager object that raises the plugin's static events. Here a
// manager object (kept across scene loads) raises what was posted to it at its next Update.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class ServiceManager : MonoBehaviour
{
    private readonly Queue<Action> pending = new Queue<Action>();

    /// <summary>Raises the callback at the next Update of the manager of type T, created when there is none.</summary>
    internal static void Post<T>(Action callback) where T : ServiceManager
    {
        T manager = Instance<T>.manager;
        if (manager == null || manager.gameObject == null)
        {
            GameObject go = new GameObject(typeof(T).Name);
            DontDestroyOnLoad(go);
            manager = go.AddComponent<T>();
            Instance<T>.manager = manager;
        }
        manager.pending.Enqueue(callback);
    }

    private void Update()
    {
        int count = pending.Count;
        for (int i = 0; i < count; i++)
        {
            Action callback = pending.Dequeue();
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    private static class Instance<T> where T : ServiceManager
    {
        public static T manager;
    }
}
