/*
 * Renders one wire as a jittering LineRenderer with four random points around each child segment,
 * driven by the power cycle read every frame from the parent WIres_parent. Above the danger level
 * it switches to the lit material and enables the segments' BoxColliders, which WireChildren uses
 * to shock the player. In that state it also flickers a lightning line on glassObj when
 * changeGlassMat is set. playerShocked pulls one point per segment to the player, and playerKilled
 * keeps the lit look.
 */
using UnityEngine;

public class WireScript : MonoBehaviour
{
    LineRenderer lr;
    const float staticLineRange = 0.5f;
    public float powerLevel;
    const float dangerousPowerLevel = 0.95f;
    MeshRenderer mr;
    public Material wireMatStandard;
    public Material wireMatLitPub;
    Material wireMatNormal;
    Material wireMatLit;
    Color materialColor;
    float wireIncrement, wireTime;
    GameObject player;
    CubeMover player_script;
    public bool playerKilled;
    public bool playerShocked;
    public GameObject glassObj;
    public Material glass_normal;
    public Material glass_litup;
    MeshRenderer glassObj_mr;
    LineRenderer glass_lightning;
    int glass_lightning_count;
    float light_thresh;
    float light_count;
    public bool changeGlassMat = false;
    WIres_parent wire_parent_script;
    // Use this for initialization
    void Start()
    {
        //assign linerendered to lr, assign material, assign positionCount to parent&child & all
        lr = GetComponent<LineRenderer>();
        lr.material = Resources.Load("LineMaterial_Glow") as Material;
        // Child i owns line indices 4i to 4i+3, which DrawLinePos fills.
        lr.positionCount = transform.childCount * 4;
        for (int i = 0; i < lr.positionCount; i++)
        {
            lr.SetPosition(i, Vector3.zero);
        }
        //*********** mesh renderer
        mr = GetComponent<MeshRenderer>();
        wireMatNormal = wireMatStandard;
        wireMatLit = wireMatLitPub;
        mr.material = wireMatNormal;
        //find and assign player and its script
        player = GameObject.FindGameObjectWithTag("Player");
        player_script = player.GetComponent<CubeMover>();
        //Check for changing glass or not
        if (glassObj != null)
        {
            // glassObj's line gets 10 points of width 0.03; RandomizeLightningPos redraws them.
            glassObj_mr = glassObj.GetComponent<MeshRenderer>();
            glass_lightning = glassObj.GetComponent<LineRenderer>();
            glass_lightning_count = 10;
            glass_lightning.SetVertexCount(glass_lightning_count);
            glass_lightning.SetWidth(0.03f, 0.03f);
            for (int i = 0; i < glass_lightning.positionCount; i++)
            {
                glass_lightning.SetPosition(i, Vector3.zero);
            }
            light_thresh = 0.03f;
        }
        else
            changeGlassMat = false;
        wire_parent_script = transform.parent.gameObject.GetComponent<WIres_parent>();
    }

    // Update is called once per frame
    void Update()
    {
        wireTime = wire_parent_script.wireTime;
        powerLevel = wire_parent_script.powerLevel;
        DrawLinePos();
        if (powerLevel > dangerousPowerLevel)
        {
            mr.material = wireMatLit;
            if (changeGlassMat)
            {
                glass_lightning.enabled = true;
                RandomizeLightningPos();
            }
        }
        else
        {
            mr.material = wireMatNormal;
            // Outside the danger window any leftover shocked state is cleared, so the arc to the
            // player stops even without a collision exit.
            playerShocked = false;
            if (changeGlassMat)
            {
                glass_lightning.enabled = false;
            }
        }
        // Set from outside; after a kill it overrides the normal material chosen above.
        if (playerKilled)
            mr.material = wireMatLit;
    }

    void RandomizeLightningPos()
    {
        // Time accumulates until it passes light_thresh. Then all ten points move to random spots
        // in a ±0.5 by ±1.4 by ±0.5 box and the count restarts, so the bolt changes about every
        // 0.03 s rather than every frame.
        light_count += Time.deltaTime;
        if (light_thresh < light_count)
        {
            Vector3[] verts = new Vector3[glass_lightning_count];
            for (int i = 0; i < glass_lightning_count; i++)
            {
                verts[i] = new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-1.4f, 1.4f), Random.Range(-0.5f, 0.5f));
            }
            glass_lightning.SetPositions(verts);
            light_count = 0;
        }
    }

    void DrawLinePos()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // Offsets are only in x and z, up to ±0.5, so the wire crackles sideways but keeps its
            // height.
            Vector3 randomOffset1 = new Vector3(Random.Range(-staticLineRange, staticLineRange), 0,
                                            Random.Range(-staticLineRange, staticLineRange));
            Vector3 randomOffset2 = new Vector3(Random.Range(-staticLineRange, staticLineRange), 0,
                                            Random.Range(-staticLineRange, staticLineRange));
            Vector3 randomOffset3 = new Vector3(Random.Range(-staticLineRange, staticLineRange), 0,
                                            Random.Range(-staticLineRange, staticLineRange));
            Vector3 randomOffset4 = new Vector3(Random.Range(-staticLineRange, staticLineRange), 0,
                                            Random.Range(-staticLineRange, staticLineRange));
            //If player is shocked by wire, change position of one of the linerenderings below
            Vector3 pos1 = transform.GetChild(i).position + randomOffset1;
            Vector3 pos2 = transform.GetChild(i).position + randomOffset2;
            Vector3 pos3 = transform.GetChild(i).position + randomOffset3;
            Vector3 pos4 = transform.GetChild(i).position + randomOffset4;
            if (playerShocked)
            {
                // When shocked, the first point of each segment jumps to the player, with jitter
                // on all three axes.
                randomOffset1 = new Vector3(Random.Range(-staticLineRange, staticLineRange), Random.Range(-staticLineRange, staticLineRange),
                                            Random.Range(-staticLineRange, staticLineRange));
                pos1 = player.transform.position + randomOffset1;
            }
            lr.SetPosition(4 * i, pos1);
            lr.SetPosition(4 * i + 1, pos2);
            lr.SetPosition(4 * i + 2, pos3);
            lr.SetPosition(4 * i + 3, pos4);
            // Colliders exist only in the danger window, which limits WireChildren's shocks to it.
            // Outside the window the player's covered material is reapplied once per segment while
            // the player is alive.
            if (powerLevel > dangerousPowerLevel)
                transform.GetChild(i).GetComponent<BoxCollider>().enabled = true;
            else
            {
                transform.GetChild(i).GetComponent<BoxCollider>().enabled = false;
                if (player_script.alive)
                    player_script.SetCoveredMaterial();
            }
        }
        // Width follows the level: at the peak of 2 the line is 0.05 wide at its start and 0.04 at
        // its end. The negative late part of the cycle hides it.
        if (!playerKilled)
            lr.SetWidth(powerLevel / 40, powerLevel / 50);
        else
            lr.SetWidth(0.05f, 0.05f);
        if (powerLevel < 0)
            lr.SetWidth(0, 0);
    }
}
