// Stand-in for Unity's coroutines: Coroutine, the yield instructions (WaitForSeconds, WaitForSecondsRealtime,
// WaitForEndOfFrame, WaitForFixedUpdate, CustomYieldInstruction), AsyncOperation, and the
// scheduler the player loop runs. A yielded IEnumerator runs nested (a CustomYieldInstruction waits while keepWaiting).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int waitFrame;
		internal float waitTime;
		internal long waitSerial;
		internal bool finished;

		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		float until = -1f;

		public WaitForSecondsRealtime(float time) { waitTime = time; }

		public float waitTime { get; set; }

		public override bool keepWaiting
		{
			get
			{
				if (until < 0f)
					until = Time.realtimeSinceStartup + waitTime;
				bool wait = Time.realtimeSinceStartup + 1e-4f < until;
				if (!wait)
					until = -1f;
				return wait;
			}
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Only isDone and allowSceneActivation exist here; Unity's AsyncOperation also has
		/// progress, priority and a completed event.
		/// </summary>
		public bool isDone { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	internal static class Coroutines
	{
		internal enum Phase { Fixed, Update, EndOfFrame }

		static readonly List<Coroutine> all = new List<Coroutine>();
		static long serial;

		// Runs the routine up to its first yield, as StartCoroutine does.
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			co.stack.Push(routine);
			all.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (!co.finished)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					PlayerLoop.Report(e);
					co.finished = true;
					return;
				}
				if (co.finished)
					return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0)
						co.finished = true;
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					co.stack.Push(nested);
					continue;
				}
				co.wait = current;
				co.waitFrame = Time.frameCount;
				co.waitTime = Time.time;
				co.waitSerial = serial;
				return;
			}
		}

		// Resumes the coroutines whose wait ends in this phase (and began before it).
		internal static void Run(Phase phase)
		{
			long now = ++serial;
			foreach (Coroutine co in all.ToArray())
			{
				if (co.finished || co.waitSerial >= now)
					continue;
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy)
				{
					co.finished = true;
					continue;
				}
				if (Ready(co, phase))
					Advance(co);
			}
			all.RemoveAll(c => c.finished);
		}

		static bool Ready(Coroutine co, Phase phase)
		{
			object w = co.wait;
			if (w is WaitForFixedUpdate)
				return phase == Phase.Fixed;
			if (w is WaitForEndOfFrame)
				return phase == Phase.EndOfFrame;
			if (phase != Phase.Update)
				return false;
			if (w is Coroutine other)
				return other.finished;
			if (Time.frameCount <= co.waitFrame)
				return false;
			if (w is WaitForSeconds s)
				return Time.Reached(co.waitTime + s.seconds);
			if (w is AsyncOperation op)
				return op.isDone;
			return true;
		}

		internal static void StopAll(MonoBehaviour owner) { Stop(owner, c => true); }

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine co in all)
				if (ReferenceEquals(co.owner, owner) && match(co))
					co.finished = true;
		}

		internal static void ResetState()
		{
			all.Clear();
		}
	}
}
