/*
 * UI object that is also a drag-drop target and adds or removes GameObjects as children or as
 * subjects.
 */
using UnityEngine;

public interface IUIContainer : IUIObject, IEZDragDrop
{
	void AddChild(GameObject go);
	void RemoveChild(GameObject go);

	void AddSubject(GameObject go);
	void RemoveSubject(GameObject go);
}
