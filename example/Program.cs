// The engine's part: lays out what each scene holds, plays frames and calls the click handlers
// that the buttons would; then walks through the jobs, printing what each step shows.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Program
{
	public static readonly string[] GameButtons = { "BalloonGameClick", "CompareGameClick", "DollMachineClick", "CountGameClick",
		"FishGameClick", "JuiceGameClick", "PatternGameClick", "TimeGameClick", "WhiteboardGameClick" };

	static void Main(string[] args)
	{
		Console.WriteLine("== start screen, first launch");
		UI_Start start = OpenStart();
		string order = "";
		for (int frame = 1; frame <= 30; frame++)
		{
			Engine.Play(Time.deltaTime);
			for (int i = 1; i <= 6; i++)
			{
				if (Shown(start, "Rect/Content/bg2/dollmachine/Alllight/light" + i) && !order.Contains(i.ToString()))
				{
					order += i;
					Console.WriteLine("after " + (frame * Time.deltaTime).ToString("0.00") + " s: light" + i + " on");
				}
			}
		}
		Text label = start.transform.Find("btn_evalute/txt_evalute").GetComponent<Text>();
		Console.WriteLine("label \"" + label.text + "\", font " + label.font + ", logo " + start.transform.Find("sign").GetComponent<Image>().sprite
			+ ", music " + AudioPlayer.Instance.GetComponent<AudioSource>().clip);
		Engine.Play(0.4f);
		PrintStart(start, "1 s");
		Engine.Play(1);
		PrintStart(start, "2 s");
		Engine.Play(2);
		PrintStart(start, "4 s");

		Console.WriteLine("== scroll");
		start.transform.Find("Rect/Content").GetComponent<RectTransform>().anchoredPosition = new Vector2(-3, 0);
		PrintStart(start, "scrolled");

		Console.WriteLine("== game buttons");
		foreach (string button in GameButtons)
		{
			if (start == null)
			{
				start = OpenStart();
				Engine.Play(Time.deltaTime);
			}
			Click(start, button);
			Console.WriteLine(button + " loaded " + SceneManager.GetActiveScene().name);
			start = null;
		}

		Console.WriteLine("== start screen again");
		start = OpenStart();
		Engine.Play(Time.deltaTime);
		PrintStart(start, "at once");

		Console.WriteLine("== Parent");
		start.ParentBtnClick(null);
		RectTransform panel = GameSettingCon.instance.GetComponent<RectTransform>();
		Console.WriteLine("panel under " + panel.parent + ", scale " + panel.localScale + ", offsets " + panel.offsetMin + " " + panel.offsetMax
			+ ", shown " + panel.gameObject.activeSelf + ", page normal shown " + Shown(panel, "normal"));

		Console.WriteLine("== Rate Us");
		start.EvaluteBtnClick(null);
	}

	static void PrintStart(UI_Start start, string when)
	{
		Transform logo = start.transform.Find("mask/sign");
		Console.WriteLine(when + ": mask shown " + Shown(start, "mask") + ", sign shown " + Shown(start, "sign") + ", logo scale "
			+ logo.localScale.x.ToString("0.##") + " at " + logo.position + ", content x " + start.transform.Find("Rect/Content").localPosition.x);
	}

	public static bool Shown(Component root, string path)
	{
		return root.transform.Find(path).gameObject.activeSelf;
	}

	public static void Click(UI_Start start, string handler)
	{
		typeof(UI_Start).GetMethod(handler).Invoke(start, new object[] { null });
	}

	// The start screen: "Canvas" with UI_Start and what it looks up; the shared settings panel
	// with its hidden page "normal" is made once.
	public static UI_Start OpenStart()
	{
		SceneManager.LoadScene("Start");
		if (GameSettingCon.instance == null)
		{
			GameObject panel = new GameObject("GameSetting");
			Make(panel, "normal", false);
			panel.SetActive(false);
			panel.AddComponent<GameSettingCon>();
		}
		GameObject canvas = new GameObject("Canvas");
		Make(canvas, "mask", false);
		Make(canvas, "mask/sign").AddComponent<Image>();
		Make(canvas, "sign", false, -4, 3).AddComponent<Image>();
		for (int i = 1; i <= 6; i++) Make(canvas, "Rect/Content/bg2/dollmachine/Alllight/light" + i, false);
		Make(canvas, "btn_evalute/txt_evalute").AddComponent<Text>();
		return canvas.AddComponent<UI_Start>();
	}

	// Makes the missing objects of a path under root; the last one at (x, y), shown or not.
	static GameObject Make(GameObject root, string path, bool shown = true, float x = 0, float y = 0)
	{
		Transform parent = root.transform;
		foreach (string name in path.Split('/'))
		{
			Transform child = parent.Find(name);
			if (child == null)
			{
				child = new GameObject(name).transform;
				child.SetParent(parent);
			}
			parent = child;
		}
		parent.localPosition = new Vector3(x, y, 0);
		parent.gameObject.SetActive(shown);
		return parent.gameObject;
	}
}
