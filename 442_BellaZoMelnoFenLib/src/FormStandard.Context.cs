using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    public partial class FormStandard
    {
        /// <summary>
        /// The object the window currently works on (its selection, or what stands for it).
        /// </summary>
        public object Context { get; protected set; }

        /// <summary>
        /// Ctrl+1 to Ctrl+9 move the focus to the window's first to ninth area, as far as the
        /// window has them (<see cref="SelectControl"/>).
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var key = keyData & Keys.KeyCode;
            if ((keyData & Keys.Modifiers) == Keys.Control && key >= Keys.D1 && key <= Keys.D9 && SelectControl(key - Keys.D0))
            {
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Moves the focus to the window's area of the index (from 1); false when it has none.
        /// </summary>
        protected virtual bool SelectControl(int index) => false;
    }
}
