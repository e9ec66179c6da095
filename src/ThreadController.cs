/*
 * Runs an action on a new thread without waiting for it to finish.
 */
using System;
using System.Threading;
using UnityEngine;
public static class ThreadController  {

	public static void QueueThread(Action actionToPerform)
	{
		Thread actionThread = new Thread(() => {
			actionToPerform();
		});

		actionThread.Start();
	}
	
}
