/*
 * Scrolls the water material's textures: two UV offsets start at random points and are advanced by
 * fixed velocities every frame. The main offset drives _MainTex, and the second drives both detail
 * maps.
 */
using UnityEngine;

public class WaterPlusScript : MonoBehaviour
{
    #region Private Members

    /// <summary>
    /// The water movement type
    /// </summary>
    public WaterMovementType movementType;

    /// <summary>
    /// The main normal map texture x, y offsets. Also it can
    /// be use to simulate caustic light.
    /// </summary>
    private Vector2 mainOffset;

    /// <summary>
    /// The second normal map texture x, y offsets
    /// </summary>
    private Vector2 secondOffset;

    /// <summary>
    /// The velocity of the main normal map texture
    /// x and y offset.
    /// velocity.x: x offset (+ or -)
    /// velocity.y: y offset (+ or -)
    /// </summary>
    public Vector2 mainVelocity;

    /// <summary>
    /// The velocity of the second normal map texture
    /// x and y offset. Also it can
    /// be use to simulate caustic light.
    /// velocity.x: x offset (+ or -)
    /// velocity.y: y offset (+ or -)
    /// </summary>
    public Vector2 secondVelocity;

    /// <summary>
    /// The target transform bu default Main Camera
    /// </summary>
    public Transform target;

    private float animationValue;

    /// <summary>
    /// The water center
    /// </summary>
    private Vector3 waterCenter;

    /// <summary>
    /// The water material
    /// </summary>
    private Material waterMaterial;

    /// <summary>
    /// The projected light direction
    /// </summary>
    private Vector3 projectedLightDir;

    /// <summary>
    /// The anisotropic direction curent offset
    /// </summary>
    private Vector2 anisoDirAnimationOffset;

    #endregion
    // Use this for initialization
    void Start()
    {
        // Random start offsets in 0–10 keep separate water surfaces from showing the same pattern.
        mainOffset = new Vector2(Random.Range(0.0f, 10.0f), Random.Range(0.0f, 10.0f));
        secondOffset = new Vector2(Random.Range(0.0f, 10.0f), Random.Range(0.0f, 10.0f));
        // Reading .material gives this renderer its own material instance, so the offsets do not
        // touch other water using the same asset.
        waterMaterial = GetComponent<MeshRenderer>().material;

    }

    // Update is called once per frame
    void Update () {

        // Velocities are added per frame, not scaled by time, so scroll speed follows frame rate;
        // at 60 fps a velocity of 0.001 moves 0.06 UV per second.
        mainOffset += mainVelocity;
        secondOffset += secondVelocity;

        waterMaterial.SetTextureOffset("_MainTex", mainOffset);
        // Both detail maps share secondOffset, so they always scroll together.
        waterMaterial.SetTextureOffset("_DetailNormalMap", secondOffset);
        waterMaterial.SetTextureOffset("_DetailAlbedoMap", secondOffset);

    }
}
