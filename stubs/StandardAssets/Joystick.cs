// Stand-in for Unity Standard Assets' UnityStandardAssets.CrossPlatformInput.Joystick, written from its
// caller Input_script (controllerOutput, ResetPos): an on-screen stick. Dragging the pointer moves the
// stick from its start position; controllerOutput is the offset as Standard Assets' stick keeps it (start minus
// stick across, stick minus start up: dragged right gives negative x, which Input_script negates back) divided
// by MovementRange, never longer than 1.
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
	public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
	{
		// How far (in screen units) the stick can move from its start position.
		public int MovementRange = 100;

		// Stick deflection: x left, y up, length at most 1.
		public Vector3 controllerOutput;

		Vector3 startPos;
		bool started;

		void Start()
		{
			Remember();
		}

		void Remember()
		{
			if (started)
				return;
			startPos = transform.position;
			started = true;
		}

		public void OnPointerDown(PointerEventData data)
		{
			OnDrag(data);
		}

		public void OnDrag(PointerEventData data)
		{
			Remember();
			Vector3 offset = new Vector3(data.position.x - startPos.x, data.position.y - startPos.y, 0f);
			Vector3 output = MovementRange > 0 ? offset / MovementRange : Vector3.zero;
			if (output.magnitude > 1f)
				output = output.normalized;
			controllerOutput = new Vector3(-output.x, output.y, 0f);
			transform.position = startPos + output * MovementRange;
		}

		public void OnPointerUp(PointerEventData data)
		{
			ResetPos();
		}

		// Returns the stick to its start position with zero output.
		public void ResetPos()
		{
			Remember();
			transform.position = startPos;
			controllerOutput = Vector3.zero;
		}
	}
}
