using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace CSgrammar
{
    /// <summary>
    /// Detects variable declarations. tokenVector is filled by match and then consumed by
    /// doOperation, so doOperation must follow a match on the same semi-expression.
    /// </summary>
    class uniVar : IDetector
    {
        private ArrayList finalTokens = new ArrayList();
        private ArrayList tokenVector = new ArrayList();
        public Boolean match(CSsemi.CSemiExp se)
        {
            String inputString = se.displayStr();                      //Get the SemiExp as input String
            populateArray(inputString);                                //Populate vector list with required tokens after removing brackets
            // Fewer than three tokens cannot form type, name, ";". Statements starting with using
            // or return share that shape and are rejected.
            if (tokenVector.Count < 3 || tokenVector[0].Equals("using")
                    || tokenVector[0].Equals("return")
                    || !tokenVector[tokenVector.Count - 1].Equals(";"))        //if it is not a valid statement
                return false;
            else if (tokenVector.Count == 3)
            {
                //if number of tokens in vector is 3, then a single variable has been declared,
                //ex. int i; unless it is an increment or decrement, ex. i++;
                return !tokenVector.Contains("++") && !tokenVector.Contains("--");
            }
            else    //count more than 3, probably initialized with more than one var, need to parse out valid tokens are intended
            {
                // Longer statements keep only the tokens before the first "=" or ",". Example: int
                // a = 5 ; leaves int, a.
                int i = returnIndex(tokenVector);
                if (i == -1)
                    return false;   //skip unwanted iterations
                //this following block is used to remove other predefined tokens from the token vector list
                String[] removeStr = { "public", "private", "protected", "internal",
                                          "new", "virtual", "override", "abstract", 
                                          "static", "readonly", "volatile","const",
                                          "extern","sealed","void"};
                // After the modifiers are removed, exactly type and name must remain. Example:
                // static int a = 1 ; leaves int, a. Remove drops only the first occurrence of each
                // word.
                foreach (String elements in removeStr)
                {
                    finalTokens.Remove(elements);
                }
                //Checking the length of the vector token list
                if (finalTokens.Count!= 2)
                    return false;
                else
                return true;                    //All other tokens are removed from the Vector token list
            }
        }


        //function populates the vector list with required tokens
        private void populateArray(String msg)
        {
            // Cleared because tokenVector is reused across calls and read later by doOperation.
            tokenVector.Clear();                                // clear tokenvector on subsequent calls
            CStoker.CToker toker = new CStoker.CToker();
            string temp = "";
            Int32 inBrackets = 0;
            if (toker.openString(msg) == false)
            {
                Console.Write("Can't open string for reading");
                return;
            }
            while ((temp = toker.getTok()) != "")
            {
                // Bracket tokens and everything between them are dropped, so int [ ] a ; yields
                // int, a, ;.
                if (temp == "[") inBrackets = 1;                        //ignore all the attribute contents
                if (temp == "]") inBrackets = 0;
                else if (inBrackets == 0)
                {
                    if (!temp.Equals("\n")
                        && !temp.Equals("*")
                        && !temp.Equals("_") )
                        tokenVector.Add(temp);
                    // Tokens after the first ";" are ignored.
                    if (temp == ";")
                        break;
                }

            }
        }


        //function to return index where tokens are either assigned or some other literal is used to work witha another variable
        public int returnIndex(ArrayList tokenVector)
        {
            // This is to take care of "=" or "," operators to filter out required variables
            int assignIndex = tokenVector.IndexOf("=") ;
            // Returns the index of the first "=" or ",", or -1 when neither is present. As a side
            // effect, finalTokens holds the tokens before that index.
            int commaIndex = tokenVector.IndexOf(",");
            if (assignIndex < 0 && commaIndex < 0)
                return -1;
            // Cleared so tokens from the previous statement never remain.
            finalTokens.Clear();        // clearing final token list for more iterations
            int i = 0;
            while (i < tokenVector.Count)
            {
                    if (tokenVector[i].Equals(",")
                        || tokenVector[i].Equals("="))
                    {
                        break;
                    }
                    finalTokens.Add(tokenVector[i]);
                i++;
            }
            if (i < tokenVector.Count)
                return i;
            return -1;
        }


        /// <summary>
        /// Slides a window over the tokens and records the middle token as a variable when its
        /// neighbours fit a declaration pattern. index starts at 1 so that index - 1 and index + 1
        /// stay in range. Example: int a , b = 2 ; records a and b.
        /// </summary>
        public void doOperation(String tempStr)
        {
            int index = 1;

            String[] itemStr = { "public", "private", "protected", "internal", "new", "virtual", "override", 
                                 "abstract", "static", "readonly", "volatile","const","extern","sealed","void","\n","*","_"};    //List to remove unwanted words in list
            foreach (String item in itemStr)
            {
                // Only the first occurrence is removed, so a repeated word stays in the list.
                tokenVector.Remove(item);
            }

            
            /* The following chunk is based on the token list we get after removing all required tokens
             * and we proide new tokens as per the logic
             */
            CSoracle.Coracle cc = new CSoracle.Coracle();
            while (index < tokenVector.Count - 1)
            {
                //Check according to logic below;
                if (tokenVector[index + 1].Equals("="))
                {
                    cc.insertVariables(tokenVector[index].ToString());
                }
                if (tokenVector[index - 1].Equals(",")
                   && tokenVector[index + 1].Equals(","))
                {
                    cc.insertVariables(tokenVector[index].ToString());
                }
                if (tokenVector[index - 1].Equals(",")
                   && tokenVector[index + 1].Equals(";"))
                {
                    cc.insertVariables(tokenVector[index].ToString());
                }
                // Covers the bare three-token form, such as int i ;.
                if (Char.IsLetter(tokenVector[index - 1].ToString(), 0)
                   && tokenVector[index + 1].Equals(";") && tokenVector.Count == 3)
                {
                    cc.insertVariables(tokenVector[index].ToString());
                }
                // The first name after the type, when it is followed by a comma.
                if (index-1 == 0 && tokenVector[index + 1].Equals(","))
                {
                    cc.insertVariables(tokenVector[index].ToString());
                }
                index++;
            }
        }
    }
}
