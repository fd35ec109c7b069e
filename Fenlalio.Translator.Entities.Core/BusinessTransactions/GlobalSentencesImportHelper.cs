namespace Fenlalio.Translator.Entities.Core.BusinessTransactions
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;

    using Mono.Data.Sqlite;

    using Newtonsoft.Json;

    /// <summary>
    /// Imports Global Sentences files: a '.gg' file is a JSON array of SentenceExtraction objects
    /// with the entity's property names.
    /// </summary>
    public static class GlobalSentencesImportHelper
    {
        private const string InsertSentence =
            "INSERT OR REPLACE INTO SentenceExtraction (ScreenCode, SentenceCode, LanguageCode, LovLabel, LovHelpText, LovItemLabel, LovItemHelpText, ElementLabel, HelpText, PerspectivePlaceholderLabel, PerspectivePlaceholderHelpText, Tooltip, ValidationMessages, ProcedureProfileElement) " +
            "VALUES (@ScreenCode, @SentenceCode, @LanguageCode, @LovLabel, @LovHelpText, @LovItemLabel, @LovItemHelpText, @ElementLabel, @HelpText, @PerspectivePlaceholderLabel, @PerspectivePlaceholderHelpText, @Tooltip, @ValidationMessages, @ProcedureProfileElement)";

        /// <summary>
        /// Writes every sentence of the file, replacing those of the same screen, sentence and
        /// language. All of a file is written in one transaction, so a file that fails imports
        /// nothing.
        /// </summary>
        public static void ImportGlobalSentencesFromFile(string filePath)
        {
            List<SentenceExtraction> sentences = JsonConvert.DeserializeObject<List<SentenceExtraction>>(File.ReadAllText(filePath));

            using (SqliteConnection connection = TranslatorDatabase.Open())
            using (SqliteTransaction transaction = connection.BeginTransaction())
            {
                foreach (SentenceExtraction sentence in sentences)
                {
                    using (SqliteCommand command = new SqliteCommand(InsertSentence, connection, transaction))
                    {
                        foreach (PropertyInfo column in SentenceExtractionGenerated.Columns)
                        {
                            command.Parameters.AddWithValue("@" + column.Name, column.GetValue(sentence, null) ?? DBNull.Value);
                        }

                        command.ExecuteNonQuery();
                    }
                }

                transaction.Commit();
            }
        }
    }
}
