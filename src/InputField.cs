using UnityEngine;

/// <summary>
/// A text entry: a tap opens the on-screen keyboard over its text, which takes the typed text once the
/// keyboard is done; when it closes, inputFieldOnDoneDelegate tells whether the entry was canceled.
/// </summary>
public class InputField : MonoBehaviour
{
	public delegate void InputFieldOnDoneDelegate(bool iCanceled);
	public InputFieldOnDoneDelegate inputFieldOnDoneDelegate;

	public KEYBOARD_INFO keyboardInfo;

	private TouchScreenKeyboard keyboard;

	void OnMouseUpAsButton()
	{
		keyboard = TouchScreenKeyboard.Open(GetComponentInChildren<SpriteText>().Text, keyboardInfo.type, keyboardInfo.autoCorrect,
		                                    keyboardInfo.multiline, keyboardInfo.secure, keyboardInfo.alert);
	}

	void Update()
	{
		if(keyboard == null || keyboard.active) { return; }

		// A canceled entry keeps the old text.
		bool canceled = keyboard.wasCanceled;
		if(!canceled) { GetComponentInChildren<SpriteText>().Text = keyboard.text; }
		keyboard = null;
		if(inputFieldOnDoneDelegate != null) { inputFieldOnDoneDelegate(canceled); }
	}
}
