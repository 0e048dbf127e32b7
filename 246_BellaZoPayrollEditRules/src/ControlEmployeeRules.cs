/*
 * Edits an employee's rule set: one personnel group account chosen in a combo box, plus two
 * weighted account lists, with billing projects above and causation projects below in a horizontal
 * split. Callers fill the three lists with the Add methods, then read or write selections and
 * weightings through the public wrappers, which forward to the matching child control. A selection
 * change in the combo box and a Changed event from either weighting control all end in OnChanged,
 * so the host gets one change notification for the whole panel. Clear empties all three lists at
 * once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using BellaZo.Base.Lib;

using BellaZo.Payroll.Lib;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.EditRules
{
    /// <summary>
    /// Personalgruppe, und Zuordnung zu Abrechnungsprojekt und Verursachungsprojekt
    /// </summary>
    public class ControlEmployeeRules : ControlStandard
    {
        #region --- private fields ----------

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox _groupBoxPersonnelGroup;
        private System.Windows.Forms.Label _labelPersonnelGroup;
        private System.Windows.Forms.GroupBox _groupBoxBillings;
        private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxPersonnelGroups;
        /// <summary>
        /// Holds the billing project accounts with their weightings; its Changed event feeds
        /// OnChanged, and it is the control that BeginUpdate and EndUpdate are forwarded to.
        /// </summary>
        private ControlProjectWeighting _controlBillings;
        private System.Windows.Forms.GroupBox _groupBoxCausations;
        /// <summary>
        /// Holds the causation project accounts; it shares the ControlBilling_Changed handler with
        /// the billing list, so a change in either list looks the same to the host.
        /// </summary>
        private ControlProjectWeighting _controlCausations;
        private System.Windows.Forms.SplitContainer _splitContainer;

        #endregion

        #region --- constructors ----------

        public ControlEmployeeRules()
        {
            InitializeComponent();
        }

        #endregion

        #region --- public properties ----------

        /// <summary>
        /// aus- und einzuwählendes Personalgruppenkonto
        /// </summary>
        public IInternalAccount SelectedPersonnelGroupAccount
        {
            get
            {
                // An entry that is not an IInternalAccount makes this cast throw
                // InvalidCastException.
                return (IInternalAccount)_comboBoxPersonnelGroups.Selected;
            }
            set
            {
                // A null value passes the cast unchanged; a non-null account must also implement
                // INumberNameDescriptionObject, or the cast throws InvalidCastException.
                _comboBoxPersonnelGroups.Selected = (INumberNameDescriptionObject)value;
            }
        }

        #endregion

        #region --- overrides ----------

        /// <summary>
        /// Only the billing list is put into update mode; the causation list and the combo box are
        /// not touched by this call.
        /// </summary>
        public override void BeginUpdate()
        {
            _controlBillings.BeginUpdate();
        }

        public override void EndUpdate()
        {
            _controlBillings.EndUpdate();
        }

        #endregion

        #region --- events ----------

        /// <summary>
        /// Re-raises the panel's Changed event so the host can react to a newly chosen personnel
        /// group.
        /// </summary>
        private void ComboBoxPersonnelGroups_SelectedChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void ControlBilling_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        #endregion

        #region --- public methods ----------

        public void AddBillingAccounts(IEnumerable<IInternalAccount> billingAccounts)
        {
            _controlBillings.AddAccounts(billingAccounts);
        }

        public void AddCausationAccounts(IEnumerable<IInternalAccount> causationAccounts)
        {
            _controlCausations.AddAccounts(causationAccounts);
        }

        public void AddPersonnelGroupAccounts(IEnumerable<IInternalAccount> personnelGroupAccounts)
        {
            _comboBoxPersonnelGroups.Add(personnelGroupAccounts);
        }

        /// <summary>
        /// Alle Einträge löschen
        /// </summary>
        public void Clear()
        {
            // Empties the combo box and both weighting lists, so later Add calls start from an
            // empty set.
            _comboBoxPersonnelGroups.Clear();
            _controlBillings.Clear();
            _controlCausations.Clear();
        }

        /// <summary>
        /// Gewichtung eines Abrechnungsprojektkontos
        /// </summary>
        public decimal? GetBillingWeighting(IInternalAccount billingAccount)
        {
            return _controlBillings.GetWeighting(billingAccount);
        }

        /// <summary>
        /// Gewichtung eines Verursachungsprojektkontos
        /// </summary>
        public decimal? GetCausationWeighting(IInternalAccount causationAccount)
        {
            return _controlCausations.GetWeighting(causationAccount);
        }

        /// <summary>
        /// Die angehakten Abrechnungsprojektkonten
        /// </summary>
        public IEnumerable<IInternalAccount> GetSelectedBillingAccounts()
        {
            return _controlBillings.GetSelectedAccounts();
        }

        /// <summary>
        /// Die angehakten Verursachungsprojektkonten
        /// </summary>
        public IEnumerable<IInternalAccount> GetSelectedCausationAccounts()
        {
            return _controlCausations.GetSelectedAccounts();
        }

        /// <summary>
        /// Setze die Gewichtung eines Abrechnungsprojektkontos
        /// </summary>
        public void SetBillingWeighting(IInternalAccount billingAccount, decimal weighting)
        {
            // No range check happens here; the weighting goes to the billing control exactly as
            // passed.
            _controlBillings.SetWeighting(billingAccount, weighting);
        }

        /// <summary>
        /// Setze die Gewichtung eines Verursachungsprojektkontos
        /// </summary>
        public void SetCausationWeighting(IInternalAccount causationAccount, decimal weighting)
        {
            _controlCausations.SetWeighting(causationAccount, weighting);
        }

        #endregion

        #region --- protected methods ----------

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region --- private methods ----------

        /// <summary>
        /// The personnel group box is docked Top and added to Controls after the split container,
        /// so WinForms docks it first and the split container fills the space below it. Panel2
        /// (causations) is the fixed panel, so resizing the control grows or shrinks only the
        /// billing pane, starting from a splitter distance of 167 pixels.
        /// </summary>
        private void InitializeComponent()
        {
            this._groupBoxPersonnelGroup = new System.Windows.Forms.GroupBox();
            this._comboBoxPersonnelGroups = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelPersonnelGroup = new System.Windows.Forms.Label();
            this._groupBoxBillings = new System.Windows.Forms.GroupBox();
            this._controlBillings = new BellaZo.Payroll.Lib.ControlProjectWeighting();
            this._groupBoxCausations = new System.Windows.Forms.GroupBox();
            this._controlCausations = new BellaZo.Payroll.Lib.ControlProjectWeighting();
            this._splitContainer = new System.Windows.Forms.SplitContainer();
            this._groupBoxPersonnelGroup.SuspendLayout();
            this._groupBoxBillings.SuspendLayout();
            this._groupBoxCausations.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer)).BeginInit();
            this._splitContainer.Panel1.SuspendLayout();
            this._splitContainer.Panel2.SuspendLayout();
            this._splitContainer.SuspendLayout();
            this.SuspendLayout();
            this._groupBoxPersonnelGroup.Controls.Add(this._comboBoxPersonnelGroups);
            this._groupBoxPersonnelGroup.Controls.Add(this._labelPersonnelGroup);
            this._groupBoxPersonnelGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this._groupBoxPersonnelGroup.Location = new System.Drawing.Point(0, 0);
            this._groupBoxPersonnelGroup.Name = "_groupBoxPersonnelGroup";
            this._groupBoxPersonnelGroup.Size = new System.Drawing.Size(538, 56);
            this._groupBoxPersonnelGroup.TabIndex = 0;
            this._groupBoxPersonnelGroup.TabStop = false;
            this._groupBoxPersonnelGroup.Text = "Personalgruppe";
            this._comboBoxPersonnelGroups.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._comboBoxPersonnelGroups.Location = new System.Drawing.Point(110, 19);
            this._comboBoxPersonnelGroups.MinDropDownWidth = 200;
            this._comboBoxPersonnelGroups.Name = "_comboBoxPersonnelGroups";
            this._comboBoxPersonnelGroups.SelectedIndex = -1;
            this._comboBoxPersonnelGroups.Size = new System.Drawing.Size(422, 21);
            this._comboBoxPersonnelGroups.TabIndex = 1;
            this._comboBoxPersonnelGroups.SelectedChanged += new System.EventHandler(this.ComboBoxPersonnelGroups_SelectedChanged);
            this._labelPersonnelGroup.Location = new System.Drawing.Point(8, 26);
            this._labelPersonnelGroup.Name = "_labelPersonnelGroup";
            this._labelPersonnelGroup.Size = new System.Drawing.Size(96, 20);
            this._labelPersonnelGroup.TabIndex = 0;
            this._labelPersonnelGroup.Text = "Personalgruppe";
            this._groupBoxBillings.Controls.Add(this._controlBillings);
            this._groupBoxBillings.Dock = System.Windows.Forms.DockStyle.Fill;
            this._groupBoxBillings.Location = new System.Drawing.Point(0, 0);
            this._groupBoxBillings.Name = "_groupBoxBillings";
            this._groupBoxBillings.Size = new System.Drawing.Size(538, 167);
            this._groupBoxBillings.TabIndex = 1;
            this._groupBoxBillings.TabStop = false;
            this._groupBoxBillings.Text = "Abrechnungsprojekte";
            this._controlBillings.ContextMain = null;
            this._controlBillings.DefaultContextMenuStrip = null;
            this._controlBillings.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlBillings.Location = new System.Drawing.Point(3, 16);
            this._controlBillings.Name = "_controlBillings";
            this._controlBillings.Size = new System.Drawing.Size(532, 148);
            this._controlBillings.TabIndex = 0;
            this._controlBillings.Changed += new System.EventHandler(this.ControlBilling_Changed);
            this._groupBoxCausations.Controls.Add(this._controlCausations);
            this._groupBoxCausations.Dock = System.Windows.Forms.DockStyle.Fill;
            this._groupBoxCausations.Location = new System.Drawing.Point(0, 0);
            this._groupBoxCausations.Name = "_groupBoxCausations";
            this._groupBoxCausations.Size = new System.Drawing.Size(538, 164);
            this._groupBoxCausations.TabIndex = 1;
            this._groupBoxCausations.TabStop = false;
            this._groupBoxCausations.Text = "Verursachungsprojekte";
            this._controlCausations.ContextMain = null;
            this._controlCausations.DefaultContextMenuStrip = null;
            this._controlCausations.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlCausations.Location = new System.Drawing.Point(3, 16);
            this._controlCausations.Name = "_controlCausations";
            this._controlCausations.Size = new System.Drawing.Size(532, 145);
            this._controlCausations.TabIndex = 0;
            this._controlCausations.Changed += new System.EventHandler(this.ControlBilling_Changed);
            this._splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this._splitContainer.Location = new System.Drawing.Point(0, 56);
            this._splitContainer.Name = "_splitContainer";
            this._splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // _splitContainer.Panel1
            this._splitContainer.Panel1.Controls.Add(this._groupBoxBillings);
            // _splitContainer.Panel2
            this._splitContainer.Panel2.Controls.Add(this._groupBoxCausations);
            this._splitContainer.Size = new System.Drawing.Size(538, 335);
            this._splitContainer.SplitterDistance = 167;
            this._splitContainer.TabIndex = 2;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this._splitContainer);
            this.Controls.Add(this._groupBoxPersonnelGroup);
            this.Name = "ControlEmployeeRules";
            this.Size = new System.Drawing.Size(538, 391);
            this._groupBoxPersonnelGroup.ResumeLayout(false);
            this._groupBoxBillings.ResumeLayout(false);
            this._groupBoxCausations.ResumeLayout(false);
            this._splitContainer.Panel1.ResumeLayout(false);
            this._splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainer)).EndInit();
            this._splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
