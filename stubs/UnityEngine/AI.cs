// Stand-in for Unity's navigation (UnityEngine.AI): NavMeshAgent, NavMesh, NavMeshPath, NavMeshObstacle and their enums.
// There is no navmesh: every path is the straight line from start to target, and an agent walks it at its speed.
using System;

namespace UnityEngine.AI
{
	public enum NavMeshPathStatus
	{
		PathComplete = 0,
		PathInvalid = 2
	}

	public enum ObstacleAvoidanceType
	{
		HighQualityObstacleAvoidance = 4
	}

	public class NavMeshPath
	{
		internal Vector3[] _corners = new Vector3[0];

		public NavMeshPath() { }

		public Vector3[] corners { get { return (Vector3[])_corners.Clone(); } }
		public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;

		// Always finds the straight path.
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			path._corners = new Vector3[] { sourcePosition, targetPosition };
			path.status = NavMeshPathStatus.PathComplete;
			return true;
		}
	}

	public class NavMeshObstacle : Behaviour
	{
		public NavMeshObstacle() { }
	}

	public class NavMeshAgent : Behaviour
	{
		bool hasDest;
		Vector3 dest;
		// The agent's simulated position (Unity's nextPosition); follows the transform while updatePosition is on.
		Vector3 simPos;
		bool simPosSet;

		public NavMeshAgent() { }

		public float speed { get; set; } = 3.5f;
		public float angularSpeed { get; set; } = 120f;
		public float acceleration { get; set; } = 8f;
		public float stoppingDistance { get; set; }
		public int avoidancePriority { get; set; } = 50;
		public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		public bool updatePosition { get; set; } = true;
		public bool updateRotation { get; set; } = true;
		public Vector3 velocity { get; set; }

		public Vector3 destination
		{
			get { return hasDest ? dest : Position; }
			set { SetDestination(value); }
		}

		public bool SetDestination(Vector3 target)
		{
			dest = target;
			hasDest = true;
			return true;
		}

		public float remainingDistance
		{
			get { return hasDest ? Vector3.Distance(Position, dest) : 0f; }
		}

		// Full speed toward the destination, or zero once within the stopping distance.
		public Vector3 desiredVelocity
		{
			get
			{
				if (!hasDest) return Vector3.zero;
				Vector3 to = dest - Position;
				float dist = to.magnitude;
				if (dist <= stoppingDistance || dist < 1e-5f) return Vector3.zero;
				return to / dist * speed;
			}
		}

		// A copy of the current path: corners are the agent's position and its destination.
		public NavMeshPath path
		{
			get
			{
				NavMeshPath p = new NavMeshPath();
				if (hasDest)
					NavMesh.CalculatePath(Position, dest, NavMesh.AllAreas, p);
				return p;
			}
		}

		Vector3 Position
		{
			get { return updatePosition || !simPosSet ? transform.position : simPos; }
		}

		void Update()
		{
			Vector3 pos = Position;
			simPos = pos;
			simPosSet = true;
			if (!hasDest) { velocity = Vector3.zero; return; }
			Vector3 to = dest - pos;
			float dist = to.magnitude;
			float dt = Time.deltaTime;
			if (dist <= stoppingDistance || dist < 1e-5f || dt <= 0f || speed <= 0f)
			{
				if (dt > 0f) velocity = Vector3.zero;
				return;
			}
			float step = Math.Min(speed * dt, dist - stoppingDistance);
			Vector3 dir = to / dist;
			Vector3 move = dir * step;
			velocity = move / dt;
			simPos = pos + move;
			if (updatePosition) transform.position = simPos;
			if (updateRotation && (dir.x != 0f || dir.z != 0f))
			{
				// Turn about the vertical axis toward the way it walks, at most angularSpeed degrees a second.
				float target = (float)(Math.Atan2(dir.x, dir.z) * 180.0 / Math.PI);
				Vector3 e = transform.rotation.eulerAngles;
				float delta = ((target - e.y) % 360f + 540f) % 360f - 180f;
				float maxTurn = angularSpeed * dt;
				delta = Math.Max(-maxTurn, Math.Min(maxTurn, delta));
				transform.rotation = Quaternion.Euler(0f, e.y + delta, 0f);
			}
		}
	}
}
