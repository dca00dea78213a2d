using UnityEngine;

public class policeMan_animation_script : MonoBehaviour {

    public float walk_multiplier = 1.0f;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
