// Stand-in for EZ GUI's UIScrollList: a vertical list of items under a moving "Mover" object, scrolled
// within viewableArea, an area centred on the list; items are laid from its top, and those outside it clipped.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour, IUIObject
{
	public Vector2 viewableArea;
	// The distance from one item to the next (the art is blank, so items have no size of their own).
	public float itemSpacing;
	[SerializeField] GameObject mover;
	List<IUIListObject> items = new List<IUIListObject>();
	float scrollPos;

	public int Count
	{
		get { return items.Count; }
	}

	// 0 shows the first item at the top of the area, 1 the end of the list at its bottom.
	public float ScrollPosition
	{
		get { return scrollPos; }
		set
		{
			scrollPos = Mathf.Clamp01(value);
			PositionMover();
		}
	}

	GameObject Mover
	{
		get
		{
			if (mover == null)
			{
				mover = new GameObject("Mover");
				mover.layer = gameObject.layer;
				mover.transform.parent = transform;
				mover.transform.localPosition = Vector3.zero;
				mover.transform.localRotation = Quaternion.identity;
				mover.transform.localScale = Vector3.one;
			}
			return mover;
		}
	}

	// The object should be one in the scene (not a prefab) holding a list item component.
	public void AddItem(GameObject itemGO)
	{
		IUIListObject item = itemGO.GetComponent<IUIListObject>();
		if (item == null)
		{
			Debug.LogWarning("GameObject \"" + itemGO.name + "\" does not contain any list item component suitable to be added to scroll list \"" + name + "\".");
			return;
		}
		AddItem(item);
	}

	public void AddItem(IUIListObject item)
	{
		item.transform.parent = Mover.transform;
		item.transform.localRotation = Quaternion.identity;
		items.Add(item);
		PositionItems();
	}

	public void RemoveItem(int index, bool destroy)
	{
		if (index < 0 || index >= items.Count)
			return;
		IUIListObject item = items[index];
		items.RemoveAt(index);
		if (destroy)
			Destroy(item.gameObject);
		else
			item.transform.parent = null;
		PositionItems();
	}

	public void ClearList(bool destroy)
	{
		while (items.Count > 0)
			RemoveItem(items.Count - 1, destroy);
		scrollPos = 0f;
		PositionMover();
	}

	float ScrollRange()
	{
		return System.Math.Max(0f, items.Count * itemSpacing - viewableArea.y);
	}

	void PositionItems()
	{
		for (int i = 0; i < items.Count; i++)
		{
			items[i].Index = i;
			items[i].transform.localPosition = new Vector3(0f, -i * itemSpacing, 0f);
		}
		PositionMover();
	}

	void PositionMover()
	{
		Mover.transform.localPosition = new Vector3(0f, (viewableArea.y - itemSpacing) / 2f + scrollPos * ScrollRange(), 0f);
	}

	// False for an object of an item whose centre lies outside the area: the list does not draw it.
	public bool Shows(Transform iTransform)
	{
		for (Transform t = iTransform; t != null && mover != null; t = t.parent)
			if (t.parent == mover.transform)
				return Mathf.Abs(mover.transform.localPosition.y + t.localPosition.y) <= viewableArea.y / 2f;
		return true;
	}
}
