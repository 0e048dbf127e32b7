/*
 * Dialog for choosing one mandatory client from a combo box; accepting is allowed only while
 * something is selected, and this is checked again whenever the selection changes.
 */
#pragma warning disable

using System.Windows.Forms;
namespace BellaZo.Base.Lib
{
	using MelnoFen.Lib;
	using System;
	using System.Linq;
	
	public partial class FormDialogSelectMandatoryClient : FormDialog
	{
		public FormDialogSelectMandatoryClient()
		{
			InitializeComponent();

			_comboBoxMandatoryClient.SelectedChanged += ComboBoxMandatoryClient_SelectedChanged;
		}

		public IMandatoryClient Selected => _comboBoxMandatoryClient.Selected as IMandatoryClient;

		public void Add(IMandatoryClient[] mandatoryClients)
		{
			// Clearing first means repeated calls replace the entries rather than append to them.
			_comboBoxMandatoryClient.Clear();

			_comboBoxMandatoryClient.Add(mandatoryClients);

			// Preselects the first client; with an empty array nothing is selected.
			if (mandatoryClients.Any())
			{
				_comboBoxMandatoryClient.Selected = mandatoryClients.First();
			}
		}

		private void ComboBoxMandatoryClient_SelectedChanged(object sender, EventArgs e)
		{
			if (Selected != null)
			{
				CanAccept(string.Empty);
				return;
			}

			CanNotAccept("Der Mandant muss festgelegt werden.");
		}
	}
}
#pragma warning restore
