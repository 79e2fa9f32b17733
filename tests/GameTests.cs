/*
 * Exercises the start screen and the toy shelf through the example program's builders. It judges
 * by object state, saved PlayerPrefs and the console text that audio, ads and ratings print. The
 * constructor stores three toys, bear, duck and car, whose ids are their positions 0 to 2. It also
 * forces an English LANG and captures the console into log. Parallel runs are turned off because
 * the engine, PlayerPrefs and the console are shared.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine stand-in is static: each test starts from cleared PlayerPrefs and fresh scenes.
// Strip slots stand at (1, 1), (3, 1), (5, 1); shelves at (1, 4) to (7, 4); 100 pixels a unit.
public class GameTests
{
	StringWriter log = new StringWriter();

	public GameTests()
	{
		PlayerPrefs.DeleteAll();
		Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
		Console.SetOut(log);
		PlayerPrefsX.SetStringArray("AllToys", new[] { "bear", "duck", "car" });
	}

	[Fact]
	public void FirstLaunchPlaysTheIntroInEnglish()
	{
		UI_Start start = Program.OpenStart();
		Transform logo = start.transform.Find("mask/sign");
		// With the frame OpenStart plays, this makes 1 s in all, and the next two calls bring the
		// total to 2 s and then 4 s.
		Engine.Play(0.98f);
		Assert.Equal(0.9f, logo.localScale.x, 3);
		Assert.True(Program.Shown(start, "mask"));
		Assert.False(Program.Shown(start, "sign"));
		Engine.Play(1);
		Assert.Equal(1f, logo.localScale.x, 3);
		Engine.Play(2);
		Assert.Equal(0.35f, logo.localScale.x, 3);
		Assert.Equal(start.transform.Find("sign").position, logo.position);
		Assert.False(Program.Shown(start, "mask"));
		Assert.True(Program.Shown(start, "sign"));

		AssertLanguage(start, "Rate Us", "English");
		Assert.Equal("bgm_ui", AudioPlayer.Instance.GetComponent<AudioSource>().clip.name);
		Assert.Contains("ad: banner\nad: native icon", log.ToString());
	}

	static void AssertLanguage(UI_Start start, string label, string language)
	{
		Text text = start.transform.Find("btn_evalute/txt_evalute").GetComponent<Text>();
		Assert.Equal(label, text.text);
		Assert.Equal(language, text.font.name);
		Assert.Equal("logo_" + language, start.transform.Find("sign").GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void LightsSwitchOnATenthOfASecondApartIn456123()
	{
		UI_Start start = Program.OpenStart();
		string order = "";
		// The for loop checks before playing, so pass k sees k frames of 0.02 s. A new light is
		// expected every 5 frames (0.1 s): 1 + 5 / 5 gives 2 lights at pass 5, and pass 25 reaches
		// all 6.
		for (int frame = 1; frame <= 30; frame++, Engine.Play(Time.deltaTime))
		{
			for (int i = 1; i <= 6; i++)
			{
				if (Program.Shown(start, "Rect/Content/bg2/dollmachine/Alllight/light" + i) && !order.Contains(i.ToString())) order += i;
			}
			Assert.Equal(Math.Min(6, 1 + frame / 5), order.Length);
		}
		Assert.Equal("456123", order);
	}

	[Fact]
	public void ChineseSystemGetsChineseLabelFontAndLogo()
	{
		Environment.SetEnvironmentVariable("LANG", "zh_CN.UTF-8");
		AssertLanguage(Program.OpenStart(), "给我们评分", "Chinese");
	}

	[Fact]
	public void LaterStartScreenShowsTheSignAtOnceAndKeepsTheScroll()
	{
		Program.OpenStart().transform.Find("Rect/Content").GetComponent<RectTransform>().anchoredPosition = new Vector2(-3, 0);
		UI_Start start = Program.OpenStart();
		Assert.Equal(-3f, start.transform.Find("Rect/Content").GetComponent<RectTransform>().anchoredPosition.x);
		Assert.True(Program.Shown(start, "sign"));
		Assert.False(Program.Shown(start, "mask"));
	}

	[Fact]
	public void EachGameButtonLoadsItsScene()
	{
		string[] scenes = { "balloongame", "comparegame", "Dollmachine", "countgame", "fishgame", "juicegame", "patterngame", "timegame", "whiteboardgame" };
		for (int i = 0; i < scenes.Length; i++)
		{
			UI_Start start = Program.OpenStart();
			// Cleared so that each click's output is checked on its own.
			log.GetStringBuilder().Clear();
			Program.Click(start, Program.GameButtons[i]);
			Assert.Equal(scenes[i], SceneManager.GetActiveScene().name);
			Assert.Contains("play once button", log.ToString());
			Assert.Equal(scenes[i] != "Dollmachine", log.ToString().Contains("ad: interstitial homepage"));
		}
		// Nine clicks but a total of 8, since SetGameTime adds one per call: one of the buttons is
		// expected not to count a game.
		Assert.Equal(8, PlayerPrefs.GetInt("GameTime", 0));
	}

	[Fact]
	public void ParentButtonShowsTheSettingsPanelUnderThisCanvas()
	{
		UI_Start start = Program.OpenStart();
		RectTransform panel = GameSettingCon.instance.GetComponent<RectTransform>();
		// Scale and offsets are changed first, so the asserts show that the click resets them.
		panel.localScale = new Vector3(2, 2, 2);
		panel.offsetMin = new Vector2(5, 5);
		start.ParentBtnClick(null);
		Assert.Same(start.transform, panel.parent);
		Assert.Equal(Vector3.one, panel.localScale);
		Assert.Equal(Vector2.zero, panel.offsetMin + panel.offsetMax);
		Assert.True(panel.gameObject.activeSelf);
		Assert.True(Program.Shown(panel, "normal"));
	}

	[Fact]
	public void RateUsButtonAsksForARating()
	{
		UI_Start start = Program.OpenStart();
		start.EvaluteBtnClick(null);
		Assert.Contains("play once button", log.ToString());
		Assert.Contains("rating: rate us asked", log.ToString());
	}

	[Fact]
	public void RatingPromptComesOnceAfterThreeCountedGames()
	{
		// Three counted games bring GameTime to 3 without a prompt yet. The next start screen is
		// expected to ask, since isShowEvalute then finds three games and no earlier prompt, and
		// the one after must not ask again.
		for (int i = 0; i < 3; i++) Program.Click(Program.OpenStart(), "BalloonGameClick");
		Assert.DoesNotContain("rate us asked", log.ToString());
		Program.OpenStart();
		Assert.Contains("rate us asked", log.ToString());
		Program.OpenStart();
		// Splitting on the phrase gives two parts only when it appears exactly once.
		Assert.Equal(2, log.ToString().Split("rate us asked").Length);
	}

	static Transform Slot(PutToy shelf, int i) { return shelf.transform.Find("ItemView/box1/ScrollRect/Content/" + i + "/icon"); }

	/// <summary>
	/// Joins the saved place name and the index, for example "Shelves0", or "-1" when neither is
	/// saved.
	/// </summary>
	static string Place(int toy) { return PlayerPrefs.GetString("Toy" + toy + "_Place", "") + PlayerPrefs.GetInt("Toy" + toy + "_Index", -1); }

	[Fact]
	public void OpeningShowsEachToyWhereItWasSaved()
	{
		// Toy 1 (duck) is saved on shelf 2, while toy 2 (car) has only an index of 1 and toy 0
		// (bear) nothing. The strip is then expected to hold car in slot 1 and leave slot 2
		// hidden.
		PlayerPrefs.SetString("Toy1_Place", "Shelves");
		PlayerPrefs.SetInt("Toy1_Index", 2);
		PlayerPrefs.SetInt("Toy2_Index", 1);
		PutToy shelf = Program.OpenShelf();
		RectTransform content = shelf.transform.Find("ItemView/box1/ScrollRect/Content").GetComponent<RectTransform>();
		Assert.Equal(3 * 2f + 1, content.sizeDelta.x);
		Assert.Equal(0f, content.anchoredPosition.x);
		Assert.Equal("bgm_game4", AudioPlayer.Instance.GetComponent<AudioSource>().clip.name);
		Assert.Equal(new Vector3(1, 1, 0), Slot(shelf, 0).position);
		Assert.Equal("car", Slot(shelf, 1).GetComponent<Image>().sprite.name);
		Assert.False(Slot(shelf, 2).gameObject.activeSelf);
		Transform duck = shelf.shelves.Find("2");
		Assert.True(duck.gameObject.activeSelf);
		Assert.Equal("duck", duck.Find("icon").GetComponent<Image>().sprite.name);
		Assert.Equal(1, duck.GetComponent<Toy>().id);

		// Now ghost is id 0 and duck is still id 1, so duck keeps its saved shelf 2, as that
		// shelf's own Image shows.
		PlayerPrefsX.SetStringArray("AllToys", new[] { "ghost", "duck" });
		Assert.Equal("duck", Program.OpenShelf().shelves.Find("2").GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void ToyDraggedUpLandsOnTheNearestEmptyShelf()
	{
		PutToy shelf = Program.OpenShelf();
		// (280, 400) px is (2.8, 4), in the shelves' row. The bear is expected on shelf 0, and the
		// star particle at that point with z 90.
		Program.Drag(shelf, new Vector2(100, 100), new Vector2(280, 400));
		Assert.Equal("bear", shelf.shelves.Find("0").GetComponent<Image>().sprite.name);
		Assert.Equal("Shelves0", Place(0));
		Assert.False(Slot(shelf, 0).gameObject.activeSelf);
		Assert.Equal(new Vector3(1, 1, 0), Slot(shelf, 0).position);
		Assert.Contains("play once put\nplay once right2", log.ToString());
		Assert.Equal(new Vector3(2.8f, 4, 90), GameObject.Find("boomstar").transform.position);

		Program.Drag(shelf, new Vector2(300, 100), new Vector2(260, 400));
		Assert.Equal("Shelves1", Place(1));
		Assert.True(Program.OpenShelf().shelves.Find("1").gameObject.activeSelf);
	}

	[Fact]
	public void SidewaysOrFarDragsLeaveTheToyInTheStrip()
	{
		PutToy shelf = Program.OpenShelf();
		// (700, 400) is (7, 4), by the last shelf, and (200, 600) is (2, 6), above the row. Both
		// drops leave the toy in its slot with nothing saved, so Place gives "-1".
		Program.Drag(shelf, new Vector2(100, 100), new Vector2(700, 400));
		Program.Drag(shelf, new Vector2(100, 100), new Vector2(200, 600));
		Assert.True(Slot(shelf, 0).gameObject.activeSelf);
		Assert.Equal(new Vector3(1, 1, 0), Slot(shelf, 0).position);
		Assert.Equal("-1", Place(0));
	}

	[Fact]
	public void ShelfToyGoesBackToAnEmptyStripSlotWithItsId()
	{
		PutToy shelf = Program.OpenShelf();
		Program.Drag(shelf, new Vector2(100, 100), new Vector2(200, 400));
		Program.Drag(shelf, new Vector2(300, 100), new Vector2(380, 400));
		// The bear sits on shelf 0 after the first drag. Let go at (1, 2.5), it is expected back
		// at (1, 4) with its shadow shown.
		Program.Drag(shelf, new Vector2(100, 400), new Vector2(100, 250));
		Transform bear = shelf.shelves.Find("0");
		Assert.True(bear.gameObject.activeSelf && Program.Shown(bear, "shadow"));
		Assert.Equal(new Vector3(1, 4, 0), bear.position);

		// (300, 100) is strip slot 1, empty since the second toy went up, so the bear is expected
		// there with place ScrollRect and index 1.
		Program.Drag(shelf, new Vector2(100, 400), new Vector2(300, 100));
		Assert.False(bear.gameObject.activeSelf);
		Assert.Equal("bear", Slot(shelf, 1).GetComponent<Image>().sprite.name);
		Assert.Equal("ScrollRect1", Place(0));
		Program.Drag(shelf, new Vector2(300, 100), new Vector2(600, 400));
		Assert.Equal("Shelves2", Place(0));
		Assert.Equal("Shelves1", Place(1));
	}

	[Fact]
	public void BackOpensTheDollMachine()
	{
		Program.OpenShelf().OnBtnBack(null);
		Assert.Equal("Dollmachine", SceneManager.GetActiveScene().name);
		Assert.Contains("ad: interstitial detailpage", log.ToString());
	}
}
