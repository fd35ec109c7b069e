/*
 * These are end-to-end checks of the exporter program, each run with mono in a fresh WorkFolder
 * and driven by a menu option passed as its argument. The tests check that option 1 writes a JSON
 * file per screen folder and language under Translations, and that option 2 copies those files
 * into StaticContent. They also check that option 3 writes the StaticContent.xml index, that
 * option 4 does all three, and that an unknown value prints an error. Each test seeds SQLite
 * through Execute, runs the program and inspects the files it leaves behind.
 */
namespace Translator.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    using Newtonsoft.Json.Linq;

    using Xunit;

    public class ExporterTests
    {
        /// <summary>
        /// en and pt are active and fr is not; the no-language test relies on an inactive row alone
        /// giving zero active languages.
        /// </summary>
        private const string Languages = "INSERT INTO Language (Code, IsActive) VALUES ('en', 1), ('pt', 1), ('fr', 0);";

        /// <summary>
        /// One sentence in both active languages; the dotted screen code 30.ASSET.MANAGEMENT is
        /// read back from the folder path Translations/30/ASSET/MANAGEMENT.
        /// </summary>
        private const string SaveButton =
            "INSERT INTO SentenceExtraction (ScreenCode, SentenceCode, LanguageCode, ElementLabel, HelpText, Tooltip) VALUES " +
            "('30.ASSET.MANAGEMENT', 'SAVE', 'en', 'Save', 'Saves the asset', 'Save (Ctrl+S)'), " +
            "('30.ASSET.MANAGEMENT', 'SAVE', 'pt', 'Gravar', 'Grava o ativo', 'Gravar (Ctrl+S)');";

        /// <summary>
        /// Parses one exported JSON array and keys its objects by SentenceCode; ToDictionary throws
        /// on a repeated code, so a duplicate entry in a file fails the test.
        /// </summary>
        private static Dictionary<string, JObject> ReadJson(WorkFolder work, params string[] parts)
        {
            return JArray.Parse(File.ReadAllText(work.PathOf(parts))).Cast<JObject>().ToDictionary(s => (string)s["SentenceCode"]);
        }

        [Fact]
        public void Option1WritesOneJsonFilePerScreenAndLanguageAndKeepsTheEntriesOfTheLastExport()
        {
            using (WorkFolder work = new WorkFolder())
            {
                // These rows cover other folder mappings: P_ORDERS is expected under P/ORDERS,
                // while the Dynamic and P_CP_BILLING rows are expected under MOD/SCREEN and
                // P/INVOICE, folders taken from their sentence codes. Texts from LovHelpText,
                // ValidationMessages and ProcedureProfileElement are expected under the keys
                // HelpText and Label.
                work.Execute(Languages + SaveButton +
                    "INSERT INTO SentenceExtraction (ScreenCode, SentenceCode, LanguageCode, LovLabel, LovHelpText, ElementLabel, ProcedureProfileElement, ValidationMessages) VALUES " +
                    "('30.ASSET.MANAGEMENT', 'CANCEL', 'en', NULL, NULL, 'Cancel', NULL, NULL), " +
                    "('P_ORDERS', 'P_ORDERS_STATUS', 'en', 'Status', 'The order''s status', NULL, NULL, NULL), " +
                    "('Dynamic', 'MOD_SCREEN_REQUIRED', 'en', NULL, NULL, NULL, NULL, 'Required'), " +
                    "('P_CP_BILLING', 'P_CP_LD_INVOICE', 'en', NULL, NULL, NULL, 'Invoice', NULL);");

                work.Run(WorkFolder.Exporter, "1");

                Dictionary<string, JObject> asset = ReadJson(work, "Translations", "30", "ASSET", "MANAGEMENT", "en.json");
                Assert.Equal(new[] { "Save", "Saves the asset", "Save (Ctrl+S)" }, new[] { (string)asset["SAVE"]["Label"], (string)asset["SAVE"]["HelpText"], (string)asset["SAVE"]["ToolTip"] });
                Assert.Equal("Gravar", (string)ReadJson(work, "Translations", "30", "ASSET", "MANAGEMENT", "pt.json")["SAVE"]["Label"]);
                // The doubled quote in the SQL literal is stored as one apostrophe, and that
                // single apostrophe must come out in the JSON.
                Assert.Equal("The order's status", (string)ReadJson(work, "Translations", "P", "ORDERS", "en.json")["P_ORDERS_STATUS"]["HelpText"]);
                Assert.Equal("Required", (string)ReadJson(work, "Translations", "MOD", "SCREEN", "en.json")["MOD_SCREEN_REQUIRED"]["Label"]);
                Assert.Equal("Invoice", (string)ReadJson(work, "Translations", "P", "INVOICE", "en.json")["P_CP_LD_INVOICE"]["Label"]);
                // P_CP_LD_INVOICE has only an en row, so no pt file may exist for it.
                Assert.False(File.Exists(work.PathOf("Translations", "P", "INVOICE", "pt.json")));

                // For the second export, CANCEL is deleted and the en label of SAVE is changed.
                // The new label must be written, and CANCEL must stay in en.json because the
                // previous file's entries are kept.
                work.Execute("DELETE FROM SentenceExtraction WHERE SentenceCode = 'CANCEL'; UPDATE SentenceExtraction SET ElementLabel = 'Save all' WHERE SentenceCode = 'SAVE' AND LanguageCode = 'en';");
                work.Run(WorkFolder.Exporter, "1");

                asset = ReadJson(work, "Translations", "30", "ASSET", "MANAGEMENT", "en.json");
                Assert.Equal("Save all", (string)asset["SAVE"]["Label"]);
                Assert.Equal("Cancel", (string)asset["CANCEL"]["Label"]);

                // An emptied pt.json is not valid JSON, yet the next export must still rewrite it
                // with the SAVE entry.
                File.WriteAllText(work.PathOf("Translations", "30", "ASSET", "MANAGEMENT", "pt.json"), string.Empty);
                work.Run(WorkFolder.Exporter, "1");

                Assert.Equal("Gravar", (string)ReadJson(work, "Translations", "30", "ASSET", "MANAGEMENT", "pt.json")["SAVE"]["Label"]);
            }
        }

        [Fact]
        public void Option1WithNoActiveLanguageLogsTheError()
        {
            using (WorkFolder work = new WorkFolder())
            {
                // With only an inactive language, the error must appear on stdout and in the
                // single file under LOGS, and no Translations folder may be created.
                work.Execute("INSERT INTO Language (Code, IsActive) VALUES ('fr', 0);");

                string output = work.Run(WorkFolder.Exporter, "1").Item1;

                Assert.Contains("[ERROR]", output);
                Assert.Contains("NO ACTIVE LANGUAGES FOUND", output);
                Assert.Contains("NO ACTIVE LANGUAGES FOUND", File.ReadAllText(Directory.GetFiles(work.PathOf("LOGS")).Single()));
                Assert.False(Directory.Exists(work.PathOf("Translations")));
            }
        }

        [Fact]
        public void Option2CopiesTheTranslationsIntoTheStaticContentOfTheServers()
        {
            using (WorkFolder work = new WorkFolder())
            {
                work.Execute(Languages + SaveButton);
                // Option 2 copies what a prior option 1 wrote, and the copy must match its source
                // text exactly.
                work.Run(WorkFolder.Exporter, "1");

                work.Run(WorkFolder.Exporter, "2");

                Assert.Equal(File.ReadAllText(work.PathOf("Translations", "30", "ASSET", "MANAGEMENT", "pt.json")), File.ReadAllText(work.PathOf("StaticContent", "Translations", "30", "ASSET", "MANAGEMENT", "pt.json")));
            }
        }

        [Fact]
        public void Option3IndexesTheStaticFilesByRelativeNameWithTheirVersions()
        {
            using (WorkFolder work = new WorkFolder())
            {
                Directory.CreateDirectory(work.PathOf("StaticContent", "css"));
                File.WriteAllText(work.PathOf("StaticContent", "css", "site.css"), "body {}");
                // The .svn folder next to a real file must stay out of the index; Single() below
                // fails if .svn/entries was listed too.
                Directory.CreateDirectory(work.PathOf("StaticContent", ".svn"));
                File.WriteAllText(work.PathOf("StaticContent", ".svn", "entries"), "1");

                work.Run(WorkFolder.Exporter, "3");

                XElement file = XDocument.Load(work.PathOf("StaticContent", "StaticContent.xml")).Descendants("FileInformation").Single();
                Assert.Equal(Path.Combine("css", "site.css"), file.Element("Name").Value);
                // The expected version is the file's last write time in ticks, as decimal text,
                // and the name is relative to StaticContent with the platform separator.
                Assert.Equal(File.GetLastWriteTime(work.PathOf("StaticContent", "css", "site.css")).Ticks.ToString(), file.Element("Version").Value);
            }
        }

        [Fact]
        public void Option4ExportsCopiesAndIndexesInOneRun()
        {
            using (WorkFolder work = new WorkFolder())
            {
                work.Execute(Languages + SaveButton);

                // Starting from an empty StaticContent, the index must list exactly the two copied
                // JSON files, en before pt.
                work.Run(WorkFolder.Exporter, "4");

                Assert.Equal("Gravar", (string)ReadJson(work, "StaticContent", "Translations", "30", "ASSET", "MANAGEMENT", "pt.json")["SAVE"]["Label"]);
                string[] indexed = XDocument.Load(work.PathOf("StaticContent", "StaticContent.xml")).Descendants("Name").Select(n => n.Value).ToArray();
                Assert.Equal(new[] { Path.Combine("Translations", "30", "ASSET", "MANAGEMENT", "en.json"), Path.Combine("Translations", "30", "ASSET", "MANAGEMENT", "pt.json") }, indexed);
            }
        }

        [Fact]
        public void AWrongOptionPrintsIncorrectValue()
        {
            using (WorkFolder work = new WorkFolder())
            {
                // With an argument and no keys typed, the program must print the message and exit
                // within WorkFolder's 60-second limit.
                Assert.Contains("Incorrect value inserted!", work.Run(WorkFolder.Exporter, "9").Item1);
            }
        }

        [Fact]
        public void TheMenuRunsInATerminalUntilEscape()
        {
            using (WorkFolder work = new WorkFolder())
            {
                string screen = work.RunMenu("x\u001b").Item1;

                Assert.Contains("Sentence Export Menu:", screen);
                Assert.Contains("Incorrect value inserted!", screen);
            }
        }
    }
}
