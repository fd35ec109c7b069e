/*
 * Imports Global Sentences files named on the command line, or prints usage when none are given.
 * Each path is handled alone: BeforeImport creates a BusinessTransaction with the system user and
 * company as session data, the helper imports the file, and AfterImport disposes the transaction
 * and reports success. Both AfterImport and the catch block close the transaction through
 * BusinessTransaction.CurrentContext rather than a local reference, so this order of calls must be
 * kept.
 */
using System;

using Fenlalio.Translator.Entities.Core.BusinessTransactions;

using Fenlalio.CommonLibrary.Common;
using Fenlalio.CommonLibrary.BusinessTransactions;

namespace Translator.GlobalSentenceImporter
{
    public class GlobalSentenceImport
    {
        private string[] args;

        public GlobalSentenceImport(string[] args)
        {
            this.args = args;
        }

        public void Execute()
        {
            // A null array and an empty array both lead to the usage text, and nothing is
            // imported.
            if (args != null && args.Length > 0)
            {
                // Paths are imported in argument order, each with its own transaction, so "a.gg
                // b.gg" gives two separate imports.
                for (int i = 0; i < args.Length; i++)
                {
                    string filePath = args[i];
                    ImportFromFile(filePath);
                }
            }
            else
            {
                ConsoleWriteUsage();
            }
        }

        private static void ConsoleWriteUsage()
        {
            Console.Out.WriteLine();
            Console.Out.WriteLine("Usage: Translator.GlobalSentenceImporter file_path");
            Console.Out.WriteLine();
            Console.Out.WriteLine("    Input file path was not specified.");
            Console.Out.WriteLine("    The command line argument must be the file path to a Global Sentences '.gg' file.");
            Console.Out.WriteLine();
        }

        /// <summary>
        /// Errors go to stderr and are swallowed, so one failing file does not stop the remaining
        /// ones. An exception skips AfterImport, so "Success!" appears only for files that imported
        /// without error, and the transaction that BeforeImport opened is disposed in the catch.
        /// </summary>
        private static void ImportFromFile(string filePath)
        {
            try
            {
                BeforeImport();

                Console.Out.WriteLine("Importing: {0}", filePath);
                GlobalSentencesImportHelper.ImportGlobalSentencesFromFile(filePath);

                AfterImport();
            }
            catch (Exception ex)
            {
                // The exception may come from BeforeImport itself, before any transaction exists,
                // hence the null check.
                if (BusinessTransaction.CurrentContext != null)
                {
                    BusinessTransaction.CurrentContext.Dispose();
                }

                Console.Error.WriteLine(ex.Message);
                Console.Error.WriteLine(ex.StackTrace);
            }
        }

        private static void BeforeImport()
        {
            // The class's full name, Translator.GlobalSentenceImporter.GlobalSentenceImport, is
            // passed as the procedure name.
            string procedureName = typeof(GlobalSentenceImport).FullName;

            ApplicationInfo applicationInfo = new ApplicationInfo();
            applicationInfo.ClientApplicationName = CommonSettings.ApplicationName;
            applicationInfo.ClientApplicationDateTime = DateTime.UtcNow;

            SessionInfo sessionInfo = new SessionInfo();
            sessionInfo.ResponsibleUser = CommonSettings.SystemUserCode;
            sessionInfo.LoggedCompanyCode = CommonSettings.SystemCompanyCode;
            
            // Later steps reach this transaction through BusinessTransaction.CurrentContext, not
            // through bt.
            BusinessTransaction bt = new BusinessTransaction(procedureName, applicationInfo, sessionInfo, new ProcessInfo(), false);
        }

        private static void AfterImport()
        {
            // Unlike the catch block, this does not check CurrentContext for null, because
            // BeforeImport has already run earlier in the same try.
            BusinessTransaction.CurrentContext.Dispose();
            Console.Out.WriteLine("Success!");
        }
        
    }
}
