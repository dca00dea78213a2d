/*
 * An empty component with an explicit constructor and an empty Awake.
 */
using UnityEngine;

public class HardMode_group : MonoBehaviour {

    public HardMode_group() {
    }
    
    void Awake() {
        }

}
