using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A user setting holding a text per setting key (per window name, for example); kept in the
    /// settings file as "Setting" elements.
    /// </summary>
    public sealed class SettingDictionaryStringString : IXmlSerializable
    {
        private readonly Dictionary<string, string> _settings = new Dictionary<string, string>();

        public string this[string setting]
        {
            get { return _settings[setting]; }
            set { _settings[setting] = value; }
        }

        /// <summary>
        /// The setting read as a boolean; false when it is missing or no boolean.
        /// </summary>
        public bool GetSettingsAsBoolean(string setting)
        {
            return setting != null && _settings.TryGetValue(setting, out var text) && bool.TryParse(text, out var value) && value;
        }

        public XmlSchema GetSchema() => null;

        public void ReadXml(XmlReader reader)
        {
            var root = XElement.Load(reader.ReadSubtree());
            reader.Read();
            _settings.Clear();
            foreach (var setting in root.Elements("Setting"))
            {
                _settings[(string)setting.Attribute("Name")] = (string)setting.Attribute("Value");
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            foreach (var setting in _settings.Where(s => s.Key != null))
            {
                new XElement("Setting", new XAttribute("Name", setting.Key), new XAttribute("Value", setting.Value ?? string.Empty)).WriteTo(writer);
            }
        }
    }
}
