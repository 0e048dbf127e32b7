/*
 * Lists Tag objects in a CheckedListBox, with a text box and button below for new tags, inside the
 * FormDialog content panel. Add fills the list, SetChecked marks the current choice, and
 * GetCheckedTags returns it after the dialog closes. AddNewTag turns typed text into tags through
 * NumberNameDescriptionData.CreateTags and checks them. Whether two tags count as the same rests
 * on Tag's equality, used by Contains and IndexOf.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Dialog for checking tags out of the tags offered; requested tags are listed first, and a new
    /// tag can be typed in unless that is switched off.
    /// </summary>
    public class DialogSelectTags : FormDialog
    {
        private readonly CheckedListBox _list;
        private readonly TextBox _textBoxNewTag;
        private readonly Button _buttonNewTag;

        public DialogSelectTags()
        {
            Text = "Merkmale auswählen";
            Width = 360;
            Height = 420;
            FormBorderStyle = FormBorderStyle.Sizable;
            _list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, Name = "_list" };
            var panelNew = new TableLayoutPanel { Dock = DockStyle.Bottom, Height = 30, ColumnCount = 2 };
            panelNew.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            panelNew.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 96));
            _textBoxNewTag = new TextBox { Dock = DockStyle.Fill, Name = "_textBoxNewTag" };
            _buttonNewTag = new Button { Text = "Hinzufügen", Dock = DockStyle.Fill, Name = "_buttonNewTag" };
            _buttonNewTag.Click += (sender, e) => AddNewTag();
            panelNew.Controls.Add(_textBoxNewTag, 0, 0);
            panelNew.Controls.Add(_buttonNewTag, 1, 0);
            _panelContent.Controls.Add(_list);
            // Added after the list so it docks at the bottom first and the Fill list takes the
            // space above.
            _panelContent.Controls.Add(panelNew);
        }

        /// <summary>
        /// Offers the requested tags (first, with their formats) and the possible tags, each once.
        /// </summary>
        public void Add(Tag[] possible, Tag[] requested)
        {
            // Requested tags come first so they lead the list; a null array counts as empty.
            foreach (var tag in (requested ?? new Tag[0]).Concat(possible ?? new Tag[0]))
            {
                // A tag both requested and possible is added once, at its requested place.
                if (!_list.Items.Cast<Tag>().Contains(tag))
                {
                    _list.Items.Add(tag);
                }
            }
        }

        public void DisableCreateNewTag()
        {
            // Hides the whole panel holding the text box and button.
            _textBoxNewTag.Parent.Visible = false;
        }

        public IEnumerable<Tag> GetCheckedTags() => _list.CheckedItems.Cast<Tag>().ToList();

        public void SetChecked(IEnumerable<Tag> tags)
        {
            // Every item is set, so items not in tags end up unchecked.
            var toCheck = tags.ToList();
            for (var i = 0; i < _list.Items.Count; i++)
            {
                _list.SetItemChecked(i, toCheck.Contains((Tag)_list.Items[i]));
            }
        }

        private void AddNewTag()
        {
            var text = _textBoxNewTag.Text.Trim();
            if (text.Length == 0)
            {
                return;
            }
            foreach (var tag in NumberNameDescriptionData.CreateTags(text))
            {
                // A tag already listed is checked instead of being added again.
                var index = _list.Items.IndexOf(tag);
                if (index < 0)
                {
                    index = _list.Items.Add(tag);
                }
                _list.SetItemChecked(index, true);
            }
            // Empty input returned early and leaves the box as it is; otherwise it is cleared
            // after the tags are added.
            _textBoxNewTag.Clear();
        }
    }
}
