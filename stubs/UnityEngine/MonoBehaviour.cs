// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, coroutines and yield instructions.
// World runs the messages (Awake, Start, Update, ...) and steps the coroutines each frame.
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started, m_OnEnableCalled;
		internal int m_GuiDepth;

		public Coroutine StartCoroutine(IEnumerator routine) => World.StartCoroutine(this, routine);

		public void StopCoroutine(IEnumerator routine) => World.StopCoroutines(c => c.m_Owner == this && c.m_Routine == routine);
		public void StopCoroutine(Coroutine routine) => World.StopCoroutines(c => c == routine);
		public void StopAllCoroutines() => World.StopCoroutines(c => c.m_Owner == this);

		public void Invoke(string methodName, float time) => World.AddInvoke(this, methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			if (repeatRate <= 0.00001f) throw new ArgumentException("Invoke repeat rate has to be larger than 0.00001F");
			World.AddInvoke(this, methodName, time, repeatRate);
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal readonly System.Collections.Generic.Stack<IEnumerator> m_Stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal object m_Wait;
		internal int m_ReadyFrame;
		internal double m_WakeTime;
		internal bool m_Done;

		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}
}
