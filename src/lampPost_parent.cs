/*
 * Lines both sides of a straight road at start with clones of two prefab objects. Lamp posts go at
 * x = ±63 every 75 units from z = -400 to 350, 11 per side. Trees go at x = ±71.5 every 75 units
 * from z = -365 to 310, 10 per side, each with a random yaw. Every clone is parented here and
 * activated. Only the right-hand (positive x) clones are marked static.
 */
using UnityEngine;

public class lampPost_parent : MonoBehaviour {

    public GameObject lampPost_prefab;
    public GameObject tree_prefab;

    // Use this for initialization
    void Start() {
        for (float i = -400; i <= 400; i += 75) {
            // j only selects the side: 0 for negative x, 1 for positive x.
            for (int j = 0; j < 2; j++) {

                if (j == 0) {
                    GameObject clone = Instantiate(lampPost_prefab);
                    clone.transform.position = new Vector3(-63, 38.7f, i);
                    // The two sides use yaw 180 and 0 so the rotated posts on opposite sides face
                    // each other.
                    clone.transform.eulerAngles = new Vector3(0, 180, 90);

                    clone.transform.parent = transform;

                    // Activation is explicit because clones copy the template's active state.
                    clone.SetActive(true);
                }

                if (j == 1) {
                    GameObject clone = Instantiate(lampPost_prefab);
                    clone.transform.position = new Vector3(63, 38.7f, i);
                    clone.transform.eulerAngles = new Vector3(0, 0, 90);

                    clone.transform.parent = transform;

                    clone.SetActive(true);

                    // isStatic is set on the positive-x clones only.
                    clone.isStatic = true;
                }
            }
        }

        for (float i = -365; i <= 365; i += 75) {
            for (int j = 0; j < 2; j++) {

                if (j == 0) {
                    GameObject clone = Instantiate(tree_prefab);
                    clone.transform.position = new Vector3(-71.5f, 0, i);
                    clone.transform.eulerAngles = new Vector3(0, Random.Range(0f, 360f), 0);

                    clone.transform.parent = transform;

                    clone.SetActive(true);
                }

                if (j == 1) {
                    GameObject clone = Instantiate(tree_prefab);
                    clone.transform.position = new Vector3(71.5f, 0, i);
                    clone.transform.eulerAngles = new Vector3(0, Random.Range(0f, 360f), 0);

                    clone.transform.parent = transform;

                    clone.SetActive(true);

                    clone.isStatic = true;
                }
            }
        }

        // The tree template is deactivated after cloning so it does not show itself; the lamp
        // template is left as is.
        tree_prefab.SetActive(false);

    }

    // Update is called once per frame
    void Update() {

    }
}
