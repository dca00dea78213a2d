using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 17: hacking — the hack button, the auto-hack toggle, turrets.
public class HackingTests : World
{
	// A static turret (never sweeps, faces +z) in its zone: Zone > Turrets > turret.
	static turret_collision Turret(Vector3 pos)
	{
		GameObject zone = new GameObject("Scene3");
		GameObject group = Child("Turrets", zone.transform);
		GameObject t = Child("turret_static", group.transform, typeof(LineRenderer));
		t.tag = "Turret";
		t.transform.position = pos;
		turret_collision s = t.AddComponent<turret_collision>();
		s.navCubeCollider = Child("NavCube", t.transform, typeof(MeshRenderer));
		s.hackLR = Child("HackCircleLine", t.transform, typeof(LineRenderer)).GetComponent<LineRenderer>();
		s.hackSprite_obj = Child("HackCircle", t.transform, typeof(SpriteRenderer));
		s.hackLines_comp = Child("HackLines", t.transform, typeof(LineRenderer)).GetComponent<LineRenderer>();
		s.hack_asource = Child("HackSound", t.transform, typeof(AudioSource)).GetComponent<AudioSource>();
		s.hacked_asource = Child("HackedSound", t.transform, typeof(AudioSource)).GetComponent<AudioSource>();
		return s;
	}

	// Auto-hack starts on; its button turns it off. Then only holding the hack button near a turret hacks it:
	// the laser goes out and spares the player in its beam until the hack runs out 10 s later.
	[Fact]
	public void HoldingTheHackButtonHacksATurretForTenSeconds()
	{
		turret_collision turret = null;
		Button autoHack = null;
		Level l = Level.Build(x => {
			Child("HackDevice", x.player.transform).tag = "HackDeviceModel";
			turret = Turret(new Vector3(2.5f, 0, 0));
			GameObject b = new GameObject("AutoHackButton", typeof(RectTransform), typeof(Image), typeof(Button));
			b.transform.SetParent(x.canvas.transform, false);
			Child("Text", b.transform, typeof(RectTransform), typeof(Text));
			b.AddComponent<AutoHackButton>();
			autoHack = b.GetComponent<Button>();
		});
		LineRenderer laser = turret.GetComponent<LineRenderer>();
		turret.hacked_asource.clip = AudioClip.Create("Hacked", 44100 * 3, 1, 44100, false);
		Image holdGraphic = l.hack.transform.GetChild(1).GetComponent<Image>();
		EngineHost.Step();
		Assert.False(holdGraphic.enabled);

		// the tap on the auto-hack button: its touch ends as it is pressed
		autoHack.onClick.Invoke();
		EngineHost.SetTouches(new Touch { position = autoHack.transform.position, phase = TouchPhase.Ended });
		EngineHost.Step();
		EngineHost.SetTouches();
		EngineHost.Step(200);
		Assert.Equal("AUTOHACK: FALSE", autoHack.GetComponentInChildren<Text>().text);
		Assert.True(holdGraphic.enabled);
		Assert.Equal(Color.red, laser.startColor);

		// hold the button: 100% at 35% a second
		EngineHost.SetTouches(new Touch { position = l.hack.transform.position, phase = TouchPhase.Stationary });
		StepUntil(() => laser.startColor == Color.clear, 160);
		EngineHost.SetTouches();

		// walk into the beam: the hacked turret holds fire until its 10 s are up
		l.input.raycastPoint = new Vector3(2.5f, 1, 4);
		EngineHost.Step(50);
		Assert.True(turret.hacked_asource.time > 0.9f, "the hacked sound plays through, at " + turret.hacked_asource.time);
		EngineHost.Step(50 * 7);
		Assert.True(l.player.alive);
		StepUntil(() => !l.player.alive, 50 * 2);
		Assert.Equal(Color.red, laser.startColor);
		Assert.Empty(EngineHost.Exceptions);
	}
}
