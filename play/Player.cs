// The start, doing the Unity player's part: it builds the scenes, runs frames and turns typed lines
// into the key presses and clicks of the scene's UI, then prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Drives the game from a console in place of the Unity player. The static constructor registers
/// one builder per scene, Start loads a scene and runs a frame, and Main or a test passes typed
/// lines to Enter. Enter turns each line into a one-frame key press, and possibly a click on a
/// registered button, a word-list item or the incantation field. It then runs frames, printing each
/// newly said word, and calls Show to print what is visible. TextTest and DrawPrimitives build
/// their scenes from plain GameObjects and keep the UI parts in static fields. Button records each
/// button by name in a dictionary that is never cleared, so a button of an unloaded scene counts as
/// not shown.
/// </summary>
public static class Player {
	/// <summary>
	/// These fields are null until TextTest first builds its scene, and point at destroyed objects
	/// (which test false) once another scene loads. For that reason, Enter and Show check every one
	/// except Turtle before use.
	/// </summary>
	public static InputField Incantation;
	public static Text Challenge;
	public static GameObject Help, Words, Pause;
	public static Turtle Turtle;
	/// <summary>
	/// Keyed by button name, ignoring case, so "cast" finds "Cast". Each entry holds the button's
	/// object, used to tell whether it is shown, and the action its click runs. Button only adds or
	/// overwrites entries; none are removed.
	/// </summary>
	static Dictionary<string, (GameObject shown, Action click)> buttons =
		new Dictionary<string, (GameObject, Action)>(StringComparer.OrdinalIgnoreCase);
	/// <summary>
	/// Said words already printed. Destroyed ones are dropped each frame so the set does not keep
	/// dead objects.
	/// </summary>
	static HashSet<DestroySoon> said = new HashSet<DestroySoon>();
	/// <summary>
	/// Set by Application.quitting and cleared by Start; Enter returns false once it is set.
	/// </summary>
	static bool quit;

	static Player() {
		// The invariant culture makes float.TryParse in Enter and the 0.00 formats in Show use a
		// dot, so "wait 0.5" parses the same on any machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		SceneManager.Register("Splash", () => new GameObject("Splash").AddComponent<GoToNextScene>());
		SceneManager.Register("TextTest", TextTest);
		SceneManager.Register("DrawPrimitives", DrawPrimitives);
		Application.quitting += () => quit = true;
	}

	public static void Main(string[] args) {
		// Splash unless the first argument names a scene. The loop ends at the end of input or
		// when Enter reports a quit.
		Start(args.Length > 0 ? args[0] : "Splash");
		Show();
		string line;
		while ((line = Console.ReadLine()) != null && Enter(line)) {
		}
	}

	public static void Start(string scene) {
		// Cleared first so that a quit left from an earlier run, as between tests, does not end
		// the new one at once.
		quit = false;
		// LoadScene only asks for the scene. The frame below loads it at its end and then starts
		// the new behaviours, so the static UI fields are set when Start returns.
		SceneManager.LoadScene(scene);
		Engine.Frame();
	}

	// A line is a key press for its frame (but "wait N"), maybe a click, then frames: the seconds given,
	// else until the incantation has ended and half a second more. False once the player quits.
	public static bool Enter(string line) {
		// For example, "wait 4.9" gives command "wait" and rest "4.9", while "type lux  vez" keeps
		// "lux  vez" whole as the text.
		var words = line.Trim().Split(' ', 2);
		var command = words[0];
		var rest = words.Length > 1 ? words[1] : "";
		// "type" never takes seconds, so its text may be a number. Any other line without a number
		// after the command, such as "Cast", "wait" or "Cast abc", gets -1, which means wait for
		// the incantation to end.
		if (command == "type" || !float.TryParse(rest, out var seconds)) {
			seconds = -1;
		}
		// Every line except "wait" is a key press, even an unknown command.
		Input.anyKey = command != "wait";
		if (command == "type") {
			// The field must exist and be shown. The text replaces the field's contents rather
			// than being appended.
			Click("Typing", Incantation ? Incantation.gameObject : null, () => Incantation.text = rest);
		}
		else if (buttons.TryGetValue(command, out var button)) {
			Click(command, button.shown, button.click);
		}
		else if (ParsePath._dWordToVerb.ContainsKey(command)) {
			// The item is found by exact label text. The action only runs when the item is shown,
			// so item is never null inside it.
			var item = Words ? Words.transform.children.FirstOrDefault(c => c.GetComponentInChildren<Text>().text == command) : null;
			Click(command, item?.gameObject, () => item.GetComponent<ButtonHelper>().AddWordToIncantation());
		}
		else if (command != "wait") {
			Console.WriteLine("Unknown: " + line + ". Type a button, a word of the list, 'type TEXT' or 'wait N'.");
		}
		// Checked before any frame runs, so the line's frames are skipped. The flag may also have
		// been set during a frame of an earlier line.
		if (quit) {
			Console.WriteLine("The player quits.");
			return false;
		}
		// At a 0.02 s frame, "wait 4.9" gives 245 frames and a line without seconds starts from
		// 0.5 s, which is 25 frames. "Help 0" rounds to 0, but the loop still runs one frame so
		// the key and click are seen.
		int frames = (int)Math.Round((seconds < 0 ? 0.5f : seconds) / Time.deltaTime);
		for (int i = 0; i < Math.Max(1, frames); i++) {
			// With no seconds given, each frame that begins with the Pause button active restarts
			// the count. Frames therefore go on while Pause shows and end about half a second
			// after it hides. A line that gives seconds ignores Pause.
			if (seconds < 0 && Pause && Pause.activeSelf) {
				i = 0;
			}
			Engine.Frame();
			// The key and click last exactly one frame.
			Input.anyKey = Input.leftMouse = false;
			said.RemoveWhere(d => !d);
			// said.Add returns true only for a word not seen before, so each word prints once, at
			// the first frame it is found.
			foreach (var d in Object.FindObjectsOfType<DestroySoon>().Where(said.Add)) {
				Console.WriteLine($"  says {d.GetComponent<Text>().text} in {d.transform.parent.gameObject.name} at {P(d.transform.localPosition)}");
			}
		}
		Show();
		return true;
	}

	static void Click(string name, GameObject shown, Action click) {
		// Null and destroyed objects test false, so buttons of an unloaded scene and buttons under
		// a hidden parent both count as not shown. The mouse flag is set before the action so the
		// next frame's Update sees it held.
		if (shown && shown.activeInHierarchy) {
			Input.leftMouse = true;
			click();
		}
		else {
			Console.WriteLine(name + " is not shown.");
		}
	}

	static void Show() {
		var o = new System.Text.StringBuilder();
		o.AppendLine($"== {SceneManager.GetActiveScene().name} at {Time.time:0.00} s");
		if (Incantation) {
			// Splitting on null splits on any white space and drops empty parts, so "
			// AKARA\t\r\nVez " prints as "AKARA Vez".
			o.AppendLine("Incantation: " + string.Join(" ", Incantation.text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)));
		}
		if (Challenge) {
			o.AppendLine("Challenge: " + Challenge.text);
		}
		// Lists only buttons that are live and active together with all their parents, so a closed
		// panel hides its buttons.
		var shown = buttons.Where(b => b.Value.shown && b.Value.shown.activeInHierarchy).Select(b => b.Key).ToList();
		if (shown.Count > 0) {
			o.AppendLine("Buttons: " + string.Join(" ", shown));
		}
		if (Help && Help.activeSelf) {
			o.AppendLine("Open: Help");
		}
		if (Words && Words.activeSelf) {
			o.AppendLine("Open: Words: " + string.Join(" ", Words.transform.children.Select(c => c.GetComponentInChildren<Text>().text)));
		}
		foreach (var t in Object.FindObjectsOfType<Turtle>()) {
			// C# % keeps the sign, so the double modulo folds any angle into [0, 360): -90 gives
			// 270 and 450 gives 90.
			o.AppendLine($"{(t.ObeyCommands ? "Turtle" : "Preview")} at {P(t.transform.position)} heading {(t.Angle % 360 + 360) % 360:0}"
				+ $" pen {(t.IsDrawing ? "on" : "off")} {C(t.Pen.GetComponent<Renderer>().material.color)}");
		}
		foreach (var line in Object.FindObjectsOfType<Canvas>().SelectMany(c => c.lines)) {
			// Each canvas line is shown only by its first and last point.
			o.AppendLine($"Line {C(line.color)} from {P(line.points[0])} to {P(line.points[line.points.Count - 1])}");
		}
		var cam = Object.FindObjectOfType<Camera>();
		if (cam && cam.drawing.Count > 0) {
			o.Append(Grid(cam.drawing.Select(d => d.position).ToList()));
		}
		Console.Write(o);
	}

	// What the camera holds, as a small text grid.
	static string Grid(List<Vector3> points) {
		float x0 = points.Min(p => p.x), y1 = points.Max(p => p.y);
		float w = points.Max(p => p.x) - x0, h = y1 - points.Min(p => p.y);
		// s is characters per unit: at most 8, and small enough to fit 60 columns and about 20
		// rows. The 0.01 floor keeps a flat or single-point drawing from dividing by zero. For
		// example, w = 2 and h = 1 give s = min(8, 30, 40) = 8, which makes 17 columns and 5 rows.
		float s = Math.Min(8, Math.Min(60 / Math.Max(w, 0.01f), 40 / Math.Max(h, 0.01f)));
		var rows = Enumerable.Range(0, (int)(h * s / 2) + 1).Select(r => new string(' ', (int)(w * s) + 1).ToCharArray()).ToArray();
		foreach (var p in points) {
			// Row 0 is the largest y and column 0 the smallest x. The extreme points land on the
			// last row and column, which the +1 in both sizes leaves room for.
			rows[(int)((y1 - p.y) * s / 2)][(int)((p.x - x0) * s)] = '#';
		}
		// Each row gets a "|" margin and loses its trailing spaces.
		return $"Drawing from {P(new Vector2(x0, y1 - h))} to {P(new Vector2(x0 + w, y1))}:\n" + string.Join("\n", rows.Select(r => "|" + new string(r).TrimEnd())) + "\n";
	}

	/// <summary>
	/// A Vector3 passed here converts to Vector2, so z is not printed.
	/// </summary>
	static string P(Vector2 v) {
		return $"({v.x:0.00}, {v.y:0.00})";
	}

	static string C(Color c) {
		return $"rgb({c.r:0.00}, {c.g:0.00}, {c.b:0.00})";
	}

	static void TextTest() {
		var cam = new GameObject("Main Camera");
		cam.AddComponent<Camera>();
		cam.AddComponent<ClearCameraAtStart>();
		var turtle = Turtle = MakeTurtle(new GameObject("Turtle"));
		turtle.ObeyCommands = true;
		turtle.IsWalking = true;
		turtle.RandomColors = new[] { Color.red, new Color(0, 1, 0), new Color(0.2f, 0.4f, 1), new Color(1, 1, 0) };
		Incantation = new GameObject("Incantation").AddComponent<InputField>();
		Challenge = new GameObject("Challenge").AddComponent<Text>();
		// Help and Words start hidden. Close is made a child of Help below, so it shows only while
		// Help is open.
		Help = Child("Help", null);
		Help.SetActive(false);
		Words = Child("Word list", null);
		// The item's child "Label" holds the Text that Enter and Show compare words against.
		var item = Prefab("Word item");
		item.AddComponent<ButtonHelper>();
		Child("Label", item).AddComponent<Text>();
		Words.AddComponent<ListCommands>().ListItemPrefab = item;
		Words.SetActive(false);

		// Controls goes into the parser's HideWhileRunning list. Because shown means active with
		// all parents, hiding Controls hides every button made under it. Pause and Draw have no
		// parent and show on their own.
		var controls = Child("Controls", null);
		Pause = Button("Pause", null, null, h => h.TogglePauseBetweenCommands).gameObject;
		Pause.SetActive(false);
		var parse = new GameObject("Parser").AddComponent<ParsePath>();
		parse.Source = Incantation;
		parse.HideWhileRunning = new List<GameObject> { controls };
		parse.ShowWhileRunning = new List<GameObject> { Pause };
		var say = parse.SayWords = parse.gameObject.AddComponent<SayWords>();
		var intone = Prefab("Said word");
		say.IntonePrefab = intone.AddComponent<Text>();
		intone.AddComponent<DestroySoon>();
		// Two areas centred at (-250, 200) and (250, 200), each 300 wide and 100 tall about its
		// centre.
		say.IntonationLocations = new List<RectTransform> { Area("Left intonation", -250), Area("Right intonation", 250) };

		Button("Cast", controls, null, h => () => parse.Execute(turtle));
		Button("Example", controls, null, h => h.NextExample);
		Button("Reset", controls, null, h => h.ResetGraphics);
		Button("Clear", controls, null, h => h.ClearText);
		Button("Challenge", controls, null, h => h.NextChallenge).TextTarget = Challenge;
		Button("Help", controls, Help, h => h.Activate);
		Button("Close", Help, Help, h => h.Deactivate);
		Button("Words", controls, Words, h => h.ToggleActivate);
		Button("Quit", controls, null, h => h.QuitApp);
		// The factory may ignore the helper, as here, and bind another object's method instead.
		Button("Pen", controls, null, h => turtle.ToggleDrawing);

		var ui = new GameObject("UI").AddComponent<UIMaster>();
		ui.PreviewTurtlePrefab = MakeTurtle(Prefab("Preview turtle"));
		ui.ShowWhenWaitingForInput = new List<GameObject> { Button("Draw", null, null, h => ui.StartDrawing).gameObject };
	}

	static void DrawPrimitives() {
		var canvas = new GameObject("Canvas").AddComponent<Canvas>();
		var line = new GameObject("Line").AddComponent<Line>();
		line.Canvas = canvas;
		line.Pen = new Pen { ScreenStartPoint = new Vector2(200, 300), Width = 0.01f, DrawSpeed = 0.2f, DrawDuration = 2, Color = Color.red };
		var arc = new GameObject("Arc").AddComponent<Arc>();
		arc.Canvas = canvas;
		arc.Pen = new Pen { ScreenStartPoint = new Vector2(400, 100), StartAngleInDegrees = 90, Width = 0.02f, DrawSpeed = 0.5f, DrawDuration = 1 };
	}

	static GameObject Child(string name, GameObject parent) {
		var g = new GameObject(name);
		// A null parent leaves the object at the root.
		g.transform.SetParent(parent?.transform);
		return g;
	}

	static GameObject Prefab(string name) {
		var g = new GameObject(name);
		// FindObjectsOfType skips a flagged tree and its behaviours are not started; copies made
		// by Instantiate come out unflagged.
		g.prefab = true;
		return g;
	}

	static Turtle MakeTurtle(GameObject g) {
		var t = g.AddComponent<Turtle>();
		// Pen is a child holding a Renderer, so the camera records the pen's position and colour
		// each frame, and Show reads that colour.
		t.Pen = Child("Pen", g);
		t.Pen.AddComponent<Renderer>();
		return t;
	}

	static RectTransform Area(string name, float x) {
		// Adding a RectTransform replaces the object's plain Transform, which lets a said word's
		// parent be cast to RectTransform.
		var area = new GameObject(name).AddComponent<RectTransform>();
		area.localPosition = new Vector3(x, 200, 0);
		area.rect = new Rect { xMin = -150, xMax = 150, yMin = -50, yMax = 50 };
		return area;
	}

	/// <summary>
	/// click receives the new helper and returns the action a click runs, so a button can call its
	/// own helper or anything else. Registering a name already in use replaces the old entry, which
	/// is how a rebuilt scene's buttons take over.
	/// </summary>
	static ButtonHelper Button(string name, GameObject parent, GameObject target, Func<ButtonHelper, Action> click) {
		var helper = Child(name, parent).AddComponent<ButtonHelper>();
		helper.Target = target;
		buttons[name] = (helper.gameObject, click(helper));
		return helper;
	}
}
