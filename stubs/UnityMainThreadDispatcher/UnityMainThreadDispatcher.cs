// Stand-in for the UnityMainThreadDispatcher script (global namespace): any thread may queue an
// action; the queued actions run on the main thread in the next engine frame, in order. The queue is
// emptied when the engine resets.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;

public class UnityMainThreadDispatcher
{
	static readonly object s_Lock = new object();
	static readonly Queue<Action> s_Queue = new Queue<Action>();
	static readonly UnityMainThreadDispatcher s_Instance = new UnityMainThreadDispatcher();

	static UnityMainThreadDispatcher()
	{
		Engine.FrameUpdate += RunQueued;
		Engine.AfterReset += () => { lock (s_Lock) s_Queue.Clear(); };
	}

	public static UnityMainThreadDispatcher Instance() => s_Instance;

	public void Enqueue(Action action)
	{
		lock (s_Lock) s_Queue.Enqueue(action);
	}

	// The actions queued before this frame's turn; those they queue wait for the next frame.
	static void RunQueued()
	{
		Action[] actions;
		lock (s_Lock)
		{
			actions = s_Queue.ToArray();
			s_Queue.Clear();
		}
		foreach (Action action in actions)
		{
			try { action(); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}
}
