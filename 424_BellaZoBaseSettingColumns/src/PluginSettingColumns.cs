/*
 * Remembers which columns each form shows, keyed by the form's Name. Once Init subscribes, each
 * new form implementing ISettingColumnsBase gets Load and Closed handlers: closing saves its
 * columns to user settings, and loading restores them. On load, the saved per-user list wins over
 * the Columns default list. VisibleColumnsStorage is an XML-serializable map from form name to
 * column names.
 */
using BellaZo.Base.Lib;
using BellaZo.Base.SettingColumns.Properties;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

using MelnoFen.Kernel.Classes;
using BellaZo.MelnoFen.Lib;


namespace BellaZo.Base.SettingColumns
{
    public sealed class PluginSettingColumns : Plugin
    {
        public PluginSettingColumns()
        {
            // Upgrade copies user values saved by an earlier build into the current settings;
            // clearing the flag keeps later constructions from repeating it.
            if (Settings.Default.UpgradeRequired)
            {
                Settings.Default.Upgrade();
                Settings.Default.UpgradeRequired = false;
            }
            // Guarantees a dictionary exists so form_Load and form_Closed can index it without
            // null checks.
            if (Settings.Default.VisibleColumns == null)
            {
                Settings.Default.VisibleColumns = new SettingsDictionaryStringStringArray();
            }
        }

        public override void Init()
        {
            // Both form kinds share one static handler; Stop must remove that same handler to
            // detach.
            FormStandard.FormCreated += Form_FormCreated;
            FormDialog.FormCreated += Form_FormCreated;
        }

        public override void Stop()
        {
            FormStandard.FormCreated -= Form_FormCreated;
            FormDialog.FormCreated -= Form_FormCreated;
        }

        static void form_Closed(object sender, EventArgs e)
        {
            // Forms with the same Name share one entry, and each close saves immediately.
            string name = ((Form)sender).Name;
            ISettingColumnsBase form = (ISettingColumnsBase)sender;
            Settings.Default.VisibleColumns[name] = form.VisibleColumns;
            Settings.Default.Save();
        }

        static void Form_FormCreated(object sender, EventArgs e)
        {
            Form form = (Form)sender;
            // Only matching forms get handlers, which is what lets form_Load and form_Closed cast
            // sender unchecked.
            if (form is ISettingColumnsBase)
            {
                form.Load += form_Load;
                form.Closed += form_Closed;
            }
        }

        static void form_Load(object sender, EventArgs e)
        {
            string name = ((Form)sender).Name;
            ISettingColumnsBase form = (ISettingColumnsBase)sender;
            // If neither source knows the form, its own column setup stays untouched.
            if (Settings.Default.VisibleColumns.ExistsSetting(name))
            {
                form.VisibleColumns = Settings.Default.VisibleColumns[name];
            }
            else if (Settings.Default.Columns != null && Settings.Default.Columns.KnowsForm(name))
            {
                form.VisibleColumns = Settings.Default.Columns[name];
            }
        }
    }

    public sealed class VisibleColumnsStorage : IXmlSerializable
    {
        private readonly Dictionary<string, string[]> _visibleColumns = new Dictionary<string, string[]>();

        /// <summary>
        /// The getter throws KeyNotFoundException for unknown names, so call KnowsForm first; the
        /// setter adds or replaces.
        /// </summary>
        public string[] this[string name]
        {
            get
            {
                return _visibleColumns[name];
            }
            set
            {
                _visibleColumns[name] = value;
            }
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XDocument xmlDocument = XDocument.Load(reader);
            XElement root = xmlDocument.Root;

            // Example: <Form Name="A"><Column>x</Column><Column>y</Column></Form> stores ["x","y"]
            // under "A"; a repeated Name overwrites the earlier one.
            IEnumerable<XElement> columnDefinitions = root.Elements("Form");
            foreach (var element in columnDefinitions)
            {
                var attributeName = element.Attribute("Name").Value;
                _visibleColumns[attributeName] = element.Elements("Column").Select(x => x.Value).ToArray();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // No root is written here because the serializer writes the enclosing element itself.
            foreach (var item in _visibleColumns)
            {
                var element = new XElement("Form");
                element.Add(new XAttribute("Name", item.Key));
                foreach (var subItem in item.Value)
                {
                    element.Add(new XElement("Column", subItem));
                }
                element.WriteTo(writer);
            }
        }

        public bool KnowsForm(string name)
        {
            return _visibleColumns.ContainsKey(name);
        }
    }
}
