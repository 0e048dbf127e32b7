/*
 * Dialog for moving an amount from one account to another. The caller sets the source account,
 * which limits both the accounting circle and the navigator to that account's mandatory client;
 * the user then picks a target account and enters an amount. Any change in the circle, the
 * navigator or the amount box reruns UpdateCanAccept, which allows accepting only when all
 * required inputs are valid. Most other properties pass straight through to the accounting circle
 * control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
using BellaZo.Base.Lib.Properties;
using BellaZo.Base.Controls;

namespace BellaZo.Base.TransferBalance
{
	public partial class FormTransfer : FormDialog
	{
		/// <summary>
		/// Source account as last assigned. The Account getter returns the navigator's current
		/// selection instead, so the two differ once the user picks a target.
		/// </summary>
		private IAccount _account;

		public FormTransfer()
		{
			InitializeComponent();

			// Only unlocked accounts whose type set is single can be chosen as targets.
			_controlNavigator.PredicateAccount =
				account => !account.IsLocked && account.Type.GetSet().IsSingle();

			// Widens the default NumericUpDown range so any decimal amount, including a negative
			// one, can be entered without being clamped.
			_numericUpDown.Maximum = decimal.MaxValue;
			_numericUpDown.Minimum = decimal.MinValue;
		}

		public IAccount Account
		{
			get { return _controlNavigator.Account; }
			// The value must not be null, because its MandatoryClient is read. The navigator is
			// preselected with the source account itself, so accepting stays blocked until the
			// user picks a different account.
			set
			{
				_account = value;

				_controlAccountingCircle.Clear(true);
				_controlAccountingCircle.AddRange(new IMandatoryClient[] { _account.MandatoryClient });
				_controlAccountingCircle.MandatoryClient = _account.MandatoryClient;

				_controlNavigator.Clear();
				_controlNavigator.Add(_account.MandatoryClient);
				_controlNavigator.MandatoryClient = _account.MandatoryClient;
				_controlNavigator.Account = _account;
			}
		}

		public DateTime AccountingDate
		{
			// An unset date reads as default(DateTime), not null.
			get { return _controlAccountingCircle.AccountingDate.GetValueOrDefault(); }
			set { _controlAccountingCircle.AccountingDate = value; }
		}

		public string AccountingText
		{
			get { return _controlAccountingCircle.Text; }
			set { _controlAccountingCircle.Text = value; }
		}

		public decimal Amount
		{
			get { return _numericUpDown.Value; }
			set { _numericUpDown.Value = value; }
		}

		public Assessment Assessment
		{
			get { return _controlAccountingCircle.Assessment; }
		}

		public DateTime DocumentDate
		{
			get { return _controlAccountingCircle.DocumentDate.GetValueOrDefault(); }
			set { _controlAccountingCircle.DocumentDate = value; }
		}

		public string DocumentNumber
		{
			get { return _controlAccountingCircle.DocumentNumber; }
			set { _controlAccountingCircle.DocumentNumber = value; }
		}

		public IDocumentType DocumentType
		{
			get { return _controlAccountingCircle.DocumentType; }
			set { _controlAccountingCircle.DocumentType = value; }
		}

		public string Memo
		{
			get { return _controlAccountingCircle.Memo; }
			set { _controlAccountingCircle.Memo = value; }
		}

		public void AddRange(List<Assessment> assessments)
		{
			Condition.ArgumentIsNotNull(assessments, "assessments");

			_controlAccountingCircle.AddRange(assessments);
		}

		public void AddRange(List<IDocumentType> documentTypes)
		{
			Condition.ArgumentIsNotNull(documentTypes, "documentTypes");

			_controlAccountingCircle.AddRange(documentTypes);
		}

		protected override void UpdateCanAccept()
		{
			// Checks run in order, and only the first failing one sets the status message. For
			// example, a missing document type is reported even when the amount is also zero. Any
			// nonzero amount, including a negative one, passes.
			if (DocumentType == null)
				CanNotAccept(Resources.StatusMissingDocumentType);
			else if (!DocumentType.AutoGeneration && string.IsNullOrWhiteSpace(DocumentNumber))
				CanNotAccept(Resources.StatusMissingDocumentNumber);
			else if (string.IsNullOrWhiteSpace(AccountingText))
				CanNotAccept(Properties.Resources.StatusMissingAccountingText);
			else if (Account == null || Account == _account)
				CanNotAccept(Properties.Resources.StatusMissingTransferAccount);
			else if (Amount == 0.0m)
				CanNotAccept(Properties.Resources.StatusMissingTransferAmount);
			else
				CanAccept(Properties.Resources.StatusReady);
		}

		void _controlAccountingCircle_Changed(object sender, EventArgs e)
		{
			UpdateCanAccept();
		}

		void _controlNavigator_AccountChanged(object sender, EventArgs e)
		{
			UpdateCanAccept();
		}

		void _numericUpDown_ValueChanged(object sender, EventArgs e)
		{
			UpdateCanAccept();
		}
	}
}
