// Stand-in for NGUI's BMFont and BMGlyph (bitmap font data): written from the game's calls.
using System.Collections.Generic;

[System.Serializable]
public class BMFont
{
    public int charSize = 16;
    public List<BMGlyph> glyphs = new List<BMGlyph>();

    public BMGlyph GetGlyph(int index)
    {
        foreach (BMGlyph g in glyphs) if (g.index == index) return g;
        return null;
    }
}

[System.Serializable]
public class BMGlyph
{
    public int index;
    public int advance;
    public List<int> kerning = new List<int>();   // pairs: previous character, offset

    public int GetKerning(int previousChar)
    {
        for (int i = 0; i + 1 < kerning.Count; i += 2)
            if (kerning[i] == previousChar) return kerning[i + 1];
        return 0;
    }
}
