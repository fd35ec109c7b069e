/*
 * These are end-to-end checks of the Global Sentences importer, which takes one or more .gg paths
 * as arguments and imports them in order. The tests expect a Success! line for each file that
 * commits and the errors of the others on stderr. They then query translator.db directly to see
 * which rows each file left behind.
 */
namespace Translator.Tests
{
    using System;
    using System.IO;
    using System.Linq;

    using Newtonsoft.Json.Linq;

    using Xunit;

    public class ImporterTests
    {
        [Fact]
        public void TwoFilesInOneRunWriteTheirRowsTheSecondReplacingARowOfTheFirst()
        {
            using (WorkFolder work = new WorkFolder())
            {
                // Both files hold the key screen S, sentence A, language en, so INSERT OR REPLACE
                // keeps one row with the later label: two rows in all, not three.
                File.WriteAllText(work.PathOf("first.gg"), "[{\"ScreenCode\":\"S\",\"SentenceCode\":\"A\",\"LanguageCode\":\"en\",\"ElementLabel\":\"Old\"},{\"ScreenCode\":\"S\",\"SentenceCode\":\"B\",\"LanguageCode\":\"en\",\"Tooltip\":\"Tip\"}]");
                File.WriteAllText(work.PathOf("second.gg"), "[{\"ScreenCode\":\"S\",\"SentenceCode\":\"A\",\"LanguageCode\":\"en\",\"ElementLabel\":\"New\"}]");

                string output = work.Run(WorkFolder.Importer, "first.gg", "second.gg").Item1;

                Assert.Equal(2, output.Split('\n').Count(line => line.Trim() == "Success!"));
                // SQLite's COUNT comes back from ExecuteScalar as a long, hence 2L.
                Assert.Equal(2L, work.Execute("SELECT COUNT(*) FROM SentenceExtraction"));
                Assert.Equal("New", work.Execute("SELECT ElementLabel FROM SentenceExtraction WHERE SentenceCode = 'A'"));
                Assert.Equal("Tip", work.Execute("SELECT Tooltip FROM SentenceExtraction WHERE SentenceCode = 'B'"));
            }
        }

        [Fact]
        public void FilesThatFailPrintTheirErrorsImportNothingAndTheNextFileStillImports()
        {
            using (WorkFolder work = new WorkFolder())
            {
                File.WriteAllText(work.PathOf("text.gg"), "not json");
                // In half.gg, the second object has no ScreenCode, so its insert fails on NOT NULL
                // after the first row went in. The uncommitted transaction is rolled back on
                // dispose, so S/A is not kept either.
                File.WriteAllText(work.PathOf("half.gg"), "[{\"ScreenCode\":\"S\",\"SentenceCode\":\"A\",\"LanguageCode\":\"en\"},{\"SentenceCode\":\"B\",\"LanguageCode\":\"en\"}]");
                File.WriteAllText(work.PathOf("good.gg"), "[{\"ScreenCode\":\"S\",\"SentenceCode\":\"C\",\"LanguageCode\":\"en\"}]");

                // missing.gg does not exist and text.gg is not JSON; each failure is printed and
                // the run goes on to the next path, leaving only good.gg's C row.
                Tuple<string, string> output = work.Run(WorkFolder.Importer, "missing.gg", "text.gg", "half.gg", "good.gg");

                Assert.Contains("missing.gg", output.Item2);
                Assert.Contains("Unexpected character", output.Item2);
                Assert.Contains("NOT NULL", output.Item2);
                Assert.EndsWith("Importing: good.gg\nSuccess!", output.Item1.Trim());
                Assert.Equal(1, output.Item1.Split('\n').Count(line => line.Trim() == "Success!"));
                Assert.Equal("C", work.Execute("SELECT group_concat(SentenceCode) FROM SentenceExtraction"));
            }
        }

        [Fact]
        public void NoArgumentPrintsTheUsage()
        {
            using (WorkFolder work = new WorkFolder())
            {
                // With no path at all, the program prints its usage line instead of importing.
                Assert.Contains("Usage: Translator.GlobalSentenceImporter file_path", work.Run(WorkFolder.Importer).Item1);
            }
        }

        [Fact]
        public void TheExampleImportedReachesTheExportersJson()
        {
            using (WorkFolder work = new WorkFolder())
            {
                work.Execute("INSERT INTO Language (Code, IsActive) VALUES ('en', 1), ('pt', 1);");

                // The example.gg next to the importer is imported and then exported with option 1.
                // The pt file of 30.ASSET.MANAGEMENT must then hold exactly one entry, whose
                // Tooltip column appears under the key ToolTip.
                work.Run(WorkFolder.Importer, Path.Combine(WorkFolder.Root, "Translator.GlobalSentenceImporter", "example.gg"));
                work.Run(WorkFolder.Exporter, "1");

                JObject save = (JObject)JArray.Parse(File.ReadAllText(work.PathOf("Translations", "30", "ASSET", "MANAGEMENT", "pt.json"))).Single();
                Assert.Equal("Gravar", (string)save["Label"]);
                Assert.Equal("Gravar (Ctrl+S)", (string)save["ToolTip"]);
            }
        }
    }
}
