/*
 * Loads every SentenceExtraction row of one language, ordered by screen code and then sentence
 * code, and fills each entity by reflection. Each public property of SentenceExtraction is read
 * from the reader column of the same name. The Columns array is shared with the import helper,
 * which binds its insert parameters from the same properties. A property added to the entity
 * therefore has to match a table column for both reading and writing.
 */
namespace Fenlalio.Translator.Entities.Core
{
    using System.Reflection;

    using Fenlalio.CommonLibrary.Entities;

    using Mono.Data.Sqlite;

    public class SentenceExtractionGenerated
    {
        /// <summary>
        /// The columns of SentenceExtraction, one for each property of the entity.
        /// </summary>
        internal static readonly PropertyInfo[] Columns = typeof(SentenceExtraction).GetProperties();

        public static class Repository
        {
            /// <summary>
            /// Gets every extracted sentence of a language, by screen and sentence code.
            /// </summary>
            public static EntityList<SentenceExtraction> GetSentenceExtractionByLanguageCode(string languageCode)
            {
                EntityList<SentenceExtraction> sentences = new EntityList<SentenceExtraction>();

                // SELECT * works here because values are looked up by column name, not position,
                // so the table's column order does not matter.
                using (SqliteConnection connection = TranslatorDatabase.Open())
                using (SqliteCommand command = new SqliteCommand("SELECT * FROM SentenceExtraction WHERE LanguageCode = @LanguageCode ORDER BY ScreenCode, SentenceCode", connection))
                {
                    command.Parameters.AddWithValue("@LanguageCode", languageCode);

                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            SentenceExtraction sentence = new SentenceExtraction();
                            foreach (PropertyInfo column in Columns)
                            {
                                // The as string cast turns DBNull from a NULL column into null,
                                // and it would also give null for a value stored as a non-text
                                // type.
                                column.SetValue(sentence, reader[column.Name] as string, null);
                            }

                            sentences.Add(sentence);
                        }
                    }
                }

                // No matching row gives an empty list.
                return sentences;
            }
        }
    }
}
