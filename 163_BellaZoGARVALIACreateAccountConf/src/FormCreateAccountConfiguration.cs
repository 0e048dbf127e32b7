/*
 * Shows a dialog for creating an account configuration for a given proceeding. Set stores the
 * proceeding and hands it to two child controls: a read-only number, name and description display,
 * and the editable configuration control. The public properties pass through the configuration
 * control's current values. Each Changed event from that control, and each activation of the
 * dialog, re-runs UpdateCanAccept to decide whether the dialog can be accepted.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.CreateAccountConfiguration
{
	public partial class FormCreateAccountConfiguration : FormDialog
	{
		public FormCreateAccountConfiguration()
		{
			InitializeComponent();
			// The proceeding's number, name and description are only displayed here, never edited.
			_controlNumberNameDescription.ReadOnly = true;
			Shown += FormCreateAccountConfiguration_Shown;
			Activated += FormCreateAccountConfiguration_Activated;
			_controlAccountConfiguration.Changed += ControlAccountConfiguration_Changed;
		}
 
		public IAccountConfiguration AccountConfiguration
		{
			get { return _controlAccountConfiguration.AccountConfiguration; }
		}

		public Base.Lib.IMainAccount AccountContra
		{
			get { return _controlAccountConfiguration.AccountContra; }
		}

		public Base.Lib.IMainAccount AccountContraDifference
		{
			get { return _controlAccountConfiguration.AccountContraDifference; }
		}

		public Base.Lib.AccountingSide AccountingSide
		{
			get { return _controlAccountConfiguration.AccountingSide; }
		}

		public string ConfigurationName
		{
			get { return _controlAccountConfiguration.ConfigurationName; }
		}

		public ContainerClass ContainerClass
		{
			get { return _controlAccountConfiguration.ContainerClass; }
		}

		public bool IsAccountMonitoringSelected
		{
			get { return _controlAccountConfiguration.IsAccountMonitoringSelected; }
        }

		public bool IsPeriodicalCommitment
		{
			get { return _controlAccountConfiguration.IsPeriodicalCommitment; }
		}

		/// <summary>
		/// Modified and Savable are declared with new, so they hide the base dialog members: code
		/// holding a FormDialog reference reads the base values, not the configuration control's.
		/// </summary>
		public new bool Modified
		{
			get { return _controlAccountConfiguration.Modified; }
		}

		public IProceeding Proceeding { get; private set; }

        public new bool Savable
		{
			get { return _controlAccountConfiguration.Savable; }
		}

        public AccountConfigurationData ValueAccountConfigurationData
		{
			get { return _controlAccountConfiguration.ValueAccountConfigurationData; }
		}

		public void Set(IProceeding proceeding)
		{
			// Set checks that the proceeding is non-null and not deleted before storing it or
			// passing it to either child control.
			Condition.ArgumentIsNotNull(proceeding, "proceeding");
			Condition.ArgumentIs(proceeding, p => !p.IsDeleted, "p.IsDeleted");
			
			Proceeding = proceeding;

			_controlAccountConfiguration.Set(proceeding);
			_controlNumberNameDescription.Set(proceeding, null);
        }

		protected override void UpdateCanAccept()
		{
			// The checks run in order, and the first failure sets the status. For example, with a
			// name entered, periodical commitment chosen and no accounting side, the status asks
			// for the accounting side even if the contra account is also missing. A contra account
			// is required only when account monitoring is not selected.
			if (!_controlAccountConfiguration.IsNameAssigned)
				CanNotAccept(Properties.Resources.StatusEnterName);
			else if (_controlAccountConfiguration.IsPeriodicalCommitment && !_controlAccountConfiguration.IsAccountingSideAssigned)
				CanNotAccept(Properties.Resources.StatusSelectAccountingSide);
			else if (!_controlAccountConfiguration.IsAccountContraAssigned && !_controlAccountConfiguration.IsAccountMonitoringSelected)
				CanNotAccept(Properties.Resources.StatusSelectAccountContra);
			else if (!_controlAccountConfiguration.IsAccountTypeAssignmentValid)
				CanNotAccept(Properties.Resources.StatusAccountTypeAssignmentNotValid);
			else
				CanAccept(Properties.Resources.StatusReady);
		}

		private void ControlAccountConfiguration_Changed(object sender, EventArgs e)
		{
			UpdateCanAccept();
		}

		private void FormCreateAccountConfiguration_Activated(object sender, EventArgs e)
		{
			UpdateCanAccept();
		}

		private void FormCreateAccountConfiguration_Shown(object sender, EventArgs e)
		{
			// Focus goes to the configuration editor because the proceeding section above it is
			// read-only.
			_controlAccountConfiguration.Focus();
		}
	}
}
