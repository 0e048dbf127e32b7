/*
 * Keeps the last rectangle of each window under a string name and converts it to and from XML, so
 * a settings store can persist it as one value. Each entry becomes a Form element with Name, Top,
 * Left, Height and Width attributes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BellaZo.MelnoFen.SettingBounds
{
    public sealed class BoundsStorage : IXmlSerializable
    {
        public XmlSchema GetSchema() { return null; }

        public void  ReadXml(XmlReader reader)
        {
            XDocument doc = XDocument.Load(reader);
            // A missing attribute makes .Value throw, and a non-integer value makes int.Parse
            // throw. A repeated Name keeps the last element's rectangle.
            foreach (XElement boundElement in doc.Root.Elements("Form"))
            {
                var boundsName = boundElement.Attribute("Name").Value;

                int top = int.Parse(boundElement.Attribute("Top").Value);
                int left = int.Parse(boundElement.Attribute("Left").Value);
                int height = int.Parse(boundElement.Attribute("Height").Value);
                int width = int.Parse(boundElement.Attribute("Width").Value);

                _bounds[boundsName] = new Rectangle(left, top, width, height);
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            foreach (var bounds in _bounds)
            {
                var element = new XElement("Form");
                element.Add(new XAttribute("Name", bounds.Key));
                element.Add(new XAttribute("Top", bounds.Value.Top));
                element.Add(new XAttribute("Left", bounds.Value.Left));
                element.Add(new XAttribute("Height", bounds.Value.Height));
                element.Add(new XAttribute("Width", bounds.Value.Width));

                // Entries are written as sibling elements inside the writer's current element,
                // which ReadXml reads back as the root's children.
                element.WriteTo(writer);
            }
        }

        public bool KnowsForm(string name)
        {
            return _bounds.ContainsKey(name);
        }

        /// <summary>
        /// The getter throws KeyNotFoundException for an unknown name, so callers check KnowsForm
        /// first. The setter adds or replaces the entry.
        /// </summary>
        public Rectangle this[string name]
        {
            get => _bounds[name];
            set => _bounds[name] = value;
        }
        private readonly Dictionary<string, Rectangle> _bounds = new Dictionary<string, Rectangle>();
    }
}
