using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls the method named by the notification on each observer that is still alive; observers
/// destroyed with their scene are dropped.
/// </summary>
public class NotificationCenter
{
    private static NotificationCenter _defaultCenter;

    private Dictionary<string, List<Component>> _observers = new Dictionary<string, List<Component>>();

    public static NotificationCenter DefaultCenter()
    {
        if (_defaultCenter == null)
        {
            _defaultCenter = new NotificationCenter();
        }
        return _defaultCenter;
    }

    public void AddObserver(Component observer, string name)
    {
        if (!_observers.ContainsKey(name))
        {
            _observers[name] = new List<Component>();
        }
        if (!_observers[name].Contains(observer))
        {
            _observers[name].Add(observer);
        }
    }

    public void PostNotification(Component sender, string name)
    {
        List<Component> observers;
        if (!_observers.TryGetValue(name, out observers))
        {
            return;
        }
        observers.RemoveAll(observer => observer == null);
        foreach (Component observer in observers.ToArray())
        {
            observer.gameObject.SendMessage(name);
        }
    }
}
