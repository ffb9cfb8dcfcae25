// Stand-in for the engine's TouchScreenKeyboard: the on-screen keyboard a script opens over a text. It stays
// active until the user closes it; the host does the user's part with Close (typed text, or canceled).
namespace UnityEngine
{
	public class TouchScreenKeyboard
	{
		// The keyboard last opened, for the host to type into.
		public static TouchScreenKeyboard shown { get; private set; }

		public string text { get; set; }
		public bool active { get; private set; }
		public bool wasCanceled { get; private set; }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline,
			bool secure, bool alert)
		{
			shown = new TouchScreenKeyboard { text = text, active = true };
			return shown;
		}

		// The user types iText (it replaces the text) and closes the keyboard as done; null cancels it.
		public void Close(string iText)
		{
			if (iText != null)
				text = iText;
			wasCanceled = iText == null;
			active = false;
		}
	}
}
