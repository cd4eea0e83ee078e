using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CSsemi
{
    /// <summary>
    /// Reads a file's tokens and groups them into semi-expressions, each ending with ';', '{' or
    /// '}'. Newlines stay as "\n" tokens; comments are kept aside for retComment.
    /// </summary>
    class CSemiExp
    {
        private CStoker.CToker toker = new CStoker.CToker();
        private List<string> toks = new List<string>();
        private StringBuilder comments = new StringBuilder();
        private int lineCount = 0;

        public int count
        {
            get { return toks.Count; }
        }

        public string this[int i]
        {
            get { return toks[i]; }
        }

        /// <summary>
        /// Reads file fileName in folder path; false when it cannot.
        /// </summary>
        public bool open(string fileName, string path)
        {
            string file = Path.Combine(path, fileName);
            if (!File.Exists(file))
                return false;
            lineCount = 0;
            return toker.openString(File.ReadAllText(file));
        }

        /// <summary>
        /// Collects the tokens up to and including the next terminator. A ';' inside parentheses
        /// does not end it, so a for header arrives whole. False when no token is left.
        /// </summary>
        public bool getSemi()
        {
            toks.Clear();
            comments.Clear();
            int parens = 0;
            string tok;
            while ((tok = toker.getTok()) != "")
            {
                if (tok.StartsWith("//") || tok.StartsWith("/*"))
                {
                    comments.Append(tok).Append('\n');
                    foreach (char ch in tok)
                        if (ch == '\n')
                            ++lineCount;
                    continue;
                }
                toks.Add(tok);
                if (tok == "\n")
                    ++lineCount;
                else if (tok == "(")
                    ++parens;
                else if (tok == ")")
                    --parens;
                else if (tok == "{" || tok == "}" || (tok == ";" && parens <= 0))
                    break;
            }
            return toks.Count > 0;
        }

        /// <summary>
        /// Each token followed by one space.
        /// </summary>
        public string displayStr()
        {
            StringBuilder sb = new StringBuilder();
            foreach (string tok in toks)
                sb.Append(tok).Append(' ');
            return sb.ToString();
        }

        /// <summary>
        /// The number of lines read so far.
        /// </summary>
        public int lines()
        {
            return lineCount;
        }

        /// <summary>
        /// The comments met while the last semi-expression was collected, each followed by a
        /// newline, or "".
        /// </summary>
        public string retComment()
        {
            return comments.ToString();
        }

        public void close()
        {
            toker.close();
        }
    }
}
