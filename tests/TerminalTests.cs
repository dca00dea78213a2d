using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Job 18: security terminals and the grid mini-game.
public class TerminalTests : World
{
	// A terminal (tag Collectible) in its zone Scene2, 2 units from the player; child 1 is the transfer dot.
	internal static SecurityTerminal Terminal(Level x)
	{
		GameObject t = Child("security", new GameObject("Scene2").transform);
		t.tag = "Collectible";
		t.transform.position = new Vector3(2, 0, 0);
		Child("Base", t.transform);
		Child("TransferDot", t.transform, typeof(SpriteRenderer));
		SecurityTerminal s = t.AddComponent<SecurityTerminal>();
		s.hackSprite = Child("HackCircle", t.transform, typeof(SpriteRenderer));
		s.spinningObj = Child("Top", t.transform);
		GameObject screen = UI("Screen", t.transform, typeof(Canvas));
		s.lockImage = UI("Lock", screen.transform, typeof(Image)).GetComponent<Image>();
		s.lockImage.sprite = new Sprite { name = "locked" };
		s.unlockSprite = new Sprite { name = "unlocked" };
		s.percentageText = UI("Percent", screen.transform, typeof(Text)).GetComponent<Text>();
		s.AI_text_obj = UI("AIText", screen.transform, typeof(Text));
		s.audio_engage = Sound("Engage", t.transform, 1).gameObject;
		s.audio_loop = Sound("Loop", t.transform, 1).gameObject;
		s.audio_done = Sound("Done", t.transform, 1).gameObject;
		s.hackLine_mat = new Material();
		return s;
	}

	// The locked end goal (tag End) the terminals open.
	static EndGoal Goal()
	{
		GameObject end = new GameObject("EndGoal", typeof(BoxCollider));
		end.tag = "End";
		end.transform.position = new Vector3(20, 1, 0);
		EndGoal g = end.AddComponent<EndGoal>();
		g.pipeParent = Child("Pipe", end.transform);
		g.EndAudio_obj = Child("EndAudio", end.transform, typeof(AudioSource));
		return g;
	}

	// The InfoTerminal scene: its canvas's children 0-4 are the survey, data, skill, leaderboard and exit
	// buttons, 5 the grid mini-game.
	static void InfoTerminal()
	{
		GameObject camObj = new GameObject("InfoStationCamera", typeof(Camera), typeof(AudioListener));
		GameObject canvas = new GameObject("InfoStation_Canvas", typeof(RectTransform), typeof(Canvas));
		Transform c = canvas.transform;
		Image survey = UI("Survey", c, typeof(Image)).GetComponent<Image>();
		Image data = UI("Data", c, typeof(Image)).GetComponent<Image>();
		Image person = UI("Skill", c, typeof(Image)).GetComponent<Image>();
		UI("Leaderboards", c, typeof(Image));
		UI("Exit", c, typeof(Image), typeof(Button));

		GameObject grid = UI("Grid", c);
		Transform g = grid.transform;
		BlockStealth_parent_script b = grid.AddComponent<BlockStealth_parent_script>();
		b.orig = UI("Block", g, typeof(Image));
		b.playerRect = (RectTransform)UI("Player", g, typeof(Image)).transform;
		b.goalBlockRect = (RectTransform)UI("Goal", g, typeof(Image)).transform;
		b.sideGoalBlockRect1 = (RectTransform)UI("SideGoal1", g, typeof(Image)).transform;
		b.sideGoalBlockRect2 = (RectTransform)UI("SideGoal2", g, typeof(Image)).transform;
		b.playerRectArrows = new RectTransform[4];
		b.playerWarpArrows = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			b.playerRectArrows[i] = (RectTransform)UI("Arrow" + i, b.playerRect, typeof(Image)).transform;
			b.playerWarpArrows[i] = UI("Warp" + i, g);
			for (int j = 0; j < 3; j++)
				UI("WarpPart" + j, b.playerWarpArrows[i].transform, typeof(Image));
		}
		b.instruction_text = UI("Instruction", g, typeof(Text)).GetComponent<Text>();
		b.instructionGraphic_Folder = UI("InstructionGraphics", g);
		b.bgImage = UI("Background", g, typeof(Image)).GetComponent<Image>();
		b.timer_block = UI("TimerBlock", g, typeof(Image)).GetComponent<Image>();
		b.timerText = UI("TimerText", g, typeof(Text)).GetComponent<Text>();
		b.staticCanvasMinigame = UI("Static", g);
		for (int i = 0; i < 3; i++)
			UI("StaticPart" + i, b.staticCanvasMinigame.transform, typeof(Image));
		UI("Swipe", g, typeof(Image)).AddComponent<MiniGame_swipe_graphic_script>();

		InfoStation_Canvas_script info = canvas.AddComponent<InfoStation_Canvas_script>();
		info.survey_button_img = survey;
		info.data_button_img = data;
		info.person_button_img = person;
		info.survey_icon_img = UI("SurveyIcon", survey.transform, typeof(Image)).GetComponent<Image>();
		info.data_icon_img = UI("DataIcon", data.transform, typeof(Image)).GetComponent<Image>();
		info.person_icon_img = UI("SkillIcon", person.transform, typeof(Image)).GetComponent<Image>();
		info.survey_button_text = UI("SurveyText", survey.transform, typeof(Text)).GetComponent<Text>();
		info.data_button_text = UI("DataText", data.transform, typeof(Text)).GetComponent<Text>();
		info.upgrade_button_text = UI("SkillText", person.transform, typeof(Text)).GetComponent<Text>();
		info.infoStationCamera = camObj.GetComponent<Camera>();
		info.movingPart_rect = (RectTransform)UI("MovingPart", data.transform).transform;
		info.startUp_sound = Sound("StartUp", camObj.transform, 1);
		info.categorySwitchingSounds = new AudioSource[] { Sound("Switch", camObj.transform, 1) };
		info.dataUIMask_comp = UI("DataMask", data.transform, typeof(Mask)).GetComponent<Mask>();
		info.dataUIImg_comp = info.dataUIMask_comp.gameObject.AddComponent<Image>();
	}

	// Plays the grid with swipes: each swipe moves the player one cell (wrapping at the edges) and the enemy
	// blocks one step, so it walks the shortest way to the nearest goal through cells no enemy block can reach.
	// It stops when the grid unlocks or stop (if given) holds.
	static void PlayGrid(BlockStealth_parent_script b, Func<bool> stop = null)
	{
		Transform g = b.transform;
		RectTransform[] cells = g.Cast<Transform>().Where(t => t.name == "Block(Clone)").Cast<RectTransform>().ToArray();
		float gap = cells[1].anchoredPosition.y - cells[0].anchoredPosition.y;
		Vector2 min = new Vector2(cells.Min(r => r.anchoredPosition.x), cells.Min(r => r.anchoredPosition.y));
		int n = b.horiz_num;
		Func<Vector2, (int x, int y)> cell = p => (Mathf.RoundToInt((p.x - min.x) / gap), Mathf.RoundToInt((p.y - min.y) / gap));
		(int x, int y)[] dirs = { (0, 1), (0, -1), (-1, 0), (1, 0) };
		Vector2[] swipes = { new Vector2(0, 200), new Vector2(0, -200), new Vector2(-200, 0), new Vector2(200, 0) };
		Func<(int x, int y), int, (int x, int y)> step = (p, d) => ((p.x + dirs[d].x + n) % n, (p.y + dirs[d].y + n) % n);

		for (int moves = 0; moves < 400 && !b.unlocked && !(stop != null && stop()); moves++)
		{
			Assert.False(b.killed);
			// the cells the enemy blocks can reach this turn
			List<(int x, int y)> reach = new List<(int x, int y)>();
			foreach (Transform t in g)
				if (t.name == "New Game Object")
				{
					(int x, int y) e = cell(((RectTransform)t).anchoredPosition);
					for (int dx = -1; dx <= 1; dx++)
						for (int dy = -1; dy <= 1; dy++)
							reach.Add((e.x + dx, e.y + dy));
				}
			HashSet<(int x, int y)> danger = new HashSet<(int x, int y)>(reach);
			HashSet<(int x, int y)> goals = new HashSet<(int x, int y)>(g.Cast<Transform>()
				.Where(t => t.name.StartsWith("SideGoal") || t.name == "Goal").Cast<RectTransform>()
				.Where(r => r.anchoredPosition.x > -5000).Select(r => cell(r.anchoredPosition)));

			// breadth-first from the player over safe cells; the first swipe of the way to the nearest goal
			(int x, int y) start = cell(b.playerRect.anchoredPosition);
			Dictionary<(int x, int y), int> firstSwipe = new Dictionary<(int x, int y), int> { [start] = -1 };
			Queue<(int x, int y)> queue = new Queue<(int x, int y)>(new[] { start });
			int choice = -1;
			while (queue.Count > 0 && choice < 0)
			{
				(int x, int y) p = queue.Dequeue();
				for (int d = 0; d < 4; d++)
				{
					(int x, int y) q = step(p, d);
					if (danger.Contains(q) || firstSwipe.ContainsKey(q))
						continue;
					firstSwipe[q] = p == start ? d : firstSwipe[p];
					if (goals.Contains(q))
					{
						choice = firstSwipe[q];
						break;
					}
					queue.Enqueue(q);
				}
			}
			// no safe way: the cell fewest enemy blocks can reach
			if (choice < 0)
				choice = Enumerable.Range(0, 4).OrderBy(d => reach.Count(e => e == step(start, d))).First();

			Vector3 from = new Vector3(800, 500, 0);
			EngineHost.SetMouse(from, 0);
			EngineHost.Step();
			EngineHost.SetMouse(from + (Vector3)swipes[choice]);
			EngineHost.Step();
		}
	}

	// Standing at a terminal with auto-hack on fills it to 99%, which opens the grid mini-game beside the
	// frozen level. Eating every goal there unlocks the terminal, and with it the level's end goal; the
	// mini-game closes and the level runs on.
	[Fact]
	public void WinningTheMiniGameUnlocksTheTerminalAndTheExit()
	{
		// the grid, its goals and its enemies are random: a fixed seed makes the run repeatable
		UnityEngine.Random.InitState(7);
		GameObject circle = new GameObject("Circle", typeof(LineRenderer));
		EngineHost.RegisterPrefab("LineRenderer_obj", circle);
		EngineHost.RegisterScene("InfoTerminal", 10, InfoTerminal);
		SecurityTerminal terminal = null;
		EndGoal goal = null;
		Level l = Level.Build(x => {
			x.cam.gameObject.AddComponent<AudioListener>();
			x.audio.miniGameComplete = Sound("MiniGameComplete", x.audio.transform, 1);
			Child("HackDevice", x.player.transform).tag = "HackDeviceModel";
			terminal = Terminal(x);
			goal = Goal();
		});

		StepUntil(() => SceneManager.GetSceneByBuildIndex(10).isLoaded, 600);
		Assert.Equal("99%", terminal.percentageText.text);
		EngineHost.Step(30);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(l.canvas.activeSelf);
		Assert.False(terminal.unlocked);

		// the swipe hint shows after 1.5 s untouched and hides on each move
		BlockStealth_parent_script grid = UnityEngine.Object.FindObjectOfType<BlockStealth_parent_script>();
		Image hint = grid.GetComponentInChildren<MiniGame_swipe_graphic_script>().GetComponent<Image>();
		StepUntil(() => hint.enabled, 100);
		PlayGrid(grid);
		Assert.True(grid.unlocked);
		Assert.False(hint.enabled);

		StepUntil(() => !SceneManager.GetSceneByBuildIndex(10).isLoaded, 300);
		Assert.True(terminal.unlocked);
		Assert.Equal("100%", terminal.percentageText.text);
		Assert.Equal("unlocked", terminal.lockImage.sprite.name);
		Assert.True(goal.unlocked);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(l.canvas.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	// The clock (30 s in easy mode) starts with the first goal eaten; when it runs out the round is lost like a
	// catch, and the round after starts with a full clock.
	[Fact]
	public void RunningOutOfTimeLosesTheRoundAndTheNextStartsWithAFullClock()
	{
		UnityEngine.Random.InitState(7);
		PlayerPrefs.SetInt("DoorTerminal", 1);
		PlayerPrefs.SetInt("combinedLoadPoint", 5);
		EngineHost.RegisterScene("InfoTerminal", 10, InfoTerminal);
		SceneManager.LoadScene("InfoTerminal");
		EngineHost.Step(60);
		BlockStealth_parent_script grid = UnityEngine.Object.FindObjectOfType<BlockStealth_parent_script>();
		Assert.Equal("30.00", grid.timerText.text);
		// the station's camera has turned to the grid (the level's camera would do it)
		grid.GetComponentInParent<InfoStation_Canvas_script>().readyToPlay = true;
		PlayGrid(grid, () => grid.timerText.text != "30.00");
		Assert.False(grid.unlocked);

		StepUntil(() => grid.killed, 1900);
		StepUntil(() => !grid.killed, 1300);
		Assert.Equal("30.00", grid.timerText.text);
		Assert.Empty(EngineHost.Exceptions);
	}
}
