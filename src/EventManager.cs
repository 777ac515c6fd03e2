/*
 * Holds one combined Action<object> per event name: Add chains a listener on, Remove takes it off,
 * and Call invokes all of them with one value.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 事件管理器：按事件名注册监听。委托不可变，所以监听在事件派发中增删不影响本次派发
/// </summary>
public static class EventManager
{
    private static Dictionary<string, Action<object>> dicEvent = new Dictionary<string, Action<object>>();

    public static void Add(string eventName, Action<object> action)
    {
        dicEvent.TryGetValue(eventName, out var old);
        // For a new name TryGetValue leaves old null, and null plus action is just action.
        dicEvent[eventName] = old + action;
    }

    public static void Remove(string eventName, Action<object> action)
    {
        if (dicEvent.ContainsKey(eventName))
        {
            dicEvent[eventName] -= action;
        }
    }

    public static void Call(string eventName, object value = null)
    {
        if (dicEvent.TryGetValue(eventName, out var action) && action != null)
        {
            action(value);
        }
    }
}
