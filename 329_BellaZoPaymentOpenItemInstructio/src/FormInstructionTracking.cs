using System;
using System.Windows.Forms;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.OpenItemInstructionTracking
{
	/// <summary>
	/// Shows the life cycle of an open item's instructions as rich text; the tool bar asks its
	/// owner to print the text or to save it as an RTF document.
	/// </summary>
	public class FormInstructionTracking : FormStandard
	{
		private readonly RichTextBox _richTextBox;
		private readonly ToolStrip _toolStrip;
		private readonly ToolStripButton _toolStripButtonPrint;
		private readonly ToolStripButton _toolStripButtonExport;

		public FormInstructionTracking()
		{
			_richTextBox = new RichTextBox { Name = "_richTextBox", Dock = DockStyle.Fill, ReadOnly = true, BackColor = System.Drawing.SystemColors.Window };
			_toolStripButtonPrint = new ToolStripButton("Drucken") { Name = "_toolStripButtonPrint" };
			_toolStripButtonExport = new ToolStripButton("Speichern") { Name = "_toolStripButtonExport" };
			_toolStrip = new ToolStrip { Name = "_toolStrip" };
			_toolStrip.Items.AddRange(new ToolStripItem[] { _toolStripButtonPrint, _toolStripButtonExport });
			_toolStripButtonPrint.Click += (sender, e) => DemandPrint?.Invoke(this, EventArgs.Empty);
			_toolStripButtonExport.Click += (sender, e) => DemandExport?.Invoke(this, EventArgs.Empty);

			Controls.Add(_richTextBox);
			Controls.Add(_toolStrip);
			_richTextBox.BringToFront();
			Name = "FormInstructionTracking";
			Text = Properties.Resources.Caption;
			ClientSize = new System.Drawing.Size(640, 560);
		}

		public event EventHandler DemandPrint;

		public event EventHandler DemandExport;

		public RichTextBox RichTextBox => _richTextBox;
	}
}
