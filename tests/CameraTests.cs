using System.Linq;
using UnityEngine;
using Xunit;

// Job 14: the camera follows the player at the saved zoom, pulls out over the floor for a global rewind, and hint
// triggers type their text.
public class CameraTests : World
{
	static void Tap(Level l, Vector3 floorPoint)
	{
		Vector3 screen = l.cam.WorldToScreenPoint(floorPoint);
		EngineHost.SetTouches(new Touch { position = screen, phase = TouchPhase.Began });
		EngineHost.Step();
		EngineHost.SetTouches();
	}

	[Fact]
	public void CameraFollowsTheWalkingPlayerAtTheSavedZoom()
	{
		PlayerPrefs.SetFloat("orthoSize", 12);
		Level l = Level.Build();
		Assert.Equal(12f, l.cam.orthographicSize, 2);
		Vector3 centre = l.cam.WorldToScreenPoint(l.player.transform.position);

		// Walk 10 units away: the camera keeps the player where it was on screen.
		Tap(l, new Vector3(8, 0.05f, -6));
		StepUntil(() => Vector3.Distance(l.player.transform.position, new Vector3(8, 1, -6)) < 0.05f, 300);
		EngineHost.Step(100);
		Vector3 seen = l.cam.WorldToScreenPoint(l.player.transform.position);
		Assert.True(Vector2.Distance(seen, centre) < 5f, "player on screen at " + seen + ", was " + centre);
		Assert.Equal(12f, l.cam.orthographicSize, 2);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void GlobalRewindSliderPullsTheCameraOutOverTheFloor()
	{
		Level l = Level.Build();
		Tap(l, new Vector3(3, 0.05f, 3));
		EngineHost.Step(100);

		l.rewindButton.onClick.Invoke();
		EngineHost.Step();
		l.recallSlider2.value = 0.5f;
		EngineHost.Step(100);
		Assert.Equal(14f, l.cam.orthographicSize, 1);
		Vector3 floorSeen = l.cam.WorldToViewportPoint(l.floor.transform.position + new Vector3(0, 2, 0));
		Assert.Equal(0.5f, floorSeen.x, 2);
		Assert.Equal(0.5f, floorSeen.y, 2);

		// Leaving the rewind follows the player again at the normal zoom.
		l.rewindButton.onClick.Invoke();
		EngineHost.Step(100);
		Assert.Equal(8f, l.cam.orthographicSize, 1);
		Vector3 seen = l.cam.WorldToViewportPoint(l.player.transform.position);
		Assert.Equal(0.5f, seen.x, 1);
		Assert.Equal(0.5f, seen.y, 1);
		Assert.Empty(EngineHost.Exceptions);
	}

	// A hint types on a canvas of its own or, with InstantiateCanvas off, on the camera's.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void WalkingIntoAHintTypesItsText(bool ownCanvas)
	{
		Info_collider hint = null;
		Level l = Level.Build(_ =>
		{
			GameObject g = new GameObject("Hint", typeof(BoxCollider));
			g.transform.position = new Vector3(5, 1, 0);
			hint = g.AddComponent<Info_collider>();
			hint.col_text = "HIDE";
			hint.InstantiateCanvas = ownCanvas;
			hint.boxColliders = new BoxCollider[0];
			hint.disableObjs = new GameObject[0];
		});
		Tap(l, new Vector3(8, 0.05f, 0));
		UnityEngine.UI.Text text = null;
		StepUntil(() => (text = Object.FindObjectsOfType<UnityEngine.UI.Text>().FirstOrDefault(t => t.text == "H")) != null, 200);
		Assert.Same(ownCanvas ? null : l.cam, text.GetComponentInParent<Canvas>().worldCamera);
		StepUntil(() => text.text == "HIDE", 20);
		Assert.False(hint.GetComponent<BoxCollider>().enabled);
		Assert.Empty(EngineHost.Exceptions);
	}
}
