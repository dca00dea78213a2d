/*
 * At start, adds a Mesh_Messup component to this object and to every descendant that has a
 * MeshRenderer.
 */
using UnityEngine;

public class Furnitures_Script : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        MeshRenderer[] meshes = GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer m in meshes)
		{
            m.gameObject.AddComponent<Mesh_Messup>();
        }

    }

    // Update is called once per frame
    void Update()
    {

    }
}
