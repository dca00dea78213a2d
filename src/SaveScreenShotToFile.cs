using UnityEngine;

public class SaveScreenShotToFile : MonoBehaviour
{
	public GameObject disableObj;
	public int picNum = 1;
	public bool takeAPic;

	int frameCounter;
    public string folder_String;

		// Start is called before the first frame update
	void Start()
	{
	}
}
