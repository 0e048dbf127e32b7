/*
 * Lets the user pick one address from those passed to Add, and allows accepting only while the
 * combo box holds a selection, which is re-checked on each Changed event.
 */
using System;
using BellaZo.MelnoFen.Lib;
using BellaZo.Connectors.Lib;

namespace BellaZo.ZennoVel.CreateInvoice
{
	public partial class FormDialogInvoice : FormDialog
	{
		public FormDialogInvoice()
		{
			InitializeComponent();
			// Accepting starts disabled because nothing is selected until addresses are added and
			// one is chosen.
			CanNotAccept(string.Empty);
		}

		public BellaZo.Connectors.Lib.Address Selected
		{
			get { return (Address)_comboBoxAddress.Selected; }
		}

		protected override void UpdateCanAccept()
		{
			if(_comboBoxAddress.Selected == null)
			{
				CanNotAccept(string.Empty);
				return;
			}
			CanAccept(string.Empty);
		}

		private void ComboBoxAddress_Changed(object sender, EventArgs e)
		{
			UpdateCanAccept();
		}

		public void Add(BellaZo.Connectors.Lib.Address address)
		{
			// Null address parts become empty strings, so each display column gets text.
			_comboBoxAddress.Add(
				address,
				address.Street ?? "",
				address.AddOn ?? "",
				address.ZipCode ?? "",
				address.City ?? "",
				address.Country ?? ""
				);
		}
	}
}
