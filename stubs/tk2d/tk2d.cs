// Stand-in for the 2D Toolkit (tk2d): sprites and text meshes keep what they are given; nothing is
// drawn.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
}

public class tk2dSprite : MonoBehaviour
{
    public tk2dSpriteCollectionData Collection;

    /// <summary>The name last given to SetSprite.</summary>
    public string spriteName { get; private set; }

    public void SetSprite(string name)
    {
        spriteName = name;
    }
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text;
}

public class tk2dUILayout : MonoBehaviour
{
}
