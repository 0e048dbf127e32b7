/*
 * A form that hosts the account-monitoring control across its whole area and presents the same
 * presenter-facing interface by forwarding properties, colours and Set calls to it. The control's
 * DemandData is re-raised as the form's own event, with the form as sender. When the form is
 * shown, its status line reports a missing proceeding or, failing that, a missing account.
 * ForceDemandData lets the presenter raise the event without any selection change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Lib;
using BellaZo.GARVALIA.ManagementAccountMonitoring.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.ManagementAccountMonitoring
{
    public class FormAccountMonitoring : FormStandard, IPresentationAccountMonitoring, ISettingValueColors, INotifyPropertyChanged
    {
        #region Designer Code

        private System.ComponentModel.IContainer components = null;

        private ControlAccountMonitoring _controlAccountMonitoring;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._controlAccountMonitoring = new BellaZo.GARVALIA.ManagementAccountMonitoring.ControlAccountMonitoring();
            this.SuspendLayout();
            // 
            // _controlAccountMonitoring
            // 
            this._controlAccountMonitoring.ContextCategory = BellaZo.MelnoFen.Lib.ContextFunctionCategory.Presentation;
            this._controlAccountMonitoring.ContextMain = null;
            this._controlAccountMonitoring.DefaultContextMenuStrip = null;
            this._controlAccountMonitoring.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlAccountMonitoring.Location = new System.Drawing.Point(0, 0);
            this._controlAccountMonitoring.Name = "_controlAccountMonitoring";
            this._controlAccountMonitoring.SelectedProceeding = null;
            this._controlAccountMonitoring.Size = new System.Drawing.Size(943, 551);
            this._controlAccountMonitoring.TabIndex = 3;
            // 
            // FormAccountMonitoring
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(943, 573);
            this.Controls.Add(this._controlAccountMonitoring);
            this.Location = new System.Drawing.Point(50, 50);
            this.Name = "FormAccountMonitoring";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = " Überwachungskonto";
            this.Controls.SetChildIndex(this._controlAccountMonitoring, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Re-raises the control's DemandData; listeners receive the form as sender, not the
        /// control.
        /// </summary>
        public event EventHandler DemandData;
        public FormAccountMonitoring()
            : base()
        {
            InitializeComponent();

            // The lambda drops the control's sender and arguments, so every forwarded request
            // looks like one from the form.
            _controlAccountMonitoring.DemandData += (sender, e) => OnDemanData();
            Shown += FormAccountMonitoring_Shown;
        }

        #region IPesentationSchedule Member

        public IEnumerable<IMainAccount> AvailableAccounts
        {
            get { return _controlAccountMonitoring.AvailableAccounts; }
        }

        public IEnumerable<Assessment> AvailableAssessmentSchemes
        {
            get { return _controlAccountMonitoring.AvailableAssessmentSchemes; }
        }

        public IEnumerable<IProceeding> AvailableProceedings
        {
            get { return _controlAccountMonitoring.AvailableProceedings; }
        }

        public IMainAccount SelectedAccount
        {
            get { return _controlAccountMonitoring.SelectedAccount; }
        }

        /// <summary>
        /// Read-only here, unlike the control's property; the selection changes only through
        /// Set(proceedings, ...).
        /// </summary>
        public IProceeding SelectedProceeding
        {
            get { return _controlAccountMonitoring.SelectedProceeding; }
        }

        public Color TextColorNegative
        {
            get
            {
                return _controlAccountMonitoring.TextColorNegative;
            }
            set
            {
                _controlAccountMonitoring.TextColorNegative = value;
            }
        }
        public Color TextColorPositive
        {
            get
            {
                return _controlAccountMonitoring.TextColorPositive;
            }
            set
            {
                _controlAccountMonitoring.TextColorPositive = value;
            }
        }
        public Color TextColorZero
        {
            get
            {
                return _controlAccountMonitoring.TextColorZero;
            }
            set
            {
                _controlAccountMonitoring.TextColorZero = value;
            }
        }

        /// <summary>
        /// Checks only for subscribers, so it ignores the control's suppression flag and whether an
        /// account is selected.
        /// </summary>
        private void OnDemanData()
        {
            if (DemandData != null)
            {
                DemandData(this, EventArgs.Empty);
            }
        }
        #endregion IPesentationSchedule Member

        #region Form Events
        private void FormAccountMonitoring_Shown(object sender, EventArgs e)
        {
            // A missing proceeding returns early, so only one message is shown. When both
            // selections are present, the status is left unchanged.
            if (_controlAccountMonitoring.SelectedProceeding == null)
            {
                Status = Resources.StatusMissingProceeding;
                return;
            }

            if (_controlAccountMonitoring.SelectedAccount == null)
            {
                Status = Resources.StatusMissingAccountMonitoring;
            }
        }
        #endregion Form Events

        #region Call of Presenter - funktionen

        /// <summary>
        /// Used by the presenter to reload data without a selection change, for example while an
        /// account stays selected.
        /// </summary>
        public void ForceDemandData()
        {
            OnDemanData();
        }

        public void Set(IEnumerable<IOpenItemAccount> openItems, IEnumerable<FullBalance> balances)
        {
            _controlAccountMonitoring.Set(openItems, balances);
        }

        public void Set(IEnumerable<Assessment> assessmentSchemes)
        {
            _controlAccountMonitoring.Set(assessmentSchemes);
        }

        public void Set(IEnumerable<IProceeding> proceedings, IProceeding selectThisProceeding)
        {
            // The control's ArgumentNullException and ArgumentException pass through to the
            // presenter unchanged.
            _controlAccountMonitoring.Set(proceedings, selectThisProceeding);
        }

        #endregion Call of Presenter - funktionen
    }
}
