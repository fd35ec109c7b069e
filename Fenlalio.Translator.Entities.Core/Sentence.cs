namespace Fenlalio.Translator.Entities.Core
{
    /// <summary>
    /// A sentence of the Translator; its full name is the code of the exporter's transactions.
    /// </summary>
    public class Sentence
    {
    }
}
