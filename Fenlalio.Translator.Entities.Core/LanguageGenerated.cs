/*
 * Reads the codes of the languages whose IsActive is 1 from the Translator database, in code
 * order, opening a connection just for this one query.
 */
namespace Fenlalio.Translator.Entities.Core
{
    using Fenlalio.CommonLibrary.Collections;

    using Mono.Data.Sqlite;

    public class LanguageGenerated
    {
        public static class Repository
        {
            /// <summary>
            /// Gets the languages marked active, by code.
            /// </summary>
            public static PagedList<GetActiveLanguagesQueryResultSet> GetActiveLanguages()
            {
                PagedList<GetActiveLanguagesQueryResultSet> languages = new PagedList<GetActiveLanguagesQueryResultSet>();

                // Reader, command and connection are disposed in reverse order when the block
                // ends, so the list is filled before the connection closes.
                using (SqliteConnection connection = TranslatorDatabase.Open())
                using (SqliteCommand command = new SqliteCommand("SELECT Code FROM Language WHERE IsActive = 1 ORDER BY Code", connection))
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        languages.Add(new GetActiveLanguagesQueryResultSet { Code = reader.GetString(0) });
                    }
                }

                // When no language is active, the list comes back empty rather than null.
                return languages;
            }
        }
    }
}
