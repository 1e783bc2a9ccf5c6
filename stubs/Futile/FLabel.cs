// Stand-in for Futile's FLabel, written for this project from the game's calls: a text in a
// loaded font, one line per "\n", measured from the font's glyph metrics and centred.
using UnityEngine;

/// <summary>
/// One letter's quad; FLetterQuadLine holds them.
/// </summary>
public struct FLetterQuad
{
}

public class FLabel : FNode
{
    private readonly FFont _font;
    private string _text;

    public FLabel(string fontName, string text)
    {
        _font = Futile.atlasManager.GetFontWithName(fontName);
        this.text = text;
    }

    public string text
    {
        get { return _text; }
        set
        {
            _text = value;
            Measure();
        }
    }

    public Rect textRect { get; private set; }

    /// <summary>
    /// Measures each line; the widest sets the width.
    /// </summary>
    private void Measure()
    {
        string[] lines = _text.Split('\n');
        float maxWidth = 0f;
        for (int i = 0; i < lines.Length; i++)
        {
            float lineWidth = 0f;
            foreach (char letter in lines[i])
            {
                lineWidth += _font.Advance(letter);
            }
            if (lineWidth > maxWidth)
            {
                maxWidth = lineWidth;
            }
        }

        float height = lines.Length * _font.lineHeight;
        textRect = new Rect(-maxWidth / 2f, -height / 2f, maxWidth, height);
    }
}
