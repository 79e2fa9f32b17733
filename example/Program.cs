// The engine's part: lays out what each scene holds, plays frames, calls the click handlers that
// the buttons would and sends drags to the UGUIDrag under the pointer; then walks through the
// jobs, printing what each step shows.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public static class Program
{
	/// <summary>
	/// Names of public UI_Start handlers, which Click invokes through reflection. The tests pair
	/// them by index with the scene each one should load, so their order matters.
	/// </summary>
	public static readonly string[] GameButtons = { "BalloonGameClick", "CompareGameClick", "DollMachineClick", "CountGameClick",
		"FishGameClick", "JuiceGameClick", "PatternGameClick", "TimeGameClick", "WhiteboardGameClick" };

	static void Main(string[] args)
	{
		Console.WriteLine("== start screen, first launch");
		UI_Start start = OpenStart();
		// OpenStart already played one 0.02 s frame, so the first pass plays nothing and each
		// later pass adds 0.1 s. Lines print at 0.02, 0.12, and so on up to 0.52 s, and the loop
		// ends with 0.52 s played.
		for (float time = 0.02f; time < 0.6f; time += 0.1f)
		{
			if (time > 0.1f) Engine.Play(0.1f);
			Console.WriteLine("after " + time.ToString("0.00") + " s lights on:"
				+ string.Concat(Enumerable.Range(1, 6).Where(i => Shown(start, "Rect/Content/bg2/dollmachine/Alllight/light" + i)).Select(i => " " + i)));
		}
		Text label = start.transform.Find("btn_evalute/txt_evalute").GetComponent<Text>();
		Console.WriteLine("label \"" + label.text + "\", font " + label.font + ", logo " + start.transform.Find("sign").GetComponent<Image>().sprite
			+ ", music " + AudioPlayer.Instance.GetComponent<AudioSource>().clip);
		// 0.52 + 0.48 brings the total to 1 s, and the next two calls reach 2 s and 4 s, matching
		// the labels.
		Engine.Play(0.48f);
		PrintStart(start, "1 s");
		Engine.Play(1);
		PrintStart(start, "2 s");
		Engine.Play(2);
		PrintStart(start, "4 s");

		Console.WriteLine("== scroll, then the game buttons, each from a start screen");
		start.transform.Find("Rect/Content").GetComponent<RectTransform>().anchoredPosition = new Vector2(-3, 0);
		foreach (string button in GameButtons)
		{
			Click(start, button);
			Console.WriteLine(button + " loaded " + SceneManager.GetActiveScene().name);
			// The click has switched scenes, and switching destroys the canvas, so each button
			// gets a freshly built start screen.
			start = OpenStart();
		}
		PrintStart(start, "start screen again");

		Console.WriteLine("== Parent");
		start.ParentBtnClick(null);
		RectTransform panel = GameSettingCon.instance.GetComponent<RectTransform>();
		Console.WriteLine("panel under " + panel.parent + ", scale " + panel.localScale + ", offsets " + panel.offsetMin + " " + panel.offsetMax
			+ ", shown " + panel.gameObject.activeSelf + ", page normal shown " + Shown(panel, "normal"));

		Console.WriteLine("== Rate Us");
		start.EvaluteBtnClick(null);

		// Each argument becomes one toy name, and its position in the list is the toy's id, as the
		// tests on saved toys show.
		PlayerPrefsX.SetStringArray("AllToys", args);
		PutToy shelf = OpenShelf("toy shelf");
		// Points are in pixels, 100 to a world unit: (100, 100) presses strip slot 0 at (1, 1),
		// and (300, 110) lets go at (3, 1.1), still in the strip's row.
		DragAndPrint(shelf, "first toy dragged sideways", 100, 100, 300, 110);
		DragAndPrint(shelf, "first toy dragged up onto a shelf", 100, 100, 200, 400);
		Console.WriteLine("particle " + GameObject.Find("boomstar") + " at " + GameObject.Find("boomstar").transform.position);
		shelf = OpenShelf("toy shelf again");
		DragAndPrint(shelf, "the toy dragged from its shelf to far from the strip", 100, 400, 100, 250);
		DragAndPrint(shelf, "the toy dragged onto its empty strip slot", 100, 400, 100, 100);
		shelf = OpenShelf("toy shelf again");
		Console.WriteLine("== Back");
		shelf.OnBtnBack(null);
		Console.WriteLine("loaded " + SceneManager.GetActiveScene().name);
	}

	static PutToy OpenShelf(string title)
	{
		Console.WriteLine("== " + title);
		PutToy shelf = OpenShelf();
		RectTransform content = shelf.transform.Find("ItemView/box1/ScrollRect/Content").GetComponent<RectTransform>();
		// For three toys the tests expect a width of 7: three slots of 1.5 plus 0.5 spacing each,
		// plus the left padding of 1.
		Console.WriteLine("strip content width " + content.sizeDelta.x + " at x " + content.anchoredPosition.x);
		PrintShelf(shelf);
		return shelf;
	}

	static void DragAndPrint(PutToy shelf, string title, float fromX, float fromY, float toX, float toY)
	{
		Console.WriteLine("== " + title);
		Drag(shelf, new Vector2(fromX, fromY), new Vector2(toX, toY));
		PrintShelf(shelf);
	}

	static void PrintShelf(PutToy shelf)
	{
		foreach (Transform slot in shelf.transform.Find("ItemView/box1/ScrollRect/Content")) Console.WriteLine("strip slot " + slot.name + ": " + Describe(slot.Find("icon")));
		foreach (Transform place in shelf.shelves)
		{
			Console.WriteLine("shelf " + place.name + ": " + Describe(place) + ", shadow shown " + Shown(place, "shadow"));
		}
		Console.WriteLine("saved Toy0: " + PlayerPrefs.GetString("Toy0_Place", "-") + " " + PlayerPrefs.GetInt("Toy0_Index", -1));
	}

	static string Describe(Transform toy)
	{
		return toy.gameObject.activeSelf ? toy.GetComponent<Image>().sprite + " (id " + toy.GetComponent<Toy>().id + ") at " + toy.position : "empty";
	}

	// Sends a drag, in screen pixels, to the shown UGUIDrag under the pointer.
	public static void Drag(PutToy shelf, Vector2 from, Vector2 to)
	{
		Vector2 press = Camera.main.ScreenToWorldPoint(from);
		// The press is turned into world units and matched to the first shown UGUIDrag within 0.5
		// of it. Slots stand 2 apart, so at most one matches, and First throws when none does.
		UGUIDrag drag = shelf.GetComponentsInChildren<UGUIDrag>().First(d => Vector2.Distance(d.transform.position, press) < 0.5f);
		// One event carries the whole move, so the single OnDrag jumps straight from the press
		// point to the release point.
		PointerEventData data = new PointerEventData { pressPosition = from, position = to, delta = to - from };
		Input.mousePosition = to;
		drag.OnBeginDrag(data);
		drag.OnDrag(data);
		drag.OnEndDrag(data);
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
		// Passes one null argument, so every handler named here must be a public instance method
		// of UI_Start with exactly one parameter.
		typeof(UI_Start).GetMethod(handler).Invoke(start, new object[] { null });
	}

	// The start screen: "Canvas" with UI_Start and what it looks up; the shared settings panel
	// with its hidden page "normal" is made once. Builders play the scene's first frame.
	public static UI_Start OpenStart()
	{
		// Loading first destroys every object that is not kept, so the old canvas goes while the
		// settings panel and the audio player stay.
		SceneManager.LoadScene("Start");
		if (GameSettingCon.instance == null)
		{
			GameObject panel = new GameObject("GameSetting");
			Make(panel, "normal", false);
			panel.SetActive(false);
			// Added last, after the page and the panel are hidden. Its Awake runs at once and sets
			// GameSettingCon.instance, so the panel is built only once.
			panel.AddComponent<GameSettingCon>();
		}
		GameObject canvas = new GameObject("Canvas");
		Make(canvas, "mask", false);
		Make(canvas, "mask/sign").AddComponent<Image>();
		Make(canvas, "sign", false, -4, 3).AddComponent<Image>();
		for (int i = 1; i <= 6; i++) Make(canvas, "Rect/Content/bg2/dollmachine/Alllight/light" + i, false);
		Make(canvas, "btn_evalute/txt_evalute").AddComponent<Text>();
		UI_Start start = canvas.AddComponent<UI_Start>();
		// Plays one frame of 0.02 s, so Start runs on UI_Start before the screen is returned.
		Engine.Play(Time.deltaTime);
		return start;
	}

	// The toy shelf: the strip's slots at y 1 and the hidden shelves "0".."3" at y 4, 2 apart from x 1.
	public static PutToy OpenShelf()
	{
		SceneManager.LoadScene("PutToy");
		GameObject root = new GameObject("PutToy");
		GameObject scroll = Make(root, "ItemView/box1/ScrollRect", true, 0, 1);
		scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(8, 1.5f);
		ScrollRect scrollRect = scroll.AddComponent<ScrollRect>();
		scrollRect.horizontal = true;
		scrollRect.content = Make(scroll, "Content").GetComponent<RectTransform>();
		// The strip sits at y 1 and is 8 wide. With cells of 1.5, spacing of 0.5 and left padding
		// of 1, the grid puts slot i at x 1 + 2i, which for three toys gives (1, 1), (3, 1) and
		// (5, 1).
		GridLayoutGroup grid = scrollRect.content.gameObject.AddComponent<GridLayoutGroup>();
		grid.cellSize = new Vector2(1.5f, 1.5f);
		grid.spacing = new Vector2(0.5f, 0);
		grid.padding.left = 1;
		AddToy(Make(scroll, "ItemPrefab/icon"));
		for (int i = 0; i < 4; i++)
		{
			GameObject shelf = Make(root, "Shelves/" + i, false, 1 + 2 * i, 4);
			AddToy(shelf);
			Make(shelf, "icon").AddComponent<Image>();
			Make(shelf, "shadow");
		}
		PutToy putToy = root.AddComponent<PutToy>();
		// Set after AddComponent, so Awake runs without it, but before the first frame, so Start
		// can use it.
		putToy.shelves = root.transform.Find("Shelves");
		Engine.Play(Time.deltaTime);
		return putToy;
	}

	static void AddToy(GameObject toy)
	{
		toy.AddComponent<Image>();
		toy.AddComponent<Toy>();
		toy.AddComponent<UGUIDrag>();
	}

	// Makes the missing objects of a path under root; the last one at (x, y), shown or not.
	static GameObject Make(GameObject root, string path, bool shown = true, float x = 0, float y = 0)
	{
		Transform parent = root.transform;
		foreach (string name in path.Split('/'))
		{
			// Parts that already exist are reused, so Make(canvas, "mask/sign") hangs sign under
			// the mask made before. New parts in the middle of a path stay shown at the origin.
			Transform child = parent.Find(name);
			if (child == null)
			{
				child = new GameObject(name).transform;
				child.SetParent(parent);
			}
			parent = child;
		}
		// This applies even to an object that was found rather than made, so a second Make on the
		// same path resets its place and its shown flag.
		parent.localPosition = new Vector3(x, y, 0);
		parent.gameObject.SetActive(shown);
		return parent.gameObject;
	}
}
