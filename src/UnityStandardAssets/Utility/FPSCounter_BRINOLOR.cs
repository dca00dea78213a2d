/*
 * Writes the number of frames rendered in each second of accumulated frame time to the attached
 * Text, then starts the count again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityStandardAssets.Utility
{
    [RequireComponent(typeof (Text))]
	public class FPSCounter_BRINOLOR : MonoBehaviour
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

			// Example: 45 frames adding up to 1.01 seconds shows "45 fps". The extra 0.01 seconds
			// is then discarded.
			if(timer >= 1f){
				m_Text.text = counter.ToString() + fpsText;
				timer = 0f;
				counter = 0;
			}
		}
		
		
	}
}
