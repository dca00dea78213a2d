/*
 * Runs a grid-based level editor. It loads a saved layout from PlayerPrefs into one position list
 * per placeable kind, lays out a square grid of selectable cubes with a text label over each, and
 * lets mouse or touch input mark or unmark cells by raycasting from the camera. Two-finger touches
 * zoom and pan the orthographic camera. SaveLists writes the lists back as one delimited string,
 * which ParseSavedList reads on the next Start. InstantiateObjects builds play objects from the
 * lists, and DeleteObjects removes them. Randomize refills the lists from scratch, and
 * UpdateLabels redraws cubes, labels and guide lines from whatever the lists hold.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Edit_boxes : MonoBehaviour {
    /// <summary>
    /// World positions of marked cells, one list per kind. A cell position may appear in only one
    /// list at a time, because SavePositions refuses any position already present in any of these
    /// five lists.
    /// </summary>
    public List<Vector3> obstacle_list = new List<Vector3>();
    public List<Vector3> terminal_list = new List<Vector3>();
    public List<Vector3> robot_list = new List<Vector3>();
    /// <summary>
    /// Drone cells are stored in consecutive pairs. Even index 0 is the first point of a drone and
    /// odd index 1 its second; InstantiateObjects, RemovePositions and the line drawing all rely on
    /// this pairing.
    /// </summary>
    public List<Vector3> drone_list = new List<Vector3>();
    public List<Vector3> turret_list = new List<Vector3>();
    /// <summary>
    /// Parallel to turret_list: entry i is the facing angle in degrees of turret i.
    /// Update_TurretCube_Lines and InstantiateObjects index both lists with the same i.
    /// </summary>
    public List<float> turretAngles_list = new List<float>();
    private List<LineRenderer> cube_LineRenderers = new List<LineRenderer>();
    /// <summary>
    /// Grid cubes for drones and turrets, kept in the same order as drone_list and turret_list so
    /// that index i refers to the same cell in both.
    /// </summary>
    public List<GameObject> droneCubes = new List<GameObject>();
    public List<GameObject> turretCubes = new List<GameObject>();
    private List<GameObject> cubes_list = new List<GameObject>();
    private List<GameObject> labels_list = new List<GameObject>();
    public GameObject cube_original;
    public GameObject label_original;
    public Camera cam;
    public Material selectedColour;
    public Material normalColour;
    public Edit_canvas_script edit_canvas_script;
    public GameObject editedObject_folder;
    public GameObject editable_enemies_folder;
    public GameObject obstacle_prefab;
    public GameObject terminal_prefab;
    public GameObject robot_prefab;
    public GameObject drone_prefab;
    public GameObject turret_prefab;
    public GameObject gem_prefab;
    /// <summary>
    /// True while placing, false while erasing; set through Set_Draw_or_Erase.
    /// </summary>
    private bool draw = true;
    /// <summary>
    /// Set when a turret cell is placed on mouse press, and cleared on mouse release once that
    /// turret's angle has been stored.
    /// </summary>
    private bool turretAdded;
    private int turretIndexDelete;
    /// <summary>
    /// Start and end of the drag that sets a turret's facing, in world space; the end follows the
    /// mouse while the button is held.
    /// </summary>
    private Vector3 turret_StartVec = Vector3.zero;
    private Vector3 turret_EndVec = Vector3.zero;
    private Vector2 mouseStart = Vector2.zero;
    private Vector2 mouseEnd = Vector2.zero;
    private string levelName = string.Empty;
    /// <summary>
    /// Marks the boundary between the six sections of the saved level string.
    /// </summary>
    private string separator = "!";
    /// <summary>
    /// Width of the whole grid in world units; the grid spans -BlockSize/2 to +BlockSize/2 on x and
    /// z.
    /// </summary>
    private float BlockSize = 24f;
    public GameObject playMode_Objects;
    private GameObject playMode_Objects_copy;
    public GameObject playMode_canvas;
    private GameObject playMode_canvas_copy;
    private float boxSize;
    private Vector2 touch0;
    private Vector2 touch1;
    private float prevTouchDistance;
    private float currentTouchDistance;
    private float speed;
    /// <summary>
    /// Frames elapsed in the current two-finger or single-touch gesture. Input is ignored for the
    /// first six frames so the stored previous distance and midpoint are valid before they are
    /// used.
    /// </summary>
    private int multitouch_frameCount;
    private int singletouch_frameCount;
    private Vector2 currentMidpoint;
    private Vector2 prevMidpoint;
    private LineRenderer lr;
    private bool PC_platform;
    private int middleMouseFrameCount;
    private float BlocksPerRow;

    void Start () {
        levelName = PlayerPrefs.GetString("currentEditorLevel");
        print(PlayerPrefs.GetString(levelName));
        // Lists must be filled before the grid is built, because UpdateLabels at the end of Start
        // colours cubes and writes labels from them.
        ParseSavedList(PlayerPrefs.GetString(levelName));
        print(turretAngles_list.Count);

        //UPDATING THE BOX SIZES
        boxSize = BlockSize/ 12;
        cube_original.transform.localScale = new Vector3((boxSize)*0.8f, 2, (boxSize) * 0.8f);  //THE GREY CUBES
        // Number of cells per side: 24 / 2 + 1 = 13, since both edges of the span are included.
        BlocksPerRow = BlockSize / boxSize + 1;
        //OUTPUT FEEDBACK
        for (float xPos = -BlockSize / 2; xPos <= BlockSize / 2; xPos += boxSize) {
            for (float yPos = -BlockSize / 2; yPos <= BlockSize / 2; yPos += boxSize) {
                //CREATE THE BOX
                GameObject newCube = GameObject.Instantiate(cube_original);
                newCube.transform.parent = this.transform;
                // Positions are rounded to one decimal so that accumulated float steps still
                // produce exact values like 2.0. List.Contains and the label lookups compare these
                // positions for equality.
                newCube.transform.localPosition = new Vector3(RoundFloat(xPos,1), 0.8f, RoundFloat(yPos, 1));
                newCube.SetActive(true);
                newCube.GetComponent<LineRenderer>().enabled = false;
                cube_LineRenderers.Add(newCube.GetComponent<LineRenderer>());
                cubes_list.Add(newCube);
                //CREATE THE LABELS
                GameObject newLabel = GameObject.Instantiate(label_original);
                newLabel.transform.parent = label_original.transform.parent;
                // Each label is placed at the same coordinates as its cube. Labels are later found
                // by comparing this anchored position with a cube's world position, so the two
                // must coincide.
                newLabel.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(RoundFloat(xPos, 1), 0.8f, RoundFloat(yPos, 1));
                labels_list.Add(newLabel);
            }
        }
        //CREATE THE OBSTACLE MODEL SIZE
        obstacle_prefab.transform.localScale = new Vector3(boxSize, 1.5f, boxSize);

        //FOR TURRET DIRECTION
        lr = GetComponent<LineRenderer>();
        lr.enabled = false;

        //FIGURE OUT PLATFORM TO IDENTIFY WHETHER MOUSE DOWN MEANS SELECT OR DESELECT BLOCKS
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor) {
            PC_platform = true;
        }
        UpdateLabels();
    }
    /// <summary>
    /// Scales by 10^decimalPlaces, rounds to the nearest whole number, then scales back. For
    /// example, RoundFloat(1.96, 1) gives 19.6, which rounds to 20 and returns 2.0.
    /// </summary>
    float RoundFloat(float f, float decimalPlaces) {
        float multiplier = Mathf.Pow(10,decimalPlaces);
        return Mathf.Round(f * multiplier) / multiplier;
        //Because float to int conversions may result in imprecision, any check for accuracy on values calculated by using floor, ceil, round, min or max should usually include a small error margin, for example 0.000001.
    }
    public void ResetLists () {  //Resetting the lists reroutes them to a different place in memory. Making all the objects fine, however the variable you grab is a different reference thas the one that is assigned to the line renderer. Hence the need to follow this reference.
        // Hides every drone and turret guide line before the lists holding their cubes are
        // replaced.
        foreach (LineRenderer cube_LineRenderer in cube_LineRenderers) {
            cube_LineRenderer.enabled = false;
        }
        //RESET THE LISTS
        obstacle_list = new List<Vector3>();
        terminal_list = new List<Vector3>();
        robot_list = new List<Vector3>();
        drone_list = new List<Vector3>();
        turret_list = new List<Vector3>();
        turretAngles_list = new List<float>();
        droneCubes = new List<GameObject>();
        turretCubes = new List<GameObject>();

        //RESET THE CUBES
        foreach (GameObject c in cubes_list) {
            c.GetComponent<MeshRenderer>().material = normalColour;
        }
        foreach (GameObject gameObj in labels_list) {
            gameObj.GetComponent<Text>().text = "-";
        }
    }
    /// <summary>
    /// Writes six sections in a fixed order: obstacles, terminals, robots, drones, turrets, turret
    /// angles. Each entry goes on its own line, with a "!" line between sections. ParseSavedList
    /// reads the sections back by position, so this order must not change. The string is stored in
    /// PlayerPrefs under the current level name.
    /// </summary>
    public void SaveLists () {
        string arg = string.Empty;
        foreach (Vector3 vec3 in obstacle_list) {
            // Vector3.ToString produces "(x, y, z)"; Parse_Vectors_in_text depends on these
            // parentheses and the comma-plus-space separators.
            arg += vec3.ToString();
            arg += "\n";
        }
        arg += separator;
        arg += "\n";
        foreach (Vector3 vec3 in terminal_list) {
            arg += vec3.ToString();
            arg += "\n";
        }
        arg += separator;
        arg += "\n";
        foreach (Vector3 vec3 in robot_list) {
            arg += vec3.ToString();
            arg += "\n";
        }
        arg += separator;
        arg += "\n";
        foreach (Vector3 vec3 in drone_list) {
            arg += vec3.ToString();
            arg += "\n";
        }
        arg += separator;
        arg += "\n";
        foreach (Vector3 vec3 in turret_list) {
            arg += vec3.ToString();
            arg += "\n";
        }
        arg += separator;
        arg += "\n";
        foreach (float value in turretAngles_list) {
            arg += value.ToString();
            arg += "\n";
        }
        PlayerPrefs.SetString(levelName, arg);
        print(arg);
    }
    /// <summary>
    /// An empty or missing save splits into a single piece, so nothing is loaded and the lists stay
    /// empty. Any saved string is expected to contain all six sections that SaveLists writes.
    /// </summary>
    private void ParseSavedList (string arg) {
        char[] splitChar = separator.ToCharArray();
        string[] masterList = arg.Split(splitChar);  //SPLITTING UP THE MAIN CHUNKS
        if(masterList.Length > 1) {  //CHECK IF WE ACTUALLY HAVE DATA
            Parse_Vectors_in_text(masterList[0], obstacle_list);
            Parse_Vectors_in_text(masterList[1], terminal_list);
            Parse_Vectors_in_text(masterList[2], robot_list);
            Parse_Vectors_in_text(masterList[3], drone_list);
            Parse_Vectors_in_text(masterList[4], turret_list);
            Parse_Floats_in_text(masterList[5], turretAngles_list);
        }
    }
    /// <summary>
    /// Splitting on newlines and parentheses leaves the inner text of each vector as its own piece;
    /// only pieces containing a comma are treated as vectors. Splitting "1.0, 0.8, -2.0" on both
    /// comma and space gives ["1.0", "", "0.8", "", "-2.0"]. The empty strings between the
    /// separators are why components are read from indices 0, 2 and 4.
    /// </summary>
    private void Parse_Vectors_in_text (string vectorText, List<Vector3> list_arg) {
        char[] charsToSplitOn = new char[] { '\n', '(', ')' };  //SPLITTING UP THE SINGLE VECTOR
        string[] singleLineOfFloat = vectorText.Split(charsToSplitOn);
        char[] separators = new char[] { ',', ' ' };
        for (int index = 0; index < singleLineOfFloat.Length; index++) {
            if (singleLineOfFloat[index].Contains(",")) {
                string[] output = singleLineOfFloat[index].Split(separators);
                Vector3 newVec = new Vector3(float.Parse(output[0]), float.Parse(output[2]), float.Parse(output[4]));
                list_arg.Add(newVec);
            }
        }
    }
    /// <summary>
    /// Angles are written as bare numbers, one per line. TryParse skips the empty pieces left by
    /// the newlines instead of failing on them.
    /// </summary>
    private void Parse_Floats_in_text (string floatText, List<float> list_arg) {
        char[] charsToSplitOn = new char[] { '\n', '(', ')' };  //SPLITTING UP THE SINGLE VECTOR
        string[] singleLineOfFloat = floatText.Split(charsToSplitOn);
        float floatValue = 0;
        foreach (string strFloat in singleLineOfFloat) {
            if (float.TryParse(strFloat, out floatValue)) {
                list_arg.Add(floatValue);
            }
        } 
    }
    void Update () {
        //CHOICE IF ON THE PHONE
        if(Input.touchCount > 1){
            singletouch_frameCount = 0;
            touch0 = new Vector2(Input.touches[0].position.x / Screen.width, Input.touches[0].position.y / Screen.height);
            touch1 = new Vector2(Input.touches[1].position.x / Screen.width, Input.touches[1].position.y / Screen.height);
            currentTouchDistance = Vector2.Distance(touch0, touch1);
            currentMidpoint = (touch1 + touch0)/2;
            Vector2 difference = Vector2.zero;

            // Change in finger spread since the last frame, clamped to ±0.25 of the screen.
            speed = currentTouchDistance - prevTouchDistance;
            speed = Mathf.Clamp(speed, -0.25f, 0.25f);
            if (multitouch_frameCount > 5) {
                if (Mathf.Abs(speed) > 0.01f) {  //ZOOMING IN
                    // Fingers moving apart give a positive speed and shrink the orthographic size,
                    // which zooms in. A speed of 0.05 lowers the size by 1.
                    cam.orthographicSize = cam.orthographicSize - (speed*20);
                }
                else {
                    // When the spread barely changes, the frame counts as a pan. Screen x movement
                    // maps to world z and screen y movement to negative world x, so a midpoint
                    // shift of 0.04 to the right moves the camera 1 unit along z.
                    difference = currentMidpoint - prevMidpoint;
                    cam.gameObject.transform.position += new Vector3(-difference.y * 25, 0, difference.x * 25);
                }
            }
            prevTouchDistance = currentTouchDistance;
            prevMidpoint = currentMidpoint;
            multitouch_frameCount++;
        }

        //CHOICE IF ON THE PHONE OR PC
        if (Input.touchCount == 1 || PC_platform) {
            multitouch_frameCount = 0;

            //IF WITHIN THE PLAYABLE BOXES THEN HIGHLIGHT
            float yMouseViewportVal =  Input.mousePosition.y / Screen.height;
            // Pointer positions in the bottom 13% and top 14% of the screen are ignored, so
            // presses there never mark cells.
            if(yMouseViewportVal > 0.13f && yMouseViewportVal < 0.86f){
                if (singletouch_frameCount > 5) {
                    SelectAndHightLightBlock();
                }
            }

            //RESET VALUES NICELY
            currentTouchDistance = 0;
            currentMidpoint = Vector2.zero;
            prevTouchDistance = 0;
            prevMidpoint = Vector2.zero;
            speed = 0;
            singletouch_frameCount++;
        }
        if(Input.touchCount == 0) {
            multitouch_frameCount = 0;
        }
        if (draw) {  //Turret should only be changable when on drawon mode.
            //YOU CAN CHANGE THE DIRECTION OF TURRETS
            if (Input.GetMouseButton(0)) {  //EDIT THE END POINT
                Vector3 mousePosVector = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10);
                turret_EndVec = cam.ScreenToWorldPoint(mousePosVector);
                lr.SetPosition(1, turret_EndVec);
            }
            if (Input.GetMouseButtonUp(0)) {
                if (turretAdded) {
                    // Atan2 with x first measures the angle from +z toward +x. Dragging from the
                    // turret to a point 1 unit along +x gives Atan2(1, 0) = 90 degrees. This
                    // matches the sin/cos direction used in Update_TurretCube_Lines.
                    float angle = (Mathf.Atan2(turret_EndVec.x - turret_StartVec.x, turret_EndVec.z - turret_StartVec.z) * Mathf.Rad2Deg);
                    // Appending here keeps turretAngles_list the same length as turret_list, whose
                    // entry was added on mouse press. The turret lines must only be redrawn after
                    // this point, because they read an angle for every turret cube.
                    turretAngles_list.Add(angle);
                    Update_TurretCube_Lines();
                    turretAdded = false;
                }
                lr.enabled = false;
            }
        }
        if (!draw) {  //HERE I TURN OFF THE TURRET CHANGING
            lr.enabled = false;
        }

        //CLAMP THE CAMERA;
        cam.orthographicSize = Mathf.Clamp(cam.orthographicSize, 3, 18);
    }
    public void Set_Draw_or_Erase (bool boolArg) {
        if (boolArg) {
            draw = true;
        }
        else {
            draw = false;
        }
    }
    /// <summary>
    /// Decides when a click marks a cell. Turret mode acts only on the initial press and also
    /// starts the facing drag line. Obstacle mode keeps marking every frame the button is held, so
    /// it can paint a run of cells. Other modes mark once per press. In erase mode, holding the
    /// button clears cells in any edit mode.
    /// </summary>
    private void SelectAndHightLightBlock () {
        string editModeName = edit_canvas_script.GetEditModeName();
        Vector3 mousePosVector = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10);
        if (editModeName == "Turret") {  //THE TURRET ANGLE SETTER
            if (Input.GetMouseButtonDown(0)) { //SET THE START POSITION
                turret_StartVec = cam.ScreenToWorldPoint(mousePosVector);
                HightLightBlock();
                lr.enabled = true;
                lr.SetPosition(0, turret_StartVec);
            }
        }
        else if (editModeName == "Obstacle") {  //Obstacle mode means that you keep on finding it even when its already found
            if (Input.GetMouseButton(0)) {
                HightLightBlock();
            }
        }
        else {
            if (Input.GetMouseButtonDown(0)) {
                HightLightBlock();
            }
        }
        if (!draw && Input.GetMouseButton(0)) {
            HightLightBlock();
        }
    }
    /// <summary>
    /// Casts up to 1000 units from the camera through the pointer and acts only on grid cubes
    /// tagged EditorBlock; the cube's world position identifies the cell.
    /// </summary>
    private void HightLightBlock () {
        Ray ray = cam.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(ray, out hit, 1000)) {
            if (hit.collider.gameObject.tag == "EditorBlock") {
                if (!draw) {
                    hit.collider.gameObject.GetComponent<MeshRenderer>().material = normalColour;
                    RemovePositions(hit.collider.gameObject);
                }
                if (draw) {
                    hit.collider.gameObject.GetComponent<MeshRenderer>().material = selectedColour;
                    SavePositions(hit.collider.gameObject);
                }
            }
        }
    }
    /// <summary>
    /// Stores the cell under the current edit mode and writes the matching letter on its label. It
    /// returns false without changes when the cell is already used by any kind, so repeated hits
    /// while painting do not add duplicates.
    /// </summary>
    private bool SavePositions (GameObject cube_arg) {  //Instead of position a raycast from the camera will be fired to find the block properly
        GameObject newLabel = null;
        Vector3 position_arg = cube_arg.transform.position;
        if (obstacle_list.Contains(position_arg) || terminal_list.Contains(position_arg) || robot_list.Contains(position_arg) || drone_list.Contains(position_arg) || turret_list.Contains(position_arg)) {
            return false;  //You dont want to add it twice
        }
        string editModeName = edit_canvas_script.GetEditModeName();
        if(editModeName == "Obstacle") {
            obstacle_list.Add(position_arg);
            foreach (GameObject label in labels_list) {
                if (label.GetComponent<RectTransform>().anchoredPosition3D == position_arg) {
                    label.GetComponent<Text>().text = "O";
                }
            }
        }
        if (editModeName == "Terminal") {
            terminal_list.Add(position_arg);
            foreach (GameObject label in labels_list) {
                if (label.GetComponent<RectTransform>().anchoredPosition3D == position_arg) {
                    label.GetComponent<Text>().text = "T";
                }
            }
        }
        if (editModeName == "Robot") {
            robot_list.Add(position_arg);
            foreach (GameObject label in labels_list) {
                if (label.GetComponent<RectTransform>().anchoredPosition3D == position_arg) {
                    label.GetComponent<Text>().text = "R";
                }
            }
        }
        if (editModeName == "Drone") {
            drone_list.Add(position_arg);
            // Adding the cube alongside the position keeps droneCubes in step with drone_list. The
            // line redraw then connects each pair as soon as its second point exists.
            droneCubes.Add(cube_arg);
            foreach (GameObject label in labels_list) {
                if (label.GetComponent<RectTransform>().anchoredPosition3D == position_arg) {
                    label.GetComponent<Text>().text = "D";
                }
            }
            Update_DroneCube_Lines();
        }
        if(editModeName == "Turret") {
            turret_list.Add(position_arg);
            turretCubes.Add(cube_arg);
            foreach (GameObject label in labels_list) {
                if (label.GetComponent<RectTransform>().anchoredPosition3D == position_arg) {
                    label.GetComponent<Text>().text = "t";
                }
            }
            // Tells Update to record this turret's angle when the mouse button is released.
            turretAdded = true;
        }
        return true;
    }
    /// <summary>
    /// Clears a cell from whichever list holds it and restores its cube colour and label. Every
    /// guide line is hidden first and then redrawn from the remaining cubes at the end.
    /// </summary>
    private void RemovePositions (GameObject cube_arg) {
        Vector3 position_arg = cube_arg.transform.position;
        //RESET MODE
        Vector3 droneVec = new Vector3(1000, 1000, 1000);
        foreach (LineRenderer lr in cube_LineRenderers) {
            lr.enabled = false;
        }
        //TURN ANY CUBES TO GREY
        if (obstacle_list.Contains(position_arg)) {
            obstacle_list.Remove(position_arg);
        }
        if (terminal_list.Contains(position_arg)) {
            terminal_list.Remove(position_arg);
        }
        if (robot_list.Contains(position_arg)) {
            robot_list.Remove(position_arg);
        }
        if (drone_list.Contains(position_arg)) {
            // Removing one end of a drone also removes its partner, because drones only make sense
            // as pairs. With drone_list [A, B, C, D], removing C (index 2, even) also removes D,
            // and removing B (index 1, odd) also removes A. An even entry with no partner after it
            // is removed alone.
            int drone_index = drone_list.FindIndex(x => x == position_arg);
            if (drone_index %2 == 0) {
                if(drone_index + 1 < drone_list.Count) {
                    GameObject cubePickUp = droneCubes[(drone_index + 1)];
                    Vector3 curentVecPos = cubePickUp.transform.position;
                    // The partner's position is kept so its label and cube colour are reset
                    // further down.
                    droneVec = curentVecPos;
                    droneCubes.Remove(cubePickUp);
                    drone_list.Remove(curentVecPos);
                }
                drone_list.Remove(position_arg);
                droneCubes.Remove(cube_arg);
            }
            if(drone_index %2 == 1) {
                GameObject cubePickUp = droneCubes[(drone_index - 1)];
                Vector3 currentVecPos = cubePickUp.transform.position;
                droneVec = currentVecPos;
                droneCubes.Remove(cubePickUp);
                drone_list.Remove(currentVecPos);
                drone_list.Remove(position_arg);
                droneCubes.Remove(cube_arg);
            }
        }

        if (turret_list.Contains(position_arg)) {
            // The index is read before removal so the angle at the same index can be removed too,
            // keeping turretAngles_list parallel to turret_list.
            turretIndexDelete = turret_list.FindIndex(x => x == position_arg);
            turretCubes.Remove(cube_arg);
            turret_list.Remove(position_arg);
            turretAngles_list.RemoveAt(turretIndexDelete);
        }
        foreach (GameObject label in labels_list) {
            if (label.GetComponent<RectTransform>().anchoredPosition3D == position_arg) {
                label.GetComponent<Text>().text = "-";
            }
            if (label.GetComponent<RectTransform>().anchoredPosition3D == droneVec) {
                label.GetComponent<Text>().text = "-";
            }
        }

        //UNSELECT THE BLOCKS
        foreach (GameObject g in cubes_list) {
            if (g.transform.position == position_arg || g.transform.position == droneVec) {
                g.GetComponent<MeshRenderer>().material = normalColour;
            }
        }
        Update_DroneCube_Lines();
        Update_TurretCube_Lines();
    }
    /// <summary>
    /// Each odd-index drone cube draws a semi-transparent white line back to the cube before it,
    /// showing the path between a drone's two points. A trailing unpaired cube gets no line.
    /// </summary>
    private void Update_DroneCube_Lines () {
        //REDO THEM
        for (int i = 0; i < droneCubes.Count; i++) {
            if (i%2 == 1) {
                LineRenderer lr = droneCubes[i].GetComponent<LineRenderer>();
                Color lineColor = new Color(1, 1, 1, 0.7f);
                lr.SetColors(lineColor, lineColor);
                lr.enabled = true;
                lr.SetPosition(0, droneCubes[i].transform.position);
                lr.SetPosition(1, droneCubes[i-1].transform.position);
            }
        }
    }
    private void Update_TurretCube_Lines () {
        //REDO THEM
        for (int i = 0; i < turretCubes.Count; i++) {
            LineRenderer lr = turretCubes[i].GetComponent<LineRenderer>();
            Color lineColor = new Color(1, 0, 0, 0.3f);
            lr.SetColors(lineColor, lineColor);
            lr.enabled = true;
            // Snaps to the nearest multiple of 90 degrees, matching what InstantiateObjects uses.
            // For example, 130 / 90 = 1.44 rounds to 1, giving 90.
            float angle = (Mathf.Round(turretAngles_list[i] / 90) * 90);
            float distance = 10;
            Vector3 endVec = turretCubes[i].transform.position + (new Vector3((Mathf.Sin(angle * Mathf.Deg2Rad)), 0.0f, Mathf.Cos(angle * Mathf.Deg2Rad)) * distance);

            lr.SetPosition(0, turretCubes[i].transform.position);
            lr.SetPosition(1, endVec);
        }
    }
    /// <summary>
    /// Rebuilds the grid display from the lists after loading or randomizing: it colours used
    /// cubes, collects drone and turret cubes, writes label letters and redraws guide lines.
    /// </summary>
    private void UpdateLabels () {
        foreach (GameObject bCube in cubes_list) {
            if (obstacle_list.Contains(bCube.transform.position)) {
                bCube.GetComponent<MeshRenderer>().material = selectedColour;
            }
            if (terminal_list.Contains(bCube.transform.position)) {
                bCube.GetComponent<MeshRenderer>().material = selectedColour;
            }
            if (turret_list.Contains(bCube.transform.position)) {
                bCube.GetComponent<MeshRenderer>().material = selectedColour;
                // Cubes are found in grid order, not list order. The sorts below reorder them so
                // each index lines up with drone_list and turret_list again.
                turretCubes.Add(bCube);
            }
            if (robot_list.Contains(bCube.transform.position)) {
                bCube.GetComponent<MeshRenderer>().material = selectedColour;
            }
            if (drone_list.Contains(bCube.transform.position)) {
                bCube.GetComponent<MeshRenderer>().material = selectedColour;
                droneCubes.Add(bCube);
            }
        }
        turretCubes.Sort((a, b) => turret_list.IndexOf(a.transform.position).CompareTo(turret_list.IndexOf(b.transform.position)));
        droneCubes.Sort((a, b) => drone_list.IndexOf(a.transform.position).CompareTo(drone_list.IndexOf(b.transform.position)));
        foreach (GameObject g in labels_list) {
            if (obstacle_list.Contains(g.GetComponent<RectTransform>().anchoredPosition3D)) {
                g.GetComponent<Text>().text = "O";
            }
            if (terminal_list.Contains(g.GetComponent<RectTransform>().anchoredPosition3D)) {
                g.GetComponent<Text>().text = "T";
            }
            if (turret_list.Contains(g.GetComponent<RectTransform>().anchoredPosition3D)) {
                g.GetComponent<Text>().text = "t";
            }
            if (robot_list.Contains(g.GetComponent<RectTransform>().anchoredPosition3D)) {
                g.GetComponent<Text>().text = "R";
            }
            if (drone_list.Contains(g.GetComponent<RectTransform>().anchoredPosition3D)) {
                g.GetComponent<Text>().text = "D";
            }
        }
        Update_DroneCube_Lines();
        Update_TurretCube_Lines();
    }
    /// <summary>
    /// Spawns play objects from the lists, then activates a copy of the play-mode setup and
    /// connects its terminals and doors. Pair with DeleteObjects to remove everything created here.
    /// </summary>
    public void InstantiateObjects () {
        //CREATING OBJECTS
        foreach (Vector3 vec3 in obstacle_list) {
            GameObject newObj = GameObject.Instantiate(obstacle_prefab);
            newObj.transform.parent = editedObject_folder.transform;
            // Only x and z come from the cell; the height is kept from the prefab.
            newObj.transform.position = new Vector3(vec3.x, newObj.transform.position.y, vec3.z);

            //ADJUSTING OUTSIDE PERIMETER 
            if (vec3.x == -12) {
                newObj.transform.localPosition = new Vector3(-11.65f, newObj.transform.localPosition.y, newObj.transform.localPosition.z);
                newObj.transform.localScale = new Vector3(1.6f, newObj.transform.localScale.y, newObj.transform.localScale.z);
            }
            if (vec3.x == 12) {
                newObj.transform.localPosition = new Vector3(11.65f, newObj.transform.localPosition.y , newObj.transform.localPosition.z);
                newObj.transform.localScale = new Vector3(1.6f, newObj.transform.localScale.y, newObj.transform.localScale.z);
            }
            if (vec3.z == -12) {
                newObj.transform.localPosition = new Vector3(newObj.transform.localPosition.x, newObj.transform.localPosition.y, -11.65f);
                newObj.transform.localScale = new Vector3(newObj.transform.localScale.x, newObj.transform.localScale.y, 1.6f);
            }
            if (vec3.z == 12) {
                newObj.transform.localPosition = new Vector3(newObj.transform.localPosition.x, newObj.transform.localPosition.y, 11.65f);
                newObj.transform.localScale = new Vector3(newObj.transform.localScale.x, newObj.transform.localScale.y, 1.6f);
            }
            newObj.SetActive(true);
        }
        for (int i = 0; i < robot_list.Count; i++) {
            GameObject newObj = GameObject.Instantiate(robot_prefab);
            newObj.transform.parent = editable_enemies_folder.transform;
            // Both child objects of a robot are placed on the same cell.
            newObj.transform.GetChild(1).transform.position = new Vector3(robot_list[i].x, newObj.transform.position.y, robot_list[i].z);
            newObj.transform.GetChild(2).transform.position = new Vector3(robot_list[i].x, newObj.transform.position.y, robot_list[i].z);
            newObj.SetActive(true);
        }
        foreach (Vector3 vec3 in terminal_list) {
            GameObject newObj = GameObject.Instantiate(terminal_prefab);
            newObj.transform.parent = editedObject_folder.transform;
            newObj.transform.position = new Vector3(vec3.x, newObj.transform.position.y, vec3.z);
            newObj.SetActive(true);
        }
        // Integer division builds one drone per complete pair. The first point of the pair places
        // child 1 and the second places child 2; an unpaired last entry is skipped.
        for (int i = 0; i < drone_list.Count/2; i++) {
            GameObject newObj = GameObject.Instantiate(drone_prefab);
            newObj.transform.parent = editable_enemies_folder.transform;
            newObj.transform.GetChild(1).position = new Vector3(drone_list[i*2].x, newObj.transform.GetChild(1).position.y, drone_list[i*2].z);
            newObj.transform.GetChild(2).position = new Vector3(drone_list[i*2+1].x, newObj.transform.GetChild(2).position.y, drone_list[i*2+1].z);
            newObj.SetActive(true);
        }
        int j = 0;
        foreach (Vector3 vec3 in turret_list) {
            GameObject newObj = GameObject.Instantiate(turret_prefab);
            newObj.transform.parent = editedObject_folder.transform;
            newObj.transform.position = new Vector3(vec3.x, newObj.transform.position.y, vec3.z);
            // j walks turretAngles_list in step with turret_list, and the angle is snapped to a
            // multiple of 90 as in Update_TurretCube_Lines.
            float roundedValue = (Mathf.Round(turretAngles_list[j] / 90) * 90);
            newObj.transform.localEulerAngles = new Vector3(0, roundedValue, 0);
            newObj.SetActive(true);
            j++;
        }
        //INSTANTATE PLAY MODE OBJECTS
        playMode_Objects_copy = GameObject.Instantiate(playMode_Objects);  //play mode where all the items are which dont inherit the same transform
        playMode_Objects_copy.SetActive(true);
        //SET UP TERMINALS
        foreach (LevelEnd_continuous lec in FindObjectsOfType(typeof(LevelEnd_continuous))) {
            // Only terminal scripts three levels under the new copy are set up; instances
            // elsewhere in the scene are left alone.
            if (lec.gameObject.transform.parent.parent.parent == playMode_Objects_copy.transform) {
                lec.FetchTerminals();
            }
        }
        //SET UP DOORS
        foreach (doorScript ds in FindObjectsOfType(typeof(doorScript))) {
            ds.FetchPlayer();
        }
    }
    public void DeleteObjects () {
        //DESTROY PLAY MODE SETUP
        Destroy(playMode_Objects_copy);
        //DESTROY OBJECTS_FOLDER CHILDREN
        for (int i = 0; i < editedObject_folder.transform.childCount; i++) {
            if (!editedObject_folder.transform.GetChild(i).gameObject.name.Contains("Enemies_folder")) {
                Destroy(editedObject_folder.transform.GetChild(i).gameObject);
            }
        }
        //DESTROY EDITABLE ENEMIES CHILDREN
        for (int i = 0; i < editable_enemies_folder.transform.childCount; i++) {
            Destroy(editable_enemies_folder.transform.GetChild(i).gameObject);
        }
    }
    //THE RANDOM CREATION TOOL
    public void Randomize () {  //VERY VERY BUGGY
        ResetLists();
        List<Vector3> masterList = new List<Vector3>();
        print(BlocksPerRow);
        for (int i = 0; i < cubes_list.Count; i++) {
            // With 13 cells per column, indices 5–7 are x = -12 and z = -2, 0, 2, and indices
            // 18–20 are the same z values at x = -10. The Count-offset indices are the same three
            // cells at x = 12 and x = 10. These cells never enter the pool.
            if(i!=5 && i != 6 && i != 7 && i != 18 && i != 19 && i != 20 && i != cubes_list.Count -6 && i != cubes_list.Count -7 && i != cubes_list.Count -8 && i != cubes_list.Count - 19 && i != cubes_list.Count - 20 && i != cubes_list.Count - 21) {
                masterList.Add(cubes_list[i].transform.position);
            }
        }
        // The difficulty number is read from the text of the TerminalCounter object.
        float difficultyValue = int.Parse(GameObject.Find("TerminalCounter").GetComponent<Text>().text);
        //CALCULATE DIFFICULTY
        float TP_ceil_Val =     Mathf.Clamp(2   + (difficultyValue / 2), 2, 5);
        float R_ceil_Val =      Mathf.Clamp(3   + (difficultyValue / 3), 2, 4);
        float D_ceil_Val =      Mathf.Clamp(   (difficultyValue / 6), 0, 2);
        float TU_ceil_Val =     Mathf.Clamp(   (difficultyValue /5  ), 0, 2);
        
        float TP_floor_Val = 2;
        int rIndex_TP =     Mathf.FloorToInt(Random.Range(TP_floor_Val, TP_ceil_Val));
        int rIndex_R =      Mathf.RoundToInt(Random.Range(3, R_ceil_Val));
        int rIndex_D =      Mathf.RoundToInt(Random.Range(0, D_ceil_Val));
        int rIndex_TU =     Mathf.RoundToInt(Random.Range(0, TU_ceil_Val));

        print(rIndex_TP + " : " + rIndex_R + " : " + rIndex_D + " : " + rIndex_TU);
        // Drones need pairs, so an odd count is reduced by one.
        if(rIndex_D%2 == 1) {
            rIndex_D--;
        }
        //create Terminals
        for (int i = 0; i < rIndex_TP; i++) {
            // Terminal candidates are drawn from the middle of the pool, skipping about 26 entries
            // at each end.
            int rIndex = Mathf.FloorToInt(Random.Range(25 + 1f, masterList.Count - 25 - 1f));
            int noTries = 0;
            bool noOverLap = true;
            // Up to four candidates are tried for one at least 8 units from every existing
            // terminal; on success noTries is set to 10 to leave the loop. If all attempts fail,
            // this terminal is skipped.
            while (noTries <= 3) {
                noOverLap = true;
                float r = 8;
                for (int j = 0; j < terminal_list.Count; j++) {
                    float vecDistance = Vector3.Distance(masterList[rIndex], terminal_list[j]);
                    if (vecDistance < r) {
                        noOverLap = false;
                    }
                }
                if (noOverLap) {
                    noTries = 10;
                }
                else {
                    rIndex = Mathf.FloorToInt(Random.Range(25 + 1f, masterList.Count - 25 - 1f));
                }
                noTries++;
            }
            
            if (noOverLap) {
                terminal_list.Add(masterList[rIndex]);

                //DONT CREATE WALL FOR STARTING POSITION
                if(masterList[rIndex].x == 8 && Mathf.Abs(masterList[rIndex].z) <= 2) {//Dont clear the walls within 2 from center on the right / start position. However do remove everything inside
                    //DONT ADD WALLS
                }
                else {  //ADD WAll
                    obstacle_list.Add(masterList[rIndex] + new Vector3(2, 0, 0));
                }
                // Removing pool cells closer than 3 takes out the chosen cell and its eight
                // neighbours; straight neighbours are 2 away and diagonal ones about 2.83.
                Remove_CreatePerimeter(masterList, rIndex);
            }
        }
        //create Turrets
        int numTurrets = 0;
        int tries = 0;
        while (numTurrets < rIndex_TU) {
            // A random point within radius 10 of the centre in the x–z plane. It is rejected if it
            // lies within 4 of a terminal; otherwise the nearest pool cell becomes the turret.
            Vector2 rTurretPos = Random.insideUnitCircle * 10;
            bool notOverlap = true;
            foreach (Vector3 vec3 in terminal_list) {
                if (Vector3.Distance(rTurretPos, new Vector2(vec3.x, vec3.z)) < 4) {
                    notOverlap = false;
                }
            }
            if (notOverlap) {
                // A facing of 0, 90, 180 or 270 degrees, added to the angle list before the turret
                // position so the two lists stay parallel.
                float randomValue = Mathf.Floor(Random.Range(0f, 4f)) * 90;
                turretAngles_list.Add(randomValue);
                float distance = 1000;
                int closestIndex = 0;
                for (int i = 0; i < masterList.Count; i++) {
                    Vector2 currentVec = new Vector2(masterList[i].x, masterList[i].z);
                    if ( Vector2.Distance(rTurretPos, currentVec) < distance){
                        closestIndex = i;
                        distance = Vector2.Distance(rTurretPos, currentVec);
                    }
                }
                turret_list.Add(masterList[closestIndex]);
                Remove_CreatePerimeter(masterList, closestIndex);
                numTurrets++;
            }
            tries++;
            // After 1000 attempts the loop is ended by pushing numTurrets past any target, even if
            // fewer turrets were placed.
            if (tries > 1000) {
                numTurrets = 1000;
            }
        }
        
        //create Robots
        for (int i = 0; i < rIndex_R; i++) {
            int rIndex = ReturnRandomIndex_VectorList(masterList);
            robot_list.Add(masterList[rIndex]);
            Remove_CreatePerimeter(masterList, rIndex);
        }
        //create Drones
        for (int i = 0; i < rIndex_D; i++) {
            int rIndex = ReturnRandomIndex_VectorList(masterList);
            drone_list.Add(masterList[rIndex]);
            masterList.RemoveAt(rIndex);
        }

        //create Obstacles
        int rIndex_O = Mathf.FloorToInt(masterList.Count * Random.Range(0.2f, 0.25f));
        int blocksOverLap_max = 4;
        for (int i = 0; i < rIndex_O; i++) {
            int rIndex = ReturnRandomIndex_VectorList(masterList);
            int numberOverLaping = 0;
            foreach (Vector3 vec3 in obstacle_list) {
                if (masterList[rIndex].x == vec3.x) {
                    numberOverLaping++;
                }
            }
            if (numberOverLaping < blocksOverLap_max) {
                obstacle_list.Add(masterList[rIndex]);
                masterList.RemoveAt(rIndex);
            }
        }
        List<Vector3> besideTerminalList = new List<Vector3>();
        // Any obstacle one cell (2 units) toward -x from a terminal is removed afterward, so that
        // side of each terminal stays open.
        foreach (Vector3 vec3 in obstacle_list) {
            foreach (Vector3 terminal in terminal_list) {
                if (vec3 + new Vector3(2, 0, 0) == terminal) {
                    besideTerminalList.Add(vec3);
                }
            }
        }
        foreach (Vector3 vec3 in besideTerminalList) {
            obstacle_list.Remove(vec3);
        }
        UpdateLabels();
    }
    //ZONE FUNCTIONS FOR RANDOM
    private int ReturnRandomIndex_VectorList (List<Vector3> list_arg) {
        // Floors a random float over the list's span to get an index into it.
        return Mathf.FloorToInt(Random.Range(0f, list_arg.Count));
    }
    /// <summary>
    /// Collects the indices first and removes them from highest to lowest, so earlier removals do
    /// not shift indices still waiting to be removed.
    /// </summary>
    private void Remove_CreatePerimeter (List<Vector3> list_arg, int randomIndex_arg) {
        List<int> removeIndexes = new List<int>();
        for (int i = 0; i < list_arg.Count; i++) {
            if (Vector3.Distance(list_arg[i], list_arg[randomIndex_arg]) < 3) {
                removeIndexes.Add(i);
            }
        }
        for (int i = removeIndexes.Count-1; i >= 0; i--) {
            list_arg.RemoveAt(removeIndexes[i]);
        }
    }
}
