// Stand-in for Futile's FSprite, written for this project from the game's calls. It shows one
// element; its width and height are the element's size times the scale.
using UnityEngine;

public class FSprite : FNode
{
    private FAtlasElement _element;

    public float anchorX = 0.5f;
    public float anchorY = 0.5f;
    public Color color = Color.white;

    public FSprite(string elementName)
    {
        SetElementByName(elementName);
    }

    public FAtlasElement element { get { return _element; } }

    public void SetElementByName(string elementName)
    {
        _element = Futile.atlasManager.GetElementWithName(elementName);
    }

    public void SetAnchor(float x, float y)
    {
        anchorX = x;
        anchorY = y;
    }

    public float width
    {
        get { return scaleX * _element.width; }
        set { scaleX = value / _element.width; }
    }

    public float height
    {
        get { return scaleY * _element.height; }
        set { scaleY = value / _element.height; }
    }

    /// <summary>
    /// The element's rectangle in the sprite's own space, placed by the anchor.
    /// </summary>
    public Rect textureRect
    {
        get { return new Rect(-anchorX * _element.width, -anchorY * _element.height, _element.width, _element.height); }
    }
}
