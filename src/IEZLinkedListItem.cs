/*
 * Generic node contract: an item exposes settable prev and next links of type T.
 */
using UnityEngine;

public interface IEZLinkedListItem<T>
{
	T prev
	{
		get;
		set;
	}
	
	T next 
	{
		get;
		set;
	}
}
