/*
 * Drives a dialog for creating a commitment: a combo box picks the commitment type, and an
 * embedded ControlCommitment holds every other field, which most properties here pass straight
 * through to. Picking a type resets the embedded control to a new Commitment built from that type,
 * clears both dates, and suggests a next number. It then reruns validation and raises
 * CommitmentTypeChanged. Any edit inside the embedded control reruns validation and raises
 * Changed, so the accept state tracks every change. Callers fill the type and document-type lists
 * through the AddRange overloads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportsLib;
using BellaZo.Commitments.CreateCommitment.Properties;
using BellaZo.Commitments.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.CreateCommitment
{
    public class FormCreateCommitment : FormDialog
    {
        private IContainer components = null;

        private ControlCommitment _controlCommitment;

        private ComboBoxVisibleUniqueObjectExtended _comboBoxCommitmentType;
        private TableLayoutPanel _tableLayoutPanel;
        private Label _labelCommitmentType;
        private System.ServiceProcess.ServiceController serviceController1;

        public event EventHandler Changed;
        public event EventHandler CommitmentTypeChanged;

        #region Construction, Destruction

        public FormCreateCommitment()
        {
            this.InitializeComponent();
        }


        #endregion

        #region Properties

        public DateTime AccountingDate
        {
            // An unset date reads as DateTime.MinValue here, so UpdateCanAccept checks the
            // control's nullable value instead of this property.
            get => this._controlCommitment.AccountingDate.GetValueOrDefault();
            set => this._controlCommitment.AccountingDate = value;
        }

        public string[] AccountingTextTemplates
        {
            get => this._controlCommitment.AccountingTextTemplates;
            set => this._controlCommitment.AccountingTextTemplates = value;
        }

        public ICommitment Commitment
        {
            get => this._controlCommitment.Commitment;
            set => this._controlCommitment.Commitment = value;
        }

        public string CommitmentDescription
        {
            get => this._controlCommitment.CommitmentDescription;
            set => this._controlCommitment.CommitmentDescription = value;
        }

        public string CommitmentName
        {
            get => this._controlCommitment.CommitmentName;
            set => this._controlCommitment.CommitmentName = value;
        }

        public string CommitmentNumber
        {
            get => this._controlCommitment.CommitmentNumber;
            set => this._controlCommitment.CommitmentNumber = value;
        }

        public ICommitmentType CommitmentType
        {
            // The combo stores INumberNameDescriptionObject items, so a selection or assigned
            // value that does not also implement the other interface makes these casts throw.
            get => (ICommitmentType)this._comboBoxCommitmentType.Selected;
            set => this._comboBoxCommitmentType.Selected = (INumberNameDescriptionObject)value;
        }

        public DateTime DocumentDate
        {
            get => this._controlCommitment.DocumentDate.GetValueOrDefault();
            set => this._controlCommitment.DocumentDate = value;
        }

        public IDocumentType DocumentType
        {
            get => this._controlCommitment.DocumentType;
            set => this._controlCommitment.DocumentType = value;
        }

        private bool IsCommitmentTypeSelected => this.CommitmentType != null;

        /// <summary>
        /// True only when a type is selected and the control offers exactly one choice whose
        /// AccountType matches the type's AccountType, and that choice has an account selected.
        /// </summary>
        private bool IsRootAssignmentComplete
        {
            get
            {
                if (!this.IsCommitmentTypeSelected)
                {
                    return false; // Kontierungstyp nicht gewählt.
                }

                var choices = this._controlCommitment.GetChoices();

                // Without this check, Single below would throw when no choice matches.
                if (choices.None(ch => ch.AccountType == this.CommitmentType.AccountType))
                {
                    return false; // Kontierungsvorlage fehlt.
                }

                // The matching choice is assumed to be a SingleChoice<IAccount>; any other kind
                // makes the cast throw.
                return ((SingleChoice<IAccount>)choices.Single(ch => ch.AccountType == this.CommitmentType.AccountType)).Selected != null;
            }
        }

        public string AccountingText
        {
            get => this._controlCommitment.AccountingText;
            set => this._controlCommitment.AccountingText = value;
        }

        public string Memo
        {
            get => this._controlCommitment.Memo;
            set => this._controlCommitment.Memo = value;
        }

        public string DocumentNumber
        {
            get => this._controlCommitment.DocumentNumber;
            set => this._controlCommitment.DocumentNumber = value;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, so only that status is shown.
        /// For example, with no type and no number, only the missing-type message appears.
        /// </summary>
        protected override void UpdateCanAccept()
        {
            if (this.CommitmentType == null)
            {
                this.CanNotAccept(Resources.StatusMissingCommitmentType);
                return;
            }

            // A blank number is reported as missing before Util.IsValidNumber judges its format.
            if (string.IsNullOrWhiteSpace(this._controlCommitment.CommitmentNumber))
            {
                this.CanNotAccept(Resources.StatusMissingNumber);
                return;
            }

            if (!Util.IsValidNumber(this.CommitmentNumber))
            {
                this.CanNotAccept(BellaZo.Base.ReportsLib.Properties.Resources.StatusInvalidNumber);
                return;
            }

            if (string.IsNullOrEmpty(this._controlCommitment.CommitmentName))
            {
                this.CanNotAccept(Resources.StatusMissingName);
                return;
            }

            if (!this._controlCommitment.AccountingDate.HasValue)
            {
                this.CanNotAccept(Resources.StatusMissingAccountingDate);
                return;
            }

            if (this.DocumentType == null)
            {
                this.CanNotAccept(Resources.StatusMissingDocumentType);
                return;
            }

            if (this._controlCommitment.DocumentDate == null)
            {
                this.CanNotAccept(Resources.StatusMissingDocumentDate);
                return;
            }

            if (!this.IsRootAssignmentComplete)
            {
                this.CanNotAccept(Resources.StatusAccountingTemplateRootAssignmentNotComplete);
                return;
            }

            this.CanAccept(Resources.StatusReadyToSave);
        }

        private void OnChanged()
        {
            this.Changed?.Invoke(this, EventArgs.Empty);
        }

        private void OnCommitmentTypeChanged()
        {
            this.CommitmentTypeChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region Events

        /// <summary>
        /// UpdateCommitment runs first so validation and CommitmentTypeChanged listeners see the
        /// new commitment and suggested number, not the old ones.
        /// </summary>
        private void _comboBoxCommitmentType_Changed(object sender, EventArgs e)
        {
            this.UpdateCommitment();
            this.UpdateCanAccept();
            this.OnCommitmentTypeChanged();
        }

        /// <summary>
        /// Remembers the last number this form suggested, so SuggestNumber can tell whether the
        /// user has typed over it.
        /// </summary>
        private string _suggestion = string.Empty;

        /// <summary>
        /// Replaces the number only while it is blank or still equals the last suggestion. Example:
        /// suggestion "5" still in place, so switching types overwrites it. If the user typed "7",
        /// it is kept. Without a selected type, nothing changes.
        /// </summary>
        private void SuggestNumber()
        {
            // Wenn die Disposition vom Nutzer nicht geändert wurde oder noch keine Disposition gewählt wurde.
            if (this._suggestion == this._controlCommitment.CommitmentNumber || string.IsNullOrWhiteSpace(this._controlCommitment.CommitmentNumber))
            {
                if (this.CommitmentType != null)
                {
                    // The next number is derived from the commitments the selected type makes
                    // available.
                    this._suggestion = Util.NextNumber<ICommitment>(this.CommitmentType.GetAvailableCommitments());
                    this._controlCommitment.CommitmentNumber = this._suggestion;
                }
            }
        }

        private void _comboBoxCommitmentType_KeyDown(object sender, KeyEventArgs e)
        {
            // Return moves focus from the type combo into the embedded control.
            if (e.KeyCode == Keys.Return)
            {
                this._controlCommitment.Focus();
            }
        }

        /// <summary>
        /// Wired to the embedded control's Changed event in InitializeComponent.
        /// </summary>
        private void component_Changed(object sender, EventArgs e)
        {
            this.UpdateCanAccept();
            this.OnChanged();
        }

        #endregion

        #region Commands

        #region Public

        /// <summary>
        /// Commitment types fill the combo, while document types go to the embedded control, which
        /// owns that selection.
        /// </summary>
        public void AddRange(IEnumerable<ICommitmentType> commitmentTypes)
        {
            this._comboBoxCommitmentType.Add<ICommitmentType>(commitmentTypes);
        }

        public void AddRange(IEnumerable<IDocumentType> documentTypes)
        {
            this._controlCommitment.AddRange(documentTypes);
        }

        public List<AccountingAssignmentChoice> GetChoices()
        {
            return this._controlCommitment.GetChoices();
        }
        #endregion

        /// <summary>
        /// Rebuilds the embedded control for the current type. Both dates become null, so
        /// validation demands they be entered again for the new commitment. Clearing the type
        /// leaves no commitment. SuggestNumber runs last so it sees the number as it stands after
        /// Clear.
        /// </summary>
        private void UpdateCommitment()
        {
            this._controlCommitment.Clear();
            this._controlCommitment.CommitmentType = this.CommitmentType;
            if (this.CommitmentType != null)
            {
                this._controlCommitment.Commitment = new BellaZo.Commitments.Lib.Commitment(this.CommitmentType);
                this._controlCommitment.AccountingDate = null;
                this._controlCommitment.DocumentDate = null;
            }
            else
            {
                this._controlCommitment.Commitment = null;
            }

            this.SuggestNumber();
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region InitializeComponent
        /// <summary>
        /// Builds a two-column table: a 104-pixel label column and a filling column. The type combo
        /// sits at row 0, and the embedded control spans both columns from row 1 across seven rows.
        /// Layout is suspended while controls are added and resumed at the end. The Changed
        /// handlers wired here are what keep the accept state current.
        /// </summary>
        private void InitializeComponent()
        {
            this._controlCommitment = new ControlCommitment();
            this._comboBoxCommitmentType = new ComboBoxVisibleUniqueObjectExtended();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._labelCommitmentType = new System.Windows.Forms.Label();
            this.serviceController1 = new System.ServiceProcess.ServiceController();
            this._panelContent.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelButtons
            // 
            this._panelButtons.Location = new System.Drawing.Point(0, 300);
            this._panelButtons.Size = new System.Drawing.Size(624, 40);
            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._tableLayoutPanel);
            this._panelContent.Size = new System.Drawing.Size(624, 300);
            this._panelContent.TabIndex = 0;
            // 
            // _controlCommitment
            // 
            this._controlCommitment.AccountingDate = null;
            this._controlCommitment.AccountingText = "";
            this._controlCommitment.AccountingTextTemplates = new string[] {};
            this._controlCommitment.AutoScroll = true;
            this._controlCommitment.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._controlCommitment, 2);
            this._controlCommitment.Commitment = null;
            this._controlCommitment.CommitmentName = "";
            this._controlCommitment.CommitmentType = null;
            this._controlCommitment.ContextMain = null;
            this._controlCommitment.DefaultContextMenuStrip = null;
            this._controlCommitment.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlCommitment.DocumentDate = null;
            this._controlCommitment.DocumentNumber = "";
            this._controlCommitment.DocumentType = null;
            this._controlCommitment.Location = new System.Drawing.Point(0, 24);
            this._controlCommitment.Margin = new System.Windows.Forms.Padding(0);
            this._controlCommitment.Memo = "";
            this._controlCommitment.Name = "_controlCommitment";
            this._controlCommitment.CommitmentNumber = "";
            this._controlCommitment.ReadOnly = false;
            this._tableLayoutPanel.SetRowSpan(this._controlCommitment, 7);
            this._controlCommitment.Size = new System.Drawing.Size(608, 252);
            this._controlCommitment.TabIndex = 2;
            this._controlCommitment.Changed += new System.EventHandler(this.component_Changed);
            // 
            // _comboBoxCommitmentType
            // 
            this._comboBoxCommitmentType.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxCommitmentType.Location = new System.Drawing.Point(104, 0);
            this._comboBoxCommitmentType.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxCommitmentType.MinDropDownWidth = 200;
            this._comboBoxCommitmentType.Name = "_comboBoxCommitmentType";
            this._comboBoxCommitmentType.SelectedIndex = -1;
            this._comboBoxCommitmentType.Size = new System.Drawing.Size(504, 24);
            this._comboBoxCommitmentType.TabIndex = 1;
            this._comboBoxCommitmentType.Changed += new System.EventHandler(this._comboBoxCommitmentType_Changed);
            this._comboBoxCommitmentType.KeyDown += new System.Windows.Forms.KeyEventHandler(this._comboBoxCommitmentType_KeyDown);
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._comboBoxCommitmentType, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._labelCommitmentType, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._controlCommitment, 0, 1);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(8, 16);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 8;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(608, 276);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _labelCommitmentType
            // 
            this._labelCommitmentType.AutoSize = true;
            this._labelCommitmentType.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelCommitmentType.Location = new System.Drawing.Point(0, 0);
            this._labelCommitmentType.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelCommitmentType.Name = "_labelCommitmentType";
            this._labelCommitmentType.Size = new System.Drawing.Size(104, 20);
            this._labelCommitmentType.TabIndex = 0;
            this._labelCommitmentType.Text = "Dispositionsart:";
            this._labelCommitmentType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FormCreateCommitment
            // 
            base.CanAcceptDialog = true;
            this.ClientSize = new System.Drawing.Size(624, 362);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MinimumSize = new System.Drawing.Size(640, 400);
            this.Name = "FormCreateCommitment";
            this.Text = "Disposition anlegen";
            this._panelContent.ResumeLayout(false);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
