/*
 * Exports translation sentences from the repositories into per-screen, per-language JSON files
 * under a local Translations folder. It then pushes those files to the static content share of
 * remote servers and writes a static content map file that lists files with a version stamp. Main
 * runs one option taken from the first argument, or loops over a console menu. GenerateJson fills
 * the local folder, CopyJsonToServers copies it through administrative UNC paths built by
 * getPathForSpecificServer, and GenerateStaticContentXML scans the first Admin front-end server,
 * writes the map there and copies it to the other servers. The server list is fetched from the
 * configuration service and cached in a static field, and the log file name is fixed at the first
 * log call so one run writes to a single file; most failures are caught per item, logged through
 * WriteLog and the Windows event log, and the batch goes on.
 */
namespace Fenlalio.Translations.Exporter
{
    #region NameSpaces

    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Text;

    using Fenlalio.Translator.Entities.Core;

    using Newtonsoft.Json;

    using Fenlalio.CommonLibrary.BusinessTransactions;
    using Fenlalio.CommonLibrary.Collections;
    using Fenlalio.CommonLibrary.Common;
    using Fenlalio.CommonLibrary.Entities;
    using Fenlalio.CommonLibrary.IO;
    using Fenlalio.CommonLibrary.Services.Contracts.Configuration;

    #endregion NameSpaces

    #region Class

    /// <summary>
    /// Contains the exporter sentences functionalities.
    /// </summary>
    public class Program
    {
        /// <summary> 
        /// Static content path.
        /// </summary>
        private static string staticContentPath = ConfigurationManager.AppSettings["StaticContentPath"];

        /// <summary> 
        /// Static content XML file path.
        /// </summary>
        private static string StaticContentXMLFilePath = ConfigurationManager.AppSettings["StaticContentXMLFilePath"];

        /// <summary> 
        /// Static content XML path.
        /// </summary>
        private static string StaticContentXMLPath = ConfigurationManager.AppSettings["StaticContentXMLPath"];
        
        /// <summary> 
        /// Work with this to help export.
        /// </summary>
        private static string fileHelper = Path.Combine(Directory.GetCurrentDirectory(), "helper.txt");

        /// <summary> 
        /// Work with this to help export.
        /// </summary>
        private static string translationsDirectoryHelper = Path.Combine(Directory.GetCurrentDirectory(), "Translations");

        /// <summary> 
        /// User Translations Path.
        /// </summary>
        private static string translationsPath = Path.Combine(ConfigurationManager.AppSettings["StaticContentPath"], "Translations");

        /// <summary> 
        /// Validates if those sentences should be writted on console.
        /// </summary>
        private static bool verboseMode = Convert.ToBoolean(ConfigurationManager.AppSettings["VerboseMode"]);

        /// <summary> 
        /// Stores all deployedServers from a node.
        /// </summary>
        private static CustomList<GetDeployedApplicationInfoQueryResultSetDataContract> _deployedServers = null;

        #region Getters and Setters

        /// <summary> 
        /// Gets all deployed server within a node.
        /// </summary>
        public static CustomList<GetDeployedApplicationInfoQueryResultSetDataContract> DeployedServers
        {
            // Loads the deployed applications through the configuration service on first read and
            // keeps them in _deployedServers for the rest of the process.
            get
            {
                // When the service answers with a null or empty result nothing is cached, so this
                // stays null and each later read calls the service again; callers check for null
                // and a zero count before looping.
                if (Program._deployedServers == null)
                {
                    // The client is disposed when the using block ends, after the items have been
                    // taken from the response; the request carries a business transaction built by
                    // CreateBusinessTransaction.
                    using (ConfigurationServiceClient configurationServiceClient = new ConfigurationServiceClient())
                    {
                        GetDeployedApplicationInfoRequestMessage getDeployedApplicationInfoRequestMessage = new GetDeployedApplicationInfoRequestMessage(CreateBusinessTransaction());
                        GetDeployedApplicationInfoResponseMessage getDeployedApplicationInfoResponseMessage = configurationServiceClient.GetDeployedApplicationInfo(getDeployedApplicationInfoRequestMessage);

                        // Both a null QueryResult and a zero Count leave the cache unset, so an
                        // empty answer is never stored as a loaded list.
                        if (getDeployedApplicationInfoResponseMessage.QueryResult != null && getDeployedApplicationInfoResponseMessage.QueryResult.Count > 0)
                        {
                            Program._deployedServers = getDeployedApplicationInfoResponseMessage.QueryResult.Items;
                        }
                    }
                }

                return Program._deployedServers;
            }
        }

        /// <summary>
        /// Validates if the log was already set.
        /// </summary>
        private static bool LogDateTimeWasSet = false;

        /// <summary>
        /// Stores the DateTime of the log.
        /// </summary>
        private static DateTime logDatetime { get; set; }

        /// <summary>
        /// Defines the log datetime time.
        /// </summary>
        public static DateTime LogDateTime
        {
            // The first read stamps the current local time and raises LogDateTimeWasSet; every
            // later read returns that same value, which is why all WriteLog calls in one run
            // append to the one file whose name holds that first time.
            get
            {
                if (LogDateTimeWasSet == false)
                {
                    logDatetime = DateTime.Now;
                    LogDateTimeWasSet = true;
                }

                return logDatetime;
            }
        }

        #endregion

        /// <summary>
        /// Checks the required configurations.
        /// </summary>
        private static void CheckConfigurations()
        {
            // Runs first in Main, so a failed check throws before any file or server is touched;
            // Main's catch logs it, writes it to the event log, and the program ends.
            if (string.IsNullOrEmpty(translationsPath))
            {
                throw new Exception("No Client Translations Path Defined");
            }
        }

        /// <summary>
        /// Displays the option menu.
        /// </summary>
        public static ConsoleKeyInfo DisplayMenu()
        {
            // The menu is printed again on each pass of Main's loop; ReadKey(false) echoes the
            // key, and the console is cleared right after so the chosen option's log lines start
            // on a clean screen.
            Console.WriteLine("Sentence Export Menu:");
            Console.WriteLine();
            Console.WriteLine("\t1. Generate Json              ");
            Console.WriteLine("\t2. Copy To Servers            ");
            Console.WriteLine("\t3. Generate Static Content XML");
            Console.WriteLine("\t4. All (1. + 2. + 3.)         ");
            Console.WriteLine("\t5. Exit                       ");
            Console.WriteLine();
            Console.WriteLine("Option: ");
            ConsoleKeyInfo key = Console.ReadKey(false);
            Console.Clear();
            return key;
        }

        /// <summary>
        /// Generic 'Main' method that fires the application.
        /// </summary>
        /// <param name="args">Collection of received parameters.</param>
        public static void Main(string[] args)
        {
            try
            {
                // Method responsible for call the verification of the keys.
                Program.CheckConfigurations();

                //If the file does not exist, it creates a new one
                if (!File.Exists(fileHelper))
                {
                    // CreateText returns an open writer, which is closed at once so the file is
                    // left empty and not held open; GenerateJson later overwrites it with the UTC
                    // time of its last run.
                    File.CreateText(fileHelper).Close();
                }

                // lastExportDate starts at DateTime's default, the earliest value it can hold, so
                // any file write time compares as later unless a date string is parsed below; date
                // and lastExportDate are passed unchanged to every option.
                DateTime lastExportDate = new DateTime();

                //Gets the last export date.
                string date = "";

                // DateTime.Parse reads the text in the current culture and throws FormatException
                // on text it cannot read, which Main's catch would log before the run ends.
                if (date.Length > 0)
                {
                    lastExportDate = DateTime.Parse(date);
                }

                // With no arguments the menu repeats until Escape is pressed; with arguments only
                // args[0] is used and one option runs, for example a first argument of "4" runs
                // the three export steps back to back with no menu.
                if (args.Length == 0)
                {
                    ConsoleKeyInfo key;
                    do
                    {
                        // Escape also passes through Options before the loop test, and since its
                        // KeyChar is not a menu digit it prints the invalid-value message once
                        // before the loop ends. Any exception leaving an option is caught outside
                        // the loop, so it ends the menu as well.
                        key = DisplayMenu();
                        Options(key.KeyChar.ToString(), date, lastExportDate);
                    } while (key.Key != ConsoleKey.Escape);
                }
                else
                {
                    Options(args[0], date, lastExportDate);
                }
            }
            catch (Exception ex)
            {
                // Exceptions that reach here, such as a failed configuration check or no active
                // languages in GenerateJson, are logged with their message only; the stack trace
                // goes to the event log under the exporter's source.
                WriteLog("[ERROR][TRANSLATOR {0}]: {1} | MORE DETAILS IN EVENTVIEWER ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), ex.Message);
                EventLog.WriteEntry("Translator.ClientSentenceExporter", string.Format("Error: {0}", ex.Message));
                EventLog.WriteEntry("Translator.ClientSentenceExporter", ex.StackTrace, EventLogEntryType.Error);
            }  
        }

        /// <summary>
        /// Executes a given option.
        /// </summary>
        /// <param name="option">Selected option.</param>
        /// <param name="date">Last Export Date.</param>
        /// <param name="lastExportDate">Last export date with type of DateTime.</param>
        private static void Options(string option, string date, DateTime lastExportDate)
        {
            // Options are matched on whole text, so only the single characters "1" to "5" are
            // recognised; "10" or "a" fall to the default branch.
            switch (option)
            {
                case "1":
                    GenerateJson(date, lastExportDate);
                    break;
                case "2":
                    CopyJsonToServers(date, lastExportDate);
                    break;
                case "3":
                    GenerateStaticContentXML(date, lastExportDate);
                    break;
                // The order matters: JSON is generated locally, then copied into each server's
                // Translations folder under the static content path, and only then is the map
                // built, so it lists the freshly copied files with their new write times.
                case "4":
                    GenerateJson(date, lastExportDate);
                    CopyJsonToServers(date, lastExportDate);
                    GenerateStaticContentXML(date, lastExportDate);
                    break;
                case "5":
                    // Environment.Exit ends the process at once with code 0, so control never
                    // returns to the menu loop.
                    Environment.Exit(0);
                    break;
                default:
                    Console.WriteLine("Incorrect value inserted!");
                    break;
            }
        }

        /// <summary>
        /// Method responsible for generating the static content xml.
        /// </summary>
        /// <param name="date">Last Export Date.</param>
        /// <param name="lastExportDate">Last export date with type of DateTime.</param>
        private static void GenerateStaticContentXML(string date, DateTime lastExportDate)
        {
            WriteLog("[START][TRANSLATOR {0}]: GENERATING FILE \"StaticContent.xml\" ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"));

            // Each read of DeployedServers may call the configuration service while nothing is
            // cached; when the list is null or empty only the start and end lines are logged and
            // no map is written.
            if (Program.DeployedServers != null && Program.DeployedServers.Count > 0)
            {
                // previousDirectory will hold the full path of the map file written for the first
                // Admin front-end server; every later server gets a copy of that file instead of a
                // fresh scan.
                string previousDirectory = string.Empty;
                string mergedDirectory = string.Empty;

                int count = 1;
                foreach (GetDeployedApplicationInfoQueryResultSetDataContract deployedServer in Program.DeployedServers)
                {
                    try
                    {
                        // mergedDirectory becomes the UNC static content path of the scanned
                        // server, so later entries that resolve to the same share, such as other
                        // applications on the same host with the same path, are skipped.
                        if (mergedDirectory == Program.getPathForSpecificServer(deployedServer.IpAddress, staticContentPath))
                        {
                            continue;
                        }

                        // StaticContentXMLFilePath is a local path on the servers;
                        // getPathForSpecificServer turns it into the same path reached through
                        // that server's administrative drive share.
                        string destinationStaticContentXMLFilePath = Program.getPathForSpecificServer(deployedServer.IpAddress, StaticContentXMLFilePath);

                        if (deployedServer.ClusterName == "Admin" && deployedServer.IsFrontEndApplication)
                        {
                            string destinationTranslationsPath = Program.getPathForSpecificServer(deployedServer.IpAddress, translationsPath);

                            // Only the first Admin front-end server reaching this point has its
                            // whole static content tree scanned; the map is built from the files
                            // found there and written to that server's map path.
                            if (string.IsNullOrEmpty(previousDirectory))
                            {
                                mergedDirectory = Program.getPathForSpecificServer(deployedServer.IpAddress, staticContentPath);
                                // The scan is recursive and takes every file;
                                // CreateDirectoryInformationFile sorts them, skips paths
                                // containing ".svn" and throws on an empty list, in which case
                                // this server is logged as failed and previousDirectory stays
                                // unset.
                                string[] arrayDirectory = Directory.GetFiles(mergedDirectory, "*.*", SearchOption.AllDirectories);
                                Program.CreateDirectoryInformationFile(destinationStaticContentXMLFilePath, mergedDirectory, arrayDirectory);
                                previousDirectory = destinationStaticContentXMLFilePath;
                            }
                            else
                            {
                                // Later Admin front-end servers receive a byte copy of the first
                                // map, overwriting any file already at their map path.
                                WriteLog("[TRANSLATOR {0}]: COPYING FILE {1} TO {2} ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), previousDirectory, destinationStaticContentXMLFilePath);
                                File.Copy(previousDirectory, destinationStaticContentXMLFilePath, true);
                            }
                        }
                        else
                        {
                            // Precondition: an Admin front-end server must appear earlier in the
                            // list, because previousDirectory only holds a map path once one was
                            // scanned; before that it is still empty, File.Copy throws, and the
                            // catch below logs that server.
                            WriteLog("[TRANSLATOR {0}]: COPYING FILE {1} TO {2} ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), previousDirectory, destinationStaticContentXMLFilePath);
                            File.Copy(previousDirectory, destinationStaticContentXMLFilePath, true);
                        }

                        count++;
                    }
                    catch (Exception ex)
                    {
                        // A failing server is logged and the loop moves to the next one, so one
                        // unreachable share does not stop the others.
                        WriteLog("[ERROR][TRANSLATOR {0}]: {1} | MORE DETAILS IN EVENTVIEWER ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), ex.Message);
                        EventLog.WriteEntry("Translator.ClientSentenceExporter.gen", ex.StackTrace, EventLogEntryType.Error);
                    }
                }
            }

            WriteLog("[END][TRANSLATOR {0}]: \"StaticContent.xml\" SUCCESSFULLY GENERATED!", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"));
        }

        /// <summary>
        /// Method responsible for copying generated json to the servers.
        /// </summary>
        /// <param name="date">Last Export Date.</param>
        /// <param name="lastExportDate">Last export date with type of DateTime.</param>
        private static void CopyJsonToServers(string date, DateTime lastExportDate)
        {
            WriteLog("[START][TRANSLATOR {0}]: COPYING JSON FILES TO SERVERS ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"));

            // Same guard as in GenerateStaticContentXML: with a null or empty server list only the
            // start and end lines are logged.
            if (Program.DeployedServers != null && Program.DeployedServers.Count > 0)
            {
                string previousDirectory = string.Empty;
                string mergedDirectory = string.Empty;

                int count = 1;
                foreach (GetDeployedApplicationInfoQueryResultSetDataContract deployedServer in Program.DeployedServers)
                {
                    try
                    {
                        // The log line names the cluster, not the address, so servers of one
                        // cluster print the same text.
                        WriteLog("[STEP][TRANSLATOR {0}]: PERFORMING CHANGES IN SERVER: {1} ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), deployedServer.ClusterName);

                        if (mergedDirectory == Program.getPathForSpecificServer(deployedServer.IpAddress, staticContentPath))
                        {
                            continue;
                        }

                        // Only Admin front-end servers receive translation files; every other
                        // entry is logged and passed over.
                        if (deployedServer.ClusterName == "Admin" && deployedServer.IsFrontEndApplication)
                        {
                            string destinationStaticContentXMLFilePath = Program.getPathForSpecificServer(deployedServer.IpAddress, StaticContentXMLFilePath);

                            string destinationTranslationsPath = Program.getPathForSpecificServer(deployedServer.IpAddress, translationsPath);

                            // With no date, the whole local Translations folder, every file and
                            // not only JSON, is copied over with CopyAll, overwriting files of the
                            // same name.
                            if (date.Length == 0)
                            {
                                CopyAll(translationsDirectoryHelper, destinationTranslationsPath);
                            }
                            else
                            {
                                string destinationStaticContentPath = Program.getPathForSpecificServer(deployedServer.IpAddress, translationsPath);
                                // Otherwise the local folder tree is rebuilt on the server first,
                                // because File.Copy does not create missing directories.
                                foreach (string dirPath in Directory.GetDirectories(translationsDirectoryHelper, "*",
                                               SearchOption.AllDirectories))
                                {
                                    try
                                    {
                                        //Create directory  
                                        string path = Path.Combine(destinationStaticContentPath, dirPath.Remove(0, translationsDirectoryHelper.Length + 1));

                                        // The relative part is taken by cutting the local root and
                                        // one separator off the front, so "<cwd>\Translations\A\B"
                                        // becomes "A\B" and is joined to the server's translations
                                        // path; CreateDirectory does nothing for a folder that
                                        // already exists.
                                        Directory.CreateDirectory(path);

                                        WriteLog("[TRANSLATOR {0}]: CREATED DIRECTORY ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"));
                                    }
                                    catch (Exception ex)
                                    {
                                        WriteLog("[ERROR][TRANSLATOR {0}]: {1} | CopyJsonToServers 1 | MORE DETAILS IN EVENTVIEWER ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), ex.Message);
                                        EventLog.WriteEntry("Translator.ClientSentenceExporter", ex.StackTrace, EventLogEntryType.Error);
                                    }
                                }

                                foreach (string newPath in Directory.GetFiles(translationsDirectoryHelper, "*.json",
                                                SearchOption.AllDirectories))
                                {
                                    // Only JSON files written after lastExportDate are sent; a
                                    // file whose time equals it is skipped.
                                    if (File.GetLastWriteTimeUtc(newPath) > lastExportDate)
                                    {
                                        try
                                        {
                                            string path = Path.Combine(destinationStaticContentPath, newPath.Remove(0, translationsDirectoryHelper.Length + 1));
                                            WriteLog("[TRANSLATOR {0}]: COPYING FILE {1} TO {2} ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), newPath, path);
                                            // The copy overwrites an existing file; a failure is
                                            // logged for that one file and the loop continues with
                                            // the next.
                                            File.Copy(newPath, path, true);
                                        }
                                        catch (Exception ex)
                                        {
                                            WriteLog("[ERROR][TRANSLATOR {0}]: {1} | CopyJsonToServers 2 | MORE DETAILS IN EVENTVIEWER ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), ex.Message);
                                            EventLog.WriteEntry("Translator.ClientSentenceExporter", string.Format("Error: {0}", ex.Message));
                                            EventLog.WriteEntry("Translator.ClientSentenceExporter", ex.StackTrace, EventLogEntryType.Error);
                                        }
                                    }
                                }
                            }
                        }

                        count++;
                    }
                    catch (Exception ex)
                    {
                        WriteLog("[ERROR][TRANSLATOR {0}]: {1} | CopyJsonToServers 3 | MORE DETAILS IN EVENTVIEWER ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), ex.Message);
                        EventLog.WriteEntry("Translator.ClientSentenceExporter", ex.StackTrace, EventLogEntryType.Error);
                    }
                }
            }

            WriteLog("[END][TRANSLATOR {0}]: FINISHED COPYING FILES!", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"));
        }

        /// <summary>
        /// Method responsible for generating the json files.
        /// </summary>
        /// <param name="date">Last Export Date.</param>
        /// <param name="lastExportDate">Last export date with type of DateTime.</param>
        private static void GenerateJson(string date, DateTime lastExportDate)
        {
            WriteLog("[START][TRANSLATOR {0}]: GENERATING JSON FILES", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"));
 
            // Clearing removes the subfolders of the local Translations folder, where the screen
            // files live, so old files are not merged into this run; without a date the old files
            // stay and AppendScreenSentencesToFile merges the new sentences into them.
            if (date.Length > 0 && Directory.Exists(translationsDirectoryHelper))
            {
                // Method responsible for clearing all the information in the folder
                ClearDirectories(translationsDirectoryHelper);
            }

            // GET ALL THE ACTIVATED LANGUAGES
            PagedList<GetActiveLanguagesQueryResultSet> activeLanguages = LanguageGenerated.Repository.GetActiveLanguages();

            // CHECK IF ACTIVE LANGUAGES IS NULL OR ACTIVE LANGUAGES COUNT = 0
            if (activeLanguages == null || activeLanguages.Count == 0)
            {
                // This exception is not caught inside GenerateJson, so it reaches Main's catch and
                // ends the run; with option 4 the copy and map steps then do not run.
                throw new Exception("No Active Languages found");
            }

            int currentLanguageCount = 1;
            foreach (GetActiveLanguagesQueryResultSet language in activeLanguages)
            {
                // The counters show progress, for example [2/5] for the second of five active
                // languages.
                WriteLog("[STEP][TRANSLATOR {0}]: CURRENT LANGUAGE: {1} [{2}/{3}]", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), language.Code, currentLanguageCount, activeLanguages.Count);

                try
                {
                    //GET THE SENTENCE EXTRACTION FILTERED BY LANGUAGE CODE
                    EntityList<SentenceExtraction> sentenceExtractions = SentenceExtractionGenerated.Repository.GetSentenceExtractionByLanguageCode(language.Code);

                    // CONVERT THE SENTENCE EXTRACTION TO GetSentencesByLanguageCodeQueryResultSet PAGED LIST
                    PagedList<GetSentencesByLanguageCodeQueryResultSet> allsentencesByLanguage = ConvertToPagedListGetSentencesByLanguageCodeQueryResultSet(sentenceExtractions);

                    // CHECK IF ALLSENTENCESBYLANGUAGE IS NOT NULL AND ALLSENTENCESBYLANGUAGE COUNT > 0
                    if (allsentencesByLanguage != null && allsentencesByLanguage.Count > 0)
                    {
                        // FOREACH IN THE SENTENCES BY LANGUAGE
                        foreach (GetSentencesByLanguageCodeQueryResultSet s in allsentencesByLanguage)
                        {
                            try
                            {
                                // IF SENTENCE SCREEN CODE == DYNAMIC CODE
                                if (s.ScreenCode == "Dynamic")
                                {
                                    // For a "Dynamic" screen the screen is taken from the sentence
                                    // code: its first two underscore-separated parts are joined
                                    // back with "_", so "ABC_DEF_GHI" gives "ABC_DEF". A code with
                                    // no underscore splits into one part and the screen code stays
                                    // "Dynamic"; a null code throws and is logged below.
                                    int total = s.SentenceCode.Split('_').Length;
                                    if (total >= 2)
                                    {
                                        string[] words = s.SentenceCode.Split('_');
                                        int take = 2;

                                        s.ScreenCode = "";
                                        for (int i = 0; i < take; i++)
                                        {
                                            s.ScreenCode += words[i];
                                            // The separator is added after every part but the
                                            // last, so with take = 2 exactly one "_" is written
                                            // between the two parts.
                                            s.ScreenCode += (i + 1 < take ? "_" : "");
                                        }
                                    }
                                }
                                else if (!string.IsNullOrEmpty(s.SentenceCode) && s.ScreenCode.StartsWith(ConfigurationManager.AppSettings["ComposedProcedureProfile"]))
                                {
                                    // Sentences on a composed procedure profile screen get a
                                    // screen code made from their own sentence code with the
                                    // LabelDescriptionSlug setting removed. That setting must be
                                    // non-empty, since string.Replace throws on a null or empty
                                    // old value, which would land in the catch below.
                                    s.ScreenCode = s.SentenceCode.Replace(ConfigurationManager.AppSettings["LabelDescriptionSlug"], string.Empty);
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure here leaves that sentence with its screen code as it
                                // was, and it is still grouped and written below.
                                WriteLog("[ERROR][TRANSLATOR {0}]: {1} | GenerateJson 1 | MORE DETAILS IN EVENTVIEWER ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), ex.Message);
                                EventLog.WriteEntry("Translator.ClientSentenceExporter", ex.StackTrace, EventLogEntryType.Error);
                            }
                        }

                        // AGRUPA AS TRANSLATIONS POR SCREENCODE E LANGUAGECODE
                        foreach (var screens in allsentencesByLanguage.GroupBy(s => new { s.ScreenCode, s.LanguageCode }))
                        {
                            // The anonymous key compares by value, so all sentences with the same
                            // screen and language code fall into one group and one file; a failing
                            // group is logged without stopping the others.
                            try
                            {
                                // ADICIONA OU APENA O FICHEIRO COM AS SENTENCES DO SCREEN
                                AppendScreenSentencesToFile(screens.Key.ScreenCode, screens.Key.LanguageCode, ConvertResultSet(screens.ToList()));
                            }
                            catch (Exception ex)
                            {
                                WriteLog("[ERROR][TRANSLATOR {0}]: {1} | GenerateJson 2 | MORE DETAILS IN EVENTVIEWER ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), ex.Message);
                                EventLog.WriteEntry("Translator.ClientSentenceExporter", ex.StackTrace, EventLogEntryType.Error);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure for one language, such as the repository call throwing, is logged
                    // and the loop goes on to the next language.
                    WriteLog("[ERROR][TRANSLATOR {0}]: {1} | GenerateJson 3 | MORE DETAILS IN EVENTVIEWER ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), ex.Message);
                    EventLog.WriteEntry("Translator.ClientSentenceExporter", ex.StackTrace, EventLogEntryType.Error);
                }

                currentLanguageCount++;
            }

            // Truncating before appending leaves helper.txt holding only the current UTC time in
            // the current culture's format; it is written after every language has been processed,
            // even when some of them failed.
            File.WriteAllText(fileHelper, string.Empty);
            File.AppendAllText(fileHelper, DateTime.UtcNow.ToString());

            WriteLog("[END][TRANSLATOR {0}]: JSON FILES GENERATION COMPLETE", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"));
        }

        /// <summary>
        /// Gets the path for the specific server.
        /// </summary>
        /// <param name="serverIP">Destination server.</param>
        /// <param name="basePath">Base path.</param>
        /// <returns>Static Content Path.</returns>
        private static string getPathForSpecificServer(string serverIP, string basePath)
        {
            #region Behaviour

            /// base path: C:\website
            /// destination server: 172.16.238.111
            /// resultant path: //172.16.238.111\C$\website

            #endregion Behaviour

            string path = Path.GetFullPath(basePath).Substring(Path.GetPathRoot(basePath).Length);
            // The drive letter comes from the root with ":\\" removed, so "D:\" gives the share
            // "D$", and the rest is the full path minus its root: "D:\site\static" with host "srv"
            // becomes "\\srv\D$\site\static". Stripping the root keeps Path.Combine from treating
            // the last part as rooted and dropping the share.
            string drive = Path.GetPathRoot(basePath).Replace(":\\", "");
            return Path.Combine("\\\\" + serverIP, drive + "$", path);
        }

        /// <summary>
        /// Appends/adds the sentences of a given screen to an existing or not json file.
        /// </summary>
        /// <param name="screenCode">Screen code.</param>
        /// <param name="languageCode">Language code.</param>
        /// <param name="sentences">Collection of sentences.</param>
        private static void AppendScreenSentencesToFile(string screenCode, string languageCode, List<SentenceData> sentences)
        {
            try
            {
                // creates a directory, if there is already one, the folder is not created 
                screenCode = screenCode.Trim();
                // Trimming matters because the codes name the folder and the file; stray spaces
                // would produce names that differ from the trimmed ones.
                languageCode = languageCode.Trim();

                List<SentenceData> allSentencesFile = new List<SentenceData>();
                // The folder comes from the screen code and the first sentence's code. An empty
                // sentences list makes FirstOrDefault return null, and that, like a null folder
                // from CreateDirectoryIfNeeded, throws here and is logged by the outer catch
                // without any file being written.
                string screenPath = CreateDirectoryIfNeeded(screenCode, sentences.FirstOrDefault().SentenceCode.Trim(), languageCode);
                // The file is named after the language inside the screen folder, for example
                // "<screen folder>\en.json".
                string screenCodePath = string.Format("{0}{1}{2}.json", screenPath.Trim(), Path.DirectorySeparatorChar, languageCode.Trim());
                if (File.Exists(screenCodePath))
                {
                    WriteLog("[TRANSLATOR {0}]: READING FILE: {1}", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), screenCodePath);
                    try
                    {
                        // Existing entries are read back so that sentences already in the file but
                        // absent from this run are kept; on a parse failure, or an empty file that
                        // reads as null, the list stays empty and the file is rebuilt from this
                        // run's sentences alone.
                        allSentencesFile = JsonConvert.DeserializeObject<List<SentenceData>>(File.ReadAllText(screenCodePath), new JsonSerializerSettings
                        {
                            NullValueHandling = NullValueHandling.Ignore
                        }) ?? new List<SentenceData>();
                    }
                    catch (Exception ex)
                    {
                        WriteLog("[WARNING][TRANSLATOR {0}]: {1} | FILE WILL BE REPLACED ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), ex.Message);
                        EventLog.WriteEntry("Translator.ClientSentenceExporter", string.Format("Could not parse JSON from file: {0}\n\nFile will be replace by a new one.\n\nException:\n\n{1}", screenCodePath, ex.ToString()), EventLogEntryType.Warning);
                    }
                }

                // Sentences are merged by SentenceCode: a code already in the file gets this run's
                // Label, HelpText and ToolTip, and a new code is added at the end. Existing
                // entries therefore keep their order, and entries missing from this run stay in
                // the file.
                foreach (SentenceData sentence in sentences)
                {
                    try
                    {
                        // With duplicate codes in one run, the first is added and later ones
                        // overwrite its texts, so the last one wins.
                        if (allSentencesFile.Exists(s => s.SentenceCode == sentence.SentenceCode))
                        {
                            SentenceData sentenceData = allSentencesFile.FirstOrDefault(s => s.SentenceCode == sentence.SentenceCode);
                            sentenceData.Label = sentence.Label;
                            sentenceData.HelpText = sentence.HelpText;
                            sentenceData.ToolTip = sentence.ToolTip;
                        }
                        else
                        {
                            allSentencesFile.Add(sentence);
                        }
                    }
                    catch (Exception ex)
                    {
                        WriteLog("[ERROR][TRANSLATOR {0}]: {1} | AppendScreenSentencesToFile 1 | MORE DETAILS IN EVENTVIEWER ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), ex.Message);
                        EventLog.WriteEntry("Translator.ClientSentenceExporter", ex.StackTrace, EventLogEntryType.Error);
                    }
                }

                // The file is emptied and then written piece by piece as a JSON array: "[" goes
                // before the first entry, "," before each later one and "]" at the end, so two
                // entries give "[{...},{...}]".
                File.WriteAllText(screenCodePath, string.Empty);
                bool firstJsonSentence = true;

                int i = 1;
                foreach (SentenceData sentence in allSentencesFile)
                {
                    try
                    {
                        bool validateSentences = true;

                        string sJson = string.Empty;
                        try
                        {
                            // A sentence that cannot be serialized leaves sJson empty; the error
                            // and the sentence go to the log and the event log.
                            sJson = JsonConvert.SerializeObject(sentence);
                        }
                        catch (Exception ex)
                        {
                            WriteLog("[ERROR][TRANSLATOR {0}]: {1} | AppendScreenSentencesToFile 2 | MORE DETAILS IN EVENTVIEWER ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), ex.Message);
                            EventLog.WriteEntry("Translator.ClientSentenceExporter", string.Format("Could not serialize: {0}\n\nException: \n{1}", sentence, ex.ToString()), EventLogEntryType.Error);
                        }

                        if (validateSentences)
                        {
                            string textToAppend = string.Empty;
                            if (firstJsonSentence)
                            {
                                textToAppend = string.Format("[{0}", sJson);

                                firstJsonSentence = false;
                            }
                            else
                            {
                                textToAppend = string.Format(",{0}", sJson);
                            }

                            File.AppendAllText(screenCodePath, textToAppend);
                            // The counter i advances for every merged entry, so the log shows
                            // progress against the full merged list, not only this run's
                            // sentences.
                            WriteLog("[TRANSLATOR {0}]: PROCESSED SENTENCE {1}/{2} > {3}", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), i, allSentencesFile.Count, sentence.SentenceCode);
                        }
                    }
                    catch (Exception ex)
                    {
                        WriteLog("[ERROR][TRANSLATOR {0}]: {1} | AppendScreenSentencesToFile 3 | MORE DETAILS IN EVENTVIEWER ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), ex.Message);
                        EventLog.WriteEntry("Translator.ClientSentenceExporter", ex.StackTrace, EventLogEntryType.Error);
                    }

                    i++;
                }

                // The closing bracket is appended once, after the loop, whatever the number of
                // entries written.
                File.AppendAllText(screenCodePath, "]");
                WriteLog("[TRANSLATOR {0}]: WRITING TO: {1}", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), screenCodePath);
            }
            catch (Exception ex)
            {
                WriteLog("[ERROR][TRANSLATOR {0}]: {1} | AppendScreenSentencesToFile 4 | MORE DETAILS IN EVENTVIEWER ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), ex.Message);
                EventLog.WriteEntry("Translator.ClientSentenceExporter", ex.StackTrace, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// Converts the result set to a list of sentence data.
        /// </summary>
        /// <param name="sentencesToConvert">List to convert.</param>
        /// <returns>Sentence data list.</returns>
        private static List<SentenceData> ConvertResultSet(List<GetSentencesByLanguageCodeQueryResultSet> sentencesToConvert)
        {
            // Returns one SentenceData per input row, in input order; a row that throws, such as a
            // null entry, is logged and left out.
            List<SentenceData> tempSentences = new List<SentenceData>();

            foreach (GetSentencesByLanguageCodeQueryResultSet sentence in sentencesToConvert)
            {
                try
                {
                    SentenceData newSentence = new SentenceData();

                    // The label source is chosen in a fixed order: LovLabel, LovItemLabel,
                    // ElementLabel, ProcedureProfileElement, PerspectivePlaceholderLabel, then
                    // ValidationMessages. The first non-empty one wins with its matching help
                    // text, so an empty LovLabel and an LovItemLabel of "Yes" give Label "Yes"
                    // with LovItemHelpText. The ProcedureProfileElement and ValidationMessages
                    // cases set no help text, and with no source Label and HelpText keep their
                    // defaults.
                    if (!string.IsNullOrEmpty(sentence.LovLabel))
                    {
                        newSentence.Label = sentence.LovLabel;
                        newSentence.HelpText = sentence.LovHelpText;
                    }
                    else if (!string.IsNullOrEmpty(sentence.LovItemLabel))
                    {
                        newSentence.Label = sentence.LovItemLabel;
                        newSentence.HelpText = sentence.LovItemHelpText;
                    }
                    else if (!string.IsNullOrEmpty(sentence.ElementLabel))
                    {
                        newSentence.Label = sentence.ElementLabel;
                        newSentence.HelpText = sentence.HelpText;
                    }
                    else if (!string.IsNullOrEmpty(sentence.ProcedureProfileElement))
                    {
                        newSentence.Label = sentence.ProcedureProfileElement;
                    }
                    else if (!string.IsNullOrEmpty(sentence.PerspectivePlaceholderLabel))
                    {
                        newSentence.Label = sentence.PerspectivePlaceholderLabel;
                        newSentence.HelpText = sentence.PerspectivePlaceholderHelpText;
                    }
                    else if (!string.IsNullOrEmpty(sentence.ValidationMessages))
                    {
                        newSentence.Label = sentence.ValidationMessages;
                    }

                    // Code and tooltip are copied for every row whatever supplied the label;
                    // AppendScreenSentencesToFile matches entries on that code.
                    newSentence.SentenceCode = sentence.SentenceCode;
                    newSentence.ToolTip = sentence.ToolTip;

                    tempSentences.Add(newSentence);
                }
                catch (Exception ex)
                {
                    WriteLog("[ERROR][TRANSLATOR {0}]: {1} | MORE DETAILS IN EVENTVIEWER ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), ex.Message);
                    EventLog.WriteEntry("Translator.ClientSentenceExporter", ex.StackTrace, EventLogEntryType.Error);
                }
            }

            return tempSentences;
        }

        /// <summary>
        /// Creates a new BusinessTransaction.
        /// </summary>
        /// <returns>New BusinessTransaction.</returns>
        private static BusinessTransaction CreateBusinessTransaction()
        {
            // The transaction code is the full type name of Sentence, and the session runs as the
            // configured system user and company in the current culture; the shown code uses it
            // only for the deployed-application request.
            string transactionCode = typeof(Sentence).FullName;

            ApplicationInfo applicationInfo = new ApplicationInfo
            {
                ClientApplicationName = CommonSettings.ApplicationName,
                ClientApplicationDateTime = DateTime.UtcNow
            };

            return new BusinessTransaction(
                transactionCode,
                applicationInfo,
                new SessionInfo
                {
                    ResponsibleUser = CommonSettings.SystemUserCode,
                    LoggedCompanyCode = CommonSettings.SystemCompanyCode,
                    CultureCode = System.Globalization.CultureInfo.CurrentCulture.Name,
                },
                new ProcessInfo(),
                false
            );
        }

        /// <summary>
        /// Converts the list to a paged list.
        /// </summary>
        /// <param name="sentenceExtractions">List to convert.</param>
        /// <returns>Paged list.</returns>
        private static PagedList<GetSentencesByLanguageCodeQueryResultSet> ConvertToPagedListGetSentencesByLanguageCodeQueryResultSet(EntityList<SentenceExtraction> sentenceExtractions)
        {
            // Copies each extraction field by field into a query row, with the entity's Tooltip
            // feeding ToolTip, keeping extraction order. A null list makes the foreach throw,
            // which GenerateJson's per-language catch logs.
            PagedList<GetSentencesByLanguageCodeQueryResultSet> getPagedListGetSentencesByLanguageCodeQueryResultSet = new PagedList<GetSentencesByLanguageCodeQueryResultSet>();

            foreach (SentenceExtraction entity in sentenceExtractions)
            {
                try
                {
                    getPagedListGetSentencesByLanguageCodeQueryResultSet.Add(new GetSentencesByLanguageCodeQueryResultSet
                    {
                        ScreenCode = entity.ScreenCode,
                        SentenceCode = entity.SentenceCode,
                        LanguageCode = entity.LanguageCode,
                        LovLabel = entity.LovLabel,
                        LovHelpText = entity.LovHelpText,
                        LovItemLabel = entity.LovItemLabel,
                        LovItemHelpText = entity.LovItemHelpText,
                        ElementLabel = entity.ElementLabel,
                        HelpText = entity.HelpText,
                        PerspectivePlaceholderLabel = entity.PerspectivePlaceholderLabel,
                        PerspectivePlaceholderHelpText = entity.PerspectivePlaceholderHelpText,
                        ToolTip = entity.Tooltip,
                        ValidationMessages = entity.ValidationMessages,
                        ProcedureProfileElement = entity.ProcedureProfileElement
                    });
                }
                catch (Exception ex)
                {
                    WriteLog("[ERROR][TRANSLATOR {0}]: {1} | MORE DETAILS IN EVENTVIEWER ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), ex.Message);
                    EventLog.WriteEntry("Translator.ClientSentenceExporter", ex.StackTrace, EventLogEntryType.Error);
                }
            }

            return getPagedListGetSentencesByLanguageCodeQueryResultSet;
        }

        /// <summary>
        /// Method responisble for copy all the translations from server
        /// </summary>
        /// <param name="SourcePath">Source path</param>
        /// <param name="DestinationPath">Destination Path</param>
        public static void CopyAll(string SourcePath, string DestinationPath)
        {
            // Directories are created in a first pass so every destination folder exists before
            // the second pass copies files into it; File.Copy would throw for files whose folder
            // is missing.
            WriteLog("[TRANSLATOR {0}]: STARTED COPYING {1} TO {2}", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), SourcePath, DestinationPath);

            foreach (string dirPath in Directory.GetDirectories(SourcePath, "*",
                           SearchOption.AllDirectories))
            {
                try
                {
                    //Create directory  
                    string path = Path.Combine(DestinationPath, dirPath.Remove(0, SourcePath.Length + 1));
                    // The relative part is found by cutting SourcePath and one separator off the
                    // front, so SourcePath must have no trailing separator: "C:\x\Translations"
                    // and "C:\x\Translations\A\B" give "A\B".
                    WriteLog("[TRANSLATOR {0}]: CREATING DIRECTORY {1} TO {2}", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), dirPath, path);
                    Directory.CreateDirectory(path);
                }
                catch (Exception ex)
                {
                    WriteLog("[ERROR][TRANSLATOR {0}]: {1} | MORE DETAILS IN EVENTVIEWER ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), ex.Message);
                    EventLog.WriteEntry("Translator.ClientSentenceExporter", ex.StackTrace, EventLogEntryType.Error);
                }
            }

            //Copy all the files & Replaces any files with the same name  
            foreach (string newPath in Directory.GetFiles(SourcePath, "*.*",
                       SearchOption.AllDirectories))
            {
                try
                {
                    string path = Path.Combine(DestinationPath, newPath.Remove(0, SourcePath.Length + 1));

                    WriteLog("[TRANSLATOR {0}]: COPYING FILE {1} TO {2}", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), newPath, path);
                    // Every file type is copied, overwriting files of the same name; a failing
                    // file is logged and the rest still copy.
                    File.Copy(newPath, path, true);
                }
                catch (Exception ex)
                {
                    WriteLog("[ERROR][TRANSLATOR {0}]: {1} | MORE DETAILS IN EVENTVIEWER ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), ex.Message);
                    EventLog.WriteEntry("Translator.ClientSentenceExporter", ex.StackTrace, EventLogEntryType.Error);
                }
            }
        }

        /// <summary>
        /// Method responisble for clear the directories.
        /// </summary>
        /// <param name="path">Path to clean.</param>
        private static void ClearDirectories(string path)
        {
            // Removes every subfolder with its contents but leaves files at the top level; a
            // missing folder is created empty instead. A subfolder that cannot be deleted is
            // logged and the others are still removed.
            DirectoryInfo directory = new DirectoryInfo(path);
            if (directory.Exists)
            {
                foreach (DirectoryInfo di in directory.GetDirectories())
                {
                    try
                    {
                        di.Delete(true);
                    }
                    catch (Exception ex)
                    {
                        WriteLog("[ERROR][TRANSLATOR {0}]: {1} | MORE DETAILS IN EVENTVIEWER ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), ex.Message);
                        EventLog.WriteEntry("Translator.ClientSentenceExporter", ex.StackTrace, EventLogEntryType.Error);
                    }
                }
            }
            else
            {
                directory.Create();
            }
        }

        /// <summary>
        /// Collects the files of all the subdirectories of a given directory.
        /// </summary>
        /// <param name="directoryPath">Directory path.</param>
        /// <param name="filesFound">Collection that receives the found files.</param>
        private static void GetFilesInDirectory(string directoryPath, List<string> filesFound)
        {
            // Recurses depth first and adds the files of the subfolders of directoryPath, not the
            // files directly inside it, to the caller's list; a folder that cannot be read is
            // logged and its subtree is skipped.
            foreach (string subDirectory in Directory.GetDirectories(directoryPath))
            {
                try
                {
                    foreach (string file in Directory.GetFiles(subDirectory))
                    {
                        try
                        {
                            filesFound.Add(file);
                        }
                        catch (Exception ex)
                        {
                            WriteLog("[ERROR][TRANSLATOR {0}]: {1} | MORE DETAILS IN EVENTVIEWER ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), ex.Message);
                            EventLog.WriteEntry("Translator.ClientSentenceExporter", ex.StackTrace, EventLogEntryType.Error);
                        }
                    }

                    GetFilesInDirectory(subDirectory, filesFound);
                }
                catch (Exception ex)
                {
                    WriteLog("[ERROR][TRANSLATOR {0}]: {1} | MORE DETAILS IN EVENTVIEWER ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), ex.Message);
                    EventLog.WriteEntry("Translator.ClientSentenceExporter", ex.StackTrace, EventLogEntryType.Error);
                }
            }
        }

        /// <summary>
        /// Writes a log.
        /// </summary>
        /// <param name="stringToFormat">String to format.</param>
        /// <param name="values">Values.</param>
        private static void WriteLog(string stringToFormat, params object[] values)
        {
            try
            {
                // The LOGS folder and the file path are relative, so they resolve against the
                // working directory at the time of the call.
                if (Directory.Exists("LOGS") == false)
                    Directory.CreateDirectory("LOGS");

                // Example: a first log at 14:05:09 on 3 March of year Y gives
                // LOGS/LOG-Y-3-3-14H-5M-9S (the platform's separator), relative to the current
                // directory, with no extension.
                string caminhoDoFicheiroDeLog = string.Format("LOGS{6}LOG-{0}-{1}-{2}-{3}H-{4}M-{5}S", LogDateTime.Year, LogDateTime.Month, LogDateTime.Day, LogDateTime.Hour, LogDateTime.Minute, LogDateTime.Second, Path.DirectorySeparatorChar);
                // Formatting happens before the filter, so a format string whose placeholders do
                // not match the values throws, and that error goes to the event log below.
                string stringParaLog = string.Format(stringToFormat, values);

                // Lines whose format string carries ERROR, WARNING, START, END or STEP tags are
                // always written; untagged progress lines such as file copies appear only when
                // VerboseMode is true, and a missing VerboseMode setting reads as false through
                // Convert.ToBoolean.
                if (stringToFormat.Contains("[ERROR]") || stringToFormat.Contains("[WARNING]") || stringToFormat.Contains("[START]") || stringToFormat.Contains("[END]") || stringToFormat.Contains("[STEP]") || verboseMode)
                {
                    // The whole line is upper-cased for both console and file, paths and messages
                    // included, and file lines end with "\n".
                    Console.WriteLine(stringParaLog.ToUpper());
                    File.AppendAllText(caminhoDoFicheiroDeLog, stringParaLog.ToUpper() + "\n");
                }
            }
            catch (Exception ex)
            {
                // A failure while logging, such as a locked log file, goes to the event log
                // instead of reaching the caller.
                EventLog.WriteEntry("Translator.ClientSentenceExporter", string.Format("[ERROR][TRANSLATOR {0}]: {1} | MORE DETAILS IN EVENTVIEWER ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), ex.Message), EventLogEntryType.Error);
            }
        }

        #region createDirectories

        /// <summary>
        /// Method responsible for creating a directory if needed.
        /// </summary>
        /// <param name="screenCode">Screen code.</param>
        /// <param name="sentenceCode">Sentence code.</param>
        /// <param name="languageCode">Language code.</param>
        /// <returns>Path of the created directory.</returns>
        private static string CreateDirectoryIfNeeded(string screenCode, string sentenceCode, string languageCode)
        {
            try
            {
                // tempScreenCode stays empty when no rule below matches, so Path.Combine yields
                // the Translations folder itself and the file is written at its top level.
                string tempScreenCode = string.Empty;

                // CHECK IF SCREEN CODE HAS THIS FORMAT "P.MODULE.MANUAL.SCREEN-01" AND STARTS W P_ 
                if (screenCode.StartsWith(ConfigurationManager.AppSettings["SimpleProcedureProfile"]))
                {
                    // For composed profile screens the folder comes from the sentence code, with
                    // its composed profile plus slug prefix replaced by the simple profile prefix.
                    // Only screen codes that start with both the simple and the composed setting
                    // reach this step.
                    if (!string.IsNullOrEmpty(sentenceCode) && screenCode.StartsWith(ConfigurationManager.AppSettings["ComposedProcedureProfile"]))
                    {
                        screenCode = sentenceCode.Replace(ConfigurationManager.AppSettings["ComposedProcedureProfile"] + ConfigurationManager.AppSettings["LabelDescriptionSlug"], ConfigurationManager.AppSettings["SimpleProcedureProfile"]);
                    }

                    // Only the first underscore becomes a separator, so "X_ABC_DEF" maps to folder
                    // "X\ABC_DEF". With no underscore IndexOf returns -1, StringBuilder.Remove
                    // throws, and the catch returns null.
                    int index_c = screenCode.IndexOf('_', 0);

                    StringBuilder str = new StringBuilder(screenCode);
                    str.Remove(index_c, 1);
                    str.Insert(index_c, Path.DirectorySeparatorChar);
                    tempScreenCode = str.ToString();
                }
                else if (screenCode.Contains("."))
                {
                    // Dotted codes are split at every dot, so "A.B.C" gives "A\B\C" on Windows;
                    // underscore codes below are split at every underscore in the same way.
                    tempScreenCode = screenCode.Replace('.', Path.DirectorySeparatorChar);
                }
                else if (screenCode.Contains("_"))
                {
                    tempScreenCode = screenCode.Replace('_', Path.DirectorySeparatorChar);
                }

                // Every folder lies under the local Translations folder in the current directory,
                // which CopyJsonToServers and CopyAll read from later.
                tempScreenCode = Path.Combine(translationsDirectoryHelper, tempScreenCode);

                // CHECK IF DIRECTORY EXISTS
                if (!Directory.Exists(tempScreenCode))
                {
                    // CREATE A DIRECTORY WITH THE SCREENCODE EX:"30.ASSET.ASSET.ASSET_MANAGEMENT_MEMU"
                    Directory.CreateDirectory(tempScreenCode);
                }

                return tempScreenCode;
            }
            catch (Exception ex)
            {
                WriteLog("[ERROR][TRANSLATOR {0}]: {1} | MORE DETAILS IN EVENTVIEWER ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), ex.Message);
                EventLog.WriteEntry("Translator.ClientSentenceExporter", ex.StackTrace, EventLogEntryType.Error);
                // The null return carries no reason; AppendScreenSentencesToFile fails on it and
                // logs there, so no file is written for that screen.
                return null;
            }
        }

        #endregion

        /// <summary>
        /// Creates the directory information file.
        /// </summary>
        /// <param name="mapFilePath">Map file path.</param>
        /// <param name="baseDirectory">Base directory.</param>
        /// <param name="files">Files to serialize.</param>
        private static DirectoryInformation CreateDirectoryInformationFile(string mapFilePath, string baseDirectory, IEnumerable<string> files)
        {
            // All checks run before the scan: an empty map path or base directory throws, a base
            // directory that does not exist throws DirectoryNotFoundException, and a null file
            // list throws ArgumentNullException.
            if (string.IsNullOrEmpty(mapFilePath))
                throw new Exception("mapFilePath:" + mapFilePath);

            if (string.IsNullOrEmpty(baseDirectory))
                throw new Exception("baseDirectory" + baseDirectory);

            if (Directory.Exists(baseDirectory) == false)
                throw new DirectoryNotFoundException("The base directory \"" + baseDirectory + "\" does not exist!");

            if (files == null)
                throw new ArgumentNullException("files");

            //Sorts the enumerator.
            IEnumerator<string> enumerator = files.OrderBy(f => f).GetEnumerator();

            //Validates if we have items.
            if (enumerator.MoveNext() == false)
                throw new ArgumentException("The \"files\" argument cannot be empty!");

            //Configures the directory.
            DirectoryInformation directory = new DirectoryInformation();
            // Sorting gives the map a stable order under the default culture-aware string
            // comparer. The MoveNext above already moved to the first item, so the do-while body
            // handles Current before advancing.
            directory.Path = baseDirectory;
            directory.Files = new List<FileInformation>();

            //Traveses all items.
            do
            {
                //Gets the current file path.
                string currentFilePath = enumerator.Current;

                //If the file does not belongs to our current directory.
                if (currentFilePath.StartsWith(baseDirectory, StringComparison.CurrentCultureIgnoreCase) == false)
                    throw new ArgumentException("The file \"" + currentFilePath + "\" its not from the base directory \"" + baseDirectory + "\"!");
                // Any path containing ".svn" is left out, and continue in a do-while jumps to the
                // MoveNext test, so the loop still advances. The base-directory check above is
                // outside the try, so one file from elsewhere aborts the whole map and nothing is
                // serialized.
                if (currentFilePath.Contains(@".svn")) { continue; }
                try
                {
                    //Adds the file to the directory information.
                    FileInformation file = new FileInformation();

                    // The name is the path relative to the base directory, so
                    // "<base>\Translations\en.json" becomes "Translations\en.json"; Replace
                    // removes the base prefix wherever it occurs in the string.
                    file.Name = currentFilePath.Replace(directory.Path + Path.DirectorySeparatorChar, string.Empty);
                    // A file that vanished after the scan makes GetFileVersion throw; it is logged
                    // and left out of the map, and the remaining files are still listed.
                    file.Version = GetFileVersion(currentFilePath);
                    directory.Files.Add(file);
                }
                catch (Exception ex)
                {
                    WriteLog("[ERROR][TRANSLATOR {0}]: {1} | MORE DETAILS IN EVENTVIEWER ", DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss"), ex.Message);
                    EventLog.WriteEntry("Translator.ClientSentenceExporter", string.Format("File with error: {0}", currentFilePath));
                    EventLog.WriteEntry("Translator.ClientSentenceExporter", ex.StackTrace, EventLogEntryType.Error);
                }
            }
            while (enumerator.MoveNext());

            //Serializes the directory information file.
            directory.Serialize(mapFilePath);

            //Returns the information file.
            return directory;
        }

        /// <summary>
        /// Gets the file version.
        /// </summary>
        /// <param name="filePath">File path.</param>
        /// <returns>String containing the file version.</returns>
        private static string GetFileVersion(string filePath)
        {
            // An empty path throws with the path in the message and a missing file throws
            // FileNotFoundException; both reach the per-file catch in
            // CreateDirectoryInformationFile.
            if (string.IsNullOrEmpty(filePath))
                throw new Exception("filePath:" + filePath);

            //Creates a file info.
            FileInfo fileInfo = new FileInfo(filePath);

            //If the file does not exist.
            if (fileInfo.Exists == false)
                throw new FileNotFoundException("The file \"" + filePath + "\" was not found!");

            // The version is the local last-write time in ticks as a decimal string, so it changes
            // whenever a file is rewritten, for example by a fresh copy in CopyJsonToServers.
            return fileInfo.LastWriteTime.Ticks.ToString();
        }
    }
    #endregion Class
}
