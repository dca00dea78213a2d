/*
 * The looping tutorial image that Rewind_GlitchTutorial holds. Nothing calls it yet.
 */
using UnityEngine;

public class Image_loop_tutorial : MonoBehaviour
{
}
