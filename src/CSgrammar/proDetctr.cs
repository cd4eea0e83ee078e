/*
 * Reads the header comment of a semi-expression: match keeps its comment text and succeeds only
 * when there is one, and the two search methods then examine that stored text. doProSearch copies
 * the Language, Platform, Application and Author entries into Coracle, while otherSearch reports
 * which standard section headings occur.
 */
using System;
using System.Linq;

namespace CSgrammar
{
    class proDetctr : IDetector
    {
        private String tempComment = "";
        private CSoracle.Coracle orl = new CSoracle.Coracle();
        public Boolean match(CSsemi.CSemiExp se)
        {
            tempComment = se.retComment();
            if (tempComment == "")
                return false;

            // The comment kept here is what doProSearch and otherSearch read, so match must be
            // called before either.
            return true;
        }

        public void doProSearch()
        {
            int i = tempComment.IndexOf("Language:") ;
            String tempStr;
            // The copy starts at the label, so the label text is included in what is stored.
            if (i > 0 && i < tempComment.Length)
            {
                tempStr = "";
                // Copying stops at a '/' or just before one, or one character before the end of
                // the text. Example: "Language: C#\n// Platform: X" yields "Language: C#",
                // stopping at the newline because the next character is '/'.
                while (i + 1 < tempComment.Length && tempComment[i] != '/' && tempComment[i + 1] != '/')
                {
                    tempStr = tempStr + tempComment[i++];
                }
                orl.insert(tempStr);
            }

            i = tempComment.IndexOf("Platform:") ;
            if (i > 0)
            {
                tempStr = "";
                while (i + 1 < tempComment.Length && tempComment[i] != '/' && tempComment[i + 1] != '/')
                {
                    tempStr = tempStr + tempComment[i++];
                }
                orl.insert(tempStr);
            }

            i = tempComment.IndexOf("Application:");
            if (i > 0)
            {
                tempStr = "";
                while (i + 1 < tempComment.Length && tempComment[i] != '/' && tempComment[i + 1] != '/')
                {
                    tempStr = tempStr + tempComment[i++];
                }
                orl.insert(tempStr);
           }

            i = tempComment.IndexOf("Author:") ;
            if (i > 0)
            {
                tempStr = "";
                while (i + 1 < tempComment.Length && tempComment[i] != '/' && tempComment[i + 1] != '/')
                {
                    tempStr = tempStr + tempComment[i++];
                }
                orl.insert(tempStr);
            }
        }

        public void otherSearch()
        {
            // Each heading that appears in the comment is reported once to Coracle.
            if (tempComment.Contains("Module Operations"))
                orl.manInfo("Module Operations");
            if (tempComment.Contains("Public Interface"))
                orl.manInfo("Public Interface");
            if (tempComment.Contains("Build Process"))
                orl.manInfo("Build Process");
            if (tempComment.Contains("Maintenance History"))
                orl.manInfo("Maintainance History");
        }
        
    }
}
