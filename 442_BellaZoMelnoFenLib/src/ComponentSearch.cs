using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Adds a search entry to a tool strip (e.g. a context menu): Enter searches the text in the
    /// ISimpleSearch control, again for the next match.
    /// </summary>
    public class ComponentSearch : Component
    {
        private ToolStrip _toolStrip;
        private ToolStripTextBox _textBox;

        public ComponentSearch()
        {
        }

        public ComponentSearch(IContainer container) : this()
        {
            container?.Add(this);
        }

        /// <summary>
        /// A form that shows details of the search; none by default.
        /// </summary>
        [DefaultValue(null)]
        public Form FormDetail { get; set; }

        [DefaultValue(FormStartPosition.Manual)]
        public FormStartPosition FormStartPosition { get; set; } = FormStartPosition.Manual;

        /// <summary>
        /// Tells the user when nothing is found.
        /// </summary>
        [DefaultValue(false)]
        public bool NotifyFailedSearch { get; set; }

        /// <summary>
        /// A text that reads as an amount is searched as the grids show amounts, too
        /// ("1234,5" finds "1.234,50").
        /// </summary>
        [DefaultValue(false)]
        public bool SearchAmountSupported { get; set; }

        [DefaultValue(null)]
        public ISimpleSearch SimpleSearch { get; set; }

        [DefaultValue(null)]
        public ToolStrip ToolStrip
        {
            get { return _toolStrip; }
            set
            {
                if (_toolStrip != null && _textBox != null)
                {
                    _toolStrip.Items.Remove(_textBox);
                }
                _toolStrip = value;
                if (_toolStrip != null)
                {
                    _textBox = _textBox ?? CreateTextBox();
                    _toolStrip.Items.Add(_textBox);
                }
            }
        }

        /// <summary>
        /// Searches the text; true when a match is selected.
        /// </summary>
        public bool Search(string text)
        {
            var found = SimpleSearch != null && (SimpleSearch.Search(text)
                || SearchAmountSupported && decimal.TryParse(text, out var amount) && SimpleSearch.Search(amount.ToString("#,##0.00")));
            if (!found && NotifyFailedSearch)
            {
                MessageBox.Show("\"" + text + "\" wurde nicht gefunden.", "Suche", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return found;
        }

        private ToolStripTextBox CreateTextBox()
        {
            var textBox = new ToolStripTextBox { Name = "_toolStripTextBoxSearch", ToolTipText = "Suchen (Eingabe)" };
            textBox.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                {
                    e.Handled = e.SuppressKeyPress = true;
                    Search(textBox.Text);
                }
            };
            return textBox;
        }
    }
}
