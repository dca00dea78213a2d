// Stand-in for Unity's Animator, AnimatorStateInfo, AnimatorUpdateMode and the UnityEngine.Animations namespace.
// Nothing is animated: the animator keeps its parameters and the last played state, whose time advances each frame
// (every state counts as one second long, so normalizedTime is the seconds played times speed).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorUpdateMode
	{
		Normal = 0,
		UnscaledTime = 2
	}

	public struct AnimatorStateInfo
	{
		internal string stateName;
		internal float time;

		public float normalizedTime { get { return time; } }

		public bool IsName(string name) { return stateName == name; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		string state;
		float stateTime;

		public Animator() { }

		public float speed { get; set; } = 1f;
		public AnimatorUpdateMode updateMode { get; set; }

		// Playing the state already playing goes on; another state starts from its beginning.
		public void Play(string stateName)
		{
			if (state == stateName) return;
			state = stateName;
			stateTime = 0f;
		}

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }

		public void SetInteger(string name, int value) { ints[name] = value; }
		public int GetInteger(string name) { int v; return ints.TryGetValue(name, out v) ? v : 0; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { stateName = state, time = stateTime };
		}

		void Update()
		{
			float dt = updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
			stateTime += dt * speed;
		}
	}
}

namespace UnityEngine.Animations
{
	// Axes a constraint acts on; here only so the namespace exists for scripts that import it.
	[System.Flags]
	public enum Axis
	{
		None = 0,
		X = 1,
		Y = 2,
		Z = 4
	}
}
