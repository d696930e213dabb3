/*
 * Splits a marked-up string into RichText pieces, breaking at tags and wherever measured glyph
 * width fills a line. RichTextLink scans the text once, keeping one open piece and the current
 * colour. [pr:key] opens a linked segment, [pr:] closes it, an eight-char bracketed tag sets a
 * colour, and [-] clears it. Pieces of one segment split by wrapping share a UUID, which
 * RichTextEvent uses to group their effects.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 将多行数据 变成多个 RichText 
/// 该类使用 单个字体尺寸的 [
/// </summary>
public class RichText
{
    #region 自己变量
    public string key { get; set; }
    public string text { get; set; }
    public bool isRichText { get; set; }
    public bool isProp { get; set; }
    public bool isNewLine { get; set; }
    /// <summary>
    /// The whole colour tag including its brackets, such as [ff0000], or empty.
    /// </summary>
    public string color { get; set; }
    /// <summary>
    /// False while a [pr:key] segment is open; a wrap then copies the segment instead of starting a
    /// plain piece.
    /// </summary>
    public bool isRichTextOver { get; set; }//防止 richtext 集合在一起
    public string UUID { get; set; }//防止名字替换后可能出现相同颜色
    #endregion

    #region StaticFunction

    /// <param name="isNewLine">是否需要换行</param>
    public RichText(bool isNewLine)
    {
        // A plain piece: closed, not rich, with a fresh 32-hex-digit id.
        isRichText = isProp = false;
        isRichTextOver = true;
        text = color = key = string.Empty;

        UUID = System.Guid.NewGuid().ToString("N");
        this.isNewLine = isNewLine;
    }

    /// <summary>
    /// Continues an open segment after a wrap, with the same flags, key and UUID and empty text;
    /// the caller reapplies the colour.
    /// </summary>
    public RichText(bool isRichText, bool isProp, string key, bool isNewLine, string UUID)
    {
        this.isRichText = isRichText;
        this.isProp = isProp;
        this.key = key;
        this.isNewLine = isNewLine;
        this.UUID = UUID;
        this.isRichTextOver = false;
        this.text = this.color = string.Empty;
    }


    /// <summary>
    /// 富文本 采用当前字体尺寸
    /// 富文本班 分配老 是 特殊字数
    /// 换行标志 使得内存使用浪费情况-》 减少换行的字的颜色
    /// </summary>
    public static List<RichText> RichTextLink(string str, BMFont font, float fontScaleX, float lineWidth, float maxLineWidth)
    {
        // lineWidth is the room left on the first line, and maxLineWidth refills it after each
        // wrap.
        List<RichText> datas = new List<RichText>();
        RichText rt = new RichText(false);
        StringBuilder sb = new StringBuilder();

        int prev = 0;
        int keyStart = 0;
        // The open colour is reapplied to pieces started by a wrap or a [pr: tag.
        string colorStr = string.Empty;
        bool hascolor = false;
        for (int i = 0; i < str.Length; ++i)
        {
            char c = str[i];
            if (c == '[')
            {
                if (i + 4 < str.Length)
                {
                    #region 插入
                    if (str[i + 1] == 'p' && str[i + 2] == 'r' && str[i + 3] == ':')
                    {
                        // i moves to the first key char. Pending text is flushed first so that the
                        // segment gets its own piece.
                        keyStart = i + 4;
                        i += 4;
                        if (sb.Length > 0)
                        {
                            rt.text = sb.ToString();
                            datas.Add(rt);

                            //换新数据
                            sb.Remove(0, sb.Length);
                            rt = new RichText(false);
                            // When str[i] is ']' this is the [pr:] closer, whose colour is set in
                            // the loop below.
                            if (hascolor && str[i] != ']')
                                rt.color = colorStr;
                        }
                        rt.isRichTextOver = false;
                        int p = keyStart;
                        // i advances with p, so the loop's ++i steps past ']'. In [pr:ab]x, i ends
                        // on ']' and x is read next.
                        while (p < str.Length)
                        {
                            if (str[p] == ']')
                            {
                                // An empty key ends the segment: text after it goes into a new
                                // piece with a new UUID.
                                if (p == keyStart)
                                {
                                    rt.isRichTextOver = true;
                                    if (sb.Length > 0)
                                    {
                                        rt.text = sb.ToString();
                                        datas.Add(rt);
                                        sb.Remove(0, sb.Length);
                                    }
                                    rt = new RichText(string.IsNullOrEmpty(rt.text) ? rt.isNewLine : false);
                                    if (hascolor)
                                        rt.color = colorStr;
                                }
                                break;
                            }
                            rt.key += str[p];
                            ++p;
                            ++i;
                        }
                        if (!rt.isRichTextOver)
                        {
                            rt.isRichText = true;
                            rt.isProp = true;
                        }
                        continue;
                    }
                    #endregion

                    #region 如果需要显示富文本请采用  [na: name richtext] na 表示 no any param
                    // [na: only flags the piece as rich. Its characters are not skipped and go on
                    // through the checks below.
                    if (str[i + 1] == 'n' && str[i + 2] == 'a' && str[i + 3] == ':')
                    {
                        rt.isRichText = true;
                    }
                    #endregion
                }

                if (i + 2 < str.Length)
                {
                    // [-] flushes pending text with the old colour, and later text has none.
                    if (str[i + 1] == '-' && str[i + 2] == ']')
                    {
                        i += 2;
                        if (sb.Length > 0)
                        {
                            rt.text = sb.ToString();
                            datas.Add(rt);
                            sb.Remove(0, sb.Length);
                            rt = new RichText(false);
                        }
                        rt.color = string.Empty;
                        hascolor = false;
                        continue;
                    }

                    #region 插入颜色
                    // Any tag with ']' at i+7 counts as a colour and is stored whole, such as
                    // [ff0000].
                    if (i + 7 < str.Length && str[i + 7] == ']')
                    {
                        if (sb.Length > 0)
                        {
                            rt.text = sb.ToString();
                            datas.Add(rt);

                            //换新数据
                            sb.Remove(0, sb.Length);
                            rt = new RichText(false);
                        }
                        colorStr = string.Empty;
                        for (int j = i; j <= i + 7; ++j)
                        {
                            colorStr += str[(int)(j)];
                        }
                        i += 7;
                        hascolor = true;
                        rt.color = colorStr;
                        continue;
                    }
                    #endregion
                }
            }

            #region 换行
            // Chars without a glyph add no width but still stay in the text.
            BMGlyph g = font.GetGlyph(c);
            if (g != null)
            {
                int kern = (prev != 0) ? g.advance + g.GetKerning(prev) : g.advance; //计算的 字符串宽度
                prev = c;
                // Width is (advance + kerning) / charSize * fontScaleX, with negatives taken as 0.
                // With charSize 32, advance 16, no kerning and scale 2, each char costs 1.0, so a
                // lineWidth of 3 wraps after the third char.
                float wlength = ((font.charSize > 0) ? (1.0f / font.charSize) : 1.0f) * ((kern > 0) ? kern : 0);
                wlength *= fontScaleX;
                lineWidth -= wlength; //当前一行剩余宽度
            }
            #endregion

            sb.Append(c);
            // The char that overflows stays on the line being closed.
            if (lineWidth <= 0) // 超出一行最大宽度
            {
                lineWidth = maxLineWidth;
                rt.text = sb.ToString();
                datas.Add(rt);
                // Inside an open segment the next piece keeps the UUID, key and flags, so both
                // halves react together.
                if (rt.isRichTextOver)//富文本 建新的
                    rt = new RichText(true);
                else//富文本存在 则 拷贝
                    rt = new RichText(rt.isRichText, rt.isProp, rt.key, true, rt.UUID);
                sb.Remove(0, sb.Length);

                if (hascolor)
                    rt.color = colorStr;
            }
        }

        #region 插入结尾
        // Empty input yields an empty list.
        if (sb.Length > 0)
        {
            rt.text = sb.ToString();
            datas.Add(rt);
        }
        #endregion
        return datas;
    }
    #endregion
}
