/*
 * Finds tokens and matching brackets inside one semi-expression, which the constructor stores and
 * newSemi can swap. Every search returns an index, using semi.count to mean not found, since it
 * can never be a valid index. Brackets are matched by the first character of each token, counting
 * nesting only of the same bracket kind.
 */
using System;

namespace CSgrammar
{
    class CGrammar
    {
        private CSsemi.CSemiExp semi;

        public CGrammar(CSsemi.CSemiExp se)
        {
            semi = se;
        }
        /// <summary>
        /// Replaces the semi-expression searched by later calls and hands back the previous one.
        /// </summary>
        public CSsemi.CSemiExp newSemi(CSsemi.CSemiExp se)
        {
            CSsemi.CSemiExp oldSemi = semi;
            semi = se;
            return oldSemi;
        }
        public int find(string tok)
        {
            for (int i = 0; i < semi.count; ++i)
                if (semi[i] == tok)
                    return i;
            return semi.count;  // not found, but cannot be returned index
        }
        public int findLast(string tok)
        {
            for (int i = semi.count - 1; i > -1; --i)
                if (semi[i] == tok)
                    return i;
            return semi.count;  // not found, but cannot be returned index
        }
        /// <summary>
        /// Maps each of the six bracket characters to its partner; any other character throws.
        /// </summary>
        public char complement(char ch)
        {
            switch (ch)
            {
                case '[':
                    return ']';
                case '(':
                    return ')';
                case '{':
                    return '}';
                case ']':
                    return '[';
                case ')':
                    return '(';
                case '}':
                    return '{';
            }
            throw new Exception("bad character in commplement");
        }
        /// <summary>
        /// Requires pos to hold an opening bracket that is not the last token. Example: for "( a (
        /// b ) )", forwardClosure(0) raises the count at the inner '(' to 2, drops it to 1 and then
        /// 0 at the two ')', returning 5.
        /// </summary>
        public int forwardClosure(int pos)
        {
            if (pos < 0 || pos >= semi.count-1)
                return semi.count;
            char open = semi[pos][0];
            if (open != '[' && open != '(' && open != '{')
                return semi.count;
            // Starts at 1 for the bracket at pos itself; the match is found when the count returns
            // to zero.
            int closeCount = 1;
            while (pos < semi.count && closeCount > 0)
            {
                ++pos;
                if (pos < semi.count && semi[pos][0] == open)
                    ++closeCount;
                if (pos < semi.count && semi[pos][0] == complement(open))
                    --closeCount;
                if (closeCount == 0)
                    return pos;
            }
            return semi.count;  // no matching close found
        }
        public int reverseClosure(int pos)
        {
            // pos must be at least 1 because the opening bracket has to lie somewhere before it.
            if (pos < 1 || pos >= semi.count)
                return semi.count;
            char close = semi[pos][0];
            if (close != ']' && close != ')' && close != '}')
                return semi.count;
            // Mirror of forwardClosure: scanning backward, nested closers add one and openers
            // subtract one.
            int closeCount = 1;
            while (pos > 0 && closeCount > 0)
            {
                --pos;
                if (pos < semi.count && semi[pos][0] == close)
                    ++closeCount;
                if (pos < semi.count && semi[pos][0] == complement(close))
                    --closeCount;
                if (closeCount == 0)
                    return pos;
            }
            return semi.count;  // no matching open found
        }
    }
}
