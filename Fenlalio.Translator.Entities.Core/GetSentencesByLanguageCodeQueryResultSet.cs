/*
 * Holds one sentence row of a language: the screen, sentence and language codes that key it, plus
 * eleven nullable texts, the same fourteen fields as SentenceExtraction.
 */
namespace Fenlalio.Translator.Entities.Core
{
    /// <summary>
    /// A sentence of one language, as the exporter groups it into screens.
    /// </summary>
    public class GetSentencesByLanguageCodeQueryResultSet
    {
        public string ScreenCode { get; set; }

        public string SentenceCode { get; set; }

        public string LanguageCode { get; set; }

        public string LovLabel { get; set; }

        public string LovHelpText { get; set; }

        public string LovItemLabel { get; set; }

        public string LovItemHelpText { get; set; }

        public string ElementLabel { get; set; }

        public string HelpText { get; set; }

        public string PerspectivePlaceholderLabel { get; set; }

        public string PerspectivePlaceholderHelpText { get; set; }

        /// <summary>
        /// Spelled ToolTip with a capital T, where SentenceExtraction has Tooltip; property names
        /// are case-sensitive in C#, so a copy by name treats the two as different members.
        /// </summary>
        public string ToolTip { get; set; }

        public string ValidationMessages { get; set; }

        public string ProcedureProfileElement { get; set; }
    }
}
