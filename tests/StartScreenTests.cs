using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine stand-in is static: each test starts from cleared PlayerPrefs, English, and the
// scenes that it opens.
public class StartScreenTests
{
	StringWriter log = new StringWriter();

	public StartScreenTests()
	{
		PlayerPrefs.DeleteAll();
		Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
		Console.SetOut(log);
	}

	static UI_Start Open()
	{
		UI_Start start = Program.OpenStart();
		Engine.Play(Time.deltaTime);
		return start;
	}

	[Fact]
	public void FirstLaunchPlaysTheIntroInEnglish()
	{
		UI_Start start = Program.OpenStart();
		Transform logo = start.transform.Find("mask/sign");
		Engine.Play(1);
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

		Text label = start.transform.Find("btn_evalute/txt_evalute").GetComponent<Text>();
		Assert.Equal("Rate Us", label.text);
		Assert.Equal("English", label.font.name);
		Assert.Equal("logo_English", start.transform.Find("sign").GetComponent<Image>().sprite.name);
		Assert.Equal("bgm_ui", AudioPlayer.Instance.GetComponent<AudioSource>().clip.name);
		Assert.Contains("ad: banner", log.ToString());
		Assert.Contains("ad: native icon", log.ToString());
	}

	[Fact]
	public void LaterLaunchShowsTheSignAtOnce()
	{
		Open();
		UI_Start start = Open();
		Assert.True(Program.Shown(start, "sign"));
		Assert.False(Program.Shown(start, "mask"));
	}

	[Fact]
	public void LightsSwitchOnATenthOfASecondApartIn456123()
	{
		UI_Start start = Program.OpenStart();
		string order = "";
		for (int frame = 1; frame <= 30; frame++)
		{
			Engine.Play(Time.deltaTime);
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
		UI_Start start = Open();
		Text label = start.transform.Find("btn_evalute/txt_evalute").GetComponent<Text>();
		Assert.Equal("给我们评分", label.text);
		Assert.Equal("Chinese", label.font.name);
		Assert.Equal("logo_Chinese", start.transform.Find("sign").GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void ScrollIsKeptForTheNextStartScreen()
	{
		Open().transform.Find("Rect/Content").GetComponent<RectTransform>().anchoredPosition = new Vector2(-3, 0);
		UI_Start start = Open();
		Assert.Equal(-3f, start.transform.Find("Rect/Content").GetComponent<RectTransform>().anchoredPosition.x);
	}

	[Fact]
	public void EachGameButtonLoadsItsScene()
	{
		string[] scenes = { "balloongame", "comparegame", "Dollmachine", "countgame", "fishgame", "juicegame", "patterngame", "timegame", "whiteboardgame" };
		for (int i = 0; i < scenes.Length; i++)
		{
			UI_Start start = Open();
			log.GetStringBuilder().Clear();
			Program.Click(start, Program.GameButtons[i]);
			Assert.Equal(scenes[i], SceneManager.GetActiveScene().name);
			Assert.Contains("play once button", log.ToString());
			Assert.Equal(scenes[i] != "Dollmachine", log.ToString().Contains("ad: interstitial homepage"));
		}
		Assert.Equal(8, PlayerPrefs.GetInt("GameTime", 0));
	}

	[Fact]
	public void ParentButtonShowsTheSettingsPanelUnderThisCanvas()
	{
		UI_Start start = Open();
		RectTransform panel = GameSettingCon.instance.GetComponent<RectTransform>();
		panel.localScale = new Vector3(2, 2, 2);
		panel.offsetMin = new Vector2(5, 5);
		start.ParentBtnClick(null);
		Assert.Same(start.transform, panel.parent);
		Assert.Equal(Vector3.one, panel.localScale);
		Assert.Equal(Vector2.zero, panel.offsetMin);
		Assert.Equal(Vector2.zero, panel.offsetMax);
		Assert.True(panel.gameObject.activeSelf);
		Assert.True(Program.Shown(panel, "normal"));
	}

	[Fact]
	public void RateUsButtonAsksForARating()
	{
		UI_Start start = Open();
		start.EvaluteBtnClick(null);
		Assert.Contains("play once button", log.ToString());
		Assert.Contains("rating: rate us asked", log.ToString());
	}

	[Fact]
	public void RatingPromptComesOnceAfterThreeCountedGames()
	{
		for (int i = 0; i < 3; i++) Program.Click(Open(), "BalloonGameClick");
		Assert.DoesNotContain("rate us asked", log.ToString());
		Open();
		Assert.Contains("rate us asked", log.ToString());
		Open();
		Assert.Equal(2, log.ToString().Split("rate us asked").Length);
	}
}
