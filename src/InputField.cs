using UnityEngine;

/// <summary>
/// A text entry; when it closes, inputFieldOnDoneDelegate tells whether the entry was canceled.
/// </summary>
public class InputField : MonoBehaviour
{
	public delegate void InputFieldOnDoneDelegate(bool iCanceled);
	public InputFieldOnDoneDelegate inputFieldOnDoneDelegate;
}
