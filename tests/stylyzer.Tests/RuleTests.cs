/*
 * Tests the pieces inside one process: the tokenizer, the grouper that builds statement-like token
 * sequences, the function and declaration detectors, and the over-limit listing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CSgrammar;
using CSoracle;
using CSsemi;
using CStoker;
using Xunit;

namespace StylyzerTests
{
    public class RuleTests
    {
        /// <summary>
        /// An empty string from getTok marks the end of input, so the loop collects every token in
        /// order.
        /// </summary>
        static List<string> Tokens(string text)
        {
            CToker toker = new CToker();
            Assert.True(toker.openString(text));
            List<string> tokens = new List<string>();
            string tok;
            while ((tok = toker.getTok()) != "")
                tokens.Add(tok);
            return tokens;
        }

        /// <summary>
        /// open takes the file name and its folder separately, so the file is written into a fresh
        /// folder first.
        /// </summary>
        static CSemiExp Open(string text)
        {
            string dir = Directory.CreateTempSubdirectory("stylyzer").FullName;
            File.WriteAllText(Path.Combine(dir, "t.cs"), text);
            CSemiExp semi = new CSemiExp();
            Assert.True(semi.open("t.cs", dir));
            return semi;
        }

        [Fact]
        public void TokerKeepsWordsCommentsLiteralsAndTwoCharOperatorsWhole()
        {
            // The CR LF pair comes back as one "\n" token. Comments, string literals with escaped
            // quotes, and char literals stay whole even when they hold ; or {. Pairs such as += =>
            // -- are joined, while a lone / stays on its own.
            Assert.Equal(new[] { "total", "+=", "x_1", ";", "// a; {", "\n", "s", "=", "\"a\\\"; }\"", "+", "'{'", ";",
                "/* b\n c */", "f", "=>", "a", "/", "b", "--", "\n" },
                Tokens("total += x_1; // a; {\r\ns = \"a\\\"; }\" + '{'; /* b\n c */ f => a / b--\n"));
        }

        [Fact]
        public void SemiEndsAtTerminatorsAndKeepsCommentsAside()
        {
            CSemiExp semi = Open("// Language: C#\nusing System;\nfor (int i = 0; i < 2; i++)\n{\n  /* two\n  lines */ x = 1;\n}\n");
            Assert.True(semi.getSemi());
            // The comment is pulled out of the sequence, but the newline ending its line stays as
            // the leading "\n".
            Assert.Equal("\n using System ; ", semi.displayStr());
            Assert.Equal("// Language: C#\n", semi.retComment());
            Assert.True(semi.getSemi());
            // Semicolons inside the for parentheses do not end the sequence; it ends at the
            // opening brace.
            Assert.Equal("\n for ( int i = 0 ; i < 2 ; i ++ ) \n { ", semi.displayStr());
            Assert.Equal("", semi.retComment());
            Assert.True(semi.getSemi());
            Assert.Equal("/* two\n  lines */\n", semi.retComment());
            // lines() counts newlines consumed: four full lines plus the one inside the block
            // comment gives 5. The input holds 7 newlines in all.
            Assert.Equal(5, semi.lines());
            while (semi.getSemi())
                Assert.NotEqual(0, semi.count);
            Assert.Equal(7, semi.lines());
            Assert.False(new CSemiExp().open("none.cs", Path.GetTempPath()));
        }

        [Fact]
        public void DetectorsTellFunctionsFromKeywordsAndDeclarationsFromStatements()
        {
            // Expected, in order: class header no, f found, if is a keyword and not a function,
            // the declaration of b and c yes, the assignment, increment and using lines no.
            CSemiExp semi = Open("class C {\nvoid f(int a) {\nif (a > 0) {\nint b = 1, c;\ntotal += b;\nb++;\nusing System;");
            CFuncDet functions = new CFuncDet();
            uniVar variables = new uniVar();
            List<string> found = new List<string>();
            while (semi.getSemi())
                found.Add(functions.match(semi) ? functions.name() : variables.match(semi).ToString());
            Assert.Equal(new[] { "False", "f", "False", "True", "False", "False", "False" }, found);
            Assert.False(functions.match(new CSemiExp()));
        }

        [Fact]
        public void OverLimitListTakesOnlyFunctionsPastTheLimits()
        {
            Coracle oracle = new Coracle();
            // Each value sits exactly at a limit or one past it. That shows only values strictly
            // above a limit are listed, on either measure alone.
            oracle.insert("atLimit", 50, 10);
            oracle.insert("longFn", 51, 1);
            oracle.insert("complexFn", 1, 11);
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            // The real console is put back in finally, so later output is not captured even if
            // dispOverLimit throws.
            Console.SetOut(output);
            try
            {
                oracle.dispOverLimit();
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("longFn", output.ToString());
            Assert.Contains("complexFn", output.ToString());
            Assert.DoesNotContain("atLimit", output.ToString());
        }
    }
}
