// Stand-in for Unity's coroutines and yield instructions: a coroutine runs at once up to its first
// yield and is resumed by the frame loop; it dies with its object.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_root;
		internal object m_waitingOn;
		internal float m_resumeTime;
		internal int m_yieldFrame;
		internal Coroutine m_nestedOf;
		internal bool m_done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		private float m_until = -1f;
		public float waitTime { get; set; }
		public WaitForSecondsRealtime(float time) { waitTime = time; }

		/// <summary>As Unity's: the wait starts when first asked and starts afresh once over, so one instance can be yielded again.</summary>
		public override bool keepWaiting
		{
			get
			{
				if (m_until < 0f) m_until = Time.realtimeSinceStartup + waitTime;
				bool wait = Time.realtimeSinceStartup < m_until;
				if (!wait) m_until = -1f;
				return wait;
			}
		}
	}

	internal static class Coroutines
	{
		internal enum Phase { FixedUpdate, Update, EndOfFrame }

		private static readonly List<Coroutine> sm_running = new List<Coroutine>();

		static Coroutines()
		{
			Engine.Reset += () => sm_running.Clear();
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { m_owner = owner, m_root = routine };
			owner.m_coroutines.Add(coroutine);
			sm_running.Add(coroutine);
			Advance(coroutine);
			return coroutine;
		}

		internal static void Stop(Coroutine coroutine)
		{
			coroutine.m_done = true;
			sm_running.Remove(coroutine);
			coroutine.m_owner.m_coroutines.Remove(coroutine);
			// A nested IEnumerator started for this coroutine stops with it.
			if (coroutine.m_waitingOn is Coroutine child && child.m_nestedOf == coroutine && !child.m_done) Stop(child);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine coroutine in owner.m_coroutines.ToArray())
			{
				Stop(coroutine);
			}
		}

		private static void Advance(Coroutine coroutine)
		{
			bool more;
			try
			{
				more = coroutine.m_root.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (coroutine.m_done) return;
			if (!more)
			{
				Stop(coroutine);
				return;
			}
			object current = coroutine.m_root.Current;
			coroutine.m_yieldFrame = Time.frameCount;
			if (current is WaitForSeconds wait) coroutine.m_resumeTime = Time.time + wait.m_Seconds;
			if (current is IEnumerator nested && !(current is CustomYieldInstruction))
			{
				Coroutine child = Start(coroutine.m_owner, nested);
				child.m_nestedOf = coroutine;
				current = child;
			}
			coroutine.m_waitingOn = current;
		}

		private static bool Ready(Coroutine coroutine, Phase phase)
		{
			object waiting = coroutine.m_waitingOn;
			switch (waiting)
			{
			case WaitForEndOfFrame _:
				return phase == Phase.EndOfFrame;
			case WaitForFixedUpdate _:
				return phase == Phase.FixedUpdate && Time.frameCount > coroutine.m_yieldFrame;
			}
			if (phase != Phase.Update) return false;
			switch (waiting)
			{
			case WaitForSeconds _:
				return Time.time >= coroutine.m_resumeTime && Time.frameCount > coroutine.m_yieldFrame;
			case CustomYieldInstruction custom:
				return !custom.keepWaiting;
			case Coroutine child:
				return child.m_done;
			case AsyncOperation operation:
				return operation.isDone;
			default:
				return Time.frameCount > coroutine.m_yieldFrame;
			}
		}

		internal static void Resume(Phase phase)
		{
			foreach (Coroutine coroutine in sm_running.ToArray())
			{
				if (coroutine.m_done || !Ready(coroutine, phase)) continue;
				if (!coroutine.m_owner || !coroutine.m_owner.gameObject.activeInHierarchy)
				{
					Stop(coroutine);
					continue;
				}
				Advance(coroutine);
			}
		}
	}
}
