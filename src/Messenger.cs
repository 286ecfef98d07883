using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Callback delegates
/// </summary>
/// 
/// 
public delegate void Callback();
/// <summary>
/// One signature per argument count, up to four. Each message name is bound to a single delegate
/// type.
/// </summary>
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);
public delegate void Callback<T, U, V, W>(T arg1, U arg2, V arg3, W arg4);

/// <summary>
/// Manages listeners and broadcasts notifications to them.
/// The Messenger' is up to you! Where do you think it belongs? Should your level
/// handle the listeners' or maybe a seperate GameObject? If you decide to down with
/// the GameObject version, you may want to use DontDestroyOnLoad to ensure that the
/// GameObject is not destroyed when a new level is loaded (depends on your needs)
/// </summary>
public class Messenger {
	/// <summary>
	/// Stores a list of listeners that are to be messaged upon each message.
	/// Added in v2: using naked delegates instead of wrappers to enable proper garbage collection.
	/// </summary>
	private static Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();
	
	/// <summary>
	/// Adds the listener to the dictionary: the dictionary entry's name is the message name, while
	/// the entry's value is a Delegate with the listeners to be messaged for that dictionary
	/// entry.
	/// Similar methods exist for listeners with up to four parameters, and
	/// listeners are removed with the corresponding methods.
	/// </summary>
	/// <param name="eventType">The message name</param>
	/// <param name="handler">The listener</param>
	public static void AddListener(string eventType, Callback handler) {
        // The signature is checked first, so a mismatched handler throws before the stored
        // delegate changes.
        OnAddListener(eventType, handler);
		// OnAddListener has made sure the entry exists, possibly as null. Combining null with a
		// handler yields that handler alone.
		listeners[eventType] = (Callback)listeners[eventType] + handler;
	}
	
	public static void AddListener<T>(string eventType, Callback<T> handler) {
        OnAddListener(eventType, handler);
		listeners[eventType] = (Callback<T>)listeners[eventType] + handler;
	}
	
	public static void AddListener<T, U>(string eventType, Callback<T, U> handler) {
        OnAddListener(eventType, handler);
		listeners[eventType] = (Callback<T, U>)listeners[eventType] + handler;
	}
	
	public static void AddListener<T, U, V>(string eventType, Callback<T, U, V> handler) {
        OnAddListener (eventType, handler);
        listeners[eventType] = (Callback<T, U, V>)listeners[eventType] + handler;
    }
	
	public static void AddListener<T, U, V, W>(string eventType, Callback<T, U, V, W> handler) {
        OnAddListener(eventType, handler);
        listeners[eventType] = (Callback<T, U, V, W>)listeners[eventType] + handler;
    }
    
	/// <summary>
	/// Removes a listener from being notified upon calling PostNotification.
	/// </summary>
	/// <param name="eventType">Event type.</param>
	/// <param name="handler">Handler.</param>
	public static void RemoveListener(string eventType, Callback handler) {
		OnRemoveListener(eventType, handler);
		// Removing a handler that was never added leaves the stored delegate unchanged.
		listeners[eventType] = (Callback)listeners[eventType] - handler;
	}
	
	public static void RemoveListener<T>(string eventType, Callback<T> handler) {
		OnRemoveListener(eventType, handler);
		listeners[eventType] = (Callback<T>)listeners[eventType] - handler;
	}
	
	public static void RemoveListener<T, U>(string eventType, Callback<T, U> handler) {
		OnRemoveListener(eventType, handler);
		listeners[eventType] = (Callback<T, U>)listeners[eventType] - handler;
	}
	
	public static void RemoveListener<T, U, V>(string eventType, Callback<T, U, V> handler) {
		OnRemoveListener(eventType, handler);
		listeners[eventType] = (Callback<T, U, V>)listeners[eventType] - handler;
	}
	
	public static void RemoveListener<T, U, V, W>(string eventType, Callback<T, U, V, W> handler) {
		OnRemoveListener(eventType, handler);
		listeners[eventType] = (Callback<T, U, V, W>)listeners[eventType] - handler;
	}
	
	/// <summary>
	/// Called before listener is added to dictionary. Throws exception if there is a
	/// type mismatch.
	/// </summary>
	/// <param name="eventType">Event type.</param>
	/// <param name="handler">Handler.</param>
	private static void OnAddListener(string eventType, Delegate handler) {
		// The dictionary is static, so registrations outlive the objects that made them until
		// RemoveListener is called.
		if (!listeners.ContainsKey(eventType))
		{
			listeners.Add(eventType, null);
		}
		
		Delegate d = listeners[eventType];
		// Types must match exactly. Callback<int> and Callback<bool> cannot share one message
		// name.
		if (d != null && d.GetType() != handler.GetType()) {
			throw new ListenerException(string.Format("Trying to add listener for event type '{0}' but current listener is of type '{1}', your handler is of type '{2}'", eventType, d.GetType(), handler.GetType()));
		}
	}
	
	/// <summary>
	/// Called before listener is removed, checks for event type in dictionary and so forth.
	/// </summary>
	/// <param name="eventType">Event type.</param>
	/// <param name="handler">Handler.</param>
	private static void OnRemoveListener(string eventType, Delegate handler) {
		if (listeners.ContainsKey(eventType)) {
			Delegate d = listeners[eventType];
			// A name whose handlers were all removed also lands here, because its entry stays in
			// the dictionary as null.
			if (d == null) {
				throw new ListenerException(string.Format("Attempting to remove non-existent event type '{0}'", eventType));
			} else if (d.GetType() != handler.GetType()) {
				throw new ListenerException(string.Format("Attempting to remove listener with wrong handler on event type '{0}', you passed type '{1}' but listener is of type '{2}'", eventType, handler.GetType(), d.GetType()));
			}
		} else {
			throw new ListenerException(string.Format("Attempting to remove non-existent event type '{0}'", eventType));
		}
	}
	
	/// <summary>
	/// Broadcasts (i.e. notifies listeners of) a message.
	/// </summary>
	/// <param name="eventType">Message</param>
	public static void Broadcast(string eventType) {
		OnBroadcasting(eventType);
		
		Delegate d;
		// Broadcasting a name that was never registered, or whose listeners were all removed, does
		// nothing.
		if (listeners.TryGetValue(eventType, out d) && d != null) {
			Callback callback = d as Callback;
			
			if (callback != null) {
				// Handlers run synchronously in the order they were added. An exception in one
				// stops the rest.
				callback();
			} else {
				throw CreateBroadcastSignatureException(eventType);
			}
		}
	}
	
    /// <summary>
    /// T is inferred from the argument, so Broadcast("x", 5) looks for Callback&lt;int&gt;. A
    /// listener registered with another type makes the broadcast throw.
    /// </summary>
    public static void Broadcast<T>(string eventType, T arg1) {
		OnBroadcasting(eventType);
		
		Delegate d;
		if (listeners.TryGetValue(eventType, out d) && d != null) {
			Callback<T> callback = d as Callback<T>;
			
			if (callback != null) {
				callback(arg1);
			} else {
				throw CreateBroadcastSignatureException(eventType);
			}
		}
	}
	
	static public void Broadcast<T, U>(string eventType, T arg1, U arg2) {
		OnBroadcasting(eventType);
		
		Delegate d;
		if (listeners.TryGetValue(eventType, out d) && d != null) {
			Callback<T, U> callback = d as Callback<T, U>;
			
			if (callback != null) {
				callback(arg1, arg2);
			} else {
				throw CreateBroadcastSignatureException(eventType);
			}
		}
	}
	
	static public void Broadcast<T, U, V>(string eventType, T arg1, U arg2, V arg3) {
		OnBroadcasting(eventType);
		
		Delegate d;
		if (listeners.TryGetValue(eventType, out d) && d != null) {
			Callback<T, U, V> callback = d as Callback<T, U, V>;
			
			if (callback != null) {
				callback(arg1, arg2, arg3);
			} else {
				throw CreateBroadcastSignatureException(eventType);
			}
		}
	}
	
	static public void Broadcast<T, U, V, W>(string eventType, T arg1, U arg2, V arg3, W arg4) {
		OnBroadcasting(eventType);
		
		Delegate d;
		if (listeners.TryGetValue(eventType, out d) && d != null) {
			Callback<T, U, V, W> callback = d as Callback<T, U, V, W>;
			
			if (callback != null) {
				callback(arg1, arg2, arg3, arg4);
			} else {
				throw CreateBroadcastSignatureException(eventType);
			}
		}
	}
	
	/// <summary>
	/// Raises the listener broadcast event.
	/// </summary>
	/// <param name="eventType">Event type.</param>
	private static void OnBroadcasting(string eventType) {}
	
	/// <summary>
	/// Creates the broadcast signature exception.
	/// </summary>
	/// <returns>The broadcast signature exception.</returns>
	/// <param name="eventType">Event type.</param>
	private static ListenerException CreateBroadcastSignatureException(string eventType) {
		return new ListenerException(string.Format("Broadcasting message '{0}' but listeners have a different signature than the broadcaster.", eventType));
	}
	
	/// <summary>
	/// Exception that is thrown when listener registration goes wrong.
	/// </summary>
	public class ListenerException : Exception {
        public ListenerException(string msg) : base (msg) { }
	}
}
