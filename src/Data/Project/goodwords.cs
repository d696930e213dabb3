/*
 * Sensitive-word filter over a word list held one word per line, which must be sorted by character
 * code as gen_words_file sorts it. filter walks the text from each start position. At each column
 * find narrows, by binary search, the range of lines that share the characters read so far. filter
 * overwrites each full match with the replace character; match stops at the first full match.
 * Strings are immutable, so the result comes back through ref.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace goodwords
{
    public class goodwords
    {
        public static goodwords instance;

        /// <summary>
        /// The character written over each character of a matched word; from_file and from_text
        /// default it to '*'.
        /// </summary>
        public char ReplaceWord
        {
            get { return replace; }
            set { replace = value; }
        }

        private char replace;

        /// <summary>
        /// The word list; find assumes it is sorted so that lines sharing a prefix are contiguous.
        /// </summary>
        private string[] lines;

        private int spos = -1;

        private enum direction
        {
            none = 0,
            forward,
            backward
        }
        /// <summary>
        /// An inclusive span of line indices. -1 marks an unset end, and length is 0 while either
        /// end is unset.
        /// </summary>
        private class range
        {
            public int start = -1;
            public int end = -1;

            public range()
            {
            }

            public range(int s, int e)
            {
                start = s;
                end = e;
            }

            public int length()
            {
                if (start == -1 || end == -1) return 0;
                return end - start + 1;
            }

            public range clone()
            {
                return new range(start, end);
            }

            public override string ToString()
            {
                return start + "-" + end;
            }
        }

        /// <summary>
        /// Each line of the file is one word; the file is not sorted here.
        /// </summary>
        public static goodwords from_file(string filename, char replace_char='*')
        {
            return new goodwords() { lines = File.ReadAllLines(filename), replace = replace_char };
        }

        /// <summary>
        /// StringReader splits on any line break, and each line becomes one word.
        /// </summary>
        public static goodwords from_text(string text, char replace_char='*')
        {
            goodwords gw = new goodwords();
            using (var sr = new StringReader(text))
            {
                List<string> lines = new List<string>();
                while (true)
                {
                    string s = sr.ReadLine();
                    if (s == null) break;
                    lines.Add(s);
                }
                gw.lines = lines.ToArray();
                gw.replace = replace_char;
            }
            return gw;
        }

        private static void test_main(string[] args)
        {
            string s = "l007間諜改良版098s涉枪09df";

            goodwords gw = from_file("goodwords.csv");

            gw.filter(ref s);
        }

        /// <summary>
        /// Sorts the source words by character code and appends them to dest, keeping whatever dest
        /// already holds. A word that is a prefix of another sorts first, such as "ab" before
        /// "abc", which filter relies on.
        /// </summary>
        public static void gen_words_file(string src, string dest)
        {
            string[] lines = File.ReadAllLines(src);

            List<string> words = lines.ToList();
            words.Sort(delegate(string s1, string s2)
            {
                for (int i = 0; i < Math.Min(s1.Length, s2.Length); ++i)
                {
                    if (s1[i] != s2[i])
                        return s1[i] - s2[i];
                }
                if (s1.Length == s2.Length) return 0;
                if (s1.Length < s2.Length)
                {
                    return -s2[s1.Length];
                }
                else
                {
                    return s1[s2.Length];
                }
            });
            lines = words.ToArray();

            TextWriter tw = File.AppendText(dest);
            foreach (string f in lines)
            {
                tw.WriteLine(f);
            }
            tw.Close();
        }
        
        //过滤字符串，标记为replace_char，返回过滤后的字符串
        public void filter(ref string text)
        {
            filter(ref text, 0);
        }

        /// <summary>
        /// Runs filter in match mode on a copy and returns true at the first full match, without
        /// changing the caller's text.
        /// </summary>
        public bool match(string text)
        {
            string s = (string) (text.Clone());//避免被替换过后的字符串进入下一轮匹配
            return filter(ref s, 0, true);
        }

        /// <summary>
        /// Returns the sub-range of lines whose character at column offset equals dest, or null if
        /// none does; every line in range must share the earlier columns. For lines "ab", "ac", "b"
        /// with offset 0 and dest 'a' over 0-2: p is 1 and matches, the backward search over 0-1
        /// gives start 0, and the forward search over 1-2 gives end 1, so the result is 0-1.
        /// </summary>
        private range find(int offset, range range, char dest, direction dir = direction.none)
        {
            // Spans of one or two lines are checked directly; bisection keeps p in both halves, so
            // every search ends in one of these cases.
            if (range.start == range.end)
            {
                if (lines[range.start][offset] == dest)
                {
                    return range.clone();
                }
                else
                {
                    return null;
                }
            }
            else if (range.end - range.start == 1)
            {
                range ret = new range();
                if (lines[range.end][offset] == dest)
                {
                    if (lines[range.start][offset] == dest)
                    {
                        return range.clone();
                    }
                    else
                    {
                        return new range(range.end, range.end);
                    }
                }
                else if (lines[range.start][offset] == dest)
                {
                    return new range(range.start, range.start);
                }
                else
                {
                    return null;
                }
            }
            // In a directional search the inner end is known to match, so a match at the outer end
            // means the whole span matches; only that end is reported, and the other end stays -1.
            if (dir == direction.backward)
            {
                if (lines[range.start][offset] == dest)
                {
                    return new range(range.start, -1);
                }
            }
            else if (dir == direction.forward)
            {
                if (lines[range.end][offset] == dest)
                {
                    return new range(-1, range.end);
                }
            }
            var p = range.start + (range.end - range.start) / 2;
            range = range.clone();

            // Bisects on the midpoint's character; the midpoint stays in the half being searched.
            if (dest < lines[p][offset])
            {
                range.end = p;
                return find(offset, range, dest, dir);
            }
            else if (dest > lines[p][offset])
            {
                range.start = p;
                return find(offset, range, dest, dir);
            }
            else
            {
                range ret = new range();
                // On a hit with no direction, the leftmost match is sought backward in start to p
                // and the rightmost forward in p to end. p itself is the fallback for either side.
                if (dir == direction.none)
                {
                    int e = range.end;
                    range.end = p;
                    var r1 = find(offset, range, dest, direction.backward);
                    if (r1 != null)
                    {
                        ret.start = r1.start;
                    }
                    else
                    {
                        ret.start = p;
                    }

                    range.end = e;
                    range.start = p;
                    var r2 = find(offset, range, dest, direction.forward);
                    if (r2 != null)
                    {
                        ret.end = r2.end;
                    }
                    else
                    {
                        ret.end = p;
                    }
                }
                else
                {
                    // A directional search narrows only toward its own side and fills only that
                    // end.
                    if (dir == direction.backward) range.end = p; else range.start = p;
                    var r = find(offset, range, dest, dir);
                    if (r != null)
                    {
                        if (dir == direction.backward)
                        {
                            ret.start = r.start;
                        }
                        else
                        {
                            ret.end = r.end;
                        }
                    }
                    else
                    {
                        if (dir == direction.backward)
                        {
                            ret.start = p;
                        }
                        else
                        {
                            ret.end = p;
                        }
                    }
                }

                return ret;
            }
        }

        private int find_word(ref string src, int offset, range r)
        {
            // return: < 0 not process, >= 0 next word index
            string t = src;

            int s = t.Length;

            int tries = 0;
            int i = offset;
            var m = find(tries++, r, t[i]);
            while (m != null)
            {
                if (spos < 0) spos = i;
                i++;
                if (i == t.Length) return -1;
                m = find(tries++, m, t[i]);
            }
            spos = -1;
            return -1;
        }

        private bool filter(ref string src, int offset, bool match_mode = false)
        {
            bool ret = false;
            range r = new range(0, lines.Length - 1);
            range running = r;
            
            // ps is where the current candidate starts in src, and i-ps is the column being
            // matched; running holds the words that still match src from ps to i.
            int ps = 0;
            int i = 0;

            while (i < src.Length)
            {
                running = find(i - ps, running, src[i]);//在当前树中查找达到的深度与当前的字母，返回匹配到的节点范围
                if (running != null)
                {
                    // The range's first line is the shortest word with this prefix, so a length of
                    // i-ps+1 means the characters from ps to i form a whole word. With "ab" and
                    // "abc" both listed, "ab" is replaced and the c is left.
                    if (lines[running.start].Length == i - ps + 1)
                    {
                        if (match_mode)
                        {
                            return true;//匹配成功即退出函数，匹配失败需要继续查找
                        }

                        // found
                        string n = "";
                        for (int k = ps; k < i + 1; ++k)
                        {
                            n += replace;
                        }

                        // The replacement has the same length as the match, so indexes stay valid,
                        // and scanning resumes right after it; with the word "ab", the text "xaby"
                        // becomes "x**y".
                        src = src.Substring(0, ps) + n + src.Substring(i + 1);
                        i++;
                        ps = i;
                        running = r;
                        ret = true;
                        continue;
                    }
                }
                else
                {
                    // No word continues with this character, so the candidate is dropped and
                    // matching restarts one past its start. With "abc" listed, "aabc" fails at the
                    // second a and then matches from index 1.
                    running = r;
                    i = ps + 1;
                    ps = i;
                    continue;
                }
                i++;
                // The text ended partway through a candidate, so matching restarts one past that
                // candidate's start.
                if (i == src.Length)
                {
                    running = r;
                    i = ps + 1;
                    ps = i;
                }
            }
            return ret;
        }
        
    }
}
