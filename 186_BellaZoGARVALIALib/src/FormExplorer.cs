using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.Lib
{
    /// <summary>
    /// Base of the explorer windows: a left panel (the objects, e.g. a tree), a splitter and a
    /// right panel (the selected object), which the window fills; Select(object) selects an
    /// object on demand. Ctrl+1 to Ctrl+9 move the focus to the window's areas in screen order
    /// (<see cref="SelectControl"/>).
    /// </summary>
    public class FormExplorer : FormStandard
    {
        protected Panel _panelLeft;
        protected Panel _panelRight;
        protected Splitter _splitter;

        public FormExplorer()
        {
            _panelLeft = new Panel { Name = "_panelLeft", Dock = DockStyle.Left, Width = 300 };
            _splitter = new Splitter { Name = "_splitter", Dock = DockStyle.Left };
            _panelRight = new Panel { Name = "_panelRight", Dock = DockStyle.Fill };
            Controls.Add(_panelRight);
            Controls.Add(_splitter);
            Controls.Add(_panelLeft);
        }

        /// <summary>
        /// Moves the focus to the window's area of the index (1 the first); false if it has none.
        /// </summary>
        protected virtual bool SelectControl(int index) => false;

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var key = keyData & Keys.KeyCode;
            if ((keyData & Keys.Modifiers) == Keys.Control && key >= Keys.D1 && key <= Keys.D9 && SelectControl(key - Keys.D0))
            {
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
