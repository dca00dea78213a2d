// Stand-in for the GlitchEffect camera effect, written from its callers (Input_script, backToReality,
// Rubik_Scene_script, Boss_Starter_Trigger, Boss_Level_HackedChecker, Rewind_GlitchTutorial):
// a plain component that keeps its intensity; nothing is drawn.
using UnityEngine;

public class GlitchEffect : MonoBehaviour
{
	public float intensity;
}
