/*
 * Runs the compiled analyzer as a child process against sample sources written to a fresh
 * temporary folder, then checks its console text and XML reports. MakeSamples creates the input
 * tree, Run launches the program with that tree as its working directory and returns its
 * normalized output, and Section cuts that output down to one file's report. Each test builds its
 * own folder, so XML files written by one run never show up in another test's input.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace StylyzerTests
{
    /// <summary>
    /// Runs the built program in its own process, as a user would, since Coracle keeps its results
    /// in static fields across calls.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// One source with a prologue comment block, a field, a loop with a branch and a second
        /// short method, so the analyzer has at least one value to report for every measure.
        /// </summary>
        const string Hello =
            "/////////////////////////////\n" +
            "// Hello.cs - greets\n" +
            "// Language: C#\n" +
            "// Platform: Linux\n" +
            "// Author: Ann Lee\n" +
            "/////////////////////////////\n" +
            "/*\n" +
            " * Module Operations:\n" +
            " * Maintenance History:\n" +
            " */\n" +
            "using System;\n" +
            "\n" +
            "namespace Demo\n" +
            "{\n" +
            "    class Hello\n" +
            "    {\n" +
            "        static int count = 0;\n" +
            "\n" +
            "        static void Main(string[] args)\n" +
            "        {\n" +
            "            int total = 0;\n" +
            "            for (int i = 0; i < args.Length; i++)\n" +
            "            {\n" +
            "                if (args[i] == \"x;\")\n" +
            "                    total += 2;\n" +
            "            }\n" +
            "            count++;\n" +
            "        }\n" +
            "\n" +
            "        int Twice(int x)\n" +
            "        {\n" +
            "            return x * 2;\n" +
            "        }\n" +
            "    }\n" +
            "}\n";

        // Eight if and three while give complexity 12 over 14 lines.
        static readonly string Busy =
            "class B\n{\n    void Busy(int n)\n    {\n" +
            string.Concat(Enumerable.Range(0, 11).Select(k => "        " + (k < 8 ? "if" : "while") + " (n > " + k + ") n--;\n")) +
            "    }\n}\n";

        /// <summary>
        /// Each call returns a new, unique folder holding samples/Hello.cs and samples/A.B.cs. The
        /// dotted name lets a test check that only the final extension is replaced when the report
        /// is named.
        /// </summary>
        static string MakeSamples()
        {
            string root = Directory.CreateTempSubdirectory("stylyzer").FullName;
            Directory.CreateDirectory(Path.Combine(root, "samples"));
            File.WriteAllText(Path.Combine(root, "samples", "Hello.cs"), Hello);
            File.WriteAllText(Path.Combine(root, "samples", "A.B.cs"), Busy);
            return root;
        }

        static string Run(string dir, params string[] args)
        {
            var start = new ProcessStartInfo("dotnet") { WorkingDirectory = dir, RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "stylyzer.dll"));
            foreach (string arg in args)
                start.ArgumentList.Add(arg);
            using (Process process = Process.Start(start))
            {
                // Reading all of stdout before WaitForExit keeps the child from blocking on a full
                // pipe. Removing carriage returns lets the assertions use plain \n on every
                // platform.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output.Replace("\r", "");
            }
        }

        // The part of the output that reports on one file.
        static string Section(string output, string file)
        {
            // A report runs from its own heading to the next heading, or to the end of the output
            // for the last file.
            int start = output.IndexOf("Analyzing file " + file);
            int end = output.IndexOf("Analyzing file", start + 1);
            return output.Substring(start, (end < 0 ? output.Length : end) - start);
        }

        [Fact]
        public void HelpAndQuestionMarkPrintUsage()
        {
            // Run in the temp folder, since printing usage needs no sources.
            foreach (string arg in new[] { "help", "?" })
                Assert.Contains("specify the path and file pattern", Run(Path.GetTempPath(), arg));
        }

        [Fact]
        public void ArgumentsAreSplitAndBadOnesRefused()
        {
            string root = MakeSamples();
            // A bare "/" gives path "/" and the default *.cs pattern. No arguments, a non-.cs
            // pattern and an unknown switch are all refused. A folder that does not exist gets
            // past parsing but fails when it is processed.
            Assert.Contains("path: /\n  pattern: *.cs", Run(root, "/"));
            Assert.Contains("invalid command line arguments", Run(root));
            Assert.Contains("invalid command line arguments", Run(root, "samples/*.txt"));
            Assert.Contains("invalid command line arguments", Run(root, "samples/*.cs", "/list"));
            Assert.Contains("could not perform the requested operation", Run(root, "missing/*.cs"));
        }

        [Fact]
        public void AnalysesEachFileOfARelativeFolder()
        {
            // Main spans from its signature to its closing brace, 10 lines. Its complexity is 1,
            // plus 1 for the for loop and 1 for the if, giving 3.
            string hello = Section(Run(MakeSamples(), "samples/*.cs"), "Hello.cs");
            foreach (string extract in new[] { "Language: C#", "Platform: Linux", "Author: Ann Lee",
                "Manual Information present", "Maintainanace Information present",
                "largest function is Main and size is 10 lines", "most complex function is Main and complexity is 3",
                "no of unique variable names: 2", "no of identifier names: 21", "total lines in file: 35",
                "total comments: 1", "total expressions: 4", "number of lexical scopes: 5" })
                Assert.Contains(extract, hello);
            // The function table lists name, size and complexity in that order. Twice is four
            // lines with no branches, so its complexity is 1.
            Assert.Matches(@"Main\s+10\s+3\s+Twice\s+4\s+1\s", hello);
            // Identifiers are listed only when /ident is given.
            Assert.DoesNotContain("listing all identifiers", hello);
        }

        [Fact]
        public void WritesAnXmlReportPerFile()
        {
            string root = MakeSamples();
            // The *.* pattern still covers both .cs files, and no .xml files exist yet. Reports
            // are written next to their sources.
            Run(root, "samples/*.*");
            Assert.True(File.Exists(Path.Combine(root, "samples", "A.B.xml")));
            XElement file = XElement.Load(Path.Combine(root, "samples", "Hello.xml"));
            Assert.Contains("Author: Ann Lee", (string)file.Element("prologue").Element("prologueData"));
            Assert.Equal(new[] { "Main", "Twice" }, file.Element("functionInfo").Elements().Select(e => e.Value));
            XElement other = file.Element("otherInfo");
            // The otherInfo children are compared in order, so reordering them in the writer fails
            // this test.
            Assert.Equal(new[] { "uniqueVariables", "allIdentifiers", "totalFileLines", "totalComments", "totalLexicalScopes" },
                other.Elements().Select(e => e.Name.LocalName));
            Assert.Equal("35", (string)other.Element("totalFileLines"));
            Assert.Equal("5", (string)other.Element("totalLexicalScopes"));
        }

        [Fact]
        public void IdentListsIdentifiersWithTheirCounts()
        {
            // Trace for i: it is declared, compared, incremented and used as an index, which gives
            // 4. The trailing space stops "i: 4" from also matching a longer count such as 41.
            string hello = Section(Run(MakeSamples(), "samples/*.cs", "/ident"), "Hello.cs");
            Assert.Contains("now listing all identifiers", hello);
            foreach (string count in new[] { "args: 3 ", "i: 4 ", "total: 2 ", "count: 2 " })
                Assert.Contains(count, hello);
        }

        [Fact]
        public void EndsWithTheFunctionsOverTheLimits()
        {
            string output = Run(MakeSamples(), "samples/*.cs");
            // Only the text after the closing heading is checked. Main, at 10 lines and complexity
            // 3, stays under the limits; Busy goes past the complexity limit.
            string list = output.Substring(output.IndexOf("function exceeding limit"));
            Assert.Matches(@"Busy\s+14\s+12", list);
            Assert.DoesNotContain("Main", list);
        }
    }
}
