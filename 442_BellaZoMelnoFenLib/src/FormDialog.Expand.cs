using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Dialogs with further fields: where <see cref="CanExpandAndCollapse"/> is set, a button
    /// beside OK shows them (<see cref="Expand"/>) and hides them again (<see cref="Collapse"/>).
    /// </summary>
    public partial class FormDialog
    {
        private Button _buttonExpand;

        [DefaultValue(false)]
        public bool CanExpandAndCollapse
        {
            get { return _buttonExpand != null && _buttonExpand.Visible; }
            set
            {
                if (_buttonExpand == null)
                {
                    _buttonExpand = new Button { Name = "_buttonExpand", Text = "Erweitert >>", Size = new Size(100, 24), Anchor = AnchorStyles.Bottom | AnchorStyles.Left, TabIndex = 2 };
                    _buttonExpand.Click += (sender, e) => SetExpanded(!IsExpanded);
                    _panelButtons.Controls.Add(_buttonExpand);
                    _panelButtons.Layout += (sender, e) => _buttonExpand.Location = new Point(8, _buttonOK.Top);
                }
                _buttonExpand.Visible = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsExpanded { get; private set; }

        /// <summary>
        /// Shows or hides the further fields.
        /// </summary>
        public void SetExpanded(bool expanded)
        {
            if (expanded == IsExpanded)
            {
                return;
            }
            IsExpanded = expanded;
            if (expanded)
            {
                Expand();
            }
            else
            {
                Collapse();
            }
            if (_buttonExpand != null)
            {
                _buttonExpand.Text = expanded ? "<< Einfach" : "Erweitert >>";
            }
            // The wider dialog stays on the screen (it grows to the right, its OK with it).
            var area = Screen.FromControl(this).WorkingArea;
            Left = Math.Max(area.Left, Math.Min(Left, area.Right - Width));
            UpdateCanAccept();
        }

        protected virtual void Collapse()
        {
        }

        protected virtual void Expand()
        {
        }
    }
}
