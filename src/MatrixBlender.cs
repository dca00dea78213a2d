/*
 * Eases the attached camera's projection matrix toward a target. BlendToMatrix cancels any running
 * blend and starts LerpFromTo, which sets a per-entry lerp each frame and ends exactly on the
 * target.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Camera))]
public class MatrixBlender : MonoBehaviour 
{

    public static Matrix4x4 MatrixLerp(Matrix4x4 from, Matrix4x4 to, float time)
    {
        Matrix4x4 ret = new Matrix4x4();
        for (int i = 0; i < 16; i++)
            ret[i] = Mathf.Lerp(from[i], to[i], time);
        return ret;
    }

    IEnumerator LerpFromTo(Matrix4x4 src, Matrix4x4 dest, float duration)
    {
        Camera cam = GetComponent<Camera>();
        float startTime = Time.time;
        while (Time.time - startTime < duration)
        {
            cam.projectionMatrix = MatrixLerp(src, dest, (Time.time - startTime) / duration);
            yield return 1;
        }
        // Assigning dest directly means the last frame, whose fraction is below 1, never leaves a
        // partial blend.
        cam.projectionMatrix = dest;
    }


    

    public Coroutine BlendToMatrix(Matrix4x4 targetMatrix, float duration)
    {
        StopAllCoroutines();
        Camera cam = GetComponent<Camera>();
        return StartCoroutine(LerpFromTo(cam.projectionMatrix, targetMatrix, duration));
    }
}
