/*
 * Runs the text in Source as a program of single-word commands that drive a Turtle. Execute starts
 * a coroutine that splits the text on whitespace, lowercases each word and looks it up in
 * _dWordToVerb. Verbs that animate return a WaitForSeconds, which the coroutine yields to wait out
 * the move. Instant and unknown words return null. IsPaused is set around each word so the turtle
 * only moves during an animating verb. The UI lists are swapped while a program runs and restored
 * at the end. The static OverrideStartText carries program text across scene reloads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ParsePath : MonoBehaviour {

	public UnityEngine.UI.InputField Source;
    public List<GameObject> HideWhileRunning;
    public List<GameObject> ShowWhileRunning;
    public SayWords SayWords;

    

    // One word programming language, each word is an incantation
    public static bool PauseBetweenCommands=true;
    /// <summary>
    /// Read once by Start and then reset to null, so a later reload without an override falls back
    /// to cross_circle.
    /// </summary>
    public static string OverrideStartText;


	Coroutine coExecuting;

	public enum TurtleVerbs {
		DrawOn,
		DrawOff,
		Forward,
		Angle2,
		Angle3,
		AngleN3,
		Angle4,
		AngleN4,
		Angle5,
		AngleN5,
		SharpTurn,
		Curve, 
	}

    /// <summary>
    /// Each numeral word sets the next angle to 360 divided by that number, and each usoro then
    /// curves through that angle.
    /// </summary>
    public const string spiral =
@"lux
akara akara
duo usoro
tres usoro 
quat usoro usoro 
quint usoro usoro 
sext usoro usoro usoro 
sept usoro usoro usoro 
oct usoro usoro usoro usoro 
non usoro usoro usoro usoro 
dec usoro usoro usoro usoro usoro 
";
    const string star_leg =
@"akara akara
dec navez
";
    public const string star =
@"akara akara
dec navez
akara akara
dec navez
akara akara
dec navez
akara akara
dec navez
akara akara
dec navez
";

    /// <summary>
    /// The constants are concatenated at compile time, and the leading newline keeps star's last
    /// word apart from quint.
    /// </summary>
    public const string pentagram =
star +
@"
quint
vez
nasept
usoro usoro  usoro usoro usoro usoro usoro";


	public const string cross_circle
	= "akara akara quat  vez usoro usoro usoro quat vez akara akara";

    public const string hourglass =
@"
lux
akara
akara
usoro
vez
vez
vez
usoro
vez
vez
vez
usoro
usoro
vez
vez
vez
usoro
vez
vez
vez
usoro
nox akara akara akara


";

    public const string hexagon =@"
lux
akara
vez
akara
vez
akara
vez
akara
vez
akara
vez
akara
";

	/// <summary>
	/// Keys must be lowercase because parseToken lowercases each word before lookup. Here vez turns
	/// by the stored angle, and navez reverses direction and then turns by it.
	/// </summary>
	public static Dictionary<string,System.Func<Turtle,object>> _dWordToVerb = new Dictionary<string,System.Func<Turtle,object>>() {
        { "nox"   , (Turtle t) => t.SetDrawing(false) },
        { "lux"   , (Turtle t) => t.SetDrawing(true)  },

        { "akara" , Turtle.GoForward }, 

        { "vez"   , (Turtle t) => { t.Angle +=       t.NextAngleToUseDeg; return null; }  }, 
        { "navez" , (Turtle t) => { t.Angle += 180 + t.NextAngleToUseDeg; return null; } },

        { "usoro" , Turtle.Curve },

        { "duo",   makeSetNextAngle(2)},
        { "tres",  makeSetNextAngle(3)},
        { "quat",  makeSetNextAngle(4)},
        { "quint", makeSetNextAngle(5)},
        { "sext",  makeSetNextAngle(6)},
        { "sept",  makeSetNextAngle(7)},
        { "oct",   makeSetNextAngle(8)},
        { "non",   makeSetNextAngle(9)},
        { "dec",   makeSetNextAngle(10)},

        { "naduo",   makeSetNextAngle(-2)},
        { "natres",  makeSetNextAngle(-3)},
        { "naquat",  makeSetNextAngle(-4)},
        { "naquint", makeSetNextAngle(-5)},
        { "nasext",  makeSetNextAngle(-6)},
        { "nasept",  makeSetNextAngle(-7)},
        { "naoct",   makeSetNextAngle(-8)},
        { "nanon",   makeSetNextAngle(-9)},
        { "nadec",   makeSetNextAngle(-10)},

        { "traag", makeSetSpeed(1)},
        { "natraag", makeSetSpeed(-1)},
        { "rin", makeSetSpeed(2)},
        { "narin", makeSetSpeed(-2)},
        { "draf", makeSetSpeed(3)},
        { "nadraf", makeSetSpeed(-3)},
        { "roto", makeSetSpeed(4)},
        { "naroto", makeSetSpeed(-4)},


    };

    private static System.Func<Turtle, object> makeSetNextAngle(int divisor)
    {
        // Example: quat stores 360/4 = 90 degrees, and naquat stores -90, turning the other way.
        return (Turtle t) => { t.NextAngleToUseDeg = 360.0f / divisor; return null; };
    }

    private static System.Func<Turtle, object> makeSetSpeed(int speed)
    {
        return (Turtle t) => { t.Speed = speed; return null; };
    }

    // Use this for initialization
    public void Start () {
        // Uses the handed-over text if a scene reload left one, otherwise the cross_circle
        // example.
        if (string.IsNullOrEmpty(OverrideStartText)) {
            Source.text = cross_circle;
        }
        else {
            Source.text = OverrideStartText;
            OverrideStartText = null;
        }
	}

	public void Execute(Turtle t) {
		// Stopping any running program first keeps two coroutines from driving the same turtle at
		// once.
		if (coExecuting != null) {
			StopCoroutine(coExecuting);
			coExecuting = null;
		}
		coExecuting = StartCoroutine(executing(t));
	}

	IEnumerator executing(Turtle t) {
		// Pausing between commands is switched back on at each run, so a toggle only affects the
		// run in progress.
		PauseBetweenCommands = true;
        t.IsPaused = false; // rot in progress
        foreach (var go in HideWhileRunning) {
            go.SetActive(false);
        }
        foreach (var go in ShowWhileRunning) {
            go.SetActive(true);
        }

        var program = Source.text;

		// Consecutive separators produce empty strings, which the loop below skips.
		var tokens = program.Split(new char[]{ ' ','\t','\n','\r' });
        
        foreach (var token in tokens) {
            if (string.IsNullOrEmpty(token)) {
                continue;
            }
            var result = parseToken(token, t);
			// A non-null result is a yield instruction. Waiting on it lets the turtle finish that
			// move, followed by a 0.2 s gap when pausing.
			if (result != null) {
				t.IsPaused = false; // rot in progress
				yield return result;
				t.IsPaused = true; // rot on pause
				if (PauseBetweenCommands) {
					yield return new WaitForSeconds(0.2f);
				}
            }
            else {
                // Instant verbs and unknown words land here and get a longer 0.7 s pause when
                // pausing.
                t.IsPaused = true;
                if (PauseBetweenCommands) {
                    yield return new WaitForSeconds(0.7f);
                }
            }
        }

		t.IsPaused = true; // rot on pause
		foreach (var go in HideWhileRunning) {
			go.SetActive(true);
		}
		foreach (var go in ShowWhileRunning) {
			go.SetActive(false);
		}
	}

    object parseToken(string token, Turtle t) {
        token = token.ToLowerInvariant();
        System.Func<Turtle,object> fn = null;

		// Unknown words are spoken as "Um..." and do nothing to the turtle.
		if (_dWordToVerb.TryGetValue(token, out fn)) {
            SayWord(token);
			return fn(t);
		}
        else {
            SayWord("Um...");
            return null;
        }
    }

    void SayWord(string word) {
        // The Unity object test skips speaking when no SayWords is assigned or it has been
        // destroyed.
        if (SayWords) {
            SayWords.StartWord(word.ToUpperInvariant() + "!");
        }
    }
}
