using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The choice of one of the report templates given (shown by the name of their latest
    /// version, else by their key); Changed is raised when another one is chosen.
    /// </summary>
    public class ControlChoiceReportTemplate : ControlStandard
    {
        private readonly ComboBox _comboBox;

        public ControlChoiceReportTemplate()
        {
            var label = new Label { Name = "_label", Text = "Berichtsvorlage:", AutoSize = true, Dock = DockStyle.Left, TextAlign = System.Drawing.ContentAlignment.MiddleLeft, Padding = new Padding(0, 4, 8, 0) };
            _comboBox = new ComboBox { Name = "_comboBox", Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
            _comboBox.SelectedIndexChanged += (sender, e) => OnChanged();
            Controls.Add(_comboBox);
            Controls.Add(label);
        }

        public bool IsSelected => Selected != null;

        public IReportTemplate Selected
        {
            get { return (_comboBox.SelectedItem as Entry)?.Template; }
            set { _comboBox.SelectedItem = _comboBox.Items.OfType<Entry>().FirstOrDefault(e => e.Template == value); }
        }

        /// <summary>
        /// Adds the templates not yet offered, in their order.
        /// </summary>
        public void Add(IEnumerable<IReportTemplate> reportTemplates)
        {
            Condition.ArgumentIsNotNull(reportTemplates, nameof(reportTemplates));
            foreach (var template in reportTemplates.Where(t => _comboBox.Items.OfType<Entry>().All(e => e.Template != t)))
            {
                _comboBox.Items.Add(new Entry(template));
            }
        }

        public void Clear() => _comboBox.Items.Clear();

        private sealed class Entry
        {
            public Entry(IReportTemplate template)
            {
                Template = template;
            }

            public IReportTemplate Template { get; }

            public override string ToString() => string.IsNullOrEmpty(Template.GetLast()?.Name) ? Template.Key : Template.GetLast().Name;
        }
    }
}
