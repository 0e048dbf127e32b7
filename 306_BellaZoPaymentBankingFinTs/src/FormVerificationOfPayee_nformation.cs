/*
 * Shows verification-of-payee results in a five-column list. The form registers itself as the
 * list's formatter, and Format returns the text for the column whose format name it receives.
 */
using System;
using System.ComponentModel;
using BellaZo.MelnoFen.Lib;
using Subsembly.Sepa.VerificationOfPayee;

namespace BellaZo.Payment.BankingFinTs
{
	public class FormVerificationOfPayeeÎnformation : FormStandard, ICustomFormatter
	{
		private IContainer components;

		private System.Windows.Forms.Panel _panelCenter;

		private ControlList _controlList;

		public FormVerificationOfPayeeÎnformation()
		{
			InitializeComponent();
			// This must follow InitializeComponent, which sets the formatter to null.
			_controlList.Formatter = this;
		}

		public void Add(VopTransactionResult[] vopTransactionResults)
		{
			_controlList.AddRange(vopTransactionResults);
		}

		public string Format(string format, object arg, System.IFormatProvider formatProvider)
		{
			// A null arg passes the cast and falls through to an empty string.
			var transactionResult = (VopTransactionResult)arg;

			if ((object)transactionResult != null)
			{
				if (format == "columnAmount")
				{
					return transactionResult.OriginalAmount.ToString("C");
				}
				else if (format == "columnIBAN")
				{
					return transactionResult.OriginalCreditorAccountIBAN.IBAN;
				}
				else if (format == "columnOwnerBellaZo")
				{
					return transactionResult.OriginalCreditorName;
				}
				else if (format == "columnOwnerBank")
				{
					// If the corrected name is empty but the status is a match, the given name was
					// right and is shown again; otherwise the corrected name is shown, or a notice
					// that the bank sent none.
					if (transactionResult.CorrectCreditorName.IsNullOrWhiteSpace() && transactionResult.StatusCode == VopStatusCode.Match)
					{
						return transactionResult.OriginalCreditorName;
					}
					else if (!transactionResult.CorrectCreditorName.IsNullOrWhiteSpace())
					{
						return transactionResult.CorrectCreditorName;
					}
					else
					{
						return "von der kontoführenden Bank nicht bereitgestellt.";
					}
				}
				else if (format == "columnVopResult")
				{
					// Falls back to a notice when the bank sent no description.
					if (!transactionResult.Description.IsNullOrWhiteSpace())
					{
						return transactionResult.Description;
					}
					else
					{
						return "Von der kontoführenden Geschäftsbank nicht übermittelt.";
					}
				}
			}

			// Any unmatched format name yields an empty cell.
			return string.Empty;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Each column format equals a branch name in Format.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			_panelCenter = new System.Windows.Forms.Panel();
			_controlList = new ControlList();
			_panelCenter.SuspendLayout();
			SuspendLayout();
			_panelCenter.Controls.Add(_controlList);
			_panelCenter.Dock = System.Windows.Forms.DockStyle.Fill;
			_panelCenter.Location = new System.Drawing.Point(0, 0);
			_panelCenter.Name = "_panelCenter";
			_panelCenter.Size = new System.Drawing.Size(1449, 601);
			_panelCenter.TabIndex = 3;
			_controlList.AllowSort = true;
			_controlList.CheckBoxes = false;
			System.Windows.Forms.HorizontalAlignment[] array = new System.Windows.Forms.HorizontalAlignment[5];
			_controlList.ColumnAlignments = array;
			_controlList.ColumnCaptions = new string[5] { "Betrag", "IBAN", "Kontoinhaber BellaZo", "Kontoinhaber Bank", "Ergebnis Empfängerüberprüfung" };
			_controlList.ColumnCount = 5;
			_controlList.ColumnFormats = new string[5] { "columnAmount", "columnIBAN", "columnOwnerBellaZo", "columnOwnerBank", "columnVopResult" };
			_controlList.ColumnNames = new string[5] { "columnAmount", "columnIBAN", "columnOwnerBellaZo", "columnOwnerBank", "columnVopResult" };
			_controlList.ColumnWidths = new int[5] { 84, 124, 300, 300, 596 };
			_controlList.ContextMain = null;
			_controlList.DefaultContextMenuStrip = null;
			_controlList.Dock = System.Windows.Forms.DockStyle.Fill;
			_controlList.Formatter = null;
			_controlList.ImageList = null;
			_controlList.Location = new System.Drawing.Point(0, 0);
			_controlList.Name = "_controlList";
			_controlList.OrderingColumn = "columnAmount";
			_controlList.Padding = new System.Windows.Forms.Padding(4);
			_controlList.Selected = null;
			_controlList.Size = new System.Drawing.Size(1449, 601);
			_controlList.TabIndex = 0;
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(1449, 601);
			Controls.Add(_panelCenter);
			MaximizeBox = false;
			MinimumSize = new System.Drawing.Size(1465, 640);
			Name = "FormVerificationOfPayeeÎnformation";
			Text = "Überprüfung der Zahlungsempfänger";
			TopMost = true;
			_panelCenter.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
