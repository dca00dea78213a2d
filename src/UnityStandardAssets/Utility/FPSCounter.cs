/*
 * Counts frames in Update and, once a second of frame time has passed, writes the count plus "
 * fps" into the Text on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityStandardAssets.Utility
{
    [RequireComponent(typeof (Text))]
	public class FPSCounter : MonoBehaviour
	{
		Text m_Text;
		private int counter;
		private float timer;
		int numFrameCalc = 30;
        string fpsText = " fps";
		
		void Start () {
			m_Text = GetComponent<Text>();
		}

		void Update () {
			timer+= Time.deltaTime;
			counter++;

			// Both values reset to zero, so any time beyond one second is dropped; at 60 frames
			// per second the readout shows 60 fps.
			if(timer >= 1f){
				m_Text.text = counter.ToString() + fpsText;
				timer = 0f;
				counter = 0;
			}
		}
		
		
	}
}
