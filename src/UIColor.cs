using UnityEngine;

// The colour of one UI colour category
[System.Serializable]
public class UIColor
{
    public ColorCategory Category;
    public Color Color;

    public UIColor(ColorCategory category, Color color)
    {
        Category = category;
        Color = color;
    }
}
