/*
 * Drives the level editor through its two scenes. BuildSelection and BuildEditor construct each
 * scene's objects when EngineHost loads the registered scene. The tests then call the scripts'
 * button methods, step frames, and read rows, grid labels, cube materials and PlayerPrefs strings.
 * Levels reach the editor through PlayerPrefs keys: the name list under levelNames, each level's
 * text under its own name, and currentEditorLevel. LabelAt and CubeAt pick a grid object by its
 * position with Single, so each throws when no object, or more than one, matches.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Job 27: level editor: paint, save, list, load and play-test a level.
public class LevelEditorTests : World
{
	// The level list: a new-level name field, a hidden row template and the scroll area the rows go in.
	static void BuildSelection()
	{
		Level_Editor_Selection menu = MakeUI<Level_Editor_Selection>("LevelSelection");
		menu.newLevel_inputField = MakeUI<InputField>("NewLevelName", menu.transform);
		menu.scrollArea = MakeUI<RectTransform>("ScrollArea", menu.transform);
		Level_Editor_Indiv_LevelButton row = MakeUI<Level_Editor_Indiv_LevelButton>("LevelRow", menu.transform);
		row.levelName_textComp = MakeUI<Text>("Name", row.transform);
		// The template is deactivated so Rows(), which uses FindObjectsOfType and skips inactive
		// objects, does not count it; the first test expects no rows before any level exists.
		row.gameObject.SetActive(false);
		menu.indiv_level_prefab = row.gameObject;
	}

	// The editor: a top-down camera over the 13x13 grid, the grid's cube and label templates, the
	// toolbar with its mode buttons, and the hidden pieces play mode copies.
	static void BuildEditor()
	{
		Camera cam = Make<Camera>("EditorCam");
		// Looking straight down from y 30 with a half-height of 14 world units, WorldToScreenPoint
		// turns a grid cell into the screen point the mouse is set to.
		cam.orthographic = true;
		cam.orthographicSize = 14f;
		cam.transform.position = new Vector3(0f, 30f, 0f);
		cam.transform.rotation = Quaternion.Euler(90f, 0f, 0f);

		Edit_boxes grid = Make<Edit_boxes>("Grid");
		grid.gameObject.AddComponent<LineRenderer>();
		grid.cam = cam;
		// Two separate materials, named apart, so Assert.Same can tell a painted cube
		// (selectedColour) from the template's normalColour.
		grid.selectedColour = new Material(Shader.Find("Standard")) { name = "selected" };
		grid.normalColour = new Material(Shader.Find("Standard")) { name = "normal" };
		GameObject cube = new GameObject("EditorCube");
		cube.tag = "EditorBlock";
		cube.AddComponent<BoxCollider>();
		cube.AddComponent<MeshRenderer>().sharedMaterial = grid.normalColour;
		cube.AddComponent<LineRenderer>();
		// The cube template is hidden, so CubeAt, which searches BoxColliders of active objects,
		// finds only the grid's copies.
		cube.SetActive(false);
		grid.cube_original = cube;
		Canvas labels = Make<Canvas>("Labels");
		Text label = MakeUI<Text>("Label", labels.transform);
		// "-" is what an unpainted cell's label shows. The template keeps the name "Label", while
		// Instantiate copies are named "Label(Clone)", so LabelAt's "Label(" prefix skips the
		// template.
		label.text = "-";
		grid.label_original = label.gameObject;
		grid.editedObject_folder = new GameObject("EditedObjects");
		grid.editable_enemies_folder = new GameObject("Enemies_folder");
		grid.obstacle_prefab = Hidden("Obstacle");
		grid.terminal_prefab = Hidden("Terminal");
		grid.robot_prefab = Hidden("Robot");
		grid.drone_prefab = Hidden("Drone");
		grid.turret_prefab = Hidden("Turret");
		grid.playMode_Objects = Hidden("PlayMode");
		grid.playMode_canvas = Hidden("PlayCanvas");

		Edit_canvas_script toolbar = MakeUI<Edit_canvas_script>("EditCanvas");
		toolbar.edit_boxes_script = grid;
		// Grid and toolbar reference each other, so either script can reach the other.
		grid.edit_canvas_script = toolbar;
		// Element 0 is the object the play-test expects to be inactive after EditButton.
		toolbar.editModeObjects = new[] { new GameObject("EditModeButtons"), new GameObject("EditModeHints") };
		toolbar.editModeButton_obj = new[] { "Obstacle", "Terminal", "Robot", "Drone", "Turret" }
			.Select(n => MakeUI<Button>(n, toolbar.transform).gameObject).ToArray();
		foreach (GameObject b in toolbar.editModeButton_obj)
			b.AddComponent<Image>();
		toolbar.drawButton_img = MakeUI<Image>("Draw", toolbar.transform);
		toolbar.eraseButton_img = MakeUI<Image>("Erase", toolbar.transform);
	}

	/// <summary>
	/// Inactive from creation, so searches with FindObjectsOfType skip these templates.
	/// </summary>
	static GameObject Hidden(string name)
	{
		GameObject g = new GameObject(name);
		g.SetActive(false);
		return g;
	}

	static Level_Editor_Indiv_LevelButton[] Rows()
	{
		return Object.FindObjectsOfType<Level_Editor_Indiv_LevelButton>();
	}

	/// <summary>
	/// The label's anchoredPosition3D is compared with the world cell, e.g. (4, 0.8, -2); Unity's
	/// Vector3 equality allows a tiny tolerance.
	/// </summary>
	static Text LabelAt(Vector3 pos)
	{
		return Object.FindObjectsOfType<Text>().Single(t => t.name.StartsWith("Label(") && t.GetComponent<RectTransform>().anchoredPosition3D == pos);
	}

	static GameObject CubeAt(Vector3 pos)
	{
		return Object.FindObjectsOfType<BoxCollider>().Single(c => c.transform.position == pos).gameObject;
	}

	[Fact]
	public void PaintedLevelIsSavedListedAndLoadedBack()
	{
		EngineHost.RegisterScene("Editor_SelectionArea", 4, BuildSelection);
		EngineHost.RegisterScene("LevelEditor", 5, BuildEditor);
		// The scene is built on the next Step, not by LoadScene itself.
		SceneManager.LoadScene("Editor_SelectionArea");
		EngineHost.Step();

		// A new level, named by the suggested "level0", appears as a row.
		Level_Editor_Selection menu = Object.FindObjectOfType<Level_Editor_Selection>();
		// With no saved names, the suggested name is level0.
		Assert.Equal("level0", menu.newLevel_inputField.text);
		Assert.Empty(Rows());
		menu.Set_NewLevelName();
		EngineHost.Step();
		Assert.Equal("level0", Assert.Single(Rows()).levelName_textComp.text);
		// Adding a level advances the suggestion from level0 to level1.
		Assert.Equal("level1", menu.newLevel_inputField.text);

		// Open it and paint one obstacle by holding the mouse over a grid cell.
		Assert.Single(Rows()).Enter_Level();
		EngineHost.Step();
		Assert.Equal("LevelEditor", SceneManager.GetActiveScene().name);
		Edit_boxes grid = Object.FindObjectOfType<Edit_boxes>();
		Vector3 cell = new Vector3(4f, 0.8f, -2f);
		Assert.Equal("-", LabelAt(cell).text);
		// Button 0 is held over the cell for eight frames; the next call sets the mouse without a
		// button, releasing it.
		EngineHost.SetMouse(grid.cam.WorldToScreenPoint(cell), 0);
		EngineHost.Step(8);
		EngineHost.SetMouse(grid.cam.WorldToScreenPoint(cell));
		EngineHost.Step();
		// "O" marks an obstacle cell.
		Assert.Equal("O", LabelAt(cell).text);
		Assert.Same(grid.selectedColour, CubeAt(cell).GetComponent<MeshRenderer>().sharedMaterial);

		// Back to the list: the level is saved under its name and still listed.
		Object.FindObjectOfType<Edit_canvas_script>().BackToStartMenu();
		EngineHost.Step();
		// Vector3.ToString writes one decimal, so the cell (4, 0.8, -2) is saved as "(4.0, 0.8,
		// -2.0)".
		Assert.Contains("(4.0, 0.8, -2.0)", PlayerPrefs.GetString("level0"));
		Assert.Equal("level0", Assert.Single(Rows()).levelName_textComp.text);

		// Opening it again shows the painted cell.
		Assert.Single(Rows()).Enter_Level();
		EngineHost.Step();
		grid = Object.FindObjectOfType<Edit_boxes>();
		Assert.Equal(new[] { cell }, grid.obstacle_list);
		Assert.Equal("O", LabelAt(cell).text);
		Assert.Same(grid.selectedColour, CubeAt(cell).GetComponent<MeshRenderer>().sharedMaterial);
		// A cell two units over stays "-", so loading painted only the saved cell.
		Assert.Equal("-", LabelAt(new Vector3(6f, 0.8f, -2f)).text);

		// Play-test: the toolbar hides and the obstacle stands on that cell.
		Edit_canvas_script toolbar = Object.FindObjectOfType<Edit_canvas_script>();
		toolbar.EditButton();
		EngineHost.Step();
		Assert.False(toolbar.editModeObjects[0].activeSelf);
		// The folder holds exactly one child, the play-mode copy of the obstacle.
		Transform obstacle = Assert.Single(grid.editedObject_folder.transform.Cast<Transform>());
		Assert.True(obstacle.gameObject.activeSelf);
		Assert.Equal(4f, obstacle.position.x);
		Assert.Equal(-2f, obstacle.position.z);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void DeletingALevelDropsItsRowAndItsSave()
	{
		PlayerPrefs.SetString("levelNames", "level0:level1:");
		// One obstacle line, then "!" lines; the test only needs this key to be emptied.
		PlayerPrefs.SetString("level0", "(4.0, 0.8, -2.0)\n!\n!\n!\n!\n!\n");
		EngineHost.RegisterScene("Editor_SelectionArea", 4, BuildSelection);
		SceneManager.LoadScene("Editor_SelectionArea");
		EngineHost.Step();
		// With two names saved, the suggestion skips to level2.
		Assert.Equal("level2", Object.FindObjectOfType<Level_Editor_Selection>().newLevel_inputField.text);

		Rows().Single(r => r.levelName == "level0").DeleteLevel();
		EngineHost.Step();

		Assert.Equal("level1", Assert.Single(Rows()).levelName_textComp.text);
		Assert.Equal("level1:", PlayerPrefs.GetString("levelNames"));
		// GetString returns "" for a missing key, so this shows the save was removed.
		Assert.Equal("", PlayerPrefs.GetString("level0"));
		Assert.Empty(EngineHost.Exceptions);
	}

	static void LineEnds(Vector3 cell, Vector3 end)
	{
		// Point 1 of the cube's line must lie within 0.01 of the expected end.
		Assert.True(Vector3.Distance(end, CubeAt(cell).GetComponent<LineRenderer>().GetPosition(1)) < 0.01f, "line from " + cell);
	}

	// A saved level's turrets and drone pairs keep their own cells, angles and partners though the grid lists
	// them in another order; a randomized turret stands on a cell of the grid.
	[Fact]
	public void TurretsAndDronesKeepTheirOwnCellsWhenLoadedOrRandomized()
	{
		PlayerPrefs.SetString("currentEditorLevel", "level0");
		PlayerPrefs.SetString("level0", "!\n!\n!\n(8.0, 0.8, 8.0)\n(-8.0, 0.8, -8.0)\n(6.0, 0.8, -6.0)\n(-6.0, 0.8, 6.0)\n!\n"
			+ "(4.0, 0.8, -2.0)\n(-4.0, 0.8, 2.0)\n!\n90\n0\n");
		EngineHost.RegisterScene("LevelEditor", 5, BuildEditor);
		SceneManager.LoadScene("LevelEditor");
		EngineHost.Step();
		LineEnds(new Vector3(4f, 0.8f, -2f), new Vector3(14f, 0.8f, -2f));
		LineEnds(new Vector3(-4f, 0.8f, 2f), new Vector3(-4f, 0.8f, 12f));
		LineEnds(new Vector3(-8f, 0.8f, -8f), new Vector3(8f, 0.8f, 8f));
		LineEnds(new Vector3(-6f, 0.8f, 6f), new Vector3(6f, 0.8f, -6f));

		MakeUI<Text>("TerminalCounter").text = "10";
		Edit_boxes grid = Object.FindObjectOfType<Edit_boxes>();
		int tries = 0;
		// Randomize can yield no turret, so it is retried up to 20 times. If all 20 tries are
		// empty, turret_list[0] throws and the test fails.
		do grid.Randomize(); while (grid.turret_list.Count == 0 && ++tries < 20);
		Vector3 turret = grid.turret_list[0];
		Assert.Equal("t", LabelAt(turret).text);
		// The cube at the turret's cell is the same object the grid holds in turretCubes[0].
		Assert.Same(CubeAt(turret), grid.turretCubes[0]);
		Assert.Empty(EngineHost.Exceptions);
	}
}
