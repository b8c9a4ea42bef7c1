/*
 * xUnit tests that play the scenes through Player as typed lines, then check the printed text, the
 * turtle, the camera's recorded points and the canvas lines. Play captures the console and returns
 * it. A null scene continues from where the previous call left off, which lets one test chain
 * several calls. Every test begins by starting a scene, since objects and statics from the
 * previous test remain otherwise.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The game's statics and the stand-in's clock are shared.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests {
	// Starts the scene (unless null), types the lines as a player would and returns what the start printed.
	static string Play(string scene, params string[] lines) {
		var output = new StringWriter();
		// A new writer per call, so the returned text holds only this call's output. Enter's
		// result is ignored, so lines after a quit are still entered.
		System.Console.SetOut(output);
		if (scene != null) {
			Player.Start(scene);
		}
		foreach (var line in lines) {
			Player.Enter(line);
		}
		return output.ToString();
	}

	static void Near(float x, float y, Vector3 actual) {
		// Tolerance is 0.05 in x and y; z is not compared.
		Assert.Equal(x, actual.x, 0.05f);
		Assert.Equal(y, actual.y, 0.05f);
	}

	static void Near(Color expected, Color actual) {
		// Reuses the point check for red and green; alpha is not compared.
		Near(expected.r, expected.g, new Vector2(actual.r, actual.g));
		Assert.Equal(expected.b, actual.b, 0.05f);
	}

	/// <summary>
	/// Player.Turtle is replaced each time TextTest rebuilds the scene, so this reads the current
	/// turtle.
	/// </summary>
	static Vector3 At { get { return Player.Turtle.transform.position; } }

	static List<Vector3> Drawing() {
		// Positions only, from the first active camera; the colours are dropped.
		return Object.FindObjectOfType<Camera>().drawing.Select(d => d.position).ToList();
	}

	[Fact]
	public void SplashMovesOnAfterFiveSecondsOrAtAKey() {
		// "wait" presses no key, so only time can move the splash on: 245 frames stay on Splash,
		// and 0.2 s more leaves it.
		Play("Splash", "wait 4.9");
		Assert.Equal("Splash", SceneManager.GetActiveScene().name);
		Play(null, "wait 0.2");
		Assert.Equal("TextTest", SceneManager.GetActiveScene().name);
		// Help is not shown in Splash, yet the key press of this single frame is enough to leave
		// it.
		Play("Splash", "Help 0");
		Assert.Equal("TextTest", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void CastSaysAndAppliesEachWordWhileTheControlsHide() {
		// "Cast 0.1" runs 5 frames with the controls hidden, so the second Cast is refused. Having
		// no seconds, it then runs until the cast is over, after which Show lists Cast again,
		// matching the end of the pattern.
		var output = Play("TextTest", "type lux akara vez usoro", "Cast 0.1", "Cast");
		Assert.Contains("Cast is not shown.", output);
		Assert.Matches("(?s)says LUX!.*says AKARA!.*says VEZ!.*says USORO!.*Buttons: Cast", output);
		Assert.Equal(120, Player.Turtle.Angle, 0.5f);
		Near(1, 0.95f, At);
	}

	[Fact]
	public void TurtlePenFadesBetweenRandomColoursAndToggles() {
		Player.Start("TextTest");
		var t = Player.Turtle;
		// With a single colour in the list, the expected colours below are fixed: half-way at 0.5
		// s and full blue one second later.
		t.RandomColors = new[] { new Color(0, 0, 1) };
		Play(null, "type akara", "Cast 0.5");
		var pen = t.Pen.GetComponent<Renderer>().material;
		Near(new Color(0.5f, 0, 0.5f), pen.color);
		Play(null, "wait 1");
		Near(new Color(0, 0, 1), pen.color);
		// The pen is off for this cast, so the camera's point count must not grow while the turtle
		// walks on to (2, 0).
		var drawn = Drawing().Count;
		Play(null, "Pen", "Cast");
		Assert.False(t.IsDrawing);
		Assert.Equal(drawn, Drawing().Count);
		Near(2, 0, At);
		Play(null, "Pen");
		Assert.True(t.IsDrawing);
	}

	[Fact]
	public void WordListHoldsEveryWordSortedAndAppendsTheClickedOne() {
		// The list starts hidden, so its items are refused until Words opens it.
		Assert.Contains("vez is not shown.", Play("TextTest", "vez"));
		Play(null, "Words", "type lux", "vez");
		// Labels must equal the table's keys in sorted order.
		Assert.Equal(ParsePath._dWordToVerb.Keys.OrderBy(w => w),
			Player.Words.transform.children.Select(c => c.GetComponentInChildren<Text>().text));
		Assert.Equal("lux vez", Player.Incantation.text);
	}

	[Fact]
	public void SaidWordAppearsInAnIntonationAreaAndGoes() {
		Play("TextTest", "type akara", "Cast 0.1");
		var word = Object.FindObjectsOfType<DestroySoon>().Single();
		Assert.Equal("AKARA!", word.GetComponent<Text>().text);
		var area = (RectTransform)word.transform.parent;
		Assert.Contains(area, Object.FindObjectOfType<SayWords>().IntonationLocations);
		Assert.InRange(word.transform.localPosition.x, area.rect.xMin, area.rect.xMax);
		Assert.InRange(word.transform.localPosition.y, area.rect.yMin, area.rect.yMax);
		// The word survives 0.8 s more and is gone 0.2 s after that, so its life ends within that
		// window.
		Play(null, "wait 0.8");
		Assert.True(word);
		Play(null, "wait 0.2");
		Assert.False(word);
	}

	[Fact]
	public void ExampleReloadsTheSceneWithTheNextExampleCycling() {
		Player.Start("TextTest");
		var turtle = Player.Turtle;
		// Each click reloads the scene, so Incantation is read from the rebuilt one. Six distinct
		// texts among seven, with the seventh equal to the first, means a cycle of six.
		var texts = Enumerable.Range(0, 7).Select(i => {
			Play(null, "Example");
			return Player.Incantation.text;
		}).ToList();
		// The first scene's turtle was destroyed by the reloads.
		Assert.False(turtle);
		Assert.Contains(ParsePath.hexagon, texts);
		Assert.Equal(6, texts.Distinct().Count());
		Assert.Equal(texts[0], texts[6]);
	}

	[Fact]
	public void ResetKeepsTheIncantationAndClearsTheDrawing() {
		Play("TextTest", "type akara", "Cast");
		// After the cast, some point lies past x 0.9; after Reset, every point is at the origin
		// within 0.05.
		Assert.Contains(Drawing(), p => p.x > 0.9f);
		Play(null, "Reset");
		Assert.Equal("akara", Player.Incantation.text);
		Assert.All(Drawing(), p => Near(0, 0, p));
	}

	[Fact]
	public void ClearLeavesLux() {
		Play("TextTest", "Clear");
		Assert.Equal("Lux", Player.Incantation.text);
	}

	[Fact]
	public void PauseTogglesThePauseBetweenCommands() {
		Assert.Contains("Pause is not shown.", Play("TextTest", "Pause"));
		// Four words and a 0.1 s wait leave the cast running, so Pause is shown when clicked;
		// "Pause 1" then runs one second.
		Play(null, "type vez vez vez vez", "Cast 0.1", "Pause 1");
		Assert.False(ParsePath.PauseBetweenCommands);
		Assert.False(Player.Pause.activeSelf);
		Assert.Equal(240, Player.Turtle.Angle);
		Play(null, "Cast 0.1", "Pause 0", "Pause 1");
		Assert.True(Player.Pause.activeSelf);
	}

	[Fact]
	public void ChallengeShowsTheNextOneCycling() {
		var all = new[] { "CURVE", "SQUARE", "CROSS", "TRIANGLE in a CIRCLE" };
		Player.Start("TextTest");
		var seen = Enumerable.Range(0, 5).Select(i => {
			Play(null, "Challenge");
			return Player.Challenge.text;
		}).ToList();
		// The cycle may start anywhere, so the first text fixes the offset and the fifth must
		// equal the first. A first text outside the list gives -1, and the indexing below fails.
		int first = System.Array.FindIndex(all, c => seen[0] == "Inscribe a " + c);
		for (int i = 0; i < 5; i++) {
			Assert.Equal("Inscribe a " + all[(first + i) % 4], seen[i]);
		}
	}

	[Fact]
	public void HelpOpensCloseClosesWordsToggles() {
		Play("TextTest", "Help");
		Assert.True(Player.Help.activeSelf);
		// Close lives under Help, so the second Close finds Help shut and is refused.
		Assert.Contains("Close is not shown.", Play(null, "Close", "Close"));
		Assert.False(Player.Help.activeSelf);
		Play(null, "Words");
		Assert.True(Player.Words.activeSelf);
		Play(null, "Words");
		Assert.False(Player.Words.activeSelf);
	}

	[Fact]
	public void QuitEndsTheProgramUnlessHidden() {
		Play("TextTest", "type vez", "Cast 0.1");
		// The running cast hides Quit, so the first click is refused and Enter waits for the cast
		// to end; the second click is shown and ends play.
		Assert.True(Player.Enter("Quit"));
		Assert.False(Player.Enter("Quit"));
	}

	[Fact]
	public void PreviewsWalkAheadAndDrawLetsTheTurtleDrawForItsTime() {
		Play("TextTest", "wait 0.5");
		var previews = Object.FindObjectsOfType<Turtle>().Where(t => !t.ObeyCommands).ToList();
		Assert.Single(previews);
		Assert.All(previews, p => Assert.False(p.IsDrawing));
		// After 0.5 s one preview has walked to (0.5, 0) without drawing, while the turtle has not
		// moved.
		Assert.All(previews, p => Near(0.5f, 0, p.transform.position));
		Near(0, 0, At);
		Play(null, "wait 0.6");
		// 0.6 s later that preview is destroyed and a new one stands at (0.1, 0).
		Assert.All(previews, p => Assert.False(p));
		Assert.All(Object.FindObjectsOfType<Turtle>().Where(t => !t.ObeyCommands), p => Near(0.1f, 0, p.transform.position));
		// Draw hides once clicked, so the second Draw is refused. The turtle still reaches (1, 0)
		// and draws.
		Assert.Contains("Draw is not shown.", Play(null, "Draw 0.5", "Draw 1"));
		Near(1, 0, At);
		Assert.Contains(Drawing(), p => p.x > 0.9f);
	}

	[Fact]
	public void CameraClearsForTheFirstFramesThenKeepsThePen() {
		// 0.04 s is two frames: the camera still clears and sees one renderer.
		Play("TextTest", "wait 0.04");
		var cam = Object.FindObjectOfType<Camera>();
		Assert.NotEqual(CameraClearFlags.Nothing, cam.clearFlags);
		Assert.Single(cam.drawing);
		Play(null, "type akara", "Cast");
		Assert.Equal(CameraClearFlags.Nothing, cam.clearFlags);
		Assert.Contains(Drawing(), p => p.x < 0.1f);
	}

	[Fact]
	public void LineAndArcGrowAlongTheirAngleForTheirDuration() {
		Play("DrawPrimitives", "wait 0.5");
		var lines = Object.FindObjectOfType<Canvas>().lines;
		// At 0.5 s the line's end lies strictly between its start and its final x.
		Assert.InRange(lines[0].points[1].x, 202, 439);
		Play(null, "wait 2");
		var line = Object.FindObjectOfType<Line>().Pen;
		var arc = Object.FindObjectOfType<Arc>().Pen;
		Near(200, 300, lines[0].points[0]);
		// 0.2 × 2 × 600 = 240, so the line ends at (440, 300); 0.5 × 1 × 600 = 300 puts the arc's
		// end at (400, 400).
		Near(200 + line.DrawSpeed * line.DrawDuration * 600, 300, lines[0].points[1]);
		Near(400, 100, lines[1].points[0]);
		Near(400, 100 + arc.DrawSpeed * arc.DrawDuration * 600, lines[1].points[1]);
		Assert.Equal(Color.red, lines[0].color);
	}

	[Fact]
	public void EachWordOfTheTableSetsWhatItSays() {
		Player.Start("TextTest");
		var t = Player.Turtle;
		var words = ParsePath._dWordToVerb;
		var angles = new[] { "duo", "tres", "quat", "quint", "sext", "sept", "oct", "non", "dec" };
		for (int i = 0; i < angles.Length; i++) {
			// The verbs are called directly, so no frames run. With n = i + 2 from 2 to 10, "quat"
			// (n = 4) gives 90 and "naquat" gives -90.
			words["na" + angles[i]](t);
			Assert.Equal(-360f / (i + 2), t.NextAngleToUseDeg);
			words[angles[i]](t);
			Assert.Equal(360f / (i + 2), t.NextAngleToUseDeg);
		}
		// "dec", last in the loop, leaves NextAngleToUseDeg at 36 before vez and navez turn the
		// turtle.
		words["vez"](t);
		words["navez"](t);
		Assert.Equal(36 + 180 + 36, t.Angle);
		var speeds = new[] { "traag", "rin", "draf", "roto" };
		for (int i = 0; i < speeds.Length; i++) {
			// Speeds are 1 to 4 in list order, and the "na" forms negate them.
			words[speeds[i]](t);
			Assert.Equal(i + 1, t.Speed);
			words["na" + speeds[i]](t);
			Assert.Equal(-i - 1, t.Speed);
		}
		words["nox"](t);
		Assert.False(t.IsDrawing);
		words["lux"](t);
		Assert.True(t.IsDrawing);
	}

	[Fact]
	public void IncantationIgnoresCaseAndSpaceSaysUnknownWordsAndMayBeEmpty() {
		Player.Start("TextTest");
		// Mixed case, a tab, CR LF and the unknown "blub", which is said as UM...!.
		Player.Incantation.text = "  AKARA\t\r\nVez  blub ";
		Assert.Matches("(?s)says AKARA!.*says VEZ!.*says UM...!", Play(null, "Cast"));
		Near(1, 0, At);
		Assert.Equal(60, Player.Turtle.Angle);
		// "type" alone sets an empty text: nothing is said, Pause is not left shown and the turtle
		// stays at (1, 0).
		Assert.DoesNotContain("says", Play(null, "type", "Cast"));
		Assert.False(Player.Pause.activeSelf);
		Near(1, 0, At);
	}

	[Fact]
	public void HexagonClosesOnItsStart() {
		Player.Start("TextTest");
		Player.Incantation.text = ParsePath.hexagon;
		Play(null, "Cast");
		Near(0, 0, At);
		// A regular hexagon with side 1 is 2 wide and √3 ≈ 1.73 tall, matching these bounds.
		Near(-0.5f, 0, new Vector2(Drawing().Min(p => p.x), Drawing().Min(p => p.y)));
		Near(1.5f, 1.73f, new Vector2(Drawing().Max(p => p.x), Drawing().Max(p => p.y)));
	}
}
