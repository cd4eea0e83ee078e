/*
 * Tracks brace nesting across successive semi-expressions and reports each change of depth to
 * Coracle with the lines the semi-expression came from. Depth and the running total of opened
 * scopes are static, so they carry over between calls and instances until reset is called.
 */
using System;

namespace CSgrammar
{
    class identationChecker
    {
        /// <summary>
        /// Current nesting depth; it goes up at each "{" and down at each "}".
        /// </summary>
        private static int braceCount = 0;
        /// <summary>
        /// Counts every "{" seen since the last reset and never decreases, unlike braceCount.
        /// </summary>
        private static int totalScopes = 0;

       public void reset()
        {
            braceCount = 0;
            totalScopes = 0;
        }

       public int retScopes()
       {
           return totalScopes;
       }

        public void checker(CSsemi.CSemiExp se)
        {
            CSoracle.Coracle oracle = new CSoracle.Coracle();
            String message = se.displayStr();
            CStoker.CToker toker = new CStoker.CToker();
            if (toker.openString(message) == false)
            {
                Console.Write("\n\n unable to perform the given operation \n\n ");
                return;
            }
            
            String token = "";
            while ((token = toker.getTok()) != "")
            {
                if (token.Equals("{"))
                {
                    braceCount++;
                    totalScopes++;
                    // Reported after each change, so Coracle sees the depth that follows every
                    // brace.
                    oracle.bracketDepth(se.lines(), braceCount);
                }

                if (token.Equals("}"))
                {
                    braceCount--;
                    oracle.bracketDepth(se.lines(), braceCount);
                }
            }
            toker.close();
        }
    }
}
