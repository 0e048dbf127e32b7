using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A user setting holding, per setting key, a dictionary of texts by name (the columns of a
    /// window, for example); kept in the settings file as "Setting" elements with "Item" children.
    /// </summary>
    public sealed class SettingsDictionaryStringDictionaryStringString : IXmlSerializable
    {
        private readonly Dictionary<string, Dictionary<string, string>> _settings = new Dictionary<string, Dictionary<string, string>>();

        public bool ExistsSetting(string setting)
        {
            return setting != null && _settings.ContainsKey(setting);
        }

        /// <summary>
        /// The values of the setting read as numbers; values that are no number are left out.
        /// </summary>
        public Dictionary<string, int> GetSettingsAsIntValues(string setting)
        {
            var result = new Dictionary<string, int>();
            foreach (var pair in _settings[setting])
            {
                if (int.TryParse(pair.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value))
                {
                    result.Add(pair.Key, value);
                }
            }

            return result;
        }

        public XmlSchema GetSchema() => null;

        public void ReadXml(XmlReader reader)
        {
            var root = XElement.Load(reader.ReadSubtree());
            reader.Read();
            _settings.Clear();
            foreach (var setting in root.Elements("Setting"))
            {
                _settings[(string)setting.Attribute("Name")] = setting.Elements("Item")
                    .ToDictionary(i => (string)i.Attribute("Key"), i => (string)i.Attribute("Value"));
            }
        }

        /// <summary>
        /// Removes every setting whose key starts with the given name, the settings of all views
        /// of a window.
        /// </summary>
        public void RemoveAllSettings(string name)
        {
            foreach (var key in _settings.Keys.Where(k => k.StartsWith(name, StringComparison.Ordinal)).ToList())
            {
                _settings.Remove(key);
            }
        }

        public void RemoveSetting(string setting)
        {
            _settings.Remove(setting);
        }

        public void Set<T>(string setting, IDictionary<string, T> values)
        {
            Condition.ArgumentIsNotNull(setting, nameof(setting));
            Condition.ArgumentIsNotNull(values, nameof(values));

            _settings[setting] = values.ToDictionary(p => p.Key, p => Convert.ToString(p.Value, CultureInfo.InvariantCulture));
        }

        public void WriteXml(XmlWriter writer)
        {
            foreach (var setting in _settings)
            {
                new XElement("Setting", new XAttribute("Name", setting.Key),
                    setting.Value.Select(i => new XElement("Item", new XAttribute("Key", i.Key), new XAttribute("Value", i.Value ?? string.Empty))))
                    .WriteTo(writer);
            }
        }
    }
}
