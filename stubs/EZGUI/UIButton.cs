// Stand-in for EZ GUI's UIButton: a control whose tap goes to its input delegates.
using UnityEngine;

public class UIButton : MonoBehaviour, IUIObject
{
	EZInputDelegate inputDelegate;

	public void AddInputDelegate(EZInputDelegate del)
	{
		inputDelegate += del;
	}

	// What a tap on the button does: a PRESS then a TAP go to the input delegates. A button that is
	// inactive or disabled takes no taps.
	public void Press()
	{
		if (!isActiveAndEnabled)
			return;
		OnInput(POINTER_INFO.INPUT_EVENT.PRESS);
		OnInput(POINTER_INFO.INPUT_EVENT.TAP);
	}

	void OnInput(POINTER_INFO.INPUT_EVENT evt)
	{
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = evt;
		if (inputDelegate != null)
			inputDelegate(ref ptr);
	}
}
