// Stand-in for 2D Toolkit's tk2dButton: a button component whose press raises its events.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
	public Camera viewCamera;
	public GameObject targetObject = null;
	public string messageName = "";

	public delegate void ButtonHandlerDelegate(tk2dButton source);

	public event ButtonHandlerDelegate ButtonPressedEvent;
	public event ButtonHandlerDelegate ButtonDownEvent;
	public event ButtonHandlerDelegate ButtonUpEvent;

	// What a tap on the button does: down, up (released over the button), then the message to
	// targetObject and the pressed event. A button that is inactive or disabled takes no taps.
	public void Press()
	{
		if (!isActiveAndEnabled)
			return;
		Down();
		Release();
	}

	// A finger put on the button (the host's hold begins here).
	public void Down()
	{
		if (isActiveAndEnabled && ButtonDownEvent != null)
			ButtonDownEvent(this);
	}

	// The finger lifted over the button.
	public void Release()
	{
		if (!isActiveAndEnabled)
			return;
		if (ButtonUpEvent != null)
			ButtonUpEvent(this);
		if (targetObject)
			targetObject.SendMessage(messageName);
		if (ButtonPressedEvent != null)
			ButtonPressedEvent(this);
	}
}
