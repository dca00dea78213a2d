/*
 * Image effect that passes the brightness and contrast values to its material and blits the camera
 * image through it every render; it also runs in edit mode.
 */
using System;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Custom/Brightness Effect")]
public class BrightnessEffect : ImageEffectBase
{
    [Range(0f, 2f)]
    public float _Brightness = 1f;

    [Range(0f, 2f)]
    public float _Contrast = 1f;
    // Called by camera to apply image effect

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        material.SetFloat("_Brightness", _Brightness);
        material.SetFloat("_Contrast", _Contrast);
        Graphics.Blit(source, destination, material);
    }

    /// <summary>
    /// Changes take effect on the next OnRenderImage, since the values are only pushed to the
    /// material there.
    /// </summary>
    public void SetBrightness(float value)
    {
        _Brightness = value;
    }

    public void SetContrast(float value)
    {
        _Contrast = value;
    }
}
