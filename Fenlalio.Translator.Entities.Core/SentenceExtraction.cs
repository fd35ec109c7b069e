namespace Fenlalio.Translator.Entities.Core
{
    /// <summary>
    /// One row of the SentenceExtraction table: the texts of a sentence of a screen in one
    /// language. The property names are the column names.
    /// </summary>
    public class SentenceExtraction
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

        public string Tooltip { get; set; }

        public string ValidationMessages { get; set; }

        public string ProcedureProfileElement { get; set; }
    }
}
