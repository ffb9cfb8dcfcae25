// Stand-in for 2D Toolkit's tk2dBaseSprite: a sprite of a collection with its colour and scale; art stays blank.
using System.Collections.Generic;
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour
{
	// The collection (a prefab with a tk2dSpriteCollectionData) whose sprite names this sprite
	// shows. Without one, every name asked for is taken into the sprite's own list, ids from 1 on
	// (id 0 is the sprite it was made with).
	[SerializeField] tk2dSpriteCollectionData collection;
	[SerializeField] int _spriteId = 0;
	[SerializeField] Color _color = Color.white;
	[SerializeField] Vector3 _scale = Vector3.one;
	List<string> namesMet = new List<string> { null };

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	public int spriteId
	{
		get { return _spriteId; }
		set
		{
			if (collection != null && !collection.IsValidSpriteId(value))
			{
				Debug.LogError("SpriteId " + value + " is not valid for collection of " + name);
				return;
			}
			_spriteId = value;
		}
	}

	// As the toolkit does, a name that is not in the collection gives 0.
	public int GetSpriteIdByName(string name)
	{
		if (collection != null)
			return collection.GetSpriteIdByName(name, 0);
		int id = namesMet.IndexOf(name);
		if (id < 0)
		{
			namesMet.Add(name);
			id = namesMet.Count - 1;
		}
		return id;
	}

	public bool SetSprite(string spriteName)
	{
		int id = collection != null ? collection.GetSpriteIdByName(spriteName, -1) : GetSpriteIdByName(spriteName);
		if (id < 0)
		{
			Debug.LogError("SetSprite - Sprite not found in collection: " + spriteName);
			return false;
		}
		spriteId = id;
		return true;
	}
}
