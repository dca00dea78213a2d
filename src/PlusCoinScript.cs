/*
 * A pickup that spins about its vertical axis. On first contact with the Player-tagged object it
 * shows an upgrade message and adds one to the saved survey point count. It then records its own
 * collected flag, shrinks and fades out, and deactivates itself. The flag key combines a fixed
 * prefix with number, so each pickup needs a distinct number; a pickup whose flag is already 1
 * deactivates itself in Start and never appears again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlusCoinScript : MonoBehaviour
{
    private BoxCollider boxCol;
    public GameObject canvasObj;
    public Text canvas_text;
    private float yAngle;
    private Transform childMeshObj_trans;
    private GameObject player;
    public int number;
    private string saveString;
    private GameObject spriteObj;

    // Use this for initialization
    private void Start()
    {
        canvasObj.SetActive(false);
        boxCol = GetComponent<BoxCollider>();
        childMeshObj_trans = transform.GetChild(0);
        canvas_text = canvasObj.transform.GetChild(0).GetComponent<Text>();
        player = GameObject.FindGameObjectWithTag("Player");
        saveString = "plusCoin_" + number.ToString();
        // PlayerPrefs.GetInt returns 0 for a missing key, so pickups that were never collected
        // stay active.
        if (PlayerPrefs.GetInt(saveString) == 1)
        {
            gameObject.SetActive(false);
        }
        spriteObj = transform.GetChild(2).gameObject;
    }

    // Update is called once per frame
    private void Update()
    {
        yAngle += Time.deltaTime * 75;
        gameObject.transform.localEulerAngles = new Vector3(gameObject.transform.localEulerAngles.x, yAngle, 0);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Disabling the collider first keeps a second trigger entry from starting the
            // coroutine again and counting the point twice.
            boxCol.enabled = false;
            canvas_text.text = "UPGRADE ++";
            canvasObj.SetActive(true);
            spriteObj.SetActive(false);
            StartCoroutine(Collected());
        }
    }

    private IEnumerator Collected()
    {
        PlayerPrefs.SetInt("surveyPoints", PlayerPrefs.GetInt("surveyPoints") + 1);
        PlayerPrefs.SetInt(saveString, 1);

        Vector3 startPos = childMeshObj_trans.transform.position;
        for (float i = 1; i > 0; i -= 0.002f)
        {
            childMeshObj_trans.localScale = new Vector3(i, i, i);
            childMeshObj_trans.transform.position = Vector3.Lerp(startPos - new Vector3(0, -2, 0), startPos, i);
            canvas_text.color = new Color(1, 1, 1, i);
            yield return new WaitForFixedUpdate();
        }
        canvasObj.gameObject.SetActive(false);
        gameObject.SetActive(false);
        yield return null;
    }
}
