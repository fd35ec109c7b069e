namespace Fenlalio.Translator.Entities.Core
{
    /// <summary>
    /// An active language.
    /// </summary>
    public class GetActiveLanguagesQueryResultSet
    {
        public string Code { get; set; }
    }
}
