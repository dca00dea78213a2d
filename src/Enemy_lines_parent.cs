/*
 * Coordinates an enemy's enemy_lines children and holds its detection state. FixedUpdate refreshes
 * one child every third physics step in round-robin order, and UpdatePlayerLocation marks the
 * player as detected for one fixed step. CubeMover reads playerDetected and seeingDummy to decide
 * whether the player is spotted.
 */
using UnityEngine;
using System.Collections;

public class Enemy_lines_parent : MonoBehaviour {

	public Vector3 playerLastLocation;
    public bool playerDetected;
	public float lastAngle;

    enemy_lines[] enemy_lines_children;
    int currentLineNum = 0;

    private GameObject player_obj;
    private LineRenderer lr;

    public bool seeingDummy = true;

	private Transform playerTrans;
	private Transform thisTrans;

    static float coroutineCheckerTime = 2.0f;
    float coroutineChecker = 0;
    bool coroutineRunning;
	Coroutine UpdateLines_Coroutine;

	/// <summary>
	/// With 3, each child is refreshed once every 3 times the number of children physics steps; for
	/// example, 4 children are each refreshed every 12 steps.
	/// </summary>
	static int lineUpdateFrequency = 3;
	int lineUpdateCounter;

	void Awake () {
		player_obj = GameObject.FindGameObjectWithTag ("Player");
		playerTrans = player_obj.transform;
	}

	public Transform Return_PlayerTrans()
	{
		return playerTrans;
	}

    // Use this for initialization
    void Start () {
        enemy_lines_children = GetComponentsInChildren<enemy_lines>();
		thisTrans = this.transform;

		float val = 0.7f;
		Color shade = new Color(val,val,val,0.5f);

        lr = gameObject.AddComponent<LineRenderer>();

        lr.material = new Material(Shader.Find("Sprites/Default"));
		// Holds one point for each child plus two; every point starts at zero and the renderer
		// starts disabled.
		lr.positionCount = enemy_lines_children.Length + 2;
        lr.useWorldSpace = true;
		lr.startColor = shade;
		lr.endColor = shade;
		float thickness = 0.03f;
		lr.startWidth = thickness;
		lr.endWidth = thickness;

		for (int i = 0; i < lr.positionCount; i++) {
			lr.SetPosition (i, Vector3.zero);
		}
        lr.enabled = false;

		// A random starting count spreads out the refresh steps of different enemies.
		lineUpdateCounter = (int)Random.Range (0f, lineUpdateFrequency);
    }

	IEnumerator UpdateLines()
	{
		bool truth = true;
		float distToPlayer = 0;
		// The wait is one 60 fps frame times a tenth... of a fifth of the distance to the player,
		// clamped to 1..50 frames; for example, 100 units gives 20 frames, about 0.33 seconds.
		float timeStep = 0.0166666668f; //60fps
		float waitTime = 1f;
		while(truth)
		{
			distToPlayer = Vector3.Distance(thisTrans.position, playerTrans.position);
			distToPlayer *= 0.2f;
			distToPlayer = Mathf.Clamp (distToPlayer, 1, 50);
			waitTime = timeStep * distToPlayer;

			CheckLine_IncrementIndex ();

			coroutineRunning = true;
			yield return new WaitForSecondsRealtime (waitTime);
		}
	}

	void FixedUpdate () {

		lineUpdateCounter++;
		if (lineUpdateCounter >= lineUpdateFrequency) {
			CheckLine_IncrementIndex ();
			lineUpdateCounter = 0;
		}

	}

	/// <summary>
	/// Refreshes the current child and moves to the next, wrapping to 0 after the last; it expects
	/// at least one enemy_lines child.
	/// </summary>
	public void CheckLine_IncrementIndex()
	{
		enemy_lines_children [currentLineNum].LineUpdate ();
		currentLineNum++;
		if (currentLineNum >= enemy_lines_children.Length) {
			currentLineNum -= enemy_lines_children.Length;
		}
	}

	public void CheckDummyTrue(bool dummyBool)
	{
		seeingDummy = dummyBool;
	}

    /// <summary>
    /// Each call restarts the detection timer, so playerDetected stays true for as long as calls
    /// keep coming.
    /// </summary>
    public void UpdatePlayerLocation(Vector3 loc, float angle)
    {
		playerLastLocation = loc;
		lastAngle = angle;

        //resetting timer
        StopAllCoroutines();
        StartCoroutine(PlayerDetectedTimer());

		seeingDummy = true;

    }
    IEnumerator PlayerDetectedTimer()
    {
        playerDetected = true;
        yield return new WaitForSeconds(Time.fixedDeltaTime);
        playerDetected = false;
        yield return null;
    }

	public void Unhack_GradualLine()
	{
        foreach (enemy_lines it in enemy_lines_children) {
			it.Start_GradualIncrease ();
            it.LineUpdate();
        }
	}
	public void LinesLengthsToFull()
	{
		foreach(enemy_lines it in enemy_lines_children)
		{
			it.LineLengthToFull ();
		}
	}
	public void UpdateLineViz()
	{
		
	}
}
