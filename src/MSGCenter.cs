using System;
using System.Collections.Generic;

/// <summary>
/// Message bus: handlers registered under a name get every RunListener of that name.
/// </summary>
public class MSGCenter:BaseAllSceneSingleton<MSGCenter>{

	Dictionary<string, List<Action<object>>> listeners = new Dictionary<string, List<Action<object>>>();

	public void Register(string msg, Action<object> handler){
		List<Action<object>> list;
		if (!listeners.TryGetValue (msg, out list)) {
			list = new List<Action<object>> ();
			listeners [msg] = list;
		}
		list.Add (handler);
	}

	/// <summary>
	/// Delegates compare by target and method, so a new delegate of the same method removes it.
	/// </summary>
	public void Remove(string msg, Action<object> handler){
		List<Action<object>> list;
		if (listeners.TryGetValue (msg, out list)) {
			list.Remove (handler);
		}
	}

	/// <summary>
	/// Calls the handlers in the order registered, over a copy of the list, so a handler may
	/// register or remove others meanwhile.
	/// </summary>
	public void RunListener(string msg, object data){
		List<Action<object>> list;
		if (listeners.TryGetValue (msg, out list)) {
			foreach (Action<object> handler in list.ToArray ()) {
				handler (data);
			}
		}
	}
}
