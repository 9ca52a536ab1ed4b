/*
 * An event hub keyed by name. Listeners that take a sender and an argument are stored per event
 * name, and TriggerEvent invokes the listeners registered under that name. The last instance to
 * run Awake becomes the static Instance, and its dictionary is created empty there, so no listener
 * can be added before that Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class EventCtrl : MonoBehaviour
{
	private class MyEvent : UnityEvent<object, object> {}
	public static EventCtrl Instance { get; private set; }
	
    Dictionary<string, MyEvent> eventDictionary;
	
    private void Awake()
    {
        Instance = this;

        eventDictionary = new Dictionary<string, MyEvent>();
    }
	
    public void AddListener(string eventName, UnityAction<object, object> listener)
    {
        MyEvent myEvent = null;
        eventDictionary.TryGetValue(eventName, out myEvent);
		
        // The first listener for a name creates that name's event; later listeners are appended to
        // the existing one.
        if (myEvent == null)
        {
            myEvent = new MyEvent();
            myEvent.AddListener(listener);
            eventDictionary.Add(eventName, myEvent);
        }
        else
        {
            myEvent.AddListener(listener);
        }
		
        Debug.Log("AddListener: " + eventName + " : " + listener.Target);
    }
	
    public void RemoveListener(string eventName, UnityAction<object, object> listener)
    {
        MyEvent myEvent = null;
        eventDictionary.TryGetValue(eventName, out myEvent);
		
        if (myEvent != null)
        {
            myEvent.RemoveListener(listener);
        }
		
        Debug.Log("RemoveListener: " + eventName + " : " + listener.Target);
    }
	
    public void TriggerEvent(string eventName, object sender = null, object arg = null)
    {
        MyEvent myEvent = null;
        eventDictionary.TryGetValue(eventName, out myEvent);
		
        // Triggering a name that nobody has registered does nothing.
        if (myEvent != null)
        {
            myEvent.Invoke(sender, arg);
        }
    }
}
