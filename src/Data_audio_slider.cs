/*
 * Links a UI slider and an AudioSource's play position in both directions. While the pointer holds
 * the slider, the slider's 0 to 1 value seeks the clip. Otherwise the clip's time moves the
 * slider. Releasing the slider starts playback again unless it sits at the very end.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Data_audio_slider : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public AudioSource asource;
    bool isMovingSlider;

    public Slider slider;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Prevent Null
        if (asource.clip != null) {

            // If user is clicking the slider,
            if (isMovingSlider) {
                // For example, a slider value of 0.5 on a 40 second clip seeks to 20 seconds.
                asource.time = (slider.value * asource.clip.length);
            }
            else {
                slider.value =  asource.time / asource.clip.length;                
            }
        }
    }

    // For UI clicking
    public void OnPointerDown(PointerEventData eventData) {
        isMovingSlider = true;
    }
    public void OnPointerUp(PointerEventData eventData) {
        isMovingSlider = false;

        // When release, play asource
        if(slider.value < 1 && asource.clip != null) {
            asource.Play();
        }              
    }
}
