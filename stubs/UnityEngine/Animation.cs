// Stand-in for Unity's Animator, AnimatorStateInfo, AnimatorUpdateMode and the UnityEngine.Animations namespace.
// Nothing is animated and parameters are not kept (nothing reads them back): the animator keeps the last played state,
// whose time advances each frame (every state counts as one second long, so normalizedTime is seconds played times speed).
namespace UnityEngine
{
	public enum AnimatorUpdateMode
	{
		Normal = 0,
		UnscaledTime = 2
	}

	public struct AnimatorStateInfo
	{
		internal float time;

		public float normalizedTime { get { return time; } }
	}

	public class Animator : Behaviour
	{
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

		public void SetBool(string name, bool value) { }

		public void SetInteger(string name, int value) { }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { time = stateTime };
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
