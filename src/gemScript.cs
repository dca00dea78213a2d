/*
 * A collectible that starts at a random yaw and turns one degree per frame. When it touches the
 * player, it adds 10 to the saved gems count, updates the counter text, plays its sound from the
 * start and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class gemScript : MonoBehaviour
{
    static Vector3 spinVector = new Vector3(0, 1, 0);

    public Text gemUI_textComp;
    public AudioSource gemSound;

    void Start ()
    {
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, Random.Range(0f, 360f), transform.localEulerAngles.z);

    }

    void Update ()
    {
        transform.localEulerAngles += spinVector;

    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            int gemCount;

            gemCount = PlayerPrefs.GetInt("gems") + 10;
            PlayerPrefs.SetInt("gems", gemCount);
            gemUI_textComp.text = gemCount.ToString();
            gemSound.time = 0;
            gemSound.Play();
            Destroy(gameObject);
        }
    }
}
