using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;

namespace BellaZo.Documents.AdapterDmsStarke.JsonResult
{
    /// <summary>
    /// A document of the DMS with its indexes (texts in German format).
    /// </summary>
    public class DocumentInfo
    {
        private static readonly CultureInfo _Culture = new CultureInfo("de-DE");

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("filesize")]
        public int FileSize { get; set; }

        [JsonProperty("indexes")]
        public DocumentIndex[] Indexes { get; set; } = new DocumentIndex[0];

        public DateTime? GetValueFromIndexAsDate(int index) =>
            DateTime.TryParse(GetValueFromIndexAsString(index), _Culture, DateTimeStyles.None, out var date) ? date : (DateTime?)null;

        public decimal GetValueFromIndexAsDecimal(int index) =>
            decimal.TryParse(GetValueFromIndexAsString(index), NumberStyles.Number, _Culture, out var value) ? value : 0m;

        /// <summary>
        /// The first value of the index; empty for an index the document hasn't.
        /// </summary>
        public string GetValueFromIndexAsString(int index) =>
            GetRows(index).Select(r => r.FirstOrDefault()).FirstOrDefault() ?? string.Empty;

        /// <summary>
        /// The values of the sub-index in every row of the index (empty ones left out).
        /// </summary>
        public string[] GetValueFromIndexAsAsStringArray(int index, int subIndex) =>
            GetRows(index).Where(r => r.Length > subIndex && !string.IsNullOrWhiteSpace(r[subIndex])).Select(r => r[subIndex]).ToArray();

        /// <summary>
        /// The caption of the index's value, a number counting the captions from 1; the value
        /// itself where it names none.
        /// </summary>
        public string GetValueFromIndexMappedToListAsString(int index, string[] captions)
        {
            var value = GetValueFromIndexAsString(index);
            return int.TryParse(value, out var number) && number >= 1 && number <= captions.Length ? captions[number - 1] : value;
        }

        private string[][] GetRows(int index) =>
            Indexes.Where(i => i.Id == index).SelectMany(i => i.Values ?? new string[0][]).Where(r => r != null).ToArray();
    }
}
