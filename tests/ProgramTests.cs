/*
 * Runs the built console program under mono, each test in a fresh temporary folder, and checks
 * what it prints and the files it writes. Run uses that folder as the working directory, sends one
 * empty line to standard input, reads all output and requires exit code 0. Lines reads a result
 * file back as UTF-16 text. One test starts from an empty folder; the other builds a two-class
 * corpus and checks the word files, the dictionary and the dataset. Each test deletes its folder
 * only when every assertion before the delete has passed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace TxtDatasetProcessing.Tests
{
    public class ProgramTests
    {
        // tests/bin/<Configuration>/net10.0/ -> src/bin/<Configuration>/net48/
        static readonly string Exe = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "src", "bin",
            new DirectoryInfo(AppContext.BaseDirectory).Parent.Name, "net48", "TxtDatasetProcessing.exe"));

        /// <summary>
        /// start the program under mono in a working folder, press a key for it and return what it printed.
        /// </summary>
        static string Run(string workDir)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Exe + "\"")
            {
                WorkingDirectory = workDir,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            // the program's paths use backslashes, as its expected message shows, and this setting
            // asks mono to map Windows-style separators and name case on its file calls.
            start.Environment["MONO_IOMAP"] = "all";
            using (Process process = Process.Start(start))
            {
                // the program waits for a key before exiting, so one line followed by closing the
                // input lets it finish instead of hanging.
                process.StandardInput.WriteLine();
                process.StandardInput.Close();
                // output is read to the end before waiting, so a full output pipe cannot block the
                // child while the test waits for it.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // a non-zero exit fails the test, even in the run where the stopword list is
                // missing.
                Assert.Equal(0, process.ExitCode);
                return output;
            }
        }

        static string[] Lines(string workDir, string file)
        {
            // the program writes its text as UTF-16, which Encoding.Unicode reads, so line
            // splitting and words compare correctly.
            return File.ReadAllLines(Path.Combine(workDir, file), Encoding.Unicode);
        }

        [Fact]
        public void FirstStartWithoutStopwordListMakesFoldersAndSaysSo()
        {
            // a new unique folder per test keeps runs from seeing each other's files.
            string work = Directory.CreateTempSubdirectory().FullName;

            string output = Run(work);

            foreach (string folder in new[] { "data", "in", "out", "Dictionary" })
                Assert.True(Directory.Exists(Path.Combine(work, folder)), folder);
            Assert.Contains("Can not found file '.\\data\\stopword.txt'", output);
            // without a stopword list the program stops before building the dataset.
            Assert.False(File.Exists(Path.Combine(work, "Dictionary", "Dataset.dat")));
            Directory.Delete(work, true);
        }

        [Fact]
        public void CorpusOfTwoClassesGivesWordFilesDictionaryAndDataset()
        {
            string work = Directory.CreateTempSubdirectory().FullName;
            Directory.CreateDirectory(Path.Combine(work, "data"));
            Directory.CreateDirectory(Path.Combine(work, "in", "Talk"));
            Directory.CreateDirectory(Path.Combine(work, "in", "Sport"));
            File.WriteAllText(Path.Combine(work, "data", "stopword.txt"), "the\non\n");
            // "The" matches the stopword once lowercased; "4" and "," split words and are dropped;
            // the last word of each line is kept.
            File.WriteAllText(Path.Combine(work, "in", "Talk", "t1.txt"), "The cat SAT on the mat\nCat4dog,cat\n");
            File.WriteAllText(Path.Combine(work, "in", "Talk", "t2.txt"), "Dog run\n");
            File.WriteAllText(Path.Combine(work, "in", "Sport", "s1.txt"), "Ball.ball the goal\n");

            string output = Run(work);

            Assert.Contains(">>>> Processing Class: Talk <<o>>", output);
            // "The", "on" and "the" are dropped, and "Cat4dog,cat" becomes cat dog cat, giving six
            // words, each followed by one space.
            Assert.Equal("cat sat mat cat dog cat ", File.ReadAllText(Path.Combine(work, "out", "t1.rsw"), Encoding.Unicode));
            // .bow keeps each distinct word once in first-seen order, while .wrd keeps every word
            // in order.
            Assert.Equal(new[] { "cat", "sat", "mat", "dog" }, Lines(work, Path.Combine("out", "t1.bow")));
            Assert.Equal(new[] { "cat", "sat", "mat", "cat", "dog", "cat" }, Lines(work, Path.Combine("out", "t1.wrd")));
            string[] dictionary = Lines(work, Path.Combine("Dictionary", "Bows.dic"));
            // the dictionary's order is not checked, only that it is the union of the words from
            // all three files, seven in total.
            Assert.Equal(new[] { "ball", "cat", "dog", "goal", "mat", "run", "sat" }, dictionary.OrderBy(w => w, StringComparer.Ordinal));
            // Rows and columns follow directory order, so each row is read back as its class and
            // the non-zero count of each word, by the word's column in Bows.dic.
            string[] rows = Lines(work, Path.Combine("Dictionary", "Dataset.dat")).Select(row =>
            {
                string[] fields = row.Split(' ');
                Assert.Equal(dictionary.Length + 1, fields.Length);
                return fields[0] + string.Concat(dictionary.Select((word, i) => fields[i + 1] == "0" ? "" : " " + word + "=" + fields[i + 1])
                    .OrderBy(s => s, StringComparer.Ordinal));
            }).OrderBy(s => s, StringComparer.Ordinal).ToArray();
            // s1 gives ball, ball and goal after "the" is dropped, so ball=2 and goal=1.
            Assert.Equal(new[] { "Sport ball=2 goal=1", "Talk cat=3 dog=1 mat=1 sat=1", "Talk dog=1 run=1" }, rows);
            Directory.Delete(work, true);
        }
    }
}
