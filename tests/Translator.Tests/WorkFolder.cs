/*
 * Gives each test its own temporary folder: the constructor creates it, copies
 * DeployedApplications.xml into it and builds translator.db from schema.sql, and Dispose deletes
 * it. Run and RunMenu start the built programs as child processes with this folder as working
 * directory, so relative paths they open resolve inside it. Execute lets a test seed or query the
 * same database directly.
 */
namespace Translator.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;

    using Mono.Data.Sqlite;

    /// <summary>
    /// A temporary working folder with its own translator.db made from schema.sql and the sample
    /// DeployedApplications.xml, where the built programs run with mono.
    /// </summary>
    public sealed class WorkFolder : IDisposable
    {
        /// <summary>
        /// Found once by walking up from the test binaries' folder to the one that holds
        /// Translator.slnx.
        /// </summary>
        public static readonly string Root = FindRoot();

        public static readonly string Exporter = Path.Combine(Root, "Fenlalio.Translations.Exporter", "bin", "Debug", "net48", "Fenlalio.Translations.Exporter.exe");

        public static readonly string Importer = Path.Combine(Root, "Translator.GlobalSentenceImporter", "bin", "Debug", "net48", "Translator.GlobalSentenceImporter.exe");

        /// <summary>
        /// The GUID makes the folder name unique to each instance, so no two tests share a
        /// database.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "translator-" + Guid.NewGuid().ToString("N"));

        public WorkFolder()
        {
            Directory.CreateDirectory(this.Folder);
            File.Copy(Path.Combine(Root, "stubs", "Fenlalio.CommonLibrary", "DeployedApplications.xml"), this.PathOf("DeployedApplications.xml"));
            // Opening a path that does not exist yet makes SQLite create translator.db, and then
            // the multi-statement schema script runs as one command.
            this.Execute(File.ReadAllText(Path.Combine(Root, "Fenlalio.Translator.Entities.Core", "schema.sql")));
        }

        public string PathOf(params string[] parts)
        {
            return Path.Combine(this.Folder, Path.Combine(parts));
        }

        public object Execute(string sql)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + this.PathOf("translator.db")))
            {
                connection.Open();
                using (SqliteCommand command = new SqliteCommand(sql, connection))
                {
                    // ExecuteScalar returns the first column of the first row, or null when the
                    // SQL yields no rows, so seeding statements give null. The connection is
                    // closed again before the method returns.
                    return command.ExecuteScalar();
                }
            }
        }

        /// <summary>
        /// Runs a program with mono in this folder and returns what it printed to stdout and stderr.
        /// </summary>
        public Tuple<string, string> Run(string exe, params string[] args)
        {
            // Only the exe path is quoted; the arguments are joined as they are, separated by
            // spaces.
            return this.Start("mono", "\"" + exe + "\" " + string.Join(" ", args), string.Empty);
        }

        /// <summary>
        /// Runs the exporter's menu in a pseudo-terminal and types the keys, one each second.
        /// </summary>
        public Tuple<string, string> RunMenu(string keys)
        {
            // script -q -e -c runs the command inside a pseudo-terminal so the menu sees a
            // terminal; -e passes on the exit status and /dev/null discards the typescript.
            return this.Start("script", "-qec \"mono '" + Exporter + "'\" /dev/null", keys);
        }

        private Tuple<string, string> Start(string fileName, string arguments, string keys)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(fileName, arguments)
            {
                WorkingDirectory = this.Folder,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            startInfo.EnvironmentVariables["TERM"] = "xterm";

            using (Process process = Process.Start(startInfo))
            {
                // Both streams are read asynchronously before any key is sent, so a full pipe
                // buffer cannot block the child while keys are being typed.
                var stdout = process.StandardOutput.ReadToEndAsync();
                var stderr = process.StandardError.ReadToEndAsync();
                foreach (char key in keys)
                {
                    // The one-second pause before each key gives the program time to show its
                    // prompt.
                    System.Threading.Thread.Sleep(1000);
                    process.StandardInput.Write(key);
                    process.StandardInput.Flush();
                }

                // After sixty seconds the child is killed and the test fails with a
                // TimeoutException instead of hanging.
                if (!process.WaitForExit(60000))
                {
                    process.Kill();
                    throw new TimeoutException(fileName + " " + arguments + " did not end");
                }

                // Result waits until each reader reaches the end of its stream.
                return Tuple.Create(stdout.Result, stderr.Result);
            }
        }

        public void Dispose()
        {
            Directory.Delete(this.Folder, true);
        }

        private static string FindRoot()
        {
            string directory = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(directory, "Translator.slnx")))
            {
                // TrimEnd drops a trailing separator so GetDirectoryName moves up one level. If no
                // ancestor holds Translator.slnx, GetDirectoryName eventually returns null and
                // Path.Combine throws.
                directory = Path.GetDirectoryName(directory.TrimEnd(Path.DirectorySeparatorChar));
            }

            return directory;
        }
    }
}
