/*
 * Contract for sprite atlas builders. Aggregate takes GUID/path conversion and asset-loading
 * delegates, while SourceTextures, SpriteFrames and DefaultFrame expose textures and frames.
 * GetPackedMaterial returns a material and passes error text out.
 */
using UnityEngine;

public interface ISpriteAggregator
{
    void Aggregate(PathFromGUIDDelegate guid2Path,
        LoadAssetDelegate load,
        GUIDFromPathDelegate path2Guid);

    Texture2D[] SourceTextures
    {
        get;
    }

    CSpriteFrame[] SpriteFrames
    {
        get;
    }

    Material GetPackedMaterial(out string errString);

    CSpriteFrame DefaultFrame
    {
        get;
    }

    void SetUVs(Rect uvs);

	GameObject gameObject
	{ 
		get;
	}
	
	bool DoNotTrimImages
	{
		get;
	}
}
