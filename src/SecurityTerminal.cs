/*
 * Runs one hackable terminal. Each frame it measures the player's distance. While the player is in
 * range and holds the hack button, it raises a hack percentage, draws flickering link lines and
 * sends a nearby bot toward the player. Once the rounded percentage reaches 99, it freezes time,
 * loads a mini-game scene additively and polls it until that scene reports unlocked or killed; it
 * then marks the terminal unlocked or relocks it. A fixed-length history of percentage, mini-game
 * and unlocked flags is shifted every physics step, so InitiateRecall can restore an earlier step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;                                                               //for UI 

public class SecurityTerminal : MonoBehaviour {
    /// <summary>
    /// Point count of the hack line renderer. Start replaces this default with n*n*n+10, where n is
    /// the number of grouped terminals.
    /// </summary>
    int lineCount = 12;
    /// <summary>
    /// Height used for line endpoints at terminals; endpoints at the device, bots and end goal use
    /// 0.6 instead.
    /// </summary>
    float lineHeight = 3.3f;
    /// <summary>
    /// Hack progress. Update clamps it to 0..99, so only the mini-game success path sets it to 100.
    /// </summary>
    float percentage;
    float dotLerp;
    GameObject player;
    GameObject endPyramid;
    GameObject transferDot;
    GameObject nearBot;

    PlayerSkills skill_script;
    float distance;
    float distanceThreshold;
    float hackSpeedMultiplier;
    public GameObject lockImage_obj;
    public GameObject percentageText_obj;
    public Image lockImage;
    public Text percentageText;
    public Sprite unlockSprite;
    public Sprite lockedSprite;
    public bool unlocked;
    LineRenderer lr;
    SpriteRenderer sr;
    /// <summary>
    /// Set on the first hack press. It decides between the "start" and "resume" sounds, and ReLock
    /// clears it.
    /// </summary>
    bool started;
    public bool unlocking;
    public GameObject audio_engage;
    public GameObject audio_loop;
    public GameObject audio_done;
    AudioSource hack_engage;
    AudioSource hack_loop;
    AudioSource hack_done;
    UI_script ui_script_instance;
    GameObject CanvasObj;

    float circleAnimationSpeed = 2;

    bool endPyramidUnlocked;
    /// <summary>
    /// Objects tagged Collectible that share this terminal's parent, filled once in Start.
    /// </summary>
    List<GameObject> terminal_objects = new List<GameObject>();
    SecurityTerminal[] terminal_scripts;

    AudioScript audioScript;
    public GameObject AI_text_obj;
    Text AI_text_comp;
    bool AI_text_shown;
    string hackingText;
    string finishedText;
    hackButton hackButton_script;

    LineRenderer circle_1, circle_2, circle_3;
    static int circlePoints = 30;
    float secondCircleDist;
    float thirdCircleDist;
    Color activeColor;
    Color disabledColor;
    Vector3 terminalPos;
    [SerializeField]
    float[] pastPercentages;
    float destPercentage;
    bool recalling;
    bool[] pastMiniGames;
    bool[] pastUnlockedBools;
    /// <summary>
    /// Default length only; ResetPastFrames replaces it with the value from Input_script before
    /// allocating the buffers.
    /// </summary>
    int pastFrames = 450;
    float recallFrameCount;
    string text_arg;
    char[] charArray;
    public GameObject activatableObject;
    public GameObject hackSprite;
    SpriteRenderer hackSprite_sr;
    float hackCircleFullScale;
    float hackCirlceStartSize;
    public GameObject spinningObj;
    float top_spinAngle;
    static float top_spinSpeed_slow = 50;
    static float top_spinSpeed_fast = 175;

    GameObject[] enemies;
    enemySc[] enemies_scripts;
    bool helpHackedObject;
    float levelSize = 40;

    public bool sentHackSOSsignal;
    public GameObject notifiedNearBot;
    bool endHack;
    float endHackCounter;
    Input_script input_script;
    bool dreamMode;
    bool dummyPlaced;
    dummyPlayer_script dummy_script;

    GameObject hackDeviceModel;
    CubeMover player_script;
    bool miniGameLoaded;
    public Vector3 hackedObject_location = Vector3.zero;    //used for PlayerSkills, when player hacks this object
    float nearbotTimer;
    public bool notifyNearBotEnabled = true;
    public Material hackLine_mat;
    bool audioAlreadyFading;

    public string audioCommand;

    /// <summary>
    /// Gathers scene objects by tag, groups sibling terminals, builds the line renderer and range
    /// circles, and allocates the history buffers. Update depends on every reference set here.
    /// </summary>
    void Start() {

        input_script = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Input_script>();
        dreamMode = input_script.CheckDreamMode();
        recallFrameCount = input_script.GetRecallFrameCount();
        // Bots are gathered first. notifiedNearBot then defaults to this object, so
        // DrawEndHack_LineToRobot has an endpoint even if no bot was ever notified.
        SetUpNearBots();
        notifiedNearBot = this.gameObject;

        player = GameObject.FindGameObjectWithTag("Player");
        endPyramid = GameObject.FindGameObjectWithTag("End");
        CanvasObj = GameObject.FindGameObjectWithTag("UI");

        player_script = player.GetComponent<CubeMover>();
        hackDeviceModel = GameObject.FindGameObjectWithTag("HackDeviceModel");

        skill_script = player.GetComponent<PlayerSkills>();

        //find other terminals
        GameObject[] terminals = GameObject.FindGameObjectsWithTag("Collectible");
        foreach (GameObject obj in terminals) {
            // Grouping needs the same parent and a parent whose name contains "Scene". Otherwise
            // the list stays empty, and lineCount falls to 10.
            if (obj.transform.parent == this.transform.parent && this.transform.parent.name.Contains("Scene")) {
                terminal_objects.Add(obj);
            }
        }
        // Leaves room for DrawLinkToPlayer, which writes n*(2+2n)+2 points. For n = 3: 27+10 = 37
        // points allocated, 26 written by the terminal network.
        lineCount = terminal_objects.Count * terminal_objects.Count * terminal_objects.Count + 10;//lines required to draw all the terminals
        terminal_scripts = new SecurityTerminal[terminal_objects.Count];
        int index = 0;
        foreach (GameObject t in terminal_objects) {
            terminal_scripts[index] = t.GetComponent<SecurityTerminal>();
            index++;
        }

        distanceThreshold = 3;
        hackSpeedMultiplier = 20;

        // The transfer dot is expected to be the terminal's second child.
        transferDot = transform.GetChild(1).gameObject;
        sr = transferDot.GetComponent<SpriteRenderer>();

        hackSprite_sr = hackSprite.GetComponent<SpriteRenderer>();
        hackCircleFullScale = 1.12f;
        hackCirlceStartSize = 0.35f;

        GameObject lr_child = new GameObject("LR_Child");
        lr_child.transform.parent = transform;
        lr_child.transform.localPosition = Vector3.zero;

        // Any LineRenderer on the terminal itself is removed, and a fresh one is added on a child
        // placed at local origin.
        Destroy(GetComponent<LineRenderer>());
        lr = lr_child.AddComponent<LineRenderer>();
        lr.material = hackLine_mat;
        lr.positionCount = lineCount;
        lr.SetWidth(0.015f, 0.015f);
        for (int i = 0; i < lr.positionCount; i++) {
            lr.SetPosition(i, Vector3.zero);        //make sure to fill line space with 0s to start
        }

        hack_engage = audio_engage.GetComponent<AudioSource>();
        hack_loop = audio_loop.GetComponent<AudioSource>();
        hack_done = audio_done.GetComponent<AudioSource>();
        ui_script_instance = GameObject.FindGameObjectWithTag("UI").GetComponent<UI_script>();

        // Only builds strings, so it can run before AI_text_comp is assigned below.
        SetAIText();

        audioScript = GameObject.FindGameObjectWithTag("AudioFolder").GetComponent<AudioScript>();
        AI_text_comp = AI_text_obj.GetComponent<Text>();
        hackButton_script = GameObject.FindGameObjectWithTag("hackButton").GetComponent<hackButton>();
        terminalPos = this.transform.position;
        //initialize with object's initial position

        CreateCircles();

        ResetPastFrames();
        // The locked sprite is taken from whatever the image shows at start, so ReLock and recall
        // restore that same sprite.
        lockedSprite = lockImage.sprite;

        dummy_script = GameObject.FindGameObjectWithTag("dummyPlayer").GetComponent<dummyPlayer_script>();
    }

    /// <summary>
    /// Public so the history can be resized and cleared from outside. Every slot starts at 0%, no
    /// mini-game loaded, and locked.
    /// </summary>
    public void ResetPastFrames() {
        input_script = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Input_script>();
        pastFrames = input_script.GetPastFrames();
        pastPercentages = new float[pastFrames];
        pastMiniGames = new bool[pastFrames];
        pastUnlockedBools = new bool[pastFrames];
        for (int i = 0; i < pastPercentages.Length; i++) {
            pastPercentages[i] = 0.0f;
            pastMiniGames[i] = false;
            pastUnlockedBools[i] = false;
        }
    }

    /// <summary>
    /// Records history only outside recall. The current state is written to the last slot, then
    /// every slot copies its right neighbour, and the oldest value drops off index 0. Example with
    /// length 3: [a,b,c] plus current d gives [a,b,d] and then [b,d,d].
    /// </summary>
    void FixedUpdate() {
        if (!recalling) {   //only record history when not recalling
            pastPercentages[pastPercentages.Length - 1] = percentage;
            pastMiniGames[pastMiniGames.Length - 1] = miniGameLoaded;
            pastUnlockedBools[pastUnlockedBools.Length - 1] = unlocked;
            for (int i = 0; i < pastPercentages.Length - 1; i++) {
                pastPercentages[i] = pastPercentages[i + 1];
                pastMiniGames[i] = pastMiniGames[i + 1];
                pastUnlockedBools[i] = pastUnlockedBools[i + 1];
            }
        }
    }

    void Update() {
        nearbotTimer += Time.deltaTime;
        // Alpha pulses between 0.03 and 0.13, giving the idle circles a faint breathing effect.
        disabledColor = new Color(1, 1, 1, Mathf.Sin(Time.time * 3) * 0.05f + 0.08f);
        // Overwritten every frame from the player's skills, so the value 20 set in Start only
        // lasts until the first Update.
        hackSpeedMultiplier = skill_script.RobotHackSpeed();
        distance = Vector3.Distance(player.transform.position, transform.position);

        // Hidden by default and re-enabled below only while the player is in range of a locked
        // terminal outside recall.
        hackSprite_sr.enabled = false;
        //if in range of terminal
        if (distance < distanceThreshold && !unlocked && !recalling) {
            AnimateSecondCircle();

            hackSprite_sr.enabled = true;
            // Scale grows linearly from 0.35 at 0% to 1.12 at 100%. At 99% it is 0.77*0.99+0.35 ≈
            // 1.11.
            hackSprite.transform.localScale = new Vector3((hackCircleFullScale - hackCirlceStartSize) * percentage / 100 + hackCirlceStartSize,
                                                          (hackCircleFullScale - hackCirlceStartSize) * percentage / 100 + hackCirlceStartSize, 1);

            // The timeScale check keeps hacking from advancing while the mini-game holds time at
            // 0.
            if (hackButton_script.pressed && Time.timeScale > 0) {        //if hacking, play laser sounds
                if (started && !miniGameLoaded) {
                    PlayHack("resume");
                }
                if (!started) {
                    if (!miniGameLoaded) {
                        PlayHack("start");
                    }
                    // Checks the end-goal condition on the first press of each hack attempt.
                    CountHackedTerminals();
                    started = true;
                }
                if (Time.timeScale > 0 && player_script.alive) {     //dont update if time frozen, or if player dead
                    // With a multiplier of 20 at 60 fps, each frame adds about 20*0.0167*0.395 ≈
                    // 0.13, so reaching 99 takes roughly 750 frames, about 12.5 s.
                    percentage += Time.deltaTime * hackSpeedMultiplier * Random.Range(.39f, .4f);
                }
                top_spinAngle += Time.deltaTime * top_spinSpeed_slow;
            }
            // The clamp at 99 leaves the final step to the mini-game.
            percentage = Mathf.Clamp(percentage, 0, 99);
            float rounded_percentage = Mathf.Round(percentage);//round off percentage for visual only
            percentageText.text = rounded_percentage.ToString() + "%";

            // Mathf.Round rounds halves to even, so 98.5 still counts as 98, and the mini-game
            // starts only above that.
            if (rounded_percentage < 99) {              //if not unlocked yet
                if (hackButton_script.pressed) {
                    DrawLinkToPlayer(distance);
                    //handle bringing bots to player
                    if (enemies.Length > 0 && notifyNearBotEnabled && nearbotTimer > 2) {//if there are bots in scene and at least 2 seconds passed since last notifying nearby bot
                        NotifyNearBot();
                        nearbotTimer = 0;
                    }
                } else {
                    DrawLinkToPlayer_NotHacking();
                    // Releasing the button clears the SOS flag, so it is set again only after the
                    // next threshold crossing.
                    sentHackSOSsignal = false;
                }
                unlocking = true;
            }
            // miniGameLoaded blocks a second launch on later frames while percentage stays at 99.
            // ReLock clears it after a failure.
            if (rounded_percentage >= 99 && !miniGameLoaded) {
                if (!sentHackSOSsignal) {
                    sentHackSOSsignal = true;
                }
                if (!unlocked) {
                    // Stops the text typing and shuffling loops, which restart themselves, before
                    // the load coroutine is started.
                    StopAllCoroutines();
                }
                PlayerPrefs.SetInt("DoorTerminal", 1);              //prepare and set playerprefs so when minigame ends, it returns to THIS terminal
                PlayerPrefs.SetInt("surveyStationNum", PlayerPrefs.GetInt("combinedLoadPoint") + 1);    //station of this level; survey entry 0 is the question count
                StartCoroutine(Load_One_MiniGameScene());
                miniGameLoaded = true;
            }
        }

        // Runs both when out of range and, once unlocked, even when in range. The hack loop sound
        // is paused in either case.
        if (distance >= distanceThreshold || unlocked) {              //if not in terminal range
            PlayHack("pause");
            unlocking = false;
            sentHackSOSsignal = false;
            if (!unlocked) {
                CutLinkToPlayer();
            }
            // After unlocking, the line is redrawn to the notified bot for 5 seconds and then
            // hidden. endHack keeps it hidden afterwards.
            if (!endHack && unlocked) {
                DrawEndHack_LineToRobot();
                endHackCounter += Time.deltaTime;
                if (endHackCounter > 5) {
                    lr.enabled = false;
                    endHack = true;
                }
            }
            if (unlocked) {
                top_spinAngle += Time.deltaTime * top_spinSpeed_fast;
                EliminateCircles();
            } else {
                DisableCircles();
            }
        }

        // The loop sound pauses whenever the button is up, whatever the range.
        if (!hackButton_script.pressed) {
            PlayHack("pause");
        }

        if (distance < distanceThreshold) {
            AI_text_comp.enabled = true;
        } else {
            AI_text_comp.enabled = false;
        }

        // Keeps the angle within 0..360 so it does not grow without bound.
        if (top_spinAngle > 360)
            top_spinAngle -= 360;
        spinningObj.transform.localEulerAngles = new Vector3(0, top_spinAngle, 0);

        if (!player_script.alive) {
            CutLinkToPlayer();
        }
    }

    /// <summary>
    /// Waits in realtime until any loaded copy of the scene at build index 10 is gone, then loads
    /// it additively. Realtime waits are used because timeScale may already be 0.
    /// </summary>
    IEnumerator Load_One_MiniGameScene() {
        while (SceneManager.GetSceneByBuildIndex(10).isLoaded) {
            yield return new WaitForSecondsRealtime(.0166667f);
        }
        SceneManager.LoadSceneAsync(10, LoadSceneMode.Additive);
        StartCoroutine(MiniGameChecker());

    }

    /// <summary>
    /// Holds time at 0 and waits until the mini-game's BlockStealth_parent_script exists. It then
    /// checks it every frame. Killed fails the mini-game, closes the station canvas, relocks the
    /// terminal and clears perfect hacking on the exit door. Unlocked finishes the hack.
    /// </summary>
    IEnumerator MiniGameChecker() {
        Time.timeScale = 0;
        hack_loop.Stop();
        yield return new WaitForSecondsRealtime(.1f);
        BlockStealth_parent_script block_script = FindObjectOfType<BlockStealth_parent_script>();
        while (block_script == null) {//check if block_script was found yet
            yield return new WaitForSecondsRealtime(.0166667f);
            block_script = FindObjectOfType<BlockStealth_parent_script>();
        }
        // Leaves recall without its exit sound, then forces time back to 0 and matches the audio
        // pitch, because leaving recall may change both.
        input_script.ExitRecall(false);//dont play exit sound
        Time.timeScale = 0;
        input_script.SetAudioPitch(Time.timeScale);
        while (!block_script.unlocked && block_script != null) {
            yield return new WaitForEndOfFrame();
            if (block_script.killed) {

                FindObjectOfType<LightShow>().Fail_MiniGame();
                yield return new WaitForSecondsRealtime(1);
                FindObjectOfType<InfoStation_Canvas_script>().Exit();
                ReLock();
                Find_ExitDoor_In_SameScene();
                yield break;
            }
        }
        if (block_script == null) {
            ReLock();
            Find_ExitDoor_In_SameScene();
            yield break;
        }
        // Success path: the activatable object is shown, the end-goal check runs again, and the
        // recall meter is refilled.
        if (block_script.unlocked) {
            unlocked = true;
            ShowFinishedText();
            if (activatableObject != null)
                activatableObject.SetActive(true);
            CountHackedTerminals();
            lockImage.sprite = unlockSprite;
            FindObjectOfType<InfoStation_Canvas_script>().Exit();
            print("when is blockscript finished");

            input_script.Full_RecallMeter();

            PlayHack("finish");
            audioScript.Play_MinigameComplete();
            percentage = 100;
            percentageText.text = "100%";
            // The newest history slot is overwritten directly because FixedUpdate may not have
            // recorded the 100% state before a recall reads it.
            pastPercentages[pastPercentages.Length - 1] = 100;
            pastMiniGames[pastMiniGames.Length - 1] = true;
            pastUnlockedBools[pastUnlockedBools.Length - 1] = true;
        }
    }
    /// <summary>
    /// Returns the terminal to its never-hacked state. Clearing miniGameLoaded lets the mini-game
    /// launch again on the next threshold crossing.
    /// </summary>
    public void ReLock() {
        percentage = 0;
        unlocked = false;
        endHack = false;
        dummyPlaced = false;
        started = false;
        endHackCounter = 0;
        lockImage.sprite = lockedSprite;
        percentageText.text = string.Empty;
        miniGameLoaded = false;
    }

    /// <summary>
    /// Reads the unlocked flag of every grouped terminal. When none is locked, it unlocks the end
    /// goal once; endPyramidUnlocked guards against repeat calls.
    /// </summary>
    void CountHackedTerminals() {//this counts number of unlocked terminals
        int lockedCount = 0;
        int unlockedCount = 0;
        foreach (GameObject t in terminal_objects) {
            if (t.GetComponent<SecurityTerminal>().unlocked == false) {
                lockedCount++;
            } else {
                unlockedCount++;
            }
        }
        if (lockedCount == 0 && endPyramidUnlocked == false && endPyramid != null) {   //all terminals in this scene are unlocked, unlock the end goal
            endPyramid.GetComponent<EndGoal>().Unlock();
            endPyramidUnlocked = true;
        }
    }

    /// <summary>
    /// The first half of the points creep away from the terminal in small random steps. The second
    /// half all sit on the hack device, so the line shows one jittery strand between them.
    /// </summary>
    public void DrawLinkToPlayer_NotHacking() {
        Vector3 hackDevicePos = new Vector3(hackDeviceModel.transform.position.x, 0.6f, hackDeviceModel.transform.position.z);
        Vector3 terminalPos = new Vector3(transform.position.x, lineHeight, transform.position.z);
        Vector3 offset = new Vector3(Random.Range(0.0f, 0.1f), 0.0f, Random.Range(0.0f, 0.1f));

        for (int i = 0; i < lineCount; i++) {
            if (i < lineCount / 2) {
                offset = new Vector3(Random.Range(0.0f, 0.01f), 0.0f, Random.Range(0.0f, 0.01f));
                terminalPos += offset;
                lr.SetPosition(i, terminalPos);
            } else {
                lr.SetPosition(i, hackDevicePos);
            }
        }
        lr.enabled = true;
    }

    /// <summary>
    /// First fills every point in a repeating pattern of terminal, device and bot (or terminal
    /// again when there is no bot). The terminal network then overwrites points from index 0. With
    /// 3 terminals and 37 points, indices 0..25 form the network, and 26..36 keep the pattern.
    /// </summary>
    public void DrawLinkToPlayer(float distance) {
        Vector3 hackDevicePos = new Vector3(hackDeviceModel.transform.position.x, 0.6f, hackDeviceModel.transform.position.z);
        Vector3 terminalPos = new Vector3(transform.position.x, lineHeight, transform.position.z);
        Vector3 offset = new Vector3(Random.Range(0.0f, 0.1f), 0.0f, Random.Range(0.0f, 0.1f));
        Vector3 nearBotPos = terminalPos;
        if (nearBot != null) {
            nearBotPos = new Vector3(nearBot.transform.position.x, 0.6f, nearBot.transform.position.z);
        }

        lr.enabled = true;
        for (int i = 0; i < lineCount; i++) {
            if (i % 3 == 0) {
                offset = new Vector3(Random.Range(0.0f, 0.01f), 0.0f, Random.Range(0.0f, 0.01f));
                terminalPos += offset;
                lr.SetPosition(i, terminalPos);
            }
            if (i % 3 == 1) {
                lr.SetPosition(i, hackDevicePos);
            }
            if (i % 3 == 2) {
                lr.SetPosition(i, nearBotPos);
            }
        }
        // Random brightness on both ends each frame makes the line flicker.
        lr.SetColors(Color.white * Random.Range(0.5f, 1.0f), Color.white * Random.Range(0.5f, 1.0f));   //vary alpha so it flashes

        //draw other terminal lines
        int indexCount = 0;
        foreach (SecurityTerminal t in terminal_scripts) {
            // Each grouped terminal gets a spoke to this terminal's jittered position, then one
            // segment to every grouped terminal, including itself. The offset is re-rolled after
            // each use.
            Vector3 otherTermPos = new Vector3(t.gameObject.transform.position.x, lineHeight, t.gameObject.transform.position.z);
            otherTermPos += offset;
            offset = new Vector3(Random.Range(0.0f, 0.1f), 0.0f, Random.Range(0.0f, 0.1f));
            lr.SetPosition(indexCount, otherTermPos);
            indexCount++;
            lr.SetPosition(indexCount, terminalPos);
            indexCount++;
            //draw lines between other terminals
            foreach (SecurityTerminal l in terminal_scripts) {
                Vector3 otherTermPos2 = new Vector3(l.gameObject.transform.position.x, lineHeight, l.gameObject.transform.position.z);
                otherTermPos2 += offset;
                offset = new Vector3(Random.Range(0.0f, 0.1f), 0.0f, Random.Range(0.0f, 0.1f));
                lr.SetPosition(indexCount, otherTermPos);
                indexCount++;
                lr.SetPosition(indexCount, otherTermPos2);
                indexCount++;
            }
        }
        Vector3 endPos = Vector3.zero;
                                      //draw line to end pyramid, if it exists
        if (endPyramid != null) {
            endPos = new Vector3(endPyramid.transform.position.x, 0.6f, endPyramid.transform.position.z);
            lr.SetPosition(indexCount, endPos);
            indexCount++;
        }

        // Ends the network at this terminal so the strand returns to its origin.
        lr.SetPosition(indexCount, terminalPos);

        indexCount++;

        sr.color = Color.white * Random.Range(0.5f, 1.0f);
        // dotLerp advances 2 per second, so the dot crosses from the device to the terminal in
        // about 0.5 s and then starts over.
        dotLerp += Time.deltaTime * 2;
        transferDot.transform.position = Vector3.Lerp(hackDevicePos, terminalPos, dotLerp);
        if (dotLerp > 1)
            dotLerp = 0;
        // AI_text_shown is only ever set to true, so the typing effect starts once per terminal
        // lifetime.
        if (!AI_text_shown)
            StartCoroutine(ShowHackingText());
    }
    void CutLinkToPlayer() {
        lr.enabled = false;
        transferDot.transform.position = transform.position;
    }

    /// <summary>
    /// Alternates points between this terminal and the notified bot, producing a zigzag between the
    /// two. The dot is parked on the terminal.
    /// </summary>
    void DrawEndHack_LineToRobot() {
        transferDot.transform.position = transform.position;
        Vector3 terminalPos = new Vector3(transform.position.x, lineHeight, transform.position.z);

        for (int i = 0; i < lineCount; i++) {
            if (i % 2 == 0) {
                lr.SetPosition(i, terminalPos);
            } else {
                lr.SetPosition(i, notifiedNearBot.transform.position);
            }
        }
    }
    /// <summary>
    /// The last command is stored publicly in audioCommand. "start" rewinds and plays the engage
    /// sound and starts the loop only if it is not already playing. "finish" mutes before pausing,
    /// so a later "resume" must restore the volume. Unknown commands are only stored.
    /// </summary>
    public void PlayHack(string command) {
        audioCommand = command;
        switch (command) {
            case "start":
                hack_engage.time = 0;
                hack_engage.volume = 0.7f;
                hack_engage.Play();
                hack_loop.loop = true;
                hack_loop.volume = 0.45f;
                if (!hack_loop.isPlaying) {
                    hack_loop.UnPause();
                    hack_loop.Play();
                }
                break;
            case "pause":
                hack_loop.Pause();
                break;
            case "resume":
                hack_loop.UnPause();
                hack_loop.volume = 0.45f;
                if (!hack_loop.isPlaying) {
                    hack_loop.Play();
                }
                break;
            case "finish":
                hack_loop.volume = 0;
                hack_loop.Pause();
                break;
        }

    }

    /// <summary>
    /// Splits the string on spaces and joins four tokens picked at random; a token can repeat. The
    /// finished text is empty, so ShowFinishedText blanks the label.
    /// </summary>
    void SetAIText() {
        string hexText = "75 6e 69 74 37 33 31 73 68 69 72 6f 69 73 68 69 69 70 69 6e 67 66 61 6e 67";
        string[] splitArray = hexText.Split(new char[] { ' ' });
        hackingText = string.Empty;
        for (int i = 0; i < 4; i++) {
            hackingText += splitArray[Mathf.FloorToInt(Random.Range(0.0f, splitArray.Length))];
        }
        finishedText = string.Empty;
    }
    /// <summary>
    /// Types out the hacking text one more character per step, with a typing sound each time. It
    /// also starts ShuffleText, which replaces the whole label on its own schedule.
    /// </summary>
    IEnumerator ShowHackingText() {
        StartCoroutine(ShuffleText());
        text_arg = hackingText;
        charArray = text_arg.ToCharArray();
        AI_text_shown = true;
        for (int i = 0; i < charArray.Length; i++) {
            char[] tempCharArray = new char[i + 1];
            for (int j = 0; j < tempCharArray.Length; j++) {
                tempCharArray[j] = charArray[j];
            }
            string inputString = new string(tempCharArray);
            if (!unlocked) {
                AI_text_comp.text = inputString;
            }
            audioScript.PlayTyping();

            // A scaled wait, so typing pauses while timeScale is 0.
            yield return new WaitForSeconds(Time.fixedDeltaTime * 2);
        }
    }
    /// <summary>
    /// Re-rolls and shows a new random text every 0.4 s, restarting itself until StopAllCoroutines
    /// ends it.
    /// </summary>
    IEnumerator ShuffleText() {
        yield return new WaitForSeconds(0.2f);
        SetAIText();
        text_arg = hackingText;

        AI_text_comp.text = text_arg;

        yield return new WaitForSeconds(0.2f);
        StartCoroutine(ShuffleText());
    }
    void ShowFinishedText() {
        AI_text_comp.text = finishedText;
    }

    /// <summary>
    /// Builds three ring renderers from the Resources prefab "LineRenderer_obj". Each is a circle
    /// of radius distanceThreshold around the terminal at height 0.1. The step of 2π/29 over 30
    /// points makes the last point land back on the first, closing the ring.
    /// </summary>
    void CreateCircles() {
        GameObject lrGO1 = Instantiate(Resources.Load("LineRenderer_obj")) as GameObject;
        GameObject lrGO2 = Instantiate(Resources.Load("LineRenderer_obj")) as GameObject;
        GameObject lrGO3 = Instantiate(Resources.Load("LineRenderer_obj")) as GameObject;
        circle_1 = lrGO1.GetComponent<LineRenderer>();
        circle_2 = lrGO2.GetComponent<LineRenderer>();
        circle_3 = lrGO3.GetComponent<LineRenderer>();
        circle_1.SetVertexCount(circlePoints);
        circle_2.SetVertexCount(circlePoints);
        circle_3.SetVertexCount(circlePoints);

        for (int i = 0; i < circlePoints; i++) {//build circle for other circles
            float angle = ((2 * Mathf.PI) / (circlePoints - 1)) * i;

            Vector3 circlePos = new Vector3(Mathf.Cos(angle) * distanceThreshold + terminalPos.x,
                                          0.1f,
                                          Mathf.Sin(angle) * distanceThreshold + terminalPos.z);

            circle_1.SetPosition(i, circlePos);
            circle_2.SetPosition(i, circlePos);
            circle_3.SetPosition(i, circlePos);

        }//end placing other circles
        // Local positions are zeroed before parenting, so the renderers sit at world origin when
        // attached.
        lrGO1.transform.localPosition = Vector3.zero;
        lrGO2.transform.localPosition = Vector3.zero;
        circle_3.transform.localPosition = Vector3.zero;
        lrGO1.transform.parent = this.transform;
        lrGO2.transform.parent = this.transform;
        circle_3.transform.parent = this.transform;
        secondCircleDist = 0;
        thirdCircleDist = distanceThreshold * 0.45f;
        activeColor = new Color(1, 1, 1, 0.5f);
        // Starting value only; Update replaces it each frame with the pulsing alpha.
        disabledColor = new Color(1, 1, 1, 0.02f);
    }
    /// <summary>
    /// Shows all three rings at half alpha and enables the first. Rings two and three are redrawn
    /// each frame at the same radius but lower (0.01), while the first keeps its height of 0.1.
    /// </summary>
    void AnimateSecondCircle() {
        circle_1.SetColors(activeColor, activeColor);
        circle_2.SetColors(activeColor, activeColor);
        circle_3.SetColors(activeColor, activeColor);
        circle_1.enabled = true;
        for (int i = 0; i < circlePoints; i++) {//build circle for other circles
            float angle = ((2 * Mathf.PI) / (circlePoints - 1)) * i;

            Vector3 circlePos1 = new Vector3(Mathf.Cos(angle) * distanceThreshold * 1 + terminalPos.x,
                                           0.01f,
                                           Mathf.Sin(angle) * distanceThreshold * 1 + terminalPos.z);
            Vector3 circlePos2 = new Vector3(Mathf.Cos(angle) * distanceThreshold * 1 + terminalPos.x,
                                           0.01f,
                                           Mathf.Sin(angle) * distanceThreshold * 1 + terminalPos.z);
            circle_2.SetPosition(i, circlePos1);
            circle_3.SetPosition(i, circlePos2);
        }
    }
    /// <summary>
    /// Faint pulsing rings mark a locked terminal the player is away from.
    /// </summary>
    void DisableCircles() {
        circle_1.SetColors(disabledColor, disabledColor);
        circle_2.SetColors(disabledColor, disabledColor);
        circle_3.SetColors(disabledColor, disabledColor);
    }
    /// <summary>
    /// Fully transparent rings once the terminal is unlocked.
    /// </summary>
    void EliminateCircles() {
        circle_1.SetColors(Color.clear, Color.clear);
        circle_2.SetColors(Color.clear, Color.clear);
        circle_3.SetColors(Color.clear, Color.clear);
    }
    /// <summary>
    /// Returns a random radius between 80% and 100% of the input; for 3 that is 2.4..3.
    /// </summary>
    float CalculateCircleRad(float circleRad) {
        circleRad = Random.Range(circleRad * 0.8f, circleRad);
        return circleRad;
    }


    /// <summary>
    /// frameNum indexes the history buffers and must lie in 0..pastFrames-1. Setting recalling
    /// stops history recording and in-range hacking until ExitRecall. An unlocked sample restores
    /// the finished state with the end line already done. A locked sample that rounds to 100
    /// restarts from 0.
    /// </summary>
    public void InitiateRecall(int frameNum) {//called from the terminal buttons
        if (this.gameObject.activeInHierarchy) {
            recalling = true;

            percentage = pastPercentages[frameNum];
            miniGameLoaded = pastMiniGames[frameNum];
            unlocked = pastUnlockedBools[frameNum];
            if (unlocked) {
                lockImage.sprite = unlockSprite;
                unlocked = true;
                endHack = true;
                dummyPlaced = true;
                endHackCounter = 0;
            } else {
                if (Mathf.Round(percentage) == 100.00f) {
                    percentage = 0;
                }
                lockImage.sprite = lockedSprite;
                unlocked = false;
                endHack = false;
                dummyPlaced = false;
                endHackCounter = 0;
                miniGameLoaded = false;
            }
            percentageText.text = Mathf.Round(percentage) + "%";
        }
    }

    /// <summary>
    /// Restores from the oldest sample (index 0), and only when it rounds below 100, so an unlocked
    /// terminal stays unlocked.
    /// </summary>
    IEnumerator Recall() {
        recalling = true;
        destPercentage = pastPercentages[0];    //hold one variable for whatever the destination percentage should be after the recall lerping is finished
        float frameCount = recallFrameCount;
        if (Mathf.Round(destPercentage) < 100) {
            lockImage.sprite = lockedSprite;
            unlocked = false;
            endHack = false;
            dummyPlaced = false;
            endHackCounter = 0;
            percentageText.text = Mathf.Round(destPercentage) + "%";
            percentage = Mathf.Round(destPercentage);
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Resumes history recording and collapses every line point onto the terminal, hiding the
    /// strands drawn during recall.
    /// </summary>
    public void ExitRecall() {//stop red lines in terminals
        recalling = false;
        for (int i = 0; i < lineCount; i++) {
            lr.SetPosition(i, transform.position);
        }
    }

    /// <summary>
    /// Collects Enemy-tagged objects whose great-grandparent is this terminal's parent. Each such
    /// object needs a parent and a grandparent for the lookup to run. The first match becomes the
    /// initial nearBot.
    /// </summary>
    void SetUpNearBots() {
        List<GameObject> nearBot_list = new List<GameObject>();
        GameObject[] bot_arr = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject b in bot_arr) {
            if (b.transform.parent.parent.parent == this.transform.parent && b != this.gameObject) {
                nearBot_list.Add(b);
            }
        }
        nearBot = null;
        enemies = nearBot_list.ToArray();
        enemies_scripts = new enemySc[enemies.Length];
        for (int i = 0; i < enemies.Length; i++) {
            enemies_scripts[i] = enemies[i].GetComponent<enemySc>();
        }
        if (enemies.Length > 0)
            nearBot = enemies[0];
    }

    /// <summary>
    /// Called only when at least one bot exists. Starting from the first bot: while the current
    /// pick is hacked or helping a hack, any farther bot replaces it; otherwise a closer bot
    /// replaces it only if that bot is neither hacked nor helping.
    /// </summary>
    void NotifyNearBot() {
        int indexCount = 0;
        nearBot = enemies[0];
        enemySc nearBotScript = enemies_scripts[0];
        foreach (GameObject e in enemies) {
            float nearBotDistance = Vector3.Distance(this.transform.position, nearBot.transform.position);    //distance to orient against
            float botDistance = Vector3.Distance(this.transform.position, e.transform.position);

            if (nearBotScript.hacked || nearBotScript.helpHackedObject) {
                //case: nearBot is already hacked, move on to another enemy
                if (botDistance > nearBotDistance) {
                    nearBot = e;
                    nearBotScript = enemies_scripts[indexCount];
                    indexCount++;
                    continue;
                }
            }
            //case: nearBot isn't hacked yet
            if (botDistance < nearBotDistance && !enemies_scripts[indexCount].hacked && !enemies_scripts[indexCount].helpHackedObject) {
                nearBot = e;
                nearBotScript = enemies_scripts[indexCount];
            }
            indexCount++;
        }

        //move the chosen bot's closest move target to the player's position
        enemySc enemy_script = nearBotScript;
        notifiedNearBot = enemy_script.gameObject;
        // Targets farther than 1000 units are never chosen; if none is closer, savedIndex stays 0.
        float closestDist = 1000;
        GameObject moveObj = null;
        int i = 0;
        int savedIndex = 0; //index of closest point
        foreach (GameObject t in enemy_script.moveTarget) {
            float dist = Vector3.Distance(transform.position, t.transform.position);
            if (dist < closestDist) {
                moveObj = t;
                closestDist = dist;
                savedIndex = i;
            }
            i++;
        }

        // The chosen target moves to the player's x and z and keeps its own height.
        enemy_script.moveTarget[savedIndex].transform.position = new Vector3(player.transform.position.x, enemy_script.moveTarget[savedIndex].transform.position.y, player.transform.position.z);//change bot target's position to the player's position
        // A bot already tracking the player keeps its current target; only an idle or uninformed
        // bot is sent to the moved one.
        if (enemy_script.detectionTimer < 0 || !enemy_script.playerLocation_known) {
            enemy_script.moveTargetNum = savedIndex;        //prevent moving to target if already chasing player
        }

        // A dummy is placed at the player's position each time a bot is notified.
        dummy_script.PlaceDummyAtPlayerPos();
    }


    /// <summary>
    /// Takes the first door in this terminal's scene that needs a lock and clears its
    /// perfect-hacking flag. At least one such door is expected to exist.
    /// </summary>
    void Find_ExitDoor_In_SameScene() {
        doorScript[] doorScripts = FindObjectsOfType<doorScript>();
        doorScript exitDoor = null;
        foreach (doorScript d in doorScripts) {
            if (d.gameObject.scene == this.gameObject.scene
                && d.NoLockNeeded == false) {
                exitDoor = d;
                break;
            }
        }
        exitDoor.perfectHacking = false;
    }
}
