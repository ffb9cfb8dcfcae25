// Stand-in for EZ GUI's IUIListObject: an item a UIScrollList holds.
using UnityEngine;

public interface IUIListObject : IUIObject
{
	int Index
	{
		get;
		set;
	}

	GameObject gameObject
	{
		get;
	}

	Transform transform
	{
		get;
	}
}
