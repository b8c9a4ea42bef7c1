// Stand-in for Unity's UI (UnityEngine.UI.Text, InputField): not Unity, only what the game's scripts call.
namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
	}

	public class InputField : Component {
		public string text = "";
	}
}
