using System.Collections.Generic;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A report template stored under a key; its text is the one of the latest data version.
    /// </summary>
    public class ReportTemplate : UserCreatedObject, IReportTemplate
    {
        /// <summary>
        /// Longest template text that can be stored (1 MiB characters).
        /// </summary>
        private const int _MAX_LENGTH = 1048576;

        private readonly List<IReportTemplateData> _data = new List<IReportTemplateData>();

        public ReportTemplate(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new System.ArgumentNullException(nameof(key));
            }
            Key = key;
        }

        public IList<IReportTemplateData> Data => _data.AsReadOnly();

        public bool HasData => _data.Any();

        public bool HasTemplate => HasData && GetLast().Template != null;

        public string Key { get; }

        public string Template => HasData ? GetLast().Template : null;

        /// <summary>
        /// True when the text fits the storage (at most 1 048 576 characters).
        /// </summary>
        public static bool ValidateMaxLength(string template) => template == null || template.Length <= _MAX_LENGTH;

        public void Add(IReportTemplateData data)
        {
            Condition.ArgumentIsNotNull(data, nameof(data));
            _data.Add(data);
        }

        public bool Contains(IReportTemplateData data) => _data.Contains(data);

        public IReportTemplateData GetLast() => _data.LastOrDefault();

        public override string ToString() => Key;
    }
}
