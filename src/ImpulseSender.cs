/*
 * Lets a component expose Action fields marked with ImpulseEventAttribute and connect them, by
 * name, to public parameterless methods on ImpulseReceiver components. InitializeEventsList keeps
 * the serialized events list in step with the marked fields, using a per-type reflection cache. On
 * the first Initialize, each entry's field is looked up by name, emptied, and rebuilt from the
 * listed receivers' methods. Subclasses raise an event through InvokeEvent.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class ImpulseSender : ImpulseReceiver
{
    /// <summary>
    /// Stores the two delegates as they are at construction; the ref parameters are read once, so
    /// later changes to the caller's variables are not seen.
    /// </summary>
    public class EventTriggerPair
    {
        public Action Event;
        public Action Trigger;

        public EventTriggerPair(ref Action Event, ref Action Trigger)
        {
            this.Event = Event;
            this.Trigger = Trigger;
        }
    }

    /// <summary>
    /// One entry per event field, matched to it by name; each target lists the method names to call
    /// on one receiver.
    /// </summary>
    [Serializable]
    public class EventEntry
    {
        public string name = "event";
        public List<ImpulseTargetEntry> targets = new List<ImpulseTargetEntry>();
    }

    [Serializable]
    public class ImpulseTargetEntry
    {
        public ImpulseReceiver receiver;
        public List<string> methods = new List<string>();
    }

    [HideInInspector]
    public List<EventEntry> events = new List<EventEntry>();

    /// <summary>
    /// Guards Initialize so the delegates are rebuilt and the colours set only on the first call.
    /// </summary>
    bool callbacksAssigned = false;

    /// <summary>
    /// Shared across all senders and keyed by concrete type, because the marked fields of a type do
    /// not change at run time.
    /// </summary>
    static Dictionary<Type, List<string>> avialableEventsCache = new Dictionary<Type, List<string>>();
    
    void AddReceiverMethodsToEventDelegate(ImpulseTargetEntry targetEntry, ref Action eventDelegate)
    {
        if (targetEntry.receiver != null)
        {
            var receiverType = targetEntry.receiver.GetType();

            foreach (var methodName in targetEntry.methods)
            {
                // GetMethod given only a name finds public methods, and a name that matches
                // nothing is skipped. CreateDelegate to Action requires a method with no
                // parameters and a void return, and throws otherwise.
                MethodInfo methodInfo = receiverType.GetMethod(methodName);

                if (methodInfo != null)
                {
                    var action = (Action)Delegate.CreateDelegate(typeof(Action), targetEntry.receiver, methodInfo);

                    // Combine appends, so receivers are called in target order and then in method
                    // order.
                    eventDelegate = (Action)Delegate.Combine(eventDelegate, action);
                }
            }
        }
    }
    
    void InitializeEventDelegates(EventEntry entry, Type type)
    {
        // An entry whose name no longer matches a public field is ignored.
        FieldInfo field = type.GetField(entry.name);

        if (field != null)
        {
            Action action = (Action)field.GetValue(this);
            // Empties the delegate read from the field, so after SetValue the field holds only the
            // configured receivers and none of its earlier subscribers.
            ClearActionInvocationList(ref action);

            foreach (var targetEntry in entry.targets)
            {
                if (targetEntry != null)
                {
                    AddReceiverMethodsToEventDelegate(targetEntry, ref action);
                }
            }

            field.SetValue(this, action);
        }
    }

    void ClearActionInvocationList(ref Action action)
    {
        if (action != null)
        {
            Delegate[] invocationList = action.GetInvocationList();

            foreach(var target in invocationList)
            {
                action -= (Action)target;
            }
        }
    }

    protected void InvokeEvent(Action impulseEvent)
    {
        if (impulseEvent != null)
        {
            impulseEvent();
        }
    }

    public void InitializeEventDelegates()
    {
        var type = GetType();

        foreach (var entry in events)
        {
            InitializeEventDelegates(entry, type);
        }
    }

    public void SetReceiversColors()
    {
        // The indicator is shown if this sender has any targets, including targets with a null
        // receiver, or if any sender in the scene targets it.
        SetConnectionIndicatorState(GetTotalReceiversCount() > 0 || IsTargetOfAnySender(this));
        SetConnectionIndicatorColor(connectionColor);

        foreach (var entry in events)
        {
            foreach (var target in entry.targets)
            {
                if (target.receiver != null)
                {
                    target.receiver.SetConnectionIndicatorState(true);
                    target.receiver.SetConnectionIndicatorColor(connectionColor);
                }
            }
        }
    }

    public int GetTotalReceiversCount()
    {
        int count = 0;

        foreach (var entry in events)
        {
            count += entry.targets.Count;
        }

        return count;
    }
    
    public override void Initialize()
    {
        base.Initialize();

        if (!callbacksAssigned)
        {
            InitializeEventDelegates();
            SetReceiversColors();

            callbacksAssigned = true;
        }
    }

    public override void EditorInitialize()
    {
        SetReceiversColors();
    }

    public void InitializeEventsList()
    {
        var availableEvents = GetAvialableEventsNames();

        if (events == null)
        {
            events = new List<EventEntry>();
        }

        foreach (var ev in availableEvents)
        {
            if (events.FindIndex(x => x.name == ev) < 0)
            {
                EventEntry newEntry = new EventEntry();
                newEntry.name = ev;

                events.Add(newEntry);
            }
        }

        // Walks backwards so that RemoveAt does not shift entries still to be checked. An entry
        // whose field is gone is dropped along with its targets.
        for (int i = events.Count - 1; i >= 0; i--)
        {
            if (!availableEvents.Contains(events[i].name))
            {
                events.RemoveAt(i);
            }
        }

        // Sorting by name gives a fixed order, since GetFields does not guarantee one.
        events.Sort((x, y) => x.name.CompareTo(y.name));
    }

    public List<string> GetAvialableEventsNames()
    {
        List<string> names = null;

        var type = GetType();
        if (!avialableEventsCache.TryGetValue(type, out names))
        {
            names = new List<string>();

            var fields = type.GetFields(BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public);
            foreach (var field in fields)
            {
                if (field.GetCustomAttributes(typeof(ImpulseEventAttribute), false).Length > 0)
                {
                    names.Add(field.Name);
                }
            }

            avialableEventsCache.Add(type, names);
        }

        return names;
    }

    public static bool IsTargetOfAnySender(ImpulseReceiver receiver)
    {
        // Scans every loaded active sender on each call, so the cost grows with the number of
        // senders and targets.
        var senders = FindObjectsOfType<ImpulseSender>();

        foreach (var sender in senders)
        {
            foreach (var e in sender.events)
            {
                foreach (var target in e.targets)
                {
                    if (target.receiver == receiver)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }
}
