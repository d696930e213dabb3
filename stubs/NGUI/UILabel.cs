// Stand-in for NGUI's UILabel: written from the game's calls.
using UnityEngine;

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    [SerializeField] UIFont mFont;
    [SerializeField] int mLineWidth;
    [SerializeField] bool mEncoding = true;
    [SerializeField] UIFont.SymbolStyle mSymbols = UIFont.SymbolStyle.Uncolored;
    [SerializeField] Color mEffectColor = Color.black;

    public string text { get { return mText; } set { mText = value ?? ""; } }
    public UIFont font { get { return mFont; } set { mFont = value; } }
    public int lineWidth { get { return mLineWidth; } set { mLineWidth = value; } }
    public bool supportEncoding { get { return mEncoding; } set { mEncoding = value; } }
    public UIFont.SymbolStyle symbolStyle { get { return mSymbols; } set { mSymbols = value; } }
    public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }

    // the text as shown: wrapped to lineWidth when the label has a font and a width
    public string processedText
    {
        get
        {
            if (mFont == null || mLineWidth <= 0) return mText;
            return string.Join("\n", mFont.WrapText(this, mText, mLineWidth, mLineWidth));
        }
    }

    /// <summary>
    /// This stub computes the size anew from processedText on every read, while NGUI's label caches
    /// it and works it out again only after a change.
    /// </summary>
    public override Vector2 relativeSize
    {
        get { return mFont == null ? Vector2.one : mFont.CalculatePrintedSize(processedText, mEncoding, mSymbols); }
    }
}
