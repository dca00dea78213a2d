using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

// The smallest in-level scene Input_script, CameraControl and CubeMover run in (shared by the in-level tests).
// Level.Build(extras) registers scene "Level" (build index 2, so UI_script.level is 1), loads it and runs one
// frame (Awake and Start done). extras runs inside the scene build, so what it adds (e.g. Level.Enemy) is found
// by the scripts' Awake lookups; scene, if given, is the name to load it under (e.g. a memory level). The floor
// (tag Plane, layer 8) spans x, z in -30..30 with its top at y 0.05; the player stands at (0, 1, 0). Random is
// seeded (1) so runs repeat.
public class Level
{
	public const string SceneName = "Level";

	public Camera cam;
	public Input_script input;
	public CameraControl camControl;
	public CubeMover player;
	public GameObject floor;
	public GameObject canvas;
	public UI_script ui;
	public Button rewindButton;
	public Slider recallSlider;
	public Slider recallSlider2;
	public hackButton hack;
	public AudioScript audio;

	public static Level Build(Action<Level> extras = null, string scene = SceneName)
	{
		Level l = new Level();
		UnityEngine.Random.InitState(1);
		Prefabs();
		EngineHost.RegisterScene(scene, 2, () =>
		{
			l.Make();
			extras?.Invoke(l);
		});
		SceneManager.LoadScene(scene);
		EngineHost.Step();
		return l;
	}

	// Resources prefabs the scripts load: the on-screen stick canvas (tag MobileJoystick, its stick tagged
	// Joystick at screen point (200, 200)), the hint canvas (first child holds the Text), and CameraControl's
	// overview camera and cube.
	static void Prefabs()
	{
		GameObject stickCanvas = UI("MobileSingleStickControl", null, typeof(Canvas));
		stickCanvas.tag = "MobileJoystick";
		GameObject stick = UI("MobileJoystick", stickCanvas.transform, typeof(Image), typeof(Joystick));
		stick.tag = "Joystick";
		((RectTransform)stick.transform).anchoredPosition = new Vector2(200, 200);
		EngineHost.RegisterPrefab("MobileSingleStickControl", stickCanvas);

		GameObject hint = UI("overviewCanvas", null, typeof(Canvas));
		UI("Text", hint.transform, typeof(Text));
		EngineHost.RegisterPrefab("overviewCanvas", hint);
		EngineHost.RegisterPrefab("overviewCam", new GameObject("overviewCam", typeof(Camera)));
		EngineHost.RegisterPrefab("overviewCube", new GameObject("overviewCube"));
	}

	void Make()
	{
		new GameObject("EventSystem", typeof(EventSystem));

		floor = new GameObject("Floor", typeof(BoxCollider));
		floor.tag = "Plane";
		floor.layer = 8;
		floor.transform.position = new Vector3(0, -0.45f, 0);
		floor.GetComponent<BoxCollider>().size = new Vector3(60, 1, 60);

		MakeUI();
		MakeAudio();
		MakePlayer();
		MakeCamera();

		GameObject past = new GameObject("PastGhost");
		past.tag = "Past";
		GameObject past2 = new GameObject("PastGhost2");
		past2.tag = "Past2";
		new GameObject("OffscreenEnd").tag = "OffscreenEnd";

		// The decoy: root > roll > dummy (tagged dummyPlayer), parked far above the level.
		GameObject dummyRoot = new GameObject("DummyRoot");
		dummyRoot.transform.position = new Vector3(0, 500, 0);
		GameObject roll = Child("Roll", dummyRoot.transform);
		GameObject dummyObj = Child("Dummy", roll.transform, typeof(SkinnedMeshRenderer), typeof(BoxCollider));
		dummyObj.tag = "dummyPlayer";
		dummyObj.GetComponent<SkinnedMeshRenderer>().materials = new Material[] { new Material() };
		Child("Sprite", dummyObj.transform, typeof(SpriteRenderer));
		dummyPlayer_script dummy = dummyObj.AddComponent<dummyPlayer_script>();
		dummy.particleSystem_obj = Child("Poof", dummyRoot.transform, typeof(ParticleSystem));
		dummy.ghost_obj = Child("Ghost", dummyRoot.transform);
		dummy.poofSound = Child("PoofSound", dummyRoot.transform).AddComponent<AudioSource>();
	}

	// Canvas tagged UI. Children by index: 0 Slowmo_timer, 1 OnDeviceConsole, 2 RewindButton (tag Button; children
	// 0 background and 1 icon images), 3 hackButton, 4 RecallMeterNum, 5 ZoomButton, 6 RecallSlider2 (with its seconds
	// label), 7 PausePanel (inactive), 8-16 and 18-20 blank, 17 an Image, 21 RecallSlider (with its seconds label).
	void MakeUI()
	{
		canvas = UI("UI", null, typeof(Canvas));
		canvas.tag = "UI";
		Transform c = canvas.transform;

		UI("Slowmo_timer", c, typeof(Image));
		UI("OnDeviceConsole", c, typeof(Text));

		GameObject rewind = UI("RewindButton", c, typeof(Image), typeof(Button), typeof(Gameplay_UI_script));
		rewind.tag = "Button";
		UI("Background", rewind.transform, typeof(Image));
		UI("Icon", rewind.transform, typeof(Image));
		rewindButton = rewind.GetComponent<Button>();
		rewind.AddComponent<RewindButton_script>().button_comp = rewindButton;

		GameObject hackObj = UI("hackButton", c, typeof(Image));
		hackObj.tag = "hackButton";
		UI("Icon", hackObj.transform, typeof(Image));
		UI("Button", hackObj.transform, typeof(Image));
		hack = hackObj.AddComponent<hackButton>();
		hack.hackAura = hackObj.AddComponent<AudioSource>();
		hack.hackAuraEngage_sound = hackObj.AddComponent<AudioSource>();

		UI("RecallMeterNum", c, typeof(Text));
		UI("ZoomButton", c, typeof(Button));
		recallSlider2 = RecallSlider("RecallSlider2", c);
		GameObject pause = UI("PausePanel", c);
		pause.SetActive(false);
		for (int i = 8; i < 21; i++)
			UI(i == 17 ? "EndWhite" : "Slot" + i, c, i == 17 ? new Type[] { typeof(Image) } : new Type[0]);
		recallSlider = RecallSlider("RecallSlider", c);

		ui = canvas.AddComponent<UI_script>();
		ui.pausePanel = pause;
	}

	static Slider RecallSlider(string tag, Transform parent)
	{
		GameObject s = UI(tag, parent, typeof(Slider));
		s.tag = tag;
		UI("Seconds", s.transform, typeof(Text)).AddComponent<RecallSliderAmountText>();
		return s.GetComponent<Slider>();
	}

	// AudioFolder: AudioScript reads its children 0-11 (child 1, the ambience, has a clip); children 12 and 13 are
	// Ambience_B's crossfading pair.
	void MakeAudio()
	{
		GameObject folder = new GameObject("AudioFolder");
		folder.tag = "AudioFolder";
		AudioSource[] sources = new AudioSource[14];
		for (int i = 0; i < sources.Length; i++)
			sources[i] = Child("Sound" + i, folder.transform).AddComponent<AudioSource>();
		sources[1].clip = Clip("ambience");
		sources[12].clip = Clip("ambienceA");
		sources[13].clip = Clip("ambienceB");
		audio = folder.AddComponent<AudioScript>();
		Ambience_B ambience = folder.AddComponent<Ambience_B>();
		ambience.asourceA = sources[12];
		ambience.asourceB = sources[13];
	}

	// Player (tag Player, layer 11 which the enemies' sight rays see) at (0, 1, 0): a 2-high capsule on the floor.
	void MakePlayer()
	{
		GameObject p = new GameObject("Player", typeof(CapsuleCollider), typeof(Rigidbody), typeof(NavMeshAgent), typeof(LineRenderer), typeof(PlayerSkills));
		p.tag = "Player";
		p.layer = 11;
		p.transform.position = new Vector3(0, 1, 0);
		p.GetComponent<Rigidbody>().useGravity = false;

		GameObject model = Child("Model", p.transform, typeof(SkinnedMeshRenderer), typeof(Animator), typeof(Player_Animator), typeof(baby_maruta_animation));
		Child("Trail", p.transform, typeof(TrailRenderer));

		player = p.AddComponent<CubeMover>();
		player.model = model;
		player.materials = new Material[] { new Material(), new Material(), new Material() };
		player.angelRing = Child("AngelRing", p.transform);
		player.blobShadowProjector_obj = Child("BlobShadow", p.transform);
		player.particleSys = Child("AppearParticles", p.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		player.Appear_asource = Child("AppearSound", p.transform).AddComponent<AudioSource>();
	}

	// Main camera: orthographic, looking down at 37.8 degrees from 45 degrees round, with the image effects the
	// scripts switch. Input_script's target marker is a prefab with one child.
	void MakeCamera()
	{
		GameObject marker = new GameObject("TargetGraphic");
		Child("Image", marker.transform, typeof(SpriteRenderer));
		EngineHost.RegisterPrefab("Level/TargetGraphic", marker);

		GameObject camObj = new GameObject("Main Camera", typeof(Camera),
			typeof(UnityStandardAssets.ImageEffects.MotionBlur), typeof(UnityStandardAssets.ImageEffects.BloomOptimized),
			typeof(UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration), typeof(UnityStandardAssets.ImageEffects.NoiseAndScratches),
			typeof(UnityStandardAssets.CinematicEffects.LensAberrations), typeof(UnityStandardAssets.CinematicEffects.TiltShift),
			typeof(GlitchEffect), typeof(AsciiImageEffect.Ascii));
		camObj.tag = "MainCamera";
		cam = camObj.GetComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 8;

		input = camObj.AddComponent<Input_script>();
		input.targetGraphicObj = marker;

		camControl = camObj.AddComponent<CameraControl>();
		camControl.cameraOffset = new Vector3(-13.5f, 15, -13.5f);
	}

	// A patrolling robot in its own group: group > enemy (child 0), start/patrol targets A and B (children 1, 2,
	// tag EnemyTarget). The robot starts at A or B (at random) with its body facing +z; it sees 7.5 ahead, 30 degrees
	// either side. Call it from Build's extras so Input_script finds it.
	public static enemySc Enemy(Vector3 a, Vector3 b)
	{
		GameObject group = new GameObject("EnemyGroup");
		GameObject e = Child("Enemy", group.transform, typeof(NavMeshAgent), typeof(Rigidbody), typeof(SphereCollider), typeof(LineRenderer));
		e.tag = "Enemy";
		Child("TargetA", group.transform).tag = "EnemyTarget";
		Child("TargetB", group.transform).tag = "EnemyTarget";
		group.transform.GetChild(1).position = a;
		group.transform.GetChild(2).position = b;

		// Children: 0 body, 1 kill-zone trigger, 2 hack lines, 3 hack circle, then the sounds.
		GameObject body = Child("RobotBody", e.transform);
		GameObject zone = Child("Collider", e.transform, typeof(BoxCollider), typeof(Enemy_Collider));
		zone.GetComponent<BoxCollider>().isTrigger = true;
		Child("HackLines", e.transform);
		GameObject circle = Child("HackCircle", e.transform, typeof(SpriteRenderer));

		// Body children: 0 spotlight (> sight lines > one line), 1 and 2 arms with two joints each, 14 blob shadow.
		GameObject spot = Child("Spotlight", body.transform, typeof(Light));
		GameObject lines = Child("Lines", spot.transform, typeof(Enemy_lines_parent));
		GameObject line = Child("Line", lines.transform, typeof(LineRenderer), typeof(MeshRenderer), typeof(Camera));
		enemy_lines sight = line.AddComponent<enemy_lines>();
		Sightcone cone = line.AddComponent<Sightcone>();
		cone.mr = line.GetComponent<MeshRenderer>();
		cone.mr.material = new Material();
		cone.cam = line.GetComponent<Camera>();
		cone.enemyLines = sight;
		GameObject armL = Child("ArmL", body.transform), armR = Child("ArmR", body.transform);
		GameObject armL2 = Child("ArmLJoint2", armL.transform), armR2 = Child("ArmRJoint2", armR.transform);
		for (int i = 3; i < 14; i++)
			Child("Part" + i, body.transform);
		Child("BlobShadow", body.transform);

		enemySc s = e.AddComponent<enemySc>();
		s.robotBody = body;
		s.spotlight = spot;
		s.collider = zone;
		s.hackCircle_sprite = circle;
		s.armL = armL;
		s.armR = armR;
		s.armLJoint2 = armL2;
		s.armRJoint2 = armR2;
		s.armLJoint3 = Child("ArmLJoint3", armL2.transform);
		s.armRJoint3 = Child("ArmRJoint3", armR2.transform);
		s.chase_audio = Sound("Chase", e);
		s.engage_audio = Sound("Engage", e);
		s.speech_audio = Sound("Speech", e);
		s.hacking_audio = Sound("Hacking", e);
		s.hacked_audio = Sound("Hacked", e);
		s.tentacle_audio = Sound("Tentacle", e);
		s.speechClips = new AudioClip[] { Clip("speech") };
		s.dottedMaterial = new Material();
		return s;
	}

	static AudioSource Sound(string name, GameObject parent)
	{
		AudioSource a = Child(name, parent.transform).AddComponent<AudioSource>();
		a.clip = Clip(name);
		a.playOnAwake = false;
		return a;
	}

	// A one-minute clip.
	static AudioClip Clip(string name)
	{
		return AudioClip.Create(name, 60 * 44100, 1, 44100, false);
	}

	static GameObject Child(string name, Transform parent, params Type[] components)
	{
		GameObject g = new GameObject(name, components);
		g.transform.SetParent(parent, false);
		return g;
	}

	static GameObject UI(string name, Transform parent, params Type[] components)
	{
		List<Type> types = new List<Type>(components);
		types.Insert(0, typeof(RectTransform));
		GameObject g = new GameObject(name, types.ToArray());
		if (parent != null)
			g.transform.SetParent(parent, false);
		return g;
	}
}
