namespace Fenlalio.Translator.Entities.Core
{
    using System.Configuration;

    using Mono.Data.Sqlite;

    /// <summary>
    /// The Translator database named by the running program's "Translator" connection string.
    /// </summary>
    internal static class TranslatorDatabase
    {
        internal static SqliteConnection Open()
        {
            SqliteConnection connection = new SqliteConnection(ConfigurationManager.ConnectionStrings["Translator"].ConnectionString);
            connection.Open();
            return connection;
        }
    }
}
