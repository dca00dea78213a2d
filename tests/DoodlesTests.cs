using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Job 28: doodles: saved drawings and the diagnosis text.
public class DoodlesTests : World
{
	static string DoodlePath(int i)
	{
		Directory.CreateDirectory(Application.persistentDataPath + "/doodles/");
		return Application.persistentDataPath + "/doodles/" + i + ".png";
	}

	// A white 256x256 picture; drawn: a black stroke across row 128, and on row 1 pixels 1-6 coding
	// a condition in red tenths (the first one's given) and a percentage in green hundredths.
	static void SaveDoodle(int i, bool drawn, int first = 3)
	{
		Texture2D tex = new Texture2D(256, 256);
		tex.SetPixels(Enumerable.Repeat(Color.white, 256 * 256).ToArray());
		if (drawn)
		{
			for (int x = 0; x < 256; x++)
				tex.SetPixel(x, 128, Color.black);
			int[] tenths = { first, 0, 9, 5, 1, 7 };
			byte[] percent = { 108, 18, 255, 0, 161, 46 };	// 42, 7, 100, 0, 63, 18 %
			for (int p = 1; p <= 6; p++)
				tex.SetPixel(p, 1, new Color32((byte)(tenths[p - 1] * 26), percent[p - 1], 0, 255));
		}
		File.WriteAllBytes(DoodlePath(i), tex.EncodeToPNG());
	}

	// The gallery as its scene holds it: a background, the 20 doodle buttons, the diagnosis panel and quit.
	static LocalDoodles_Canvas Gallery(Button[] buttons)
	{
		Make<EventSystem>();
		LocalDoodles_Canvas gallery = MakeUI<LocalDoodles_Canvas>("DoodlesCanvas");
		gallery.gameObject.AddComponent<Canvas>();
		MakeUI<Image>("background", gallery.transform);
		for (int i = 0; i < 20; i++)
		{
			buttons[i] = MakeUI<Button>("doodle" + i, gallery.transform);
			buttons[i].gameObject.AddComponent<Image>();
			buttons[i].GetComponent<RectTransform>().sizeDelta = new Vector2(100f, 56f);
		}
		Button panel = MakeUI<Button>("diagnosisPanel", gallery.transform);
		panel.gameObject.AddComponent<Image>();
		gallery.diagnosisPanel_rectTrans = panel.GetComponent<RectTransform>();
		gallery.diagnosisText = MakeUI<Text>("diagnosis", panel.transform);
		gallery.percentageText = MakeUI<Text>("percentages", panel.transform);
		gallery.quitButton = MakeUI<Button>("quit", gallery.transform).gameObject;
		gallery.mentalConditions = new TextAsset(string.Join("\n", Enumerable.Range(0, 60).Select(n => "condition" + n)));
		return gallery;
	}

	[Fact]
	public void SavedDrawingComesBackWithItsDiagnosis()
	{
		SaveDoodle(0, true);
		SaveDoodle(1, false);
		Button[] buttons = new Button[20];
		LocalDoodles_Canvas gallery = Gallery(buttons);
		EngineHost.Step(30);

		// The drawing shows on its button (cropped to 16:9); a blank one and the missing ones can't be pressed.
		Sprite shown = buttons[0].GetComponent<Image>().sprite;
		Assert.True(buttons[0].interactable);
		Assert.Equal(256, shown.texture.width);
		Assert.Equal(144, shown.texture.height);
		Assert.Equal(Color.black, shown.texture.GetPixel(10, 128 - 56));
		Assert.False(buttons[1].interactable);
		Assert.False(buttons[2].interactable);
		Assert.True(File.Exists(DoodlePath(19)));
		Assert.False(gallery.diagnosisPanel_rectTrans.gameObject.activeSelf);

		buttons[0].Select();
		buttons[0].onClick.Invoke();
		StepUntil(() => gallery.diagnosisText.text.EndsWith("</b>") && gallery.diagnosisText.text.Contains("<i>"), 500);

		Assert.True(gallery.diagnosisPanel_rectTrans.gameObject.activeSelf);
		Assert.Equal(new Vector2(450f, 253f), buttons[0].GetComponent<RectTransform>().sizeDelta);
		Assert.Equal("<b>Diagnosis</b>\n\ncondition3: \ncondition10: \ncondition29: \ncondition35: \ncondition41: \ncondition57: \n"
			+ "\n<b><i>Further evaluation recommended.</i></b>", gallery.diagnosisText.text);
		Assert.Equal("\n\n42%\n7%\n100%\n0%\n63%\n18%\n", gallery.percentageText.text);
		Assert.Empty(EngineHost.Exceptions);
	}

	// On a first visit with doodles 1-4 missing, pressing doodle 5 diagnoses doodle 5.
	[Fact]
	public void ADrawingAfterMissingOnesIsTheOneDiagnosed()
	{
		SaveDoodle(0, true);
		SaveDoodle(5, true, 8);
		Button[] buttons = new Button[20];
		LocalDoodles_Canvas gallery = Gallery(buttons);
		EngineHost.Step(30);
		buttons[5].Select();
		buttons[5].onClick.Invoke();
		StepUntil(() => gallery.diagnosisText.text.Contains("<i>"), 500);
		Assert.StartsWith("<b>Diagnosis</b>\n\ncondition8: \ncondition10: ", gallery.diagnosisText.text);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void PreEndMonitorShowsADoodleOrGoesBlackWhenNoneIsDrawn()
	{
		for (int i = 0; i < 20; i++)
			SaveDoodle(i, true);
		Pre_end_monitors monitor = Make<Pre_end_monitors>("monitor");
		MeshRenderer screen = Make<MeshRenderer>("screen", monitor.transform);
		EngineHost.Step();

		Assert.Same(monitor.newMat, screen.sharedMaterial);
		Texture2D tex = (Texture2D)screen.sharedMaterial.GetTexture("_MainTex");
		Assert.Equal(Color.black, tex.GetPixel(0, 128));
		Assert.Equal(Color.white * 0.5f, screen.sharedMaterial.GetColor("_Color"));

		// Three seconds on it swaps to another picture: all now blank, so the screen goes black.
		for (int i = 0; i < 20; i++)
			SaveDoodle(i, false);
		EngineHost.Step(160);
		Assert.Equal(Color.black, screen.sharedMaterial.GetColor("_Color"));

		// When a drawn one shows again, the picture it replaces is released.
		Texture2D shown = monitor.tex;
		for (int i = 0; i < 20; i++)
			SaveDoodle(i, true);
		StepUntil(() => monitor.tex != shown, 400);
		Assert.True(shown == null);
		Assert.Empty(EngineHost.Exceptions);
	}
}
