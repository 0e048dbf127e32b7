using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// A user setting holding a list of texts per setting key (the visible columns of a window,
    /// for example); kept in the settings file as "Setting" elements with "Item" children.
    /// </summary>
    public sealed class SettingsDictionaryStringStringArray : IXmlSerializable
    {
        private readonly Dictionary<string, string[]> _settings = new Dictionary<string, string[]>();

        public string[] this[string setting]
        {
            get { return _settings[setting]; }
            set { _settings[setting] = value; }
        }

        public bool ExistsSetting(string setting)
        {
            return setting != null && _settings.ContainsKey(setting);
        }

        public XmlSchema GetSchema() => null;

        public void ReadXml(XmlReader reader)
        {
            var root = XElement.Load(reader.ReadSubtree());
            reader.Read();
            _settings.Clear();
            foreach (var setting in root.Elements("Setting"))
            {
                _settings[(string)setting.Attribute("Name")] = setting.Elements("Item").Select(i => i.Value).ToArray();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            foreach (var setting in _settings.Where(s => s.Key != null))
            {
                new XElement("Setting", new XAttribute("Name", setting.Key),
                    (setting.Value ?? new string[0]).Select(i => new XElement("Item", i))).WriteTo(writer);
            }
        }
    }
}
