// Stand-in for EZ GUI's POINTER_INFO: what a pointer (touch or mouse) did to a control.
public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		PRESS,
		TAP
	}

	public INPUT_EVENT evt;
}
