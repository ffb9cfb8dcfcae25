/*
 * Mesh behind a SpriteRoot. Init sets it up, the Update methods refresh vertices, UVs and colors,
 * Hide/IsHidden control visibility, and UseUV2 governs uvs2.
 */
using UnityEngine;

public interface ISpriteMesh
{
	void Init();
	
	SpriteRoot sprite
	{ get; set; }
	
	Texture texture
	{ get; }
	
	Material material
	{ get; }

	Vector3[] vertices
	{
		get;
	}
	
	Vector2[] uvs
	{
		get;
	}

    Vector2[] uvs2
    {
        get;
    }
	
	void UpdateVerts();
	void UpdateUVs();
	void UpdateColors(Color color);
	void Hide(bool tf);
	bool IsHidden();
	bool UseUV2
	{
		get;
		set;
	}
}
