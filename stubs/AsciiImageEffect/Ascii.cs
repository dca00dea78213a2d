// Stand-in for the AsciiImageEffect package's Ascii camera effect, written from its caller CameraControl:
// a plain component that keeps its amount; nothing is drawn.
using UnityEngine;

namespace AsciiImageEffect
{
	public class Ascii : MonoBehaviour
	{
		public float amount;
	}
}
