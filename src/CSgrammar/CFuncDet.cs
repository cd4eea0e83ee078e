/*
 * Recognizes a function header as a semi-expression that ends in "{" and whose last ')' closes a
 * parameter list preceded by a name that is not a control keyword. match finds that ')', gets its
 * opening '(' from CGrammar.reverseClosure and keeps the token just before it, which name()
 * returns until the next match call resets it.
 */
using System;

namespace CSgrammar
{
    class CFuncDet:IDetector
    {
        string functionName = "not a function";
        private Boolean specialKey(string tok)
        {
            switch (tok)
            {
                case "for":
                    return true;
                case "if":
                    return true;
                case "switch":
                    return true;
                case "while":
                    return true;
                case "foreach":
                    return true;
                case "catch":
                    return true;
                default:
                    return false;
            }
        }
        public Boolean match(CSsemi.CSemiExp se)
        {
            // Reset first so a failed match always reports "not a function".
            functionName = "not a function";
            if (se.count < 4 || se[se.count - 1] != "{")
                return false;
            int pos = se.count - 1;
            while (true)
            {
                if (pos < 0) break;
                // Only the first character is compared, so any token starting with ')' ends the
                // backward scan; if none exists pos reaches -1 and reverseClosure returns
                // se.count, failing the match.
                if (se[pos][0] == ')')
                {
                    break;
                }
                --pos;
            }
            if (pos == se.count)
                return false;
            CGrammar grm = new CGrammar(se);
            int spos = grm.reverseClosure(pos);
            // Example: "void foo ( int x ) {" gives pos 5, spos 2, name "foo"; "if ( x ) {" gives
            // spos 1 and se[0] "if" is a keyword, so it fails.
            if (spos > 0 && spos < se.count)
                if (!specialKey(se[spos - 1]))
                {
                    functionName = se[spos - 1];
                    CSoracle.Coracle lc = new CSoracle.Coracle();
                    lc.lineList(se.lines());
                    return true;
                }
            return false;
        }
        public string name()
        {
            return functionName;
        }
    }
}
