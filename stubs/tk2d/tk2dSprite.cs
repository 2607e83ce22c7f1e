// Stand-in for 2D Toolkit (tk2d): sprites that keep their sprite name, collection, colour, dimensions and clip rectangle (no picture).
using UnityEngine;

// A sprite collection: here only a named holder (there is no art).
public class tk2dSpriteCollectionData : MonoBehaviour
{
}

// The definition of the sprite a sprite shows: its name.
public class tk2dSpriteDefinition
{
    public string name;
}

public class tk2dBaseSprite : MonoBehaviour
{
    [SerializeField] private string spriteName;
    [SerializeField] private tk2dSpriteCollectionData collection;
    [SerializeField] private Color spriteColor = Color.white;
    [SerializeField] private int sortingOrder;

    public tk2dSpriteCollectionData Collection { get { return collection; } }

    public tk2dSpriteDefinition CurrentSprite { get { return new tk2dSpriteDefinition { name = spriteName }; } }

    public Color color { get { return spriteColor; } set { spriteColor = value; } }

    public int SortingOrder { get { return sortingOrder; } set { sortingOrder = value; } }

    public void SetSprite(string name)
    {
        spriteName = name;
    }

    public void SetSprite(tk2dSpriteCollectionData newCollection, string name)
    {
        if (newCollection != null) collection = newCollection;
        spriteName = name;
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
    [SerializeField] private Vector2 size;

    public Vector2 dimensions { get { return size; } set { size = value; } }
}

public class tk2dClippedSprite : tk2dBaseSprite
{
    [SerializeField] private Rect clipRect = new Rect(0f, 0f, 1f, 1f);

    public Rect ClipRect { get { return clipRect; } set { clipRect = value; } }
}
