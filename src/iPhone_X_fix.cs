/*
 * Declares a CanvasScaler field; its Start and Update methods have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;

public class iPhone_X_fix : MonoBehaviour
{
    CanvasScaler canvasScaler_comp;
    void Start ()
    {

    }

    void Update ()
    {
        
    }
}
