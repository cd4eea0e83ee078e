using System;

namespace CStoker
{
    /// <summary>
    /// Splits a string into tokens. A newline is the token "\n" and other white space is skipped.
    /// Words, comments, string and char literals and two-character operators are one token each;
    /// any other character is a token of its own.
    /// </summary>
    class CToker
    {
        private static readonly string[] twoCharOps = { "==", "!=", "<=", ">=", "+=", "-=", "*=", "/=",
            "%=", "&=", "|=", "^=", "++", "--", "&&", "||", "=>", "->", "<<", ">>" };
        private string text = null;
        private int pos = 0;

        public bool openString(string str)
        {
            if (str == null)
                return false;
            text = str;
            pos = 0;
            return true;
        }

        /// <summary>
        /// Returns the next token, or "" when none is left.
        /// </summary>
        public string getTok()
        {
            if (text == null)
                return "";
            while (pos < text.Length && text[pos] != '\n' && Char.IsWhiteSpace(text[pos]))
                ++pos;
            if (pos >= text.Length)
                return "";
            int start = pos;
            char ch = text[pos];
            string two = pos + 1 < text.Length ? text.Substring(pos, 2) : "";
            if (Char.IsLetterOrDigit(ch) || ch == '_')
            {
                while (pos < text.Length && (Char.IsLetterOrDigit(text[pos]) || text[pos] == '_'))
                    ++pos;
            }
            else if (two == "//")
            {
                // Up to, not including, the end of the line.
                while (pos < text.Length && text[pos] != '\n' && text[pos] != '\r')
                    ++pos;
            }
            else if (two == "/*")
            {
                int end = text.IndexOf("*/", pos + 2);
                pos = end < 0 ? text.Length : end + 2;
            }
            else if (ch == '"' || ch == '\'')
            {
                // A backslash escapes the next character, so an escaped quote does not end the literal.
                ++pos;
                while (pos < text.Length && text[pos] != ch)
                    pos += text[pos] == '\\' ? 2 : 1;
                pos = Math.Min(pos + 1, text.Length);
            }
            else if (Array.IndexOf(twoCharOps, two) >= 0)
                pos += 2;
            else
                ++pos;
            return text.Substring(start, pos - start);
        }

        public void close()
        {
            text = null;
        }
    }
}
