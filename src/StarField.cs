using UnityEngine;

public class StarField : MonoBehaviour
{
    public GameObject star;
    float range = 50f;

	// Use this for initialization
	void Awake ()
    {
        for (int i = 0; i < 1000; i++)
        {
            GameObject tempStar = Instantiate(star);
            tempStar.transform.parent = transform;
            tempStar.transform.position = new Vector3(Random.Range(-range, range), Random.Range(-range, range), Random.Range(0, range));
        }
	}

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update ()
    {
        
	}
}
