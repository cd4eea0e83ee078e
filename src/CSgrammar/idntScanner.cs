/*
 * Passes each token of a string whose first character is a letter to Coracle as an identifier, so
 * keywords and names are both recorded while punctuation and numbers are skipped.
 */
using System;

namespace CSgrammar
{
    class idntScanner
    {

        public void scan(String msg)
        {
            CStoker.CToker toker = new CStoker.CToker();
            if (toker.openString(msg) == false)
            {
                String opnTokStr = "Can't open string for reading";
                Console.Write("\n\n  {0}", opnTokStr);
                // Underlines the message with dashes matching its length.
                Console.Write("\n  {0}", new String('-', opnTokStr.Length));
                return;
            }
            String temp = "";
            CSoracle.Coracle cc = new CSoracle.Coracle();
            while ((temp = toker.getTok()) != "")
                if (Char.IsLetter(temp[0]))
                    cc.insertIdentifier(temp);
            toker.close();
        }
    }
}
