/*
 * Carries four string fields for Newtonsoft.Json serialization, each bound by attribute to a JSON
 * key matching its property name, so renaming a property keeps its key.
 */
using Newtonsoft.Json;

namespace Fenlalio.Translations.Exporter {
    public class SentenceData {
        [JsonProperty("SentenceCode")]
        public string SentenceCode { get; set; }

        [JsonProperty("Label")]
        public string Label { get; set; }

        [JsonProperty("HelpText")]
        public string HelpText { get; set; }

        [JsonProperty("ToolTip")]
        public string ToolTip { get; set; }
    }
}
