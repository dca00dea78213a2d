/*
 * Tests game scripts against the test server, and the same scripts when no server is started,
 * through the shared World fixture. Most tests build their scene objects, set the fields each
 * script reads, step the engine until the script's visible answer appears, and then check that
 * answer. AlphaScene, EndingScene and Ascii build the objects that pairs of tests share. Each
 * test's server answer has a matching no-server test that expects the fallback text or state
 * instead. Where a run must finish without errors, the exceptions gathered by EngineHost are
 * asserted empty.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 10 (alpha-build check), 11 (changelog), 29 (words of encouragement sent), 35 (server images).
public class ServerJobsTests : World
{
	// The alpha overlay with its label as child 0, and the version label beside it.
	static (AlphaBuild_Authentication, Text, Text) AlphaScene()
	{
		// The overlay gets a RectTransform so that MakeUI can parent the label under it. The label
		// is created first, so it is the overlay's child 0.
		GameObject overlay = new GameObject("AlphaOverlay", typeof(RectTransform));
		Text label = MakeUI<Text>("Label", overlay.transform);
		// The component is added after its label child exists, so it can find that child when it
		// wakes.
		AlphaBuild_Authentication auth = overlay.AddComponent<AlphaBuild_Authentication>();
		alphaVersionText version = Make<alphaVersionText>();
		version.textComp = MakeUI<Text>("Version");
		return (auth, label, version.textComp);
	}

	[Fact]
	public void AlphaBuildIsRefusedByTheServer()
	{
		StartServer();
		var (auth, label, version) = AlphaScene();

		// Stepping stops once the label text is no longer empty, which means an answer or a
		// failure message has been written.
		StepUntilAnswered(() => label.text != "");

		Assert.Equal("outdated alpha build", label.text);
		Assert.True(auth.gameObject.activeSelf);
		// Whatever the server answers, the version label shows the running build's version.
		Assert.Equal(Application.version, version.text);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void AlphaBuildWithNoServerAsksForAConnection()
	{
		// No StartServer call is made here, so the request cannot reach the server and the
		// connection message is expected instead.
		var (auth, label, _) = AlphaScene();

		StepUntilAnswered(() => label.text != "");

		Assert.Equal("internet connection needed", label.text);
		Assert.True(auth.gameObject.activeSelf);
	}

	[Fact]
	public void ChangelogShowsTheServersText()
	{
		StartServer();
		Text text = MakeUI<Text>("Changelog");
		text.gameObject.AddComponent<ChangeLogScript>();

		// The condition also allows for a null text, so it waits until the script has written the
		// server text or its error.
		StepUntilAnswered(() => !string.IsNullOrEmpty(text.text));

		Assert.StartsWith("CHANGELOG", text.text);
		Assert.Contains("- Hard mode for every level", text.text);
	}

	[Fact]
	public void ChangelogWithNoServerShowsTheError()
	{
		Text text = MakeUI<Text>("Changelog");
		text.gameObject.AddComponent<ChangeLogScript>();

		StepUntilAnswered(() => !string.IsNullOrEmpty(text.text));

		Assert.Equal("server error - server may be experiencing issues. or your internet is broken.", text.text);
	}

	// The ending's words panel: an input field, its submit button wired to SendMessage, and a state label.
	static (EndingCredits, Text) EndingScene(string words)
	{
		GameObject go = new GameObject("EndingCredits");
		// The object stays inactive while fields are assigned, so EndingCredits does not wake
		// until they are all set at the SetActive(true) call below.
		go.SetActive(false);
		EndingCredits credits = go.AddComponent<EndingCredits>();
		credits.textFile = new TextAsset("THE END\nthank you for playing");
		credits.textComps = new[] { MakeUI<Text>("Line") };
		credits.wordsOfEncouragement = new[] { new GameObject("WordsPanel") };
		credits.inputField = MakeUI<InputField>("Input");
		Text typed = MakeUI<Text>("Text", credits.inputField.transform);
		typed.text = words;
		credits.submitButton = MakeUI<Button>("Submit");
		// The button passes the typed Text child to SendMessage, not the InputField itself.
		credits.submitButton.onClick.AddListener(() => credits.SendMessage(typed));
		credits.onlineStateMsg = MakeUI<Text>("State");
		go.SetActive(true);
		// One step lets the newly activated component run its start-up before a test presses
		// submit.
		EngineHost.Step();
		return (credits, credits.onlineStateMsg);
	}

	[Fact]
	public void WordsOfEncouragementAreSentAndServedBack()
	{
		GameServer.Server server = StartServer();
		var (credits, state) = EndingScene("you can do it");

		// Pressing submit sends the typed words; the state label stays empty until the send
		// succeeds or fails.
		credits.submitButton.onClick.Invoke();
		StepUntilAnswered(() => state.text != "");

		Assert.Equal("MESSAGE SENT", state.text);
		Assert.False(credits.inputField.interactable);
		Assert.False(credits.submitButton.interactable);
		// Reading the words back from the server shows that the submitted text reached it
		// unchanged.
		using (HttpClient http = new HttpClient())
			Assert.Equal("you can do it", http.GetStringAsync(server.Url + "/encouragement.php?gimme=awegaweg").Result);
	}

	[Fact]
	public void WordsWithNoServerCanBeSentAgain()
	{
		var (credits, state) = EndingScene("you can do it");

		credits.submitButton.onClick.Invoke();
		StepUntilAnswered(() => state.text != "");

		Assert.Equal("FAILED TO SEND. PLEASE TRY AGAIN.", state.text);
		Assert.True(credits.inputField.interactable);
		Assert.True(credits.submitButton.interactable);
	}

	// The ASCII screen, its text and picture set before it wakes.
	static WebToAscii Ascii()
	{
		GameObject go = new GameObject("WebToAscii");
		// Inactive while imgComp and textComp are set, for the same reason as in EndingScene.
		go.SetActive(false);
		WebToAscii ascii = go.AddComponent<WebToAscii>();
		ascii.textComp = MakeUI<Text>("Ascii");
		ascii.imgComp = MakeUI<Image>("Picture");
		go.SetActive(true);
		return ascii;
	}

	[Fact]
	public void SearchImagesBecomeAsciiText()
	{
		StartServer();
		WebToAscii ascii = Ascii();

		StepUntilAnswered(() => ascii.imgComp.sprite != null);

		// The first picture, a white circle on black, 160x120: shown 300 wide and written 100 characters a row.
		string[] rows = ascii.textComp.text.Split('\n');
		// The 160x120 picture is scaled to 300 wide, so its height is 300 × 120 / 160 = 225.
		Assert.Equal(new Vector2(300f, 225f), ascii.imgComp.GetComponent<RectTransform>().sizeDelta);
		Assert.Equal(100, rows[10].Length);
		// The middle character of the middle row lies inside the white circle, so it is
		// dark-on-light '#'. The first character of row 10 lies in the black corner, so it is a
		// space.
		Assert.Equal('#', rows[rows.Length / 2][50]);
		Assert.Equal(' ', rows[10][0]);
		// The black-and-white picture needs only two characters, plus the row breaks.
		Assert.True(ascii.textComp.text.All(c => c == '#' || c == ' ' || c == '\n'));

		// Two seconds on, the second picture (a red square on light grey) shows.
		EngineHost.Step(101);
		Assert.Contains(",", ascii.textComp.text);
		Assert.DoesNotContain("#", ascii.textComp.text);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void SearchWithNoServerShowsNoPicture()
	{
		WebToAscii ascii = Ascii();

		// Ten steps are enough for the failed request to end. The picture must stay unset, with no
		// exception thrown.
		EngineHost.Step(10);

		Assert.Null(ascii.imgComp.sprite);
		Assert.Empty(EngineHost.Exceptions);
	}

	// A flag saved as a streaming asset loads on the desktop.
	[Fact]
	public void FlagImageLoadsFromStreamingAssets()
	{
		string file = Path.Combine(Application.streamingAssetsPath, "flags-mini", "zz.png");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		// The flag is written as a 16x11 PNG under the code ZZ. LoadFlagImage is called with that
		// same code, "ZZ".
		File.WriteAllBytes(file, new Texture2D(16, 11).EncodeToPNG());
		Texture2D flag = StreamingAsset_FileLoader.LoadFlagImage("ZZ");
		// The file is deleted before the assertion, so a failed width check leaves no file behind.
		File.Delete(file);
		Assert.Equal(16, flag.width);
	}

	[Fact]
	public void BossGlassSlidesTheServersImageIn()
	{
		StartServer();
		Boss_Glass_Texture glass = Make<Boss_Glass_Texture>("Glass");
		MeshRenderer mr = glass.gameObject.AddComponent<MeshRenderer>();
		mr.materials = new[] { new Material(Shader.Find("Standard")) };
		glass.renderCamImg = MakeUI<Image>("RenderCam");
		EngineHost.Step();

		// Pixel (767, 511) is the last pixel of the 512..767 × 256..511 region, so it stops being
		// white only once the whole image has been copied in.
		StepUntilAnswered(() => glass.matTexture.GetPixel(767, 511) != Color.white);

		// The 256x256 image lands at x 512, y 256 of the 768x768 emission map.
		Assert.True(glass.matTexture.GetPixel(512 + 16, 256) == new Color(1f, 8f / 255f, 0f));
		Assert.True(glass.matTexture.GetPixel(512, 256 + 10) == new Color(0f, 0f, 10f / 255f));
		// The filled texture is the one set as the material's emission map, not a copy.
		Assert.Same(glass.matTexture, mr.materials[0].GetTexture("_EmissionMap"));

		// The next download replaces the last one, which is released.
		Texture2D first = glass.dl_texture;
		StepUntilAnswered(() => glass.dl_texture != first);
		// Unity's == operator reports a destroyed texture as null, so this proves the old download
		// was released.
		Assert.True(first == null);
	}

	[Fact]
	public void MarutaImageGivesItsCountryCode()
	{
		StartServer();
		Make<CountryCodes>();
		Maruta_Image_From_Server maruta = Make<Maruta_Image_From_Server>();
		// This URL is used in place of the script's own, so the request goes to the test server.
		maruta.url = "http://game-server.example/maruta_image_fetch.php?random=3";
		EngineHost.Step();

		// Holding C triggers the fetch; stepping continues until the country code read from the
		// response is "us".
		EngineHost.SetKey(KeyCode.C, true);
		StepUntilAnswered(() => maruta.country_code == "us");

		Assert.Empty(EngineHost.Exceptions);
	}
}
