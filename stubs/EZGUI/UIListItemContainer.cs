// Stand-in for EZ GUI's UIListItemContainer: an object holding other objects, kept by a UIScrollList as one item.
using UnityEngine;

public class UIListItemContainer : MonoBehaviour, IUIListObject
{
	int index;

	public int Index
	{
		get { return index; }
		set { index = value; }
	}
}
