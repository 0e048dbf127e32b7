using BellaZo.MelnoFen.Lib;
using System;
using System.Windows.Forms;

namespace BellaZo.Base.ImportRpml
{
	/// <summary>
	/// WinForms control that allows to choose between the template text or an 
	/// user specified text.
	/// </summary>
    public partial class ControlSelectTemplateOrOverride : ControlStandard
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="ControlSelectTemplateOrOverride"/> class.
		/// </summary>
		public ControlSelectTemplateOrOverride()
        {
            InitializeComponent();
        }

		/// <summary>
		/// Gets a value indicating whether this <see cref="ControlSelectTemplateOrOverride"/> has been 
		/// overriden by the user.
		/// </summary>
		/// <value><c>true</c> if choosen by the user; otherwiser <c>false</c>.</value>
		public bool Override
        {
            // False until the user picks the input button, because the template button starts
            // checked.
            get { return this._radioButtonOverride.Checked; }
        }

		/// <summary>
		/// Handles the CheckedChanged event of the _radioButtonOverride control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _radioButtonOverride_CheckedChanged(object sender, EventArgs e)
        {
            // Only this button is wired. With just two buttons in the panel, every switch in
            // either direction toggles it, so each change of choice is signalled once.
            this.OnChanged();
        }
    }
}
