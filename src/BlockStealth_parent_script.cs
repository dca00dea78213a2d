/*
 * Runs a grid-dodging minigame drawn on a UI canvas. A coroutine builds a square grid of block
 * images. It then places a player block on the bottom row, a main goal on the top row, side goals
 * and extra goals on the middle rows, and a set of moving enemy clusters. Input comes from
 * joystick, D-pad or mouse swipes. Each accepted move steps the player one cell, or wraps it to
 * the opposite edge, collects any goal under it, and then advances every enemy one step. Touching
 * a red enemy block, or letting the countdown expire after the first goal, starts a long reset
 * sequence. Collecting every goal calls Unlock, which turns the grid green and enables the top
 * buttons. The row lists filled during grid building are shared by reference with every
 * MovingEnemy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;




/// <summary>
/// Grid positions are compared with == between RectTransforms everywhere. All placement and
/// movement is therefore done in whole multiples of block_gap_size from cell centres.
/// </summary>
public class BlockStealth_parent_script : MonoBehaviour {



    /// <summary>
    /// Template block cloned once per grid cell. It is deactivated after the grid is built, so only
    /// the clones stay visible.
    /// </summary>
    public GameObject orig;

    /// <summary>
    /// Column count, forced even in Start. MovePlayer also uses it as the wrap distance minus one.
    /// </summary>
    public int horiz_num;
    /// <summary>
    /// Row count, forced even in Start. Rows 0 and vert_num-1 are the player's start row and the
    /// goal row; the rows between are enemyRows.
    /// </summary>
    public int vert_num;
    [SerializeField]
    private int surveyStationNum;
    /// <summary>
    /// Drives grid size, enemy count and extra goal count in Start.
    /// </summary>
    private int levelNum;
    /// <summary>
    /// Number of cloned extra goals. Each one raises sideGoalsThresh by one.
    /// </summary>
    private int goalCount;

    [SerializeField]
    private float block_gap_size;
    /// <summary>
    /// Set only at the end of InstantiateBlocks. MovePlayer ignores all input until it is true,
    /// which also covers the start menu, where the grid is never built.
    /// </summary>
    private bool initialized;

    public RectTransform playerRect;
    public RectTransform goalBlockRect;
    public RectTransform[] playerRectArrows;
    private Image[] playerRectArrows_img;
    public GameObject[] playerWarpArrows;
    private RectTransform[] playerWarpArrows_rects;
    private List<RectTransform> allBlocks = new List<RectTransform>();
    private Image playerRectImg_comp;

    /// <summary>
    /// Drives the direction-arrow blink in Update. Arrows show for the first 0.25 s of each 0.5 s
    /// cycle.
    /// </summary>
    private float playerRectColorTimer;
    private float playerRectColorTimer_Thresh = 0.25f;
    private float playerRectColorTimer_Disappaear_Timer;
    private float playerRectColorTimer_Disappaear_Timer_Thresh = 15;

    public RectTransform sideGoalBlockRect1;
    public RectTransform sideGoalBlockRect2;
    /// <summary>
    /// Goals eaten this round. Start_Timer waits until this becomes nonzero before counting down,
    /// and Unlock fires when it equals sideGoalsThresh.
    /// </summary>
    private int sideGoalScore;
    /// <summary>
    /// Total goals needed: 3 (main goal plus two side goals) plus one per extra goal. For example,
    /// goalCount 2 gives 5.
    /// </summary>
    private int sideGoalsThresh;
    /// <summary>
    /// Filled column by column by InstantiateBlocks, so index i is column i on the top row.
    /// </summary>
    public List<RectTransform> topRows = new List<RectTransform>();
    /// <summary>
    /// One cell per column on row 0; SetupPlayer picks the player's start from here.
    /// </summary>
    public List<RectTransform> bottomRows = new List<RectTransform>();
    /// <summary>
    /// All non-edge rows, stored column-major: index = column * (vert_num - 2) + (row - 1). On a
    /// 10x10 grid, indices 0-7 are column 0 and 72-79 are column 9. Low indices therefore lie on
    /// the left edge and high indices on the right edge.
    /// </summary>
    public List<RectTransform> enemyRows = new List<RectTransform>();
    /// <summary>
    /// Clones of side goal 1 made in SetupGoal. The same list is handed to every MovingEnemy by
    /// reference.
    /// </summary>
    private List<RectTransform> extraGoals = new List<RectTransform>();

    private int num_enemies;
    private List<MovingEnemy> movingEnemies = new List<MovingEnemy>();

    /// <summary>
    /// Set by Unlock and never cleared here. While true, enemy hits and timeouts no longer start
    /// ResetCoroutine.
    /// </summary>
    public bool unlocked;
    public GameObject directionButtons_group;
    public Button[] top_buttons;
    public GameObject[] lockIcons;
    public GameObject[] top_button_texts;
    /// <summary>
    /// True for the whole ResetCoroutine sequence. It blocks MovePlayer and ends any running
    /// Start_Timer loop.
    /// </summary>
    public bool killed;
    /// <summary>
    /// True when PlayerPrefs shows this station was answered on an earlier visit; only set in
    /// Start's non-terminal branch.
    /// </summary>
    private bool previouslyAnswered;

    public Text[] unlockedText;

    /// <summary>
    /// Joystick throttle. Update samples the stick when this is true, then clears it until timer
    /// passes 0.15 s.
    /// </summary>
    private bool readyForJoystickInput = true;
    private float timer;


    private int calcEnemiesCounter;
    private int calcEnemiesThresh = 2;
    /// <summary>
    /// With two int arguments Random.Range uses its integer form, where the maximum is excluded.
    /// For horiz_num 10 this gives Range(2, 10), a value from 2 to 9.
    /// </summary>
    private void RandomizeCalcEnemiesThresh() {
        calcEnemiesThresh = Mathf.RoundToInt(UnityEngine.Random.Range(horiz_num / 4, horiz_num));
    }

    private AudioSource goalEatingSound_asource;
    public bool atStartMenu;

    /// <summary>
    /// Shared between runs of GoalEatenAnimation so that a newer run can make an older one stop
    /// after its next wait.
    /// </summary>
    private bool goalEatingAnimationFinished;
    /// <summary>
    /// Handle of the running eat animation, kept so a new goal can stop it before starting another.
    /// </summary>
    private Coroutine playerBlockEnlargingAnimCoroutine;

    private InfoStation_Canvas_script parent_infostation_script;
    /// <summary>
    /// Press position for swipe detection; compared with mouseUpPos on release.
    /// </summary>
    private Vector3 mouseDownPos;
    private Vector3 mouseUpPos;

    public Text instruction_text;
    /// <summary>
    /// Seconds since start, unscaled. The hint text fades in after 2 s unless instructionShown is
    /// already set.
    /// </summary>
    public float instructionTimer;
    public bool instructionShown;
    public GameObject instructionGraphic_Folder;
    private Image[] instructionGraphic_imgs;



    public Image bgImage;

    public Image timer_block;
    /// <summary>
    /// Seconds elapsed on the countdown. It is advanced by Start_Timer in fixed 1/60 s steps and
    /// zeroed in Reset.
    /// </summary>
    private float death_timer;
    /// <summary>
    /// Countdown length. Start replaces this with 9 in hard mode or 30 otherwise.
    /// </summary>
    private float death_timerThresh = 9;

    private Color normalBlockColor = new Color(1f, 1f, 1f, 0.26f);
    /// <summary>
    /// Colour given to the blinking arrows of directions that can be stepped into without wrapping.
    /// </summary>
    private Color playerBlockColor = Color.green;

    private bool hardMode;

    public Text timerText;



    /// <summary>
    /// Left at false here, so Update also reads the DPadX/DPadY axes.
    /// </summary>
    private bool is_OSX;
    // Use this for initialization
    void Start () {
        surveyStationNum = PlayerPrefs.GetInt("surveyStationNum");

        // In the Infinite scene the level comes from the text of the TerminalCounter-tagged
        // object. int.Parse throws if that text is not a whole number.
        if (SceneManager.GetSceneByName("Infinite").isLoaded) {
            string infiniteLevel = GameObject.FindGameObjectWithTag("TerminalCounter").GetComponent<Text>().text;
            levelNum = int.Parse(infiniteLevel);
            print("infinite level num: " + levelNum);
        } else {
            levelNum = PlayerPrefs.GetInt("combinedLoadPoint");
        }

        // Grid grows one cell per 5 levels and is then rounded down to even. For example, level 7
        // gives 10 + 1 = 11, which becomes 10; level 15 gives 13, which becomes 12.
        horiz_num = 10 + levelNum / 5;
        vert_num = horiz_num;

        if (horiz_num % 2 == 1) {
            horiz_num--;
        }



        if (vert_num % 2 == 1) {
            vert_num--;
        }


        // disable end minigame canvas
        staticCanvasMinigame.SetActive(false);


        // Enemies grow one per 4 levels, level 1 gets exactly one, and the result is capped to
        // 1-7. For example, level 12 gives 2 + 3 = 5.
        num_enemies = 2 + levelNum / 4;

        if (levelNum == 1) {
            num_enemies = 1;
        }
        num_enemies = Mathf.Clamp(num_enemies, 1, 7);

        // Integer Random.Range excludes the maximum, so this is level/10 or level/10 + 1. For
        // example, level 23 gives 2 or 3 extra goals.
        goalCount = UnityEngine.Random.Range(levelNum / 10, (levelNum / 10) + 2);


        // Builds a 250x250 grid shifted 35 units down. On the start menu this is skipped,
        // initialized stays false and no input is accepted.
        if (!atStartMenu)
            StartCoroutine(InstantiateBlocks(horiz_num, vert_num, 250, 250, 00, -35));





        RandomizeCalcEnemiesThresh();


        print(PlayerPrefs.GetInt("surveyStationNum"));



        parent_infostation_script = GetComponentInParent<InfoStation_Canvas_script>();
        // With DoorTerminal set, only early story levels play the tutorial slide. Otherwise the
        // game is unlocked at once and the station is recorded as answered.
        if (PlayerPrefs.GetInt("DoorTerminal") == 1) {
            if (levelNum < 2) {
                if (!SceneManager.GetSceneByName("Infinite").isLoaded) {
                    StartCoroutine(Tutorial_StaticCanvasMovement());
                }
            }
        } else {

            // Writes the answered flag of station keys 0-19 to the console; nothing reads this
            // output.
            for (int i = 0; i < 20; i++) {
                print("station " + i + " unlocked: " + PlayerPrefs.GetInt("station_" + i + "_answered"));
            }


            // At this point the grid has not been built, so Unlock only changes the buttons.
            // InstantiateBlocks calls Unlock again to colour the blocks when previouslyAnswered is
            // true.
            Unlock(false);
            parent_infostation_script.Config_state_alreadyUnlocked();
            previouslyAnswered = PlayerPrefs.GetInt("station_" + surveyStationNum + "_answered") == 1;
            if (previouslyAnswered) {
                print("this place previously visited");
            } else {
                print("this place not yet visited");
                // First visit: mark the station answered so later visits take the
                // previouslyAnswered path.
                PlayerPrefs.SetInt("station_" + surveyStationNum + "_answered", 1);
            }
            bgImage.enabled = false;

        }


        // The goal-eating sound is optional; PlaySound checks for null when no AudioFolder exists.
        if (GameObject.FindGameObjectWithTag("AudioFolder") != null)
            goalEatingSound_asource = GameObject.FindGameObjectWithTag("AudioFolder").GetComponent<AudioScript>().Return_GridGame_Asource();




        // Hint text and its graphics start invisible. Update fades them and copies the text colour
        // onto every graphic image.
        instruction_text.color = Color.clear;

        // Every child of the instruction folder is expected to carry an Image component.
        instructionGraphic_imgs = new Image[instructionGraphic_Folder.transform.childCount];
        for (int i = 0; i < instructionGraphic_imgs.Length; i++) {
            instructionGraphic_imgs[i] = instructionGraphic_Folder.transform.GetChild(i).GetComponent<Image>();
            instructionGraphic_imgs[i].color = Color.clear;
        }



        // Desktop builds replace the hint text; mobile keeps whatever the Text already holds.
        if (!Application.isMobilePlatform) {
            instruction_text.text = "\nEDGE WARP FOR SPEED";
        }







        hardMode = PlayerPrefs.GetInt("easyModeZero_hardModeOne") == 1 ? true : false;
        if (hardMode) {
            death_timerThresh = 9;

        } else {
            death_timerThresh = 30;
        }
        SetTimerText();

        playerRectImg_comp = playerRect.GetComponent<Image>();
        playerRectImg_comp.color = Color.green;


        // Cached in the same order as playerRectArrows: 0 up, 1 down, 2 left, 3 right. Update's
        // blink loop relies on this order.
        playerRectArrows_img = new Image[playerRectArrows.Length];
        for (int i = 0; i < playerRectArrows.Length; i++) {
            playerRectArrows_img[i] = playerRectArrows[i].GetComponent<Image>();

        }

        playerWarpArrows_rects = new RectTransform[playerWarpArrows.Length];
        for (int i = 0; i < playerWarpArrows_rects.Length; i++) {
            playerWarpArrows_rects[i] = playerWarpArrows[i].GetComponent<RectTransform>();
        }

        // MovePlayer calls this child script on every accepted move.
        minigame_swipe_graphic_script = GetComponentInChildren<MiniGame_swipe_graphic_script>();

        playerRectImg_comp.sprite = player_normal;




    }



    // Update is called once per frame
    void Update () {

        if (readyForJoystickInput) {


            // The stronger axis wins. Equal magnitudes, including both zero, produce no move.
            if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) > Mathf.Abs(Input.GetAxisRaw("Vertical"))) {
                if (Input.GetAxisRaw("Horizontal") > 0) {
                    MovePlayer("right");
                } else if (Input.GetAxisRaw("Horizontal") < 0) {
                    MovePlayer("left");


                }

            } else if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) < Mathf.Abs(Input.GetAxisRaw("Vertical"))) {
                if (Input.GetAxisRaw("Vertical") > 0) {
                    MovePlayer("up");

                } else if (Input.GetAxisRaw("Vertical") < 0) {

                    MovePlayer("down");
                }
            }



            ////// BELOW IS FOR OSX / WINDOWS mapping
            if (!is_OSX) {


                if ((Mathf.Abs(Input.GetAxisRaw("DPadX")) > Mathf.Abs(Input.GetAxisRaw("DPadY")))) {

                    if (Input.GetAxisRaw("DPadX") > 0) {
                        MovePlayer("right");

                    } else if (Input.GetAxisRaw("DPadX") < 0) {
                        MovePlayer("left");

                    }
                }


                if ((Mathf.Abs(Input.GetAxisRaw("DPadY")) > Mathf.Abs(Input.GetAxisRaw("DPadX")))) {

                    if (Input.GetAxisRaw("DPadY") > 0) {

                        MovePlayer("up");
                    } else if (Input.GetAxisRaw("DPadY") < 0) {

                        MovePlayer("down");
                    }
                }


            }



            // Cleared even when nothing was pressed, so the stick is sampled at most once per 0.15
            // s window.
            timer = 0f;
            readyForJoystickInput = false;
        }



        // Swipes are only read once the parent info station reports readyToPlay; joystick input
        // above is not gated by it.
        if (parent_infostation_script.readyToPlay) {


            if (Input.GetMouseButtonDown(0)) {
                mouseDownPos = Input.mousePosition;
            }

            if (Input.GetMouseButtonUp(0)) {
                mouseUpPos = Input.mousePosition;

                // Magnitude calculation
                if (Vector3.Distance(mouseDownPos, mouseUpPos) > Screen.width * 0.03f) {

                    float dx = mouseUpPos.x - mouseDownPos.x;
                    float dy = mouseUpPos.y - mouseDownPos.y;

                    // Same dominant-axis rule as the stick. Exactly equal dx and dy counts as
                    // vertical here.
                    if (Mathf.Abs(dx) > Mathf.Abs(dy)) {
                        if (dx > 0) {
                            MovePlayer("right");
                        } else {
                            MovePlayer("left");
                        }
                    } else {
                        if (dy > 0) {
                            MovePlayer("up");
                        } else {
                            MovePlayer("down");
                        }
                    }

                    if (instructionTimer > 1.5f)
                        instructionShown = true;
                }
            }


        }





        // Lerp by delta time each frame gives an easing approach toward the target colour rather
        // than a fixed-length fade.
        instructionTimer += Time.unscaledDeltaTime;
        if (instructionTimer > 2.0f && !instructionShown)
            instruction_text.color = Color.Lerp(instruction_text.color, Color.white, Time.unscaledDeltaTime);
        if (instructionShown) {
            instruction_text.color = Color.Lerp(instruction_text.color, Color.clear, Time.unscaledDeltaTime / 2.0f);
        }

        for (int i = 0; i < instructionGraphic_imgs.Length; i++) {
            instructionGraphic_imgs[i].color = instruction_text.color;
        }







        timer += Time.unscaledDeltaTime;
        if (timer > 0.15f)
            readyForJoystickInput = true;





        playerRectColorTimer += Time.unscaledDeltaTime;
        // Only directions whose flag is true get tinted. Blocked directions stay clear from the
        // previous half-cycle, so their arrows never blink.
        if (playerRectColorTimer < playerRectColorTimer_Thresh) {
            for (int i = 0; i < playerRectArrows_img.Length; i++) {
                if (i == 0 && upPossible)
                    playerRectArrows_img[i].color = playerBlockColor;
                if (i == 1 && downPossible)
                    playerRectArrows_img[i].color = playerBlockColor;
                if (i == 2 && leftPossible)
                    playerRectArrows_img[i].color = playerBlockColor;
                if (i == 3 && rightPossible)
                    playerRectArrows_img[i].color = playerBlockColor;
            }
        } else {
            foreach (Image i in playerRectArrows_img) {
                i.color = Color.clear;
            }

        }

        // A full cycle is 0.5 s: 0.25 s visible, then 0.25 s hidden.
        if (playerRectColorTimer >= playerRectColorTimer_Thresh * 2) {
            playerRectColorTimer = 0;
        }




    }

    /// <summary>
    /// Runs for the life of the object, every 0.1 s of real time. It only recolours enemies;
    /// movement happens in MoveBlocksTurnByTurn. chooseColor runs right after AnimateBlocks in the
    /// same frame, so blocks off the middle rows never show the animated colour.
    /// </summary>
    private IEnumerator MoveBlocksPeriodically() {
        bool animating = true;

        while (animating) {

            foreach (MovingEnemy me in movingEnemies) {
                me.AnimateBlocks();
                me.chooseColor();
            }
            yield return new WaitForSecondsRealtime(0.1f);
        }
    }

    /// <summary>
    /// Started once per player move. Its loop body runs a single time, stepping each enemy one cell
    /// and then testing whether a red block now covers the player.
    /// </summary>
    private IEnumerator MoveBlocksTurnByTurn() {

        for (int i = 0; i < 1; i++) {

            foreach (MovingEnemy me in movingEnemies) {
                me.Move();
                me.chooseColor();
                if (me.Check_PlayerDead() && !unlocked) {
                    StartCoroutine(ResetCoroutine());
                }


            }
            yield return new WaitForSecondsRealtime(0.1f);
        }
    }

    /// <summary>
    /// Runs as a coroutine and yields after each column, so the grid appears one column per frame.
    /// Everything that needs cell positions is called after the loops finish.
    /// </summary>
    private IEnumerator InstantiateBlocks(int horiz_num_arg, int vert_num_arg, float canvas_size_x, float canvas_size_y, float x_offset, float y_offset) {

        // Cell pitch is the canvas width divided by columns and then rounded. For example, 250/10
        // = 25, while 250/12 = 20.83, which rounds to 21.
        block_gap_size = canvas_size_x / horiz_num_arg;
        block_gap_size = Mathf.Round(block_gap_size);


        // Player and goal are shrunk to zero and the arrows hidden while the grid is still being
        // built.
        playerRect.sizeDelta = Vector2.zero;
        goalBlockRect.sizeDelta = Vector2.zero;
        foreach (GameObject dir_arg in playerWarpArrows) {
            dir_arg.SetActive(false);
        }
        foreach (RectTransform dir_arg in playerRectArrows) {
            dir_arg.gameObject.SetActive(false);
        }



        for (int i = 0; i < horiz_num_arg; i++) {

            for (int j = 0; j < vert_num_arg; j++) {

                GameObject newObject = Instantiate(orig);
                newObject.transform.parent = this.transform;

                // Cell centre from the left or bottom edge plus half a pitch. For example, with
                // pitch 25 and column 0, x = -125 + 0 + 0 + 12.5 = -112.5. The vertical origin
                // also uses canvas_size_x, which lays the grid out as a square.
                float x_pos = -canvas_size_x / 2 + (block_gap_size * i) + x_offset + block_gap_size / 2;
                float y_pos = -canvas_size_x / 2 + (block_gap_size * j) + y_offset + block_gap_size / 2;
                RectTransform rect_comp = newObject.GetComponent<RectTransform>();
                rect_comp.anchoredPosition3D = new Vector3(x_pos, y_pos, 0);


                rect_comp.sizeDelta = new Vector2(block_gap_size / 2, block_gap_size / 2);
                rect_comp.localScale = Vector3.one * 0.5f;

                allBlocks.Add(rect_comp);

                // Row 0 is stored in bottomRows, the last row in topRows and every other row in
                // enemyRows. This split decides where players, goals and enemies may be placed.
                if (j == 0) {
                    bottomRows.Add(rect_comp);
                } else if (j == vert_num_arg - 1) {
                    topRows.Add(rect_comp);
                } else {
                    enemyRows.Add(rect_comp);
                }


            }
            yield return new WaitForEndOfFrame();
        }

        StartCoroutine(ResetTopBottom_Colors());

        foreach (GameObject go in playerWarpArrows) {
            go.SetActive(true);
        }
        foreach (RectTransform go in playerRectArrows) {
            go.gameObject.SetActive(true);
        }

        float ratioOffset = 0.5f;
        // Warp arrow rails sit two pitches outside the grid. For example, with pitch 25 the left
        // edge is -125 - 50 + 12.5 = -162.5 and the right edge is -125 + 275 + 12.5 = 162.5. The
        // down and up edges also include the -35 offset, giving -197.5 and 127.5.
        float leftEdge = -canvas_size_x / 2 + (block_gap_size * -2) + x_offset + (block_gap_size * ratioOffset);
        float rightEdge = -canvas_size_x / 2 + (block_gap_size * (horiz_num_arg + 1)) + x_offset + (block_gap_size * ratioOffset);
        float downEdge = -canvas_size_x / 2 + (block_gap_size * -2) + y_offset + (block_gap_size * ratioOffset);
        float upEdge = -canvas_size_x / 2 + (block_gap_size * (vert_num_arg + 1)) + y_offset + (block_gap_size * ratioOffset);

        playerWarpArrows_rects[0].anchoredPosition = new Vector2(0, upEdge);
        playerWarpArrows_rects[1].anchoredPosition = new Vector2(0, downEdge);
        playerWarpArrows_rects[2].anchoredPosition = new Vector2(leftEdge, 0);
        playerWarpArrows_rects[3].anchoredPosition = new Vector2(rightEdge, 0);

        // SetupGoal must run before CreateEnemies, because it fills extraGoals, which each enemy
        // keeps a reference to.
        SetupGoal();
        SetupPlayer();


        CreateEnemies();
        StartCoroutine(MoveBlocksPeriodically());

        orig.SetActive(false);



        // Unlock runs again now that allBlocks is filled, so a revisited station shows the green
        // grid.
        if (previouslyAnswered) {
            Unlock(false);
        }


        // From here MovePlayer accepts input.
        initialized = true;

        SetTimerText();
        StartCoroutine(Start_Timer());



        // Direction flags are computed for the starting cell so the arrows and warp arrows are
        // right before the first move.
        upPossible = Check_if_position_possible("up");
        downPossible = Check_if_position_possible("down");
        leftPossible = Check_if_position_possible("left");
        rightPossible = Check_if_position_possible("right");


        Set_WarpArrows();

    }


    /// <summary>
    /// Shows remaining seconds, clamped at zero. For example, a threshold of 9 with 4.2 s elapsed
    /// shows "04.80" in white. Exactly 5 s left or less turns the text red.
    /// </summary>
    private void SetTimerText() {
        if ((death_timerThresh - death_timer) > 0) {
            timerText.text = (death_timerThresh - death_timer).ToString("00.00");

        } else {
            timerText.text = "00.00";
        }

        if ((death_timerThresh - death_timer) > 5) {
            timerText.color = Color.white;
        } else {
            timerText.color = Color.red;
        }
    }
    /// <summary>
    /// The countdown does not start until the first goal is eaten. Being killed skips it entirely,
    /// because the second loop and the final check both require killed to be false.
    /// </summary>
    private IEnumerator Start_Timer() {
        while (sideGoalScore == 0 && !killed) {
            yield return new WaitForSecondsRealtime(0.016666668f);

        }

        while (!killed && death_timer < death_timerThresh) {
            timer_block.fillAmount = 1 - (death_timer / death_timerThresh);

            // Each step adds a fixed 1/60 s, and each wait lasts at least that long in real time,
            // so the countdown can run slower than the clock but never faster.
            death_timer += 0.016666668f;
            SetTimerText();

            yield return new WaitForSecondsRealtime(0.016666668f);
        }

        // Timeout restarts the round only while locked. A kill during the countdown ends the loop
        // without a second reset.
        if (!killed && !unlocked) {
            StartCoroutine(ResetCoroutine());
        }


    }
    /// <summary>
    /// Marks the start and goal rows at 0.6 alpha, one block per frame. Other cells stay at the
    /// dimmer alpha that ResetCoroutine or the prefab gives them.
    /// </summary>
    private IEnumerator ResetTopBottom_Colors() {


        foreach (RectTransform rect in bottomRows) {
            Image img_comp = rect.GetComponent<Image>();
            img_comp.color = new Color(1f, 1f, 1f, 0.6f);
            yield return new WaitForEndOfFrame();
        }
        foreach (RectTransform rect in topRows) {
            Image img_comp = rect.GetComponent<Image>();
            img_comp.color = new Color(1f, 1f, 1f, 0.6f);
            yield return new WaitForEndOfFrame();
        }
    }

    void SetupPlayer() {


        // Float Random.Range includes its maximum, so after rounding the start column is 1 to
        // Count-1. For example, Count 10 gives Range(1, 9), which yields columns 1-9.
        playerRect.anchoredPosition = bottomRows[Mathf.RoundToInt(UnityEngine.Random.Range(1f, bottomRows.Count - 1f))].anchoredPosition;
        playerRect.sizeDelta = new Vector2(block_gap_size / 2, block_gap_size / 2);



        // Arrows are sized from the half-pitch player size before the player is enlarged at the
        // end of this method.
        foreach (RectTransform r in playerRectArrows) {
            r.sizeDelta = playerRect.sizeDelta * 1.7f;
        }



        // post warp arrows
        float ratio = 1.8f;
        for (int i = 0; i < playerRectArrows.Length; i++) {
            playerRectArrows_img[i] = playerRectArrows[i].GetComponent<Image>();
            if (i == 0) {
                // Arrow offsets are 1.8 times the player size. Indices 0-3 are placed up, down,
                // left and right, matching the order used in Update.
                playerRectArrows[i].anchoredPosition = new Vector2(0, playerRect.sizeDelta.x * ratio);
            }
            if (i == 1) {
                playerRectArrows[i].anchoredPosition = new Vector2(0, -playerRect.sizeDelta.x * ratio);
            }
            if (i == 2) {
                playerRectArrows[i].anchoredPosition = new Vector2(-playerRect.sizeDelta.x * ratio, 0);
            }
            if (i == 3) {
                playerRectArrows[i].anchoredPosition = new Vector2(playerRect.sizeDelta.x * ratio, 0);
            }

        }

        // Drawn last so the player renders above the grid blocks.
        playerRect.GetComponent<RectTransform>().SetAsLastSibling();

        // Called while the player is still at half-pitch size; the 2.5x enlargement that follows
        // does not affect warp arrow spacing.
        SetUpWarpArrows();
        playerRect.sizeDelta = playerRect.sizeDelta * 2.5f;


    }

    /// <summary>
    /// Each warp arrow needs at least three children. They are stacked one player-size apart along
    /// their local vertical axis (offsets -1, 0, +1) and then all hidden until Set_WarpArrows
    /// decides which pair to show.
    /// </summary>
    private void SetUpWarpArrows() {
        playerWarpArrows[0].SetActive(false);
        playerWarpArrows[1].SetActive(false);
        playerWarpArrows[2].SetActive(false);
        playerWarpArrows[3].SetActive(false);
        for (int i = 0; i < playerWarpArrows.Length; i++) {

            for (int j = 0; j < 3; j++) {
                RectTransform r = playerWarpArrows[i].transform.GetChild(j).GetComponent<RectTransform>();
                r.anchoredPosition = new Vector2(0, playerRect.sizeDelta.x * (j - 1));
                r.sizeDelta = new Vector2(playerRect.sizeDelta.x * 2, playerRect.sizeDelta.x * 2);
            }

        }
    }
    void SetupGoal() {
        // Goals are drawn at 0.9 pitch, slightly smaller than a full cell.
        Vector2 sizeDeltaVec = new Vector2(block_gap_size / 2, block_gap_size / 2) * 1.8f;


        // Main goal takes a top-row column from 1 to Count-1, the same rule SetupPlayer uses on
        // the bottom row.
        goalBlockRect.anchoredPosition = topRows[Mathf.RoundToInt(UnityEngine.Random.Range(1f, topRows.Count - 1f))].anchoredPosition;
        goalBlockRect.sizeDelta = sizeDeltaVec;


        // Because enemyRows is column-major, low indices are on the left edge. For example, on a
        // 10x10 grid FloorToInt over [0, 9] gives 0 to 8 (9 only if Random returns the maximum
        // exactly). That is column 0, or the first cell of column 1.
        Vector3 goalPos1 = enemyRows[Mathf.FloorToInt(UnityEngine.Random.Range(0f, topRows.Count - 1f))].anchoredPosition3D;
        // High indices are on the right edge. For example, on a 10x10 grid Range(70, 79) floors to
        // 70-78, which is the top of column 8 or most of column 9.
        Vector3 goalPos2 = enemyRows[Mathf.FloorToInt(UnityEngine.Random.Range(enemyRows.Count - topRows.Count, enemyRows.Count - 1f))].anchoredPosition3D;

        sideGoalScore = 0;
        sideGoalBlockRect1.anchoredPosition = goalPos1;
        sideGoalBlockRect2.anchoredPosition = goalPos2;

        sideGoalBlockRect1.sizeDelta = sizeDeltaVec;
        sideGoalBlockRect2.sizeDelta = sizeDeltaVec;

        sideGoalBlockRect1.localScale = Vector3.one;

        sideGoalBlockRect2.localScale = Vector3.one;



        sideGoalsThresh = 3;


        // Sibling order sets draw order, so goals are drawn above the grid, and side goal 2 is
        // drawn above the others.
        goalBlockRect.transform.SetAsLastSibling();
        sideGoalBlockRect1.transform.SetAsLastSibling();
        sideGoalBlockRect2.transform.SetAsLastSibling();




        // Each clone copies side goal 1 and is moved to any middle-row cell. It may share a cell
        // with another goal, in which case one move eats both.
        for (int i = 0; i < goalCount; i++) {

            GameObject extraGoal = Instantiate(sideGoalBlockRect1.gameObject);
            extraGoal.transform.parent = sideGoalBlockRect1.transform.parent;

            RectTransform rect = extraGoal.GetComponent<RectTransform>();
            rect.sizeDelta = sizeDeltaVec;
            rect.localScale = Vector3.one;

            rect.anchoredPosition3D = enemyRows[Mathf.FloorToInt(UnityEngine.Random.Range(0f, enemyRows.Count - 1f))].anchoredPosition3D;

            extraGoals.Add(rect);
            sideGoalsThresh++;

        }


    }

    /// <summary>
    /// Brings goals back from their off-grid parking spot at -10000 and clears the score, using the
    /// same random cell rules as SetupGoal. Sizes and the goal count are left unchanged.
    /// </summary>
    void ResetGoals() {


        sideGoalScore = 0;
        goalBlockRect.anchoredPosition = topRows[Mathf.RoundToInt(UnityEngine.Random.Range(1f, topRows.Count - 1f))].anchoredPosition;





        Vector3 goalPos1 = enemyRows[Mathf.FloorToInt(UnityEngine.Random.Range(0f, topRows.Count - 1f))].anchoredPosition3D;
        Vector3 goalPos2 = enemyRows[Mathf.FloorToInt(UnityEngine.Random.Range(enemyRows.Count - topRows.Count, enemyRows.Count - 1f))].anchoredPosition3D;

        sideGoalBlockRect1.anchoredPosition = goalPos1;
        sideGoalBlockRect2.anchoredPosition = goalPos2;

        foreach (RectTransform rect in extraGoals) {

            rect.anchoredPosition3D = enemyRows[Mathf.FloorToInt(UnityEngine.Random.Range(0f, enemyRows.Count - 1f))].anchoredPosition3D;

        }


    }
    /// <summary>
    /// Each enemy builds its own blocks under this transform. It receives the half-pitch cell size
    /// plus references to the shared row and goal lists.
    /// </summary>
    void CreateEnemies() {
        movingEnemies.Clear();

        for (int i = 0; i < num_enemies; i++) {
            MovingEnemy me = new MovingEnemy(transform, new Vector2(block_gap_size / 2, block_gap_size / 2), enemyRows, topRows, playerRect, sideGoalBlockRect1, sideGoalBlockRect2, extraGoals,
                enemyBlock_sprite,
                goalBlock_sprite);
            movingEnemies.Add(me);
        }


    }
    /// <summary>
    /// Warp arrow pair 0/1 serves vertical wrapping and pair 2/3 horizontal wrapping. A pair is
    /// shown at the player's column or row whenever that direction leads off the grid. Both arrows
    /// of a pair show because a wrap leaves at one edge and enters at the other.
    /// </summary>
    void Set_WarpArrows() {
        playerWarpArrows[0].SetActive(false);
        playerWarpArrows[1].SetActive(false);
        playerWarpArrows[2].SetActive(false);
        playerWarpArrows[3].SetActive(false);



        // up
        if (!upPossible) {

            playerWarpArrows[0].SetActive(true);
            playerWarpArrows[1].SetActive(true);

            playerWarpArrows_rects[0].anchoredPosition = new Vector2(playerRect.anchoredPosition.x, playerWarpArrows_rects[0].anchoredPosition.y);
            playerWarpArrows_rects[1].anchoredPosition = new Vector2(playerRect.anchoredPosition.x, playerWarpArrows_rects[1].anchoredPosition.y);
            // Rotation picks the arrow direction: 0 for up, 180 for down, 90 for left and 270 for
            // right. When two directions on the same axis are blocked, the later check sets the
            // final rotation.
            playerWarpArrows_rects[0].localEulerAngles = new Vector3(0, 0, 00);
            playerWarpArrows_rects[1].localEulerAngles = new Vector3(0, 0, 00);

        }


        //down
        if (!downPossible) {

            playerWarpArrows[0].SetActive(true);
            playerWarpArrows[1].SetActive(true);

            playerWarpArrows_rects[0].anchoredPosition = new Vector2(playerRect.anchoredPosition.x, playerWarpArrows_rects[0].anchoredPosition.y);
            playerWarpArrows_rects[1].anchoredPosition = new Vector2(playerRect.anchoredPosition.x, playerWarpArrows_rects[1].anchoredPosition.y);
            playerWarpArrows_rects[0].localEulerAngles = new Vector3(0, 0, 180);
            playerWarpArrows_rects[1].localEulerAngles = new Vector3(0, 0, 180);

        }

        //left
        if (!leftPossible) {

            playerWarpArrows[2].SetActive(true);
            playerWarpArrows[3].SetActive(true);


            playerWarpArrows_rects[2].anchoredPosition = new Vector2(playerWarpArrows_rects[2].anchoredPosition.x, playerRect.anchoredPosition.y);
            playerWarpArrows_rects[3].anchoredPosition = new Vector2(playerWarpArrows_rects[3].anchoredPosition.x, playerRect.anchoredPosition.y);
            playerWarpArrows_rects[2].localEulerAngles = new Vector3(0, 0, 90);
            playerWarpArrows_rects[3].localEulerAngles = new Vector3(0, 0, 90);
        }
        //right
        if (!rightPossible) {

            playerWarpArrows[2].SetActive(true);
            playerWarpArrows[3].SetActive(true);
            playerWarpArrows_rects[2].anchoredPosition = new Vector2(playerWarpArrows_rects[2].anchoredPosition.x, playerRect.anchoredPosition.y);
            playerWarpArrows_rects[3].anchoredPosition = new Vector2(playerWarpArrows_rects[3].anchoredPosition.x, playerRect.anchoredPosition.y);
            playerWarpArrows_rects[2].localEulerAngles = new Vector3(0, 0, 270);
            playerWarpArrows_rects[3].localEulerAngles = new Vector3(0, 0, 270);
        }


        if (upPossible && downPossible && leftPossible && rightPossible) {
            playerWarpArrows[0].SetActive(false);
            playerWarpArrows[1].SetActive(false);
            playerWarpArrows[2].SetActive(false);
            playerWarpArrows[3].SetActive(false);
        }
    }







    public bool upPossible;
    public bool downPossible;
    public bool leftPossible;
    public bool rightPossible;
    /// <summary>
    /// A direction is possible only if a grid cell centre lies exactly one pitch away. An
    /// unrecognised command leaves both offsets at zero, finds the player's own cell and returns
    /// true.
    /// </summary>
    private bool Check_if_position_possible(string command) {

        float x_offset = 0;
        float y_offset = 0;
        switch (command) {
            case "up":
                y_offset = 1;
                break;
            case "down":
                y_offset = -1;
                break;
            case "left":
                x_offset = -1;
                break;
            case "right":
                x_offset = 1;
                break;



        }


        Vector2 newPos = new Vector2(playerRect.anchoredPosition.x + block_gap_size * x_offset, playerRect.anchoredPosition.y + block_gap_size * y_offset);


        bool positionPossible = false;
        foreach (RectTransform r in allBlocks) {
            if (r.anchoredPosition == newPos) {
                positionPossible = true;
                break;
            }
        }

        return positionPossible;


    }

    /// <summary>
    /// Entry point for all input paths. It moves or wraps the player, collects goals, checks the
    /// win count, advances the enemies and refreshes the direction flags, in that order.
    /// </summary>
    public void MovePlayer(string command) {
        if (initialized && !killed) {

            float x_offset = 0;
            float y_offset = 0;
            switch (command) {
                case "up":
                    y_offset = 1;
                    break;
                case "down":
                    y_offset = -1;
                    break;
                case "left":
                    x_offset = -1;
                    break;
                case "right":
                    x_offset = 1;
                    break;



            }

            // The same target cell that Check_if_position_possible tests.
            Vector2 newPos = new Vector2(playerRect.anchoredPosition.x + block_gap_size * x_offset, playerRect.anchoredPosition.y + block_gap_size * y_offset);


            bool positionPossible = false;

            positionPossible = Check_if_position_possible(command);




            if (!killed) {
                // A blocked direction only occurs at an edge, so the player wraps across the grid.
                // For example, on a 10-row grid, up from the top row moves -(10-1) = -9 rows to
                // row 0 in the same column.
                if (positionPossible) {
                    MakeNewMove(newPos);
                } else {


                    switch (command) {
                        case "up":
                            y_offset = -(vert_num - 1);
                            break;
                        case "down":
                            y_offset = vert_num - 1;
                            break;
                        case "left":
                            x_offset = horiz_num - 1;
                            break;
                        case "right":
                            x_offset = -(horiz_num - 1);
                            break;
                    }

                    Vector2 newOppositePos = new Vector2(playerRect.anchoredPosition.x + block_gap_size * x_offset, playerRect.anchoredPosition.y + block_gap_size * y_offset);


                    MakeNewMove(newOppositePos);

                }


                // Any move counts as having seen the hint, so Update starts fading it out.
                instructionShown = true;


            }









            // An eaten goal is parked far off the grid so it cannot match again this round. Each
            // hit restarts the grow-and-shrink animation.
            if (playerRect.anchoredPosition == sideGoalBlockRect1.anchoredPosition) {
                sideGoalBlockRect1.anchoredPosition = new Vector3(-10000, -10000, -10000);
                sideGoalScore += 1;





                if (playerBlockEnlargingAnimCoroutine != null)
                    StopCoroutine(playerBlockEnlargingAnimCoroutine);

                playerBlockEnlargingAnimCoroutine = StartCoroutine(GoalEatenAnimation(playerRect));


            }
            if (playerRect.anchoredPosition == sideGoalBlockRect2.anchoredPosition) {
                sideGoalBlockRect2.anchoredPosition = new Vector3(-10000, -10000, -10000);
                sideGoalScore += 1;

                if (playerBlockEnlargingAnimCoroutine != null)
                    StopCoroutine(playerBlockEnlargingAnimCoroutine);

                playerBlockEnlargingAnimCoroutine = StartCoroutine(GoalEatenAnimation(playerRect));

            }
            if (playerRect.anchoredPosition == goalBlockRect.anchoredPosition) {
                goalBlockRect.anchoredPosition = new Vector3(-10000, -10000, -10000);
                sideGoalScore += 1;


                if (playerBlockEnlargingAnimCoroutine != null)
                    StopCoroutine(playerBlockEnlargingAnimCoroutine);

                playerBlockEnlargingAnimCoroutine = StartCoroutine(GoalEatenAnimation(playerRect));

            }

            foreach (RectTransform rect_arg in extraGoals) {
                if (playerRect.anchoredPosition == rect_arg.anchoredPosition) {
                    rect_arg.anchoredPosition = new Vector3(-10000, -10000, -10000);
                    sideGoalScore += 1;

                    if (playerBlockEnlargingAnimCoroutine != null)
                        StopCoroutine(playerBlockEnlargingAnimCoroutine);

                    playerBlockEnlargingAnimCoroutine = StartCoroutine(GoalEatenAnimation(playerRect));
                }
            }



            // Uses ==, so the unlock fires only on the move that reaches the exact total.
            // Unlock(true) is passed only for a first-time station that is still locked.
            if (sideGoalScore == sideGoalsThresh) {

                if (previouslyAnswered) {
                    Unlock(false);
                } else {
                    if (!unlocked)
                        Unlock(true);
                    else
                        Unlock(false);

                }

            }
            // Enemies step after every accepted move, including wraps and the winning move.
            StartCoroutine(MoveBlocksTurnByTurn());



            // Flags for the new cell feed both the blinking arrows and Set_WarpArrows.
            upPossible = Check_if_position_possible("up");
            downPossible = Check_if_position_possible("down");
            leftPossible = Check_if_position_possible("left");
            rightPossible = Check_if_position_possible("right");


            Set_WarpArrows();

            minigame_swipe_graphic_script.Interacted_HideTutorial();

        }
    }

    /// <summary>
    /// Each goal shows the smiling sprite and shrinks the player from 2.5x to 1x scale. That takes
    /// about 77 steps of 0.013, at least 0.01 s each, so roughly 0.77 s or more.
    /// </summary>
    private IEnumerator GoalEatenAnimation(RectTransform rect_arg) {

        // Nothing in the code shown here reads this field after it is set to 100.
        playerRectColorTimer_Disappaear_Timer = 100f;

        PlaySound();

        // Setting the shared flag true and then clearing it on this run's first step makes any
        // older copy still running break after its wait.
        goalEatingAnimationFinished = true;


        playerRectImg_comp.sprite = player_smile;


        Vector3 bigSizeScale = Vector3.one * 2.5f;
        Vector3 smallSizeScale = Vector3.one * 1f;

        float lerp_value = 0;
        while (lerp_value < 1) {
            if (lerp_value == 0) {
                goalEatingAnimationFinished = false;
            }

            rect_arg.localScale = Vector3.Lerp(bigSizeScale, smallSizeScale, lerp_value);
            yield return new WaitForSecondsRealtime(0.01f);
            if (goalEatingAnimationFinished)
                break;

            lerp_value += 0.013f;


        }

        // After a full run or an early break, the scale and sprite are restored. A run stopped
        // with StopCoroutine leaves them as they were until the newer run finishes.
        rect_arg.localScale = smallSizeScale;


        playerRectImg_comp.sprite = player_normal;

    }
    /// <summary>
    /// Pitch is reset to 1 before every play; nothing plays when no AudioFolder was found in Start.
    /// </summary>
    void PlaySound() {
        if (goalEatingSound_asource != null) {
            goalEatingSound_asource.pitch = 1;
            goalEatingSound_asource.Play();
        }
    }

    /// <summary>
    /// Assigns the position without any bounds check; callers compute the target, including wrap
    /// jumps, beforehand.
    /// </summary>
    void MakeNewMove(Vector2 newPos_arg) {



        playerRect.anchoredPosition = newPos_arg;


    }





    /// <summary>
    /// Reset sequence lasting about 25.7 s. After 0.7 s the grid turns red (green if unlocked),
    /// after a further 5 s it returns to normal, and after another 20 s a new round begins. killed
    /// stays true throughout, so the player cannot move and any running countdown stops.
    /// </summary>
    private IEnumerator ResetCoroutine() {
        killed = true;

        yield return new WaitForSecondsRealtime(0.7f);

        foreach (RectTransform r in allBlocks) {
            r.GetComponent<Image>().color = (unlocked) ? Color.green : Color.red;

        }


        yield return new WaitForSecondsRealtime(5f);



        foreach (RectTransform r in allBlocks) {
            r.GetComponent<Image>().enabled = true;
            r.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.266666f);

        }

        yield return new WaitForSecondsRealtime(20);




        killed = false;
        Reset();
    }

    /// <summary>
    /// Starts a new round on the existing grid. It re-places the player and goals, and gives each
    /// enemy a new route while leaving its blocks where they are, so the enemy walks from its
    /// current spot. The countdown then waits for the first goal again.
    /// </summary>
    void Reset() {




        SetupPlayer();
        StartCoroutine(ResetTopBottom_Colors());


        ResetGoals();

        foreach (MovingEnemy me in movingEnemies) {
            me.ResetStartEndPos(topRows.Count - 2);
        }

        death_timer = 0;
        timer_block.fillAmount = 1;
        SetTimerText();
        StartCoroutine(Start_Timer());




    }

    /// <summary>
    /// Colours every grid cell half-transparent green and enables the top UI. When called from
    /// Start before the grid exists, only the UI part has any effect.
    /// </summary>
    public void Unlock(bool givePoint) {



        unlocked = true;



        foreach (RectTransform r in allBlocks) {
            r.GetComponent<Image>().color = new Color(0, 1, 0, 0.5f);

        }

        ChangeUI_Unlocked();



    }


    /// <summary>
    /// Every object in top_button_texts needs a Text component, or GetComponent returns null and
    /// setting its colour throws.
    /// </summary>
    public void ChangeUI_Unlocked() {



        foreach (Button b in top_buttons) {
            b.interactable = true;

        }


        foreach (GameObject im in lockIcons) {
            im.SetActive(false);
        }

        foreach (GameObject go in top_button_texts) {
            go.SetActive(true);
            go.GetComponent<Text>().color = Color.white;
        }

    }


    public GameObject staticCanvasMinigame;
    private MiniGame_swipe_graphic_script minigame_swipe_graphic_script;

    /// <summary>
    /// Slides children 1 and 2 of the minigame canvas from x = -250 to 200 in 0.02 steps, about 51
    /// steps at least 0.01 s apart. It then sets both to exactly 200, because float accumulation
    /// can stop the loop just short of 1.
    /// </summary>
    private IEnumerator Tutorial_StaticCanvasMovement() {

        RectTransform staticImg = staticCanvasMinigame.transform.GetChild(1).GetComponent<RectTransform>();
        RectTransform staticText = staticCanvasMinigame.transform.GetChild(2).GetComponent<RectTransform>();

        float startX = -250;
        float endX = 200;

        for (float i = 0; i <= 1; i += 0.02f) {
            float xLerp = Mathf.Lerp(startX, endX, i);

            staticImg.anchoredPosition = new Vector2(xLerp, staticImg.anchoredPosition.y);
            staticText.anchoredPosition = new Vector2(xLerp, staticText.anchoredPosition.y);

            yield return new WaitForSecondsRealtime(0.01f);
        }

        staticImg.anchoredPosition = new Vector2(200, staticImg.anchoredPosition.y);
        staticText.anchoredPosition = new Vector2(200, staticText.anchoredPosition.y);


        yield return null;
    }

    public Sprite enemyBlock_sprite;
    public Sprite goalBlock_sprite;

    public Sprite player_normal;
    public Sprite player_smile;





    /// <summary>
    /// Enemy made of a square cluster of plain GameObject blocks. The cluster ping-pongs between a
    /// left-edge cell and a right-edge cell. It is a plain class, so its parent script drives it
    /// through Move, AnimateBlocks, chooseColor and Check_PlayerDead.
    /// </summary>
    public class MovingEnemy {


        private int enemySize;
        private int enemySizeRoot;
        private GameObject[] block_obj;
        private RectTransform[] rects;
        private Image[] imageComps;

        private List<RectTransform> enemyRows;
        private float block_gap_size;

        private Vector3 startPos;
        private Vector3 endPos;
        private bool moveTowardsEnd;

        /// <summary>
        /// Animation table indexed as [distance from centre in cells][frame]. Each entry is either
        /// red or clear.
        /// </summary>
        private Color[][] colorInstruction;

        private RectTransform playerRect;
        private RectTransform sidegoal1;
        private RectTransform sidegoal2;
        private List<RectTransform> extraGoals;


        private int animCount;


        public MovingEnemy(Transform parentTrans, Vector2 sizeDelta_arg, List<RectTransform> enemyRows, List<RectTransform> topRows, RectTransform playerRect, RectTransform sidegoal1, RectTransform sidegoal2, List<RectTransform> extraGoals,
            Sprite enemyBlock_sprite,
            Sprite goalBlock_sprite) {



            // Must run before the arrays are sized, because it sets enemySize.
            SetUpColorInstruction(topRows);



            block_obj = new GameObject[enemySize];
            rects = new RectTransform[enemySize];
            imageComps = new Image[enemySize];

            this.playerRect = playerRect;

            this.sidegoal1 = sidegoal1;
            this.sidegoal2 = sidegoal2;
            this.extraGoals = extraGoals;



            for (int i = 0; i < block_obj.Length; i++) {
                block_obj[i] = new GameObject();
                block_obj[i].transform.parent = parentTrans;
                // Blocks are 1.9 times the half-pitch size, so they come out at 0.95 pitch.
                block_obj[i].AddComponent<RectTransform>().sizeDelta = sizeDelta_arg * 1.9f;
                rects[i] = block_obj[i].GetComponent<RectTransform>();
                block_obj[i].AddComponent<CanvasRenderer>();
                Image img = block_obj[i].AddComponent<Image>();

                img.color = Color.red;
                img.sprite = enemyBlock_sprite;





                imageComps[i] = block_obj[i].GetComponent<Image>();

                rects[i].localScale = Vector3.one;


            }
            // Recovers the full pitch from the half-pitch size the parent passed in. For example,
            // a size of 12.5 gives 25.
            block_gap_size = sizeDelta_arg.x * 2;

            this.enemyRows = enemyRows;

            // Needs enemyRows assigned first, since both the start cell and the route endpoints
            // are taken from it.
            InitPosition(topRows.Count - 2);
            chooseColor();


        }

        private void SetUpColorInstruction(List<RectTransform> topRows) {

            float scale_divider = 5; // changes enemy size relative to block count
             // Cluster side length is columns/5, bumped up to odd so the cluster has a centre
             // block. For example, 10 or 14 columns give 2, which becomes 3 (9 blocks); 20 columns
             // give 4, which becomes 5 (25 blocks).
             enemySizeRoot = topRows.Count / (int)scale_divider % 2 == 1 ? topRows.Count / (int)scale_divider : topRows.Count / (int)scale_divider + 1;

            enemySize = enemySizeRoot * enemySizeRoot;

            // Twice the side length in distance rows, which covers the farthest corner: about 1.41
            // cells for 3x3, or 2.83 for 5x5. Each row has 3 frames.
            colorInstruction = new Color[enemySizeRoot * 2][];

            int arr_index = 3;



            for (int i = 0; i < colorInstruction.Length; i++) {
                colorInstruction[i] = new Color[arr_index];

                for (int j = 0; j < colorInstruction[i].Length; j++) {
                    // Each entry is red with 20% probability and is fixed for the life of the
                    // enemy.
                    colorInstruction[i][j] = UnityEngine.Random.value > 0.8f ? Color.red : Color.clear;
                }

            }



        }



        /// <summary>
        /// rowCount is topRows.Count - 2. For example, on a 10x10 grid the left endpoint index
        /// floors from [0, 7], which is column 0, and the right from [72, 79], which is column 9. A
        /// coin flip decides which end is the start.
        /// </summary>
        public void ResetStartEndPos(int rowCount) {

            Vector3 leftPos = enemyRows[Mathf.FloorToInt(UnityEngine.Random.Range(0f, rowCount - 1f))].anchoredPosition3D;
            Vector3 rightPos = enemyRows[Mathf.FloorToInt(UnityEngine.Random.Range(enemyRows.Count - rowCount, enemyRows.Count - 1f))].anchoredPosition3D;

            float side = UnityEngine.Random.value;
            startPos = (side >= 0.5f) ? leftPos : rightPos;
            endPos = (side >= 0.5f) ? rightPos : leftPos;


        }

        /// <summary>
        /// Centres the cluster on a random middle-row cell and lays blocks with x as the outer loop
        /// and y as the inner loop. Index enemySize/2 is therefore the centre (for example, 4 in a
        /// 3x3), and indices 0, root-1, last and last-root+1 are the corners. Blocks may fall
        /// outside the grid.
        /// </summary>
        private void InitPosition(int rowCount) {

            ResetStartEndPos(rowCount);

            Vector3 enemyPos = enemyRows[Mathf.FloorToInt(UnityEngine.Random.Range(0f, enemyRows.Count - 1f))].anchoredPosition3D;

            int count = 0;

            int half_size = enemySizeRoot / 2;

            for (int x = -half_size; x <= half_size; x++) {
                for (int y = -half_size; y <= half_size; y++) {
                    float x_pos = x * block_gap_size;
                    float y_pos = y * block_gap_size;
                    rects[count].anchoredPosition3D = enemyPos + new Vector3(x_pos, y_pos, 0);
                    count++;
                }
            }
        }


        /// <summary>
        /// A block that does not sit exactly on a middle-row cell is made clear. This hides parts
        /// of the cluster over the top row, the bottom row or outside the grid, and
        /// Check_PlayerDead then cannot count them as lethal. inBorder is true when the block is
        /// inside those rows.
        /// </summary>
        public void chooseColor() {

            foreach (RectTransform r in rects) {

                bool inBorder = false;



                if (!inBorder) {

                    foreach (RectTransform rect in enemyRows) {
                        if (rect.anchoredPosition3D == r.anchoredPosition3D) {
                            inBorder = true;

                            break;
                        }
                    }
                }
                if (!inBorder) {
                    r.GetComponent<Image>().color = Color.clear;
                }
            }



        }
        /// <summary>
        /// Steps the whole cluster one pitch toward its target on each axis, so it can move
        /// diagonally. The target flips when the centre block sits on an endpoint. The flip is
        /// checked after the offsets are chosen, so the enemy stays put for one turn on arrival.
        /// The first target is startPos, since moveTowardsEnd starts false.
        /// </summary>
        public void Move() {

            Vector3 refPos = rects[enemySize / 2].anchoredPosition3D;
            float x_offset = 0;
            float y_offset = 0;

            Vector3 posToAchieve = (moveTowardsEnd) ? endPos : startPos;


            if (refPos.x > posToAchieve.x) {
                x_offset = -block_gap_size;
            }
            if (refPos.x < posToAchieve.x) {
                x_offset = block_gap_size;
            }
            if (refPos.y > posToAchieve.y) {
                y_offset = -block_gap_size;
            }
            if (refPos.y < posToAchieve.y) {
                y_offset = block_gap_size;
            }

            if (refPos == startPos)
                moveTowardsEnd = true;
            if (refPos == endPos)
                moveTowardsEnd = false;


            foreach (RectTransform r in rects) {
                r.anchoredPosition3D += new Vector3(x_offset, y_offset, 0);


            }
        }




        /// <summary>
        /// Frame index cycles 1, 2, 0 over the 3 table columns. Each block takes the colour for its
        /// floor distance from the centre, and the four corners are always clear. Any block within
        /// 1.2 cells of the centre — the centre and its four orthogonal neighbours — is forced red,
        /// so a plus-shaped core is always lethal while the outer blocks flicker.
        /// </summary>
        public void AnimateBlocks() {
            RectTransform refRect = rects[enemySize / 2];
            animCount += 1;
            if (animCount == colorInstruction[0].Length) {
                animCount = 0;
            }

            int count = 0;
            foreach (RectTransform r in rects) {


                float dist = Vector3.Distance(r.anchoredPosition3D, refRect.anchoredPosition3D) / block_gap_size;


                imageComps[count].color = colorInstruction[Mathf.FloorToInt(dist)][animCount];

                if (count == 0 || count == enemySizeRoot - 1 || count == rects.Length - 1 || count == rects.Length - enemySizeRoot)
                    imageComps[count].color = Color.clear;

                count++;

                if (dist <= 1.2f) {

                    imageComps[enemySize / 2].color = Color.red;
                    r.GetComponent<Image>().color = Color.red;
                }

            }

        }
        /// <summary>
        /// The player dies only where a block both shares its cell and is currently red. Clear
        /// blocks, including those hidden by chooseColor, are harmless.
        /// </summary>
        public bool Check_PlayerDead() {

            foreach (RectTransform r in rects) {
                if (r.anchoredPosition3D == playerRect.anchoredPosition3D && r.GetComponent<Image>().color == Color.red) {
                    return true;
                }
            }
            return false;
        }
    }



}
