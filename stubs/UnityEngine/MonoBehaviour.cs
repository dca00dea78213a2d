// Stand-in for Unity's UnityEngine.MonoBehaviour: the base of scripts, with coroutines (started, stopped, and
// stopped with their object), Invoke/InvokeRepeating, and print.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartRoutine(routine, null);
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = PlayerLoop.Method(GetType(), methodName, true);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Console.Error.WriteLine("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = PlayerLoop.Call(this, m, m.GetParameters().Length == 1 ? new[] { value } : null) as IEnumerator;
			return routine == null ? null : StartRoutine(routine, methodName);
		}

		Coroutine StartRoutine(IEnumerator routine, string methodName)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if ((object)go == null || !go.activeInHierarchy || destroyed)
			{
				Console.Error.WriteLine("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutines.Start(this, routine, methodName);
		}

		public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, c => ReferenceEquals(c.routine, routine)); }

		public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, c => ReferenceEquals(c, routine)); }

		// Only coroutines started by name, as in Unity.
		public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.methodName == methodName); }

		public void StopAllCoroutines() { Coroutines.StopAll(this); }

		public void Invoke(string methodName, float time) { PlayerLoop.AddInvoke(this, methodName, time, 0f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { PlayerLoop.AddInvoke(this, methodName, time, repeatRate); }

		public void CancelInvoke() { PlayerLoop.CancelInvoke(this, null); }

		public void CancelInvoke(string methodName) { PlayerLoop.CancelInvoke(this, methodName); }

		public bool IsInvoking() { return PlayerLoop.IsInvoking(this, null); }

		public bool IsInvoking(string methodName) { return PlayerLoop.IsInvoking(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
