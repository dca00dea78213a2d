// Stand-in for Unity's UnityEngine.MonoBehaviour: the base of scripts, with coroutines (started, stopped, and
// stopped with their object) and print.
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if ((object)go == null || !go.activeInHierarchy || destroyed)
			{
				Console.Error.WriteLine("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutines.Start(this, routine);
		}

		public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, c => ReferenceEquals(c.routine, routine)); }

		public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, c => ReferenceEquals(c, routine)); }

		// Stops only coroutines started by name, as in Unity; nothing here starts one by name.
		public void StopCoroutine(string methodName) { }

		public void StopAllCoroutines() { Coroutines.StopAll(this); }

		public static void print(object message) { Debug.Log(message); }
	}
}
