/*
 * Twitches the listed limbs by giving each a random rotation of up to 30 degrees every physics
 * step while shakeIt is set. Objects named "Encouraging", or parented under a "Dummy_player"
 * object, twitch from the start. Every other figure wears a dim pulsing material until the player
 * comes within 3 units on the horizontal plane. It then gets its original material back, plays its
 * AudioSource and keeps shaking.
 */
using UnityEngine;

public class Limb_Jerking_script : MonoBehaviour
{

    public Transform[] jerkingLimbs;
    [SerializeField]
    private bool shakeIt;


    private Transform player_trans;
    private Transform thisTrans;
    /// <summary>
    /// Starts large so the first Update measures the distance instead of triggering at once.
    /// </summary>
    private float dist = 100f;

    Material dim_mat;
    Material brightmat;
    SkinnedMeshRenderer smr;

    [SerializeField]
    bool IsDummyPlayer;

    [SerializeField]
    bool IsEncouraging;


    ///material start values
    Color dimA;
    Color dimB;
    float sinVal;
    void Start()
    {
        player_trans = GameObject.FindGameObjectWithTag("Player").transform;
        thisTrans = transform;

        dimA = new Color(0f, 0.0102f, 0.0555f);
        dimB = new Color(0f, 0.2196f, 0.3137f);

        sinVal = Random.Range(0f, 2 * Mathf.PI);

        smr = GetComponentInChildren<SkinnedMeshRenderer>();
        brightmat = smr.materials[0];
        // Instantiating gives each figure its own copy, so the tint set in Update changes only
        // this figure.
        dim_mat = Instantiate(Resources.Load("dummy_player_Encouraging_dim")) as Material;

        IsEncouraging = gameObject.name.Contains("Encouraging");
        if (IsEncouraging)
        {
            IsDummyPlayer = false;
        }
        else
        {
            IsDummyPlayer = gameObject.transform.parent.name.Contains("Dummy_player");
        }

        if (IsDummyPlayer || IsEncouraging)
        {
            shakeIt = true;
        }
        else
        {
            // All three material slots use the dim copy until the figure is triggered.
            smr.materials = new Material[] { dim_mat, dim_mat, dim_mat };
        }


    }

    void Update()
    {
        if (!IsDummyPlayer && !IsEncouraging)
        {
            if (dist < 3f)
            {
                // The guard makes the material swap and sound happen once. After triggering, dist
                // is no longer measured, so the figure keeps shaking.
                if (!shakeIt)
                {
                    smr.materials = new Material[] { brightmat, brightmat, brightmat };
                    GetComponent<AudioSource>().Play();
                }

                shakeIt = true;
            }
            else
            {
                Vector2 thispos_2d = new Vector2(thisTrans.position.x, thisTrans.position.z);
                Vector2 playerpos_2d = new Vector2(player_trans.position.x, player_trans.position.z);
                dist = Vector2.Distance(thispos_2d, playerpos_2d);

                sinVal += Time.deltaTime * 2f;
                // Sin/2 + 0.5 maps to 0..1, pulsing the tint between dimA and dimB about once
                // every 3.14 seconds. The random starting phase puts figures out of step with each
                // other.
                dim_mat.SetColor("_TintColor", Color.Lerp(dimA, dimB, Mathf.Sin(sinVal) / 2f + 0.5f));
            }
        }
    }

    private void FixedUpdate()
    {
        if (shakeIt)
        {
            for (int i = 0; i < jerkingLimbs.Length; i++)
            {
                jerkingLimbs[i].localEulerAngles = Random.insideUnitSphere * Random.Range(0f, 30f);
            }
        }
    }


    public bool Get_ShakeIt()
    {
        return this.shakeIt;
    }
}
