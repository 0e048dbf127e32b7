/*
 * Keeps an object's tags as one comma-separated text in a TextBox and lets the user pick them
 * through DialogSelectTags from the list given to SetTagsAvailable. The text is the only store of
 * the chosen tags: GetSelectedTags parses it, while SetTagsAssigned and the dialog result write it
 * back. AreTagsValid measures the parsed tags against MaxLengthTags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// The tags of an object as one comma-separated entry, with a button (LabelWidth wide) that
    /// offers the available tags for choice. The tags are valid while their joined text stays
    /// within MaxLengthTags.
    /// </summary>
    public class ControlTags : ControlStandard
    {
        private const char _SEPARATOR = ',';

        private readonly Button _buttonSelect;
        private readonly TextBox _textBox;
        private string[] _available = new string[0];

        public ControlTags()
        {
            _textBox = new TextBox { Dock = DockStyle.Fill, Name = "_textBox" };
            _textBox.TextChanged += (sender, e) => OnChanged();
            _buttonSelect = new Button { Dock = DockStyle.Right, Name = "_buttonSelect", Text = "Auswahl ...", Width = LabelWidth };
            _buttonSelect.Click += (sender, e) => SelectTags();
            Controls.Add(_textBox);
            Controls.Add(_buttonSelect);
        }

        [Browsable(false)]
        public bool AreTagsValid => MaxLengthTags <= 0 || string.Join(_SEPARATOR.ToString(), GetSelectedTags()).Length <= MaxLengthTags;

        [DefaultValue(0)]
        public int MaxLengthTags { get; set; }

        /// <summary>
        /// Blank pieces from doubled or trailing commas are dropped and repeats kept once, in first
        /// order; empty text gives an empty list.
        /// </summary>
        public IEnumerable<string> GetSelectedTags() => _textBox.Text
            .Split(_SEPARATOR)
            .Select(t => t.Trim())
            .Where(t => t.Length > 0)
            .Distinct()
            .ToList();

        public void SetTagsAssigned(string[] tags)
        {
            Condition.ArgumentIsNotNull(tags, nameof(tags));
            // Written with comma and space; the trim in GetSelectedTags removes the space again.
            _textBox.Text = string.Join(_SEPARATOR + " ", tags);
        }

        public void SetTagsAvailable(string[] tags)
        {
            Condition.ArgumentIsNotNull(tags, nameof(tags));
            // Copies the array, so later changes to the caller's array don't alter the offered
            // tags.
            _available = tags.ToArray();
        }

        protected override void OnLabelWidthChanged()
        {
            _buttonSelect.Width = LabelWidth;
        }

        private void SelectTags()
        {
            using (var dialog = new DialogSelectTags())
            {
                // The current tags go in as requested, so they are listed even if not offered, and
                // are then checked.
                var assigned = GetSelectedTags().Select(t => new Tag(t)).ToArray();
                dialog.Add(_available.Select(t => new Tag(t)).ToArray(), assigned);
                dialog.SetChecked(assigned);
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    SetTagsAssigned(dialog.GetCheckedTags().Select(t => t.Name).ToArray());
                }
            }
        }
    }
}
