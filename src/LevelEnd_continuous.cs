/*
 * Unlocks this object once every security terminal in its level section is unlocked, or once a
 * laser puzzle overrides them. Unlocking switches the object's layer and materials, spins the pipe
 * and plays a sound. Awake collects the terminals and doors from the surrounding hierarchy and
 * builds a ring LineRenderer, and Update polls the terminals each frame and then grows a fading
 * ring around this object until the player comes close. ReLock restores the locked state, and
 * FetchTerminals gathers every collectible in the scene before relocking. levelTimer runs while
 * startDoor reports return_firstEntered and endDoor does not.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelEnd_continuous : MonoBehaviour
{
    public GameObject[] terminals;
    private SecurityTerminal[] terminals_scripts;
    private GameObject player;
    private Material lockedMat;
    public Material unlockMat;
    public GameObject pipeParent;
    public bool unlocked;
    private bool matChanged;
    private static float lrRadiusMinimum = 2.0f;
    private static float lrRadiusThreshold = 20.0f;
    private static float lrRadius_speed = 8.0f;
    private static float lrHeight = 0.3f;
    private static float playerDistanceThresh = 2.0f;
    public MeshRenderer[] greenMats;
    private const int lrVertexCount = 64;
    private LineRenderer lr;
    private float lrRadius;
    private const float lrWidth = .05f;
    private Color lrColor;
    private Vector3 thisPos;
    private bool seen;
    private bool memoryLevel;
    private doorScript startDoor;
    private doorScript endDoor;
    public float levelTimer;
    private bool noEnemiesLevel;
    private AudioScript audioScript;
    private bool laserUnlocked;

    void Awake()
    {
        List<GameObject> tempList = new List<GameObject>();
        foreach (GameObject item in GameObject.FindGameObjectsWithTag("Collectible"))
        {
            // Keeps only collectibles whose parent is this object's great-grandparent, so
            // terminals from other level sections are left out.
            if (transform.parent.transform.parent.transform.parent == item.transform.parent)
            {
                tempList.Add(item);
            }
        }
        terminals = tempList.ToArray();
        terminals_scripts = new SecurityTerminal[terminals.Length];
        for (int i = 0; i < terminals.Length; i++)
        {
            terminals_scripts[i] = terminals[i].GetComponent<SecurityTerminal>();
        }

        // Captures the first renderer's current material so ReLock can restore it after Unlock
        // swaps in unlockMat.
        lockedMat = greenMats[0].material;
        gameObject.layer = 13;

        if (SceneManager.GetActiveScene().name.Contains("memory"))
        {
            memoryLevel = true;
            Destroy(transform.GetChild(0).gameObject);
            Destroy(transform.GetChild(1).gameObject);
        }
        else
        {
            lr = gameObject.AddComponent<LineRenderer>();
        }
        try
        {
            // If the hierarchy lacks this child, the exception is swallowed and startDoor stays
            // null.
            startDoor = transform.parent.parent.GetChild(1).GetChild(0).GetComponent<doorScript>();
        }
        catch (Exception)
        {
        }
        try
        {
            // The Destroy calls above are deferred to the end of the frame, so in a memory level
            // index 2 still addresses the original third child.
            endDoor = transform.GetChild(2).GetComponent<doorScript>();
        }
        catch (Exception)
        {
        }
        if (transform.parent.parent.parent.name.Contains("jail"))
        {
            noEnemiesLevel = true;
        }

        // This has to run before LR_Setup, which points lr at a renderer on a new child; the
        // component added to this object would otherwise stay enabled.
        if (lr != null)
        {
            lr.enabled = false;
        }

        LR_Setup();
    }

    void LR_Setup()
    {
        GameObject tempLineHead = new GameObject("LineChild");
        tempLineHead.transform.parent = transform;
        lr = tempLineHead.AddComponent<LineRenderer>();
        lr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        lr.receiveShadows = false;
        // There are 64 vertices, and Update spaces them over 63 intervals, so the first and last
        // vertices coincide and close the circle.
        lr.positionCount = lrVertexCount;
        lr.SetWidth(lrWidth, lrWidth);
        lr.material = new Material(Shader.Find("Sprites/Default"));
        for (int i = 0; i < lr.positionCount; i++)
        {
            lr.SetPosition(i, Vector3.zero);
        }

        lrColor = new Color(1, 1, 1, 0.7f);
        lr.SetColors(lrColor, lrColor);

        thisPos = transform.position;

        player = GameObject.FindGameObjectWithTag("Player");

        lrRadius = lrRadiusMinimum;
    }

    void Start()
    {
        audioScript = GameObject.FindGameObjectWithTag("AudioFolder").GetComponent<AudioScript>();
    }

    public void FetchTerminals()
    {
        List<GameObject> tempTerminalList = new List<GameObject>();
        foreach (GameObject item in GameObject.FindGameObjectsWithTag("Collectible"))
        {
            tempTerminalList.Add(item);
        }
        terminals = tempTerminalList.ToArray();
        terminals_scripts = new SecurityTerminal[terminals.Length];
        for (int i = 0; i < terminals.Length; i++)
        {
            terminals_scripts[i] = terminals[i].GetComponent<SecurityTerminal>();
        }

        player = GameObject.FindGameObjectWithTag("Player");
        ReLock();
    }

    void Update()
    {
        // unlocked becomes true only if the loop finds no locked terminal, or at once under the
        // laser override. With no terminals the loop body never runs and unlocked keeps its
        // previous value.
        foreach (SecurityTerminal terminal in terminals_scripts)
        {
            if (terminal.unlocked == false && !laserUnlocked)
            {
                unlocked = false;
                break;
            }
            else
            {
                unlocked = true;
            }
        }
        // matChanged limits Unlock to once per lock cycle; ReLock clears it.
        if (unlocked == true && matChanged == false)
        {
            Unlock();
            matChanged = true;
        }

        if (unlocked == true && seen == false)
        {
            float tempDist = Vector3.Distance(ZeroYVect(transform.position), ZeroYVect(player.transform.position));
            // This is a triangular fade over the ring's growth. The midpoint is (20+2)/2 = 11, so
            // radius 2 gives 0.2, radius 11 gives 1.1 (clamped to 0.5) and radius 20 gives 0.2
            // again.
            float tempAlpha = ((lrRadiusThreshold + lrRadiusMinimum) / 2 - Mathf.Abs((lrRadiusThreshold + lrRadiusMinimum) / 2 - lrRadius)) / 10;
            // Within 4 units of the player, distance sets the fade instead: 3 units gives 0.5, 2.5
            // gives 0.25, and anything under 2 clamps to 0.
            if (tempDist < playerDistanceThresh + 2)
            {
                tempAlpha = (tempDist - playerDistanceThresh) / 2;
            }
            tempAlpha = Mathf.Clamp(tempAlpha, 0.0f, 0.5f);
            lrColor = new Color(1, 1, 1, tempAlpha);
            lr.SetColors(lrColor, lrColor);

            if (memoryLevel == false)
            {
                lr.enabled = true;
            }
            // seen latches, so the ring stays off until ReLock clears it.
            if (tempDist < playerDistanceThresh)
            {
                seen = true;
                lr.enabled = false;
            }

            // At 8 units per second the radius goes from 2 to 20 in 2.25 s, then restarts with a
            // sound.
            lrRadius += Time.deltaTime * lrRadius_speed;

            if (lrRadius > lrRadiusThreshold)
            {
                lrRadius = lrRadiusMinimum;
                audioScript.PlayFinishedRingSound();
            }
            for (int i = 0; i < lrVertexCount; i++)
            {
                Vector3 tempLinePos;
                tempLinePos = new Vector3(Mathf.Cos((2 * Mathf.PI) / (lrVertexCount - 1) * i) * lrRadius + thisPos.x, lrHeight, Mathf.Sin((2 * Mathf.PI) / (lrVertexCount - 1) * i) * lrRadius + thisPos.z);
                lr.SetPosition(i, tempLinePos);
            }
        }

        ///CHECK LEVEL TIMER

        if (noEnemiesLevel == false && startDoor.return_firstEntered() && !endDoor.return_firstEntered())
        {
            // Unscaled time keeps counting while Time.timeScale is reduced or zero.
            levelTimer += Time.unscaledDeltaTime;
        }
    }

    Vector3 ZeroYVect(Vector3 pos_arg)
    {
        return new Vector3(pos_arg.x, 0, pos_arg.z);
    }

    public void LaserPuzzle_OverrideUnlock()
    {
        // ReLock does not clear laserUnlocked, so after an override the next Update sets unlocked
        // again and Unlock runs again.
        unlocked = laserUnlocked = true;
    }

    void Unlock()
    {
        gameObject.layer = 21;
        foreach (MeshRenderer mat in greenMats)
        {
            mat.material = unlockMat;
        }
        StartCoroutine(SpinLockCyl());
        audioScript.PlayFinishedRingSound();
    }

    public void ReLock()
    {
        if (memoryLevel == false)
        {
            gameObject.layer = 13;
            unlocked = false;
            matChanged = false;
            foreach (MeshRenderer mat in greenMats)
            {
                mat.material = lockedMat;
            }
            // Stopping SpinLockCyl first keeps it from writing a new angle after the rotation is
            // reset below.
            StopAllCoroutines();
            pipeParent.transform.localEulerAngles = new Vector3(0, 0, 0);

            seen = false;
            if (lr != null)
            {
                lr.enabled = false;
            }
        }
    }

    IEnumerator SpinLockCyl()
    {
        // Steps i = 0..100 map to 0..180 degrees about Y (i = 50 gives 90). count is a float, so i
        // / count is not integer division. Each step waits the current frame's deltaTime, so the
        // turn lasts about 101 frames.
        float count = 100;
        float angle = 0;

        for (int i = 0; i <= count; i++)
        {
            angle = Mathf.Lerp(0, 180, i / count);
            pipeParent.transform.localEulerAngles = new Vector3(0, angle, 0);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        yield return null;
    }
}
