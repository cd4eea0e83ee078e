/*
 * Measures each function's size and branch count from source text supplied in pieces. initialize
 * names the function and starts capturing; each doOperation call appends its text to the body and
 * tracks braces, and when the outermost brace closes the body goes to calNL, the results are
 * stored through Coracle, and capture stops until initialize is called again. The fields are
 * static, so all instances share one capture in progress.
 */
using System;

namespace CSgrammar
{
    class funOpr
    {
        /// <summary>
        /// Brace depth within the function being captured; it reaching zero marks the end of the
        /// body.
        /// </summary>
        static int braceCount = 0;
        static int lineCount = 0;
        /// <summary>
        /// 1 while a function body is being captured, 0 otherwise.
        /// </summary>
        static int foundDef = 0;
        static String fName = "";
        static String funcBody = "";


        public void initialize(String argfname)
        {
            fName = argfname;
            braceCount = 0;
            lineCount = 0;
            foundDef = 1;
        }

        public void doOperation(String temp, CSsemi.CSemiExp se)
        {
            CSoracle.Coracle cc = new CSoracle.Coracle();
            if (foundDef == 1)
            {
                // Text is appended before tokenizing, so a piece is kept even when the tokenizer
                // cannot open it.
                funcBody = funcBody + temp;
            }
            CStoker.CToker toker = new CStoker.CToker();
            if (toker.openString(temp) == false)
            {
                Console.Write("\n\n unable to perform the given operation \n\n ");
                return;
            }

            String token = "";
            while ((token = toker.getTok()) != "")
            {
                if (token.Equals("{") && foundDef == 1)
                {
                    braceCount++;
                }
                if (token.Equals("}") && foundDef == 1)
                {
                    braceCount--;
                    // Example: calNL finds 3 newline tokens and one "if" after the name, so
                    // Coracle receives 4 lines and complexity 2.
                    if (braceCount == 0)
                    {
                        foundDef = 0;
                        Int32 ccCount = 0;
                        lineCount = calNL(funcBody, fName,ref ccCount);
                        // The closing line is counted here, and the complexity gets one added for
                        // the function's single entry path.
                        lineCount++;// for brace
                        ccCount++;
                        cc.insert(fName, lineCount,ccCount);
                        // Cleared so the next captured function starts from empty text.
                        funcBody = "";
                    }
                }
            }
            toker.close();
        }

        //fxn to calculate number of Lines of Code
        // ref param is used to implement cyclomatic complexity calculation.
        public int calNL(String functionStr, String funcName,ref Int32 ccCntr)
        {
            // Both counts start only once a token equal to funcName has been seen, so text before
            // the name, such as modifiers or preceding lines, is ignored.
            CStoker.CToker toker = new CStoker.CToker();
            Int32 fnLNum = 0; //fn line number
            Int32 found = 0;
            Int32 ccCount = 0;
            if (toker.openString(functionStr) == false)
            {
                Console.Write("\n\n unable to perform the given operation \n\n ");
                // On a tokenizer failure both results are zero.
                ccCntr = 0;
                return 0;
            }
            String token = "";
            while ((token = toker.getTok()) != "")
            {
                if (token == funcName) found = 1;
                if (token.Equals("\n") && found == 1) fnLNum++;
                // Each of these keywords adds one decision point; ccCntr returns that total and
                // the method returns the count of newline tokens.
                if (token.Equals("for") || token.Equals("while")
                    || token.Equals("if") || token.Equals("break")
                    || token.Equals("goto") || token.Equals("continue")
                    || token.Equals("foreach"))
                {
                    if (found == 1)
                        ccCount++;
                }
            }
            toker.close();
            ccCntr = ccCount;
            return fnLNum;
        }
    }
}
