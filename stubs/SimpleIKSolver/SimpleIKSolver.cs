// Stand-in for the SimpleIKSolver script, written from its callers (Boss_HandMovements, WheelyBoss_script):
// it keeps its Target; no joints are solved.
using UnityEngine;

public class SimpleIKSolver : MonoBehaviour
{
	public Transform Target;
}
