using UnityEngine;

public class trainYard_smokeGlitch : MonoBehaviour
{
    public GameObject[] activateObjects;
    public BoxCollider[] disableBoxColliders;

    public AudioSource train_player_walksInt_sound;
    public Trainyard_Footsteps footsteps_script;

    // Use this for initialization
    void Start()
    {
        //Deactive the haunting hands from the parent
        foreach (GameObject item in activateObjects)
        {
            item.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            foreach (BoxCollider item in disableBoxColliders)
            {
                item.enabled = false;
            }


            StartHandsAndLevitate();
            footsteps_script.StopFootSteps();
            train_player_walksInt_sound.Play();
        }
    }

    private void StartHandsAndLevitate()
    {
        trainyard_maruta[] tyMaruta_scripts = FindObjectsOfType<trainyard_maruta>();

        //its done on all the Maruta objects not on these parent ones
        foreach (trainyard_maruta item in tyMaruta_scripts)
        {
            item.Start_Levitate();
        }

        foreach (GameObject item in activateObjects)
        {
            item.SetActive(true);
        }
    }
}
