using System.Windows.Forms;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.CreateInventoryCard
{
	partial class FormCreateInventoryCard
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private ControlCreateInventoryCard _controlCreateInventoryCard;



		private void InitializeComponent()
		{
			_controlCreateInventoryCard = new ControlCreateInventoryCard();
			_panelContent.SuspendLayout();
			SuspendLayout();



			_panelButtons.Location = new System.Drawing.Point(0, 143);
			_panelButtons.Size = new System.Drawing.Size(594, 40);

			_panelContent.Controls.Add(_controlCreateInventoryCard);
			_panelContent.Padding = new Padding(8, 16, 8, 8);
			_panelContent.Size = new System.Drawing.Size(594, 143);

			_controlCreateInventoryCard.ContextMain = null;
			_controlCreateInventoryCard.DefaultContextMenuStrip = null;
			_controlCreateInventoryCard.Dock = DockStyle.Fill;
			_controlCreateInventoryCard.Location = new System.Drawing.Point(8, 16);
			_controlCreateInventoryCard.Name = "_controlCreateInventoryCard";
			_controlCreateInventoryCard.Size = new System.Drawing.Size(578, 119);
			_controlCreateInventoryCard.TabIndex = 0;
			_controlCreateInventoryCard.Changed +=
				ControlCreateInventoryCard_Changed;



			ClientSize = new System.Drawing.Size(594, 205);
			MinimumSize = new System.Drawing.Size(600, 225);

			Name = "FormCreateInventoryCard";
			Text = "Inventarkarte anlegen";

			_panelContent.ResumeLayout(false);
			ResumeLayout(false);

		}
	}
}
