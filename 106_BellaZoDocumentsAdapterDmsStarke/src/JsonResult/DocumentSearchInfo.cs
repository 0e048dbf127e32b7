using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;

namespace BellaZo.Documents.AdapterDmsStarke.JsonResult
{
    /// <summary>
    /// A document of a search result: its id and its fields by caption (texts in German format).
    /// </summary>
    public class DocumentSearchInfo
    {
        private static readonly CultureInfo _Culture = new CultureInfo("de-DE");

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("fields")]
        public SearchField[] Fields { get; set; } = new SearchField[0];

        /// <summary>
        /// The field's value; empty for a field the document hasn't.
        /// </summary>
        public string GetValueFromCaption(string caption) =>
            Fields.FirstOrDefault(f => f.Caption == caption)?.Value ?? string.Empty;

        public DateTime? GetValueFromCaptionAsDateTime(string caption) =>
            DateTime.TryParse(GetValueFromCaption(caption), _Culture, DateTimeStyles.None, out var date) ? date : (DateTime?)null;

        public decimal GetValueFromCaptionAsDecimal(string caption) =>
            decimal.TryParse(GetValueFromCaption(caption), NumberStyles.Number, _Culture, out var value) ? value : 0m;
    }
}
