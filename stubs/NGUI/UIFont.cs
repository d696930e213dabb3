// Stand-in for NGUI's UIFont: written from the game's calls. Sizes are in units of the font's size.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIFont : MonoBehaviour
{
    public enum SymbolStyle { None, Uncolored, Colored }

    public BMFont bmFont = new BMFont();

    // width of one character; a glyph-less character counts as a full em if wide (CJK), half an em if not
    float CharWidth(char c, int prev)
    {
        BMGlyph g = bmFont == null ? null : bmFont.GetGlyph(c);
        // NGUI gives a missing glyph no width.
        if (g == null) return c >= 0x2E80 ? 1f : 0.5f;
        int adv = g.advance + (prev != 0 ? g.GetKerning(prev) : 0);
        return bmFont.charSize > 0 ? (float)adv / bmFont.charSize : adv;
    }

    /// <summary>
    /// symbolStyle is ignored; NGUI measures symbols through it.
    /// </summary>
    public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
    {
        if (string.IsNullOrEmpty(text)) return Vector2.zero;
        if (encoding) text = NGUITools.StripSymbols(text);
        string[] lines = text.Split('\n');
        float max = 0f;
        foreach (string line in lines)
        {
            float w = 0f;
            int prev = 0;
            foreach (char c in line) { w += CharWidth(c, prev); prev = c; }
            max = Mathf.Max(max, w);
        }
        return new Vector2(max, lines.Length);
    }

    // breaks text into lines: the first no wider than lineWidth pixels, the rest no wider than nextLineWidth
    public string[] WrapText(UILabel label, string text, int lineWidth, int nextLineWidth)
    {
        List<string> lines = new List<string>();
        if (label.supportEncoding) text = NGUITools.StripSymbols(text ?? "");
        float scale = label.cachedTransform.localScale.x;
        if (scale <= 0f) scale = 1f;
        StringBuilder sb = new StringBuilder();
        float w = 0f, limit = lineWidth;
        int prev = 0;
        foreach (char c in text ?? "")
        {
            if (c == '\n')
            {
                lines.Add(sb.ToString()); sb.Length = 0; w = 0f; prev = 0; limit = nextLineWidth;
                continue;
            }
            float cw = CharWidth(c, prev) * scale;
            if (sb.Length > 0 && limit > 0 && w + cw > limit)
            {
                lines.Add(sb.ToString()); sb.Length = 0; w = 0f; limit = nextLineWidth;
            }
            sb.Append(c); w += cw; prev = c;
        }
        lines.Add(sb.ToString());
        return lines.ToArray();
    }
}
