// Stand-in for Futile's atlas manager, written for this project. The art is missing, so every
// element is a blank placeholder whose size comes from the game's atlas data,
// Assets/Resources/Atlases/Elements.txt; a font's glyph metrics come from the file its config path
// names.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class FAtlasElement
{
    public string name;
    public float width;
    public float height;
}

public class FFont
{
    public float lineHeight;
    public float defaultAdvance;
    public readonly Dictionary<char, float> advances = new Dictionary<char, float>();

    public float Advance(char letter)
    {
        float advance;
        return advances.TryGetValue(letter, out advance) ? advance : defaultAdvance;
    }
}

public class FAtlasManager
{
    private static List<string[]> elementSizes;

    private readonly List<string> _atlasNames = new List<string>();
    private readonly Dictionary<string, FFont> _fonts = new Dictionary<string, FFont>();

    /// <summary>
    /// The atlases loaded, in the order loaded.
    /// </summary>
    public IList<string> atlasNames { get { return _atlasNames.AsReadOnly(); } }

    public void LoadAtlas(string atlasPath)
    {
        if (!_atlasNames.Contains(atlasPath))
        {
            _atlasNames.Add(atlasPath);
        }
    }

    public void UnloadAtlas(string atlasPath)
    {
        _atlasNames.Remove(atlasPath);
    }

    public void LoadFont(string name, string elementName, string configPath, float offsetX, float offsetY)
    {
        FFont font = new FFont();
        foreach (string[] words in ReadData(configPath))
        {
            if (words[0] == "lineHeight")
            {
                font.lineHeight = float.Parse(words[1]);
            }
            else if (words[0] == "default")
            {
                font.defaultAdvance = float.Parse(words[1]);
            }
            else
            {
                font.advances[(char)int.Parse(words[0])] = float.Parse(words[1]);
            }
        }
        _fonts[name] = font;
    }

    public FFont GetFontWithName(string name)
    {
        FFont font;
        if (!_fonts.TryGetValue(name, out font))
        {
            throw new InvalidOperationException("Couldn't find font named '" + name + "'");
        }
        return font;
    }

    /// <summary>
    /// The first line of the data whose name matches wins; a * in a name matches any run of
    /// characters, and "default" matches every element.
    /// </summary>
    public FAtlasElement GetElementWithName(string elementName)
    {
        if (elementSizes == null)
        {
            elementSizes = ReadData("Atlases/Elements");
        }

        foreach (string[] words in elementSizes)
        {
            if (words[0] == "default" || Matches(words[0], elementName))
            {
                FAtlasElement element = new FAtlasElement();
                element.name = elementName;
                element.width = float.Parse(words[1]);
                element.height = float.Parse(words[2]);
                return element;
            }
        }
        throw new InvalidOperationException("Couldn't find element named '" + elementName + "'");
    }

    private static bool Matches(string pattern, string elementName)
    {
        int star = pattern.IndexOf('*');
        if (star < 0)
        {
            return pattern == elementName;
        }
        string prefix = pattern.Substring(0, star);
        string suffix = pattern.Substring(star + 1);
        return elementName.Length >= prefix.Length + suffix.Length && elementName.StartsWith(prefix, StringComparison.Ordinal) && elementName.EndsWith(suffix, StringComparison.Ordinal);
    }

    /// <summary>
    /// A resource text under Assets/Resources beside the build: one entry a line, words split by
    /// spaces; blank lines and lines starting with # are skipped.
    /// </summary>
    private static List<string[]> ReadData(string resourcePath)
    {
        List<string[]> lines = new List<string[]>();
        string path = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", resourcePath + ".txt");
        foreach (string line in File.ReadAllLines(path))
        {
            string trimmed = line.Trim();
            if (trimmed.Length > 0 && !trimmed.StartsWith("#"))
            {
                lines.Add(trimmed.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            }
        }
        return lines;
    }
}
