/*
 * Edits one proceeding in a WinForms user control. The fields are number, name and description, a
 * document type, a main account type with its mandatory client, an internal account type chosen
 * from the main type's set, and three optional containers, each with a name. Assigning Proceeding
 * copies its values into the child controls. Modified and Savable compare the children against
 * that proceeding, and ValueProceedingData packs the current input into a new ProceedingData.
 * Child change events are routed to OnChanged, but the shared flag _handleControlChangedEvent
 * silences them while the control fills itself, and each try/finally restores it.
 */
namespace BellaZo.GARVALIA.Lib
{
    using BellaZo.Base.Lib;
    using BellaZo.MelnoFen.Lib;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public class ControlProceeding : ControlStandard
    {
        /// <summary>
        /// The proceeding being edited; null while none is assigned, in which case Modified
        /// compares against false and empty values.
        /// </summary>
        private IProceeding _proceeding;
        /// <summary>
        /// While false, every change handler in this class skips OnChanged, so filling the children
        /// by code does not look like a user edit.
        /// </summary>
        private bool _handleControlChangedEvent = true;
        private System.ComponentModel.IContainer components;
        private ControlNumberNameDescription _controlNumberNameDescription;
        private System.Windows.Forms.Panel _panelAccountingUnitDocumentType;
        private System.Windows.Forms.Label _labelDocumentType;
        private BellaZo.Base.Lib.ControlNavigator _controlNavigatorAccountTypeDegreeDouble;
        private BellaZo.Base.Lib.ControlNavigator _controlNavigatorAccountTypeDegreeInternal;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanelContainerData;
        private System.Windows.Forms.TextBox _textBoxNameContainerParallelClosing;
        private System.Windows.Forms.TextBox _textBoxNameContainerBreakCondition;
        private System.Windows.Forms.TextBox _textBoxNameContainerPreliminary;
        private System.Windows.Forms.Label _labelNameContainerParallelClosing;
        private System.Windows.Forms.Label _labelNameContainerBreakCondition;
        private System.Windows.Forms.Label _labelNameContainerPremilinary;
        private System.Windows.Forms.CheckBox _checkBoxHasContainerParallelClosing;
        private System.Windows.Forms.CheckBox _checkBoxHasContainerBreakCondition;
        private System.Windows.Forms.CheckBox _checkBoxHasContainerPreliminary;
        private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxDocumentType;

        /// <summary>
        /// Handlers are attached only after InitializeComponent has created the children they
        /// subscribe to.
        /// </summary>
        public ControlProceeding()
        {
            this.InitializeComponent();
            this._controlNumberNameDescription.Changed += this.Control_Changed;
            this._comboBoxDocumentType.SelectedChanged += this.Control_SelectedChanged;
            this._controlNavigatorAccountTypeDegreeDouble.MandatoryClientChanged += this.Control_SelectedChanged;
            this._controlNavigatorAccountTypeDegreeDouble.AccountTypeChanged += this.ControlNavigatorAccountTypeDegreeDouble_AccountTypeChanged;
            this._controlNavigatorAccountTypeDegreeInternal.AccountTypeChanged += this.Control_SelectedChanged;
            this._textBoxNameContainerPreliminary.TextChanged += this.Control_Changed;
            this._textBoxNameContainerBreakCondition.TextChanged += this.Control_Changed;
            this._textBoxNameContainerParallelClosing.TextChanged += this.Control_Changed;
            this._checkBoxHasContainerPreliminary.CheckedChanged += this.CheckBoxHasContainerPreliminary_CheckedChanged;
            this._checkBoxHasContainerBreakCondition.CheckedChanged += this.CheckBoxHasContainerBreakCondition_CheckedChanged;
            this._checkBoxHasContainerParallelClosing.CheckedChanged += this.CheckBoxHasContainerParallelClosing_CheckedChanged;
            // The internal navigator offers only account types contained in the main account
            // type's set. With no main type assigned, the predicate is false for every candidate,
            // so nothing can be chosen.
            this._controlNavigatorAccountTypeDegreeInternal.PredicateAccountType = at => this.IsAccountTypeDegreeDoubleAssigned && this.AccountTypeDegreeDouble.GetSet().Contains(at);
        }

        /// <summary>
        /// A null account type passes the cast as null, but a non-null value that is not an
        /// IMainAccountType throws, so callers check IsAccountTypeDegreeDoubleAssigned before
        /// calling GetSet.
        /// </summary>
        private IMainAccountType AccountTypeDegreeDouble => (IMainAccountType)this._controlNavigatorAccountTypeDegreeDouble.AccountType;

        public bool EnforceUniqueNumber
        {
            get => this._controlNumberNameDescription.EnforceUniqueNumber;
            set => this._controlNumberNameDescription.EnforceUniqueNumber = value;
        }

        private bool IsAccountTypeDegreeDoubleAssigned => this._controlNavigatorAccountTypeDegreeDouble.AccountType != null;

        public bool IsAccountTypeDegreeInternalAssigned => this._controlNavigatorAccountTypeDegreeInternal.AccountType != null;

        public bool IsDocumentTypeAssigned => this._comboBoxDocumentType.Selected != null;

        /// <summary>
        /// The mandatory client is read from the main account type navigator, the only navigator
        /// whose client selection is visible.
        /// </summary>
        public bool IsMandatoryClientAssigned => this._controlNavigatorAccountTypeDegreeDouble.MandatoryClient != null;

        public bool IsNameAssigned => this._controlNumberNameDescription.IsNameAssigned;

        public bool IsNumberAssigned => this._controlNumberNameDescription.IsNumberAssigned;

        public bool IsNumberValid => this._controlNumberNameDescription.IsNumberValid;

        /// <summary>
        /// Write-only; the objects are handed straight to the number, name and description control.
        /// </summary>
        public System.Collections.Generic.IEnumerable<BellaZo.MelnoFen.Lib.INumberNameDescriptionObject> KnownProceedings
        {
            set => this._controlNumberNameDescription.KnownObjects = value;
        }

        public IMandatoryClient MandatoryClient => this._controlNavigatorAccountTypeDegreeDouble.MandatoryClient;

        /// <summary>
        /// Without a proceeding, the baseline is unchecked and empty. For example, checking the
        /// preliminary box on a new entry gives true != false, so the result is true. Document type
        /// and account type selections are not part of this comparison.
        /// </summary>
        public override bool Modified
        {
            get
            {
                bool modified = this._controlNumberNameDescription.Modified;

                return modified ||
                      this._checkBoxHasContainerPreliminary.Checked != (this.Proceeding?.HasContainerPreliminary ?? false) ||
                      this._textBoxNameContainerPreliminary.Text != (this.Proceeding?.NameContainerPreliminary ?? string.Empty) ||
                      this._checkBoxHasContainerBreakCondition.Checked != (this.Proceeding?.HasContainerBreakCondition ?? false) ||
                      this._textBoxNameContainerBreakCondition.Text != (this.Proceeding?.NameContainerBreakCondition ?? string.Empty) ||
                      this._checkBoxHasContainerParallelClosing.Checked != (this.Proceeding?.HasContainerParallelClosing ?? false) ||
                      this._textBoxNameContainerParallelClosing.Text != (this.Proceeding?.NameContainerParallelClosing ?? string.Empty);
            }
        }

        public string PrefixNumber
        {
            get => this._controlNumberNameDescription.PrefixNumber;
            set => this._controlNumberNameDescription.PrefixNumber = value;
        }

        public IProceeding Proceeding
        {
            get => this._proceeding;
            set
            {
                if (!object.ReferenceEquals(this._proceeding, value))
                {
                    this._proceeding = value;
                    this._comboBoxDocumentType.ReadOnly = true;
                    this._controlNavigatorAccountTypeDegreeDouble.Enabled = false;
                    this._controlNavigatorAccountTypeDegreeInternal.Enabled = false;

                    this.InitializeControl();
                }
            }
        }

        /// <summary>
        /// Number and name validity are checked only when that child control itself reports a
        /// change. The required selections are checked on every modified state. For example, if
        /// only a container name is edited on an existing proceeding with all three selections set,
        /// the result is true.
        /// </summary>
        public override bool Savable
        {
            get
            {
                bool savable = this.Modified;

                if (savable)
                {
                    if (this._controlNumberNameDescription.Modified)
                    {
                        savable = this._controlNumberNameDescription.IsNameAssigned && this._controlNumberNameDescription.IsNumberValid;
                    }

                    savable = savable && this.IsDocumentTypeAssigned && this.IsAccountTypeDegreeDoubleAssigned && this.IsAccountTypeDegreeInternalAssigned;
                }

                return savable;
            }
        }

        /// <summary>
        /// A container's name is passed as empty whenever its box is unchecked, so text left in a
        /// disabled container's box is not saved.
        /// </summary>
        public IProceedingData ValueProceedingData =>
            new ProceedingData(this.Proceeding,
                               this._controlNumberNameDescription.ValueNumber,
                               this._controlNumberNameDescription.ValueName,
                               this._controlNumberNameDescription.ValueDescription,
                               this._checkBoxHasContainerPreliminary.Checked,
                               this._checkBoxHasContainerPreliminary.Checked ? this._textBoxNameContainerPreliminary.Text : string.Empty,
                               this._checkBoxHasContainerBreakCondition.Checked,
                               this._checkBoxHasContainerBreakCondition.Checked ? this._textBoxNameContainerBreakCondition.Text : string.Empty,
                               this._checkBoxHasContainerParallelClosing.Checked,
                               this._checkBoxHasContainerParallelClosing.Checked ? this._textBoxNameContainerParallelClosing.Text : string.Empty);

        /// <summary>
        /// Both navigators receive the same clients while change events are silenced.
        /// </summary>
        public void Add(BellaZo.Base.Lib.IMandatoryClient[] mandatoryClients)
        {
            this._handleControlChangedEvent = false;

            try
            {
                this._controlNavigatorAccountTypeDegreeDouble.Add(mandatoryClients);
                this._controlNavigatorAccountTypeDegreeInternal.Add(mandatoryClients);
            }
            finally
            {
                this._handleControlChangedEvent = true;
            }
        }

        /// <summary>
        /// Unlike the overload above, this one validates its argument before touching the combo
        /// box.
        /// </summary>
        public void Add(BellaZo.Base.Lib.IDocumentType[] documentTypes)
        {
            BellaZo.MelnoFen.Lib.Condition.ArgumentIsNotNull(documentTypes, nameof(documentTypes));

            this._handleControlChangedEvent = false;

            try
            {
                this._comboBoxDocumentType.Add(documentTypes);
            }
            finally
            {
                this._handleControlChangedEvent = true;
            }
        }

        /// <summary>
        /// The resets run with events enabled, so each one may raise Changed. _proceeding is kept,
        /// so InitializeControl then reloads its values when one is assigned. The cleared values
        /// therefore persist only while Proceeding is null.
        /// </summary>
        public override void Clear()
        {
            this._controlNumberNameDescription.Clear();

            this._comboBoxDocumentType.Selected = null;

            // The mandatory client is reset before the account type on the main navigator.
            this._controlNavigatorAccountTypeDegreeDouble.MandatoryClient = (BellaZo.Base.Lib.IMandatoryClient)null;
            this._controlNavigatorAccountTypeDegreeDouble.AccountType = (BellaZo.Base.Lib.IAccountType)null;
            this._controlNavigatorAccountTypeDegreeInternal.AccountType = (BellaZo.Base.Lib.IAccountType)null;

            this._checkBoxHasContainerPreliminary.Checked = false;
            this._checkBoxHasContainerBreakCondition.Checked = false;
            this._checkBoxHasContainerParallelClosing.Checked = false;
            this._textBoxNameContainerPreliminary.Text = string.Empty;
            this._textBoxNameContainerBreakCondition.Text = string.Empty;
            this._textBoxNameContainerParallelClosing.Text = string.Empty;

            this.InitializeControl();
        }

        /// <summary>
        /// The name box can be reached with Tab only while its container is checked; the change is
        /// then reported like any other edit.
        /// </summary>
        private void CheckBoxHasContainerBreakCondition_CheckedChanged(object sender, EventArgs e)
        {
            this._textBoxNameContainerBreakCondition.TabStop = this._checkBoxHasContainerBreakCondition.Checked;
            this.Control_Changed(sender, e);
        }

        private void CheckBoxHasContainerParallelClosing_CheckedChanged(object sender, EventArgs e)
        {
            this._textBoxNameContainerParallelClosing.TabStop = this._checkBoxHasContainerParallelClosing.Checked;
            this.Control_Changed(sender, e);
        }

        private void CheckBoxHasContainerPreliminary_CheckedChanged(object sender, EventArgs e)
        {
            this._textBoxNameContainerPreliminary.TabStop = this._checkBoxHasContainerPreliminary.Checked;
            this.Control_Changed(sender, e);
        }

        /// <summary>
        /// The internal navigator follows the main navigator's mandatory client. If the main type's
        /// set holds exactly one IInternalAccountType, that type is selected automatically; with
        /// none or several, the current internal selection is left as it is.
        /// </summary>
        private void ControlNavigatorAccountTypeDegreeDouble_AccountTypeChanged(object sender, EventArgs e)
        {
            this._controlNavigatorAccountTypeDegreeInternal.MandatoryClient = this._controlNavigatorAccountTypeDegreeDouble.MandatoryClient;
            if (this.IsAccountTypeDegreeDoubleAssigned)
            {
                if (this.AccountTypeDegreeDouble.GetSet().Count(at => at is BellaZo.Base.Lib.IInternalAccountType) == 1)
                {
                    // Reached only when the count above is 1, so First always finds a match.
                    this._controlNavigatorAccountTypeDegreeInternal.AccountType = this.AccountTypeDegreeDouble.GetSet().First(at => at is BellaZo.Base.Lib.IInternalAccountType);
                }
            }
            if (this._handleControlChangedEvent)
            {
                this.OnChanged();
            }
        }

        private void Control_Changed(object sender, EventArgs e)
        {
            if (this._handleControlChangedEvent)
            {
                this.OnChanged();
            }
        }

        private void Control_SelectedChanged(object sender, EventArgs e)
        {
            if (this._handleControlChangedEvent)
            {
                this.OnChanged();
            }
        }

        /// <summary>
        /// Fills every child from Proceeding with change events silenced; the finally block
        /// restores the flag on the early return as well.
        /// </summary>
        private void InitializeControl()
        {
            this._handleControlChangedEvent = false;
            try
            {
                // This runs before the null check, so the number, name and description control is
                // reset even when no proceeding is assigned.
                this._controlNumberNameDescription.Set(this.Proceeding, null);

                if (this.Proceeding is null)
                {
                    return;
                }

                // The proceeding's document type is added to the list first, so selecting it works
                // even if it was absent from the types passed to Add.
                this.UpdateIfMissing(this._comboBoxDocumentType, this._proceeding.DocumentType);
                this._comboBoxDocumentType.Selected = this.Proceeding.DocumentType;

                // The main type is set before the internal type because setting the main type may
                // auto-select an internal type in the handler above. The next line then overwrites
                // that with the proceeding's own value.
                this._controlNavigatorAccountTypeDegreeDouble.AccountType = this.Proceeding.AccountTypeDegreeDouble;
                this._controlNavigatorAccountTypeDegreeInternal.AccountType = this.Proceeding.AccountTypeDegreeInternal;

                this._checkBoxHasContainerPreliminary.Checked = this.Proceeding.HasContainerPreliminary;
                this._textBoxNameContainerPreliminary.Text = this.Proceeding.NameContainerPreliminary;

                this._checkBoxHasContainerBreakCondition.Checked = this.Proceeding.HasContainerBreakCondition;
                this._textBoxNameContainerBreakCondition.Text = this.Proceeding.NameContainerBreakCondition;

                this._checkBoxHasContainerParallelClosing.Checked = this.Proceeding.HasContainerParallelClosing;
                this._textBoxNameContainerParallelClosing.Text = this.Proceeding.NameContainerParallelClosing;
            }
            finally
            {
                this._handleControlChangedEvent = true;
            }
        }

        /// <summary>
        /// Appends the object to the combo box only when it is not null and not already among the
        /// box's current values.
        /// </summary>
        private void UpdateIfMissing(BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended comboxBox, BellaZo.MelnoFen.Lib.INumberNameDescriptionObject numberNameDescriptionObject)
        {
            List<BellaZo.MelnoFen.Lib.INumberNameDescriptionObject> copiedValues = new List<BellaZo.MelnoFen.Lib.INumberNameDescriptionObject>();

            // A null object is never added. The list copiedValues is only a buffer for CopyValues and is
            // thrown away afterwards.
            if (!(numberNameDescriptionObject is null) && !comboxBox.CopyValues(copiedValues).Contains(numberNameDescriptionObject))
            {
                comboxBox.Add(numberNameDescriptionObject);
            }
        }

        /// <summary>
        /// Disposes the designer component container before the base class cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }


        /// <summary>
        /// The children are docked Top in reverse of their Controls.Add order. The number control
        /// sits at y 0, document type at 72, main account type at 96, internal type at 144, and the
        /// container table fills from 168. The name text boxes start with TabStop false to match
        /// their unchecked boxes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._tableLayoutPanelContainerData = new System.Windows.Forms.TableLayoutPanel();
            this._textBoxNameContainerParallelClosing = new System.Windows.Forms.TextBox();
            this._textBoxNameContainerBreakCondition = new System.Windows.Forms.TextBox();
            this._textBoxNameContainerPreliminary = new System.Windows.Forms.TextBox();
            this._labelNameContainerParallelClosing = new System.Windows.Forms.Label();
            this._labelNameContainerBreakCondition = new System.Windows.Forms.Label();
            this._labelNameContainerPremilinary = new System.Windows.Forms.Label();
            this._checkBoxHasContainerParallelClosing = new System.Windows.Forms.CheckBox();
            this._checkBoxHasContainerBreakCondition = new System.Windows.Forms.CheckBox();
            this._checkBoxHasContainerPreliminary = new System.Windows.Forms.CheckBox();
            this._controlNavigatorAccountTypeDegreeInternal = new BellaZo.Base.Lib.ControlNavigator();
            this._controlNavigatorAccountTypeDegreeDouble = new BellaZo.Base.Lib.ControlNavigator();
            this._panelAccountingUnitDocumentType = new System.Windows.Forms.Panel();
            this._comboBoxDocumentType = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelDocumentType = new System.Windows.Forms.Label();
            this._controlNumberNameDescription = new BellaZo.GARVALIA.Lib.ControlNumberNameDescription();
            this._tableLayoutPanelContainerData.SuspendLayout();
            this._panelAccountingUnitDocumentType.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanelContainerData
            // 
            this._tableLayoutPanelContainerData.AutoSize = true;
            this._tableLayoutPanelContainerData.ColumnCount = 3;
            this._tableLayoutPanelContainerData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 208F));
            this._tableLayoutPanelContainerData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanelContainerData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanelContainerData.Controls.Add(this._textBoxNameContainerParallelClosing, 2, 2);
            this._tableLayoutPanelContainerData.Controls.Add(this._textBoxNameContainerBreakCondition, 2, 1);
            this._tableLayoutPanelContainerData.Controls.Add(this._textBoxNameContainerPreliminary, 2, 0);
            this._tableLayoutPanelContainerData.Controls.Add(this._labelNameContainerParallelClosing, 1, 2);
            this._tableLayoutPanelContainerData.Controls.Add(this._labelNameContainerBreakCondition, 1, 1);
            this._tableLayoutPanelContainerData.Controls.Add(this._labelNameContainerPremilinary, 1, 0);
            this._tableLayoutPanelContainerData.Controls.Add(this._checkBoxHasContainerParallelClosing, 0, 2);
            this._tableLayoutPanelContainerData.Controls.Add(this._checkBoxHasContainerBreakCondition, 0, 1);
            this._tableLayoutPanelContainerData.Controls.Add(this._checkBoxHasContainerPreliminary, 0, 0);
            this._tableLayoutPanelContainerData.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanelContainerData.Location = new System.Drawing.Point(0, 168);
            this._tableLayoutPanelContainerData.Name = "_tableLayoutPanelContainerData";
            this._tableLayoutPanelContainerData.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this._tableLayoutPanelContainerData.RowCount = 4;
            this._tableLayoutPanelContainerData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanelContainerData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanelContainerData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanelContainerData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanelContainerData.Size = new System.Drawing.Size(550, 72);
            this._tableLayoutPanelContainerData.TabIndex = 5;
            // 
            // _textBoxNameContainerParallelClosing
            // 
            this._textBoxNameContainerParallelClosing.BackColor = System.Drawing.SystemColors.Window;
            this._textBoxNameContainerParallelClosing.Dock = System.Windows.Forms.DockStyle.Fill;
            this._textBoxNameContainerParallelClosing.Location = new System.Drawing.Point(312, 51);
            this._textBoxNameContainerParallelClosing.Margin = new System.Windows.Forms.Padding(0);
            this._textBoxNameContainerParallelClosing.MaxLength = 100;
            this._textBoxNameContainerParallelClosing.Name = "_textBoxNameContainerParallelClosing";
            this._textBoxNameContainerParallelClosing.Size = new System.Drawing.Size(240, 20);
            this._textBoxNameContainerParallelClosing.TabIndex = 8;
            this._textBoxNameContainerParallelClosing.TabStop = false;
            // 
            // _textBoxNameContainerBreakCondition
            // 
            this._textBoxNameContainerBreakCondition.BackColor = System.Drawing.SystemColors.Window;
            this._textBoxNameContainerBreakCondition.Dock = System.Windows.Forms.DockStyle.Fill;
            this._textBoxNameContainerBreakCondition.Location = new System.Drawing.Point(312, 27);
            this._textBoxNameContainerBreakCondition.Margin = new System.Windows.Forms.Padding(0);
            this._textBoxNameContainerBreakCondition.MaxLength = 100;
            this._textBoxNameContainerBreakCondition.Name = "_textBoxNameContainerBreakCondition";
            this._textBoxNameContainerBreakCondition.Size = new System.Drawing.Size(240, 20);
            this._textBoxNameContainerBreakCondition.TabIndex = 5;
            this._textBoxNameContainerBreakCondition.TabStop = false;
            // 
            // _textBoxNameContainerPreliminary
            // 
            this._textBoxNameContainerPreliminary.BackColor = System.Drawing.SystemColors.Window;
            this._textBoxNameContainerPreliminary.Dock = System.Windows.Forms.DockStyle.Fill;
            this._textBoxNameContainerPreliminary.Location = new System.Drawing.Point(312, 3);
            this._textBoxNameContainerPreliminary.Margin = new System.Windows.Forms.Padding(0);
            this._textBoxNameContainerPreliminary.MaxLength = 100;
            this._textBoxNameContainerPreliminary.Name = "_textBoxNameContainerPreliminary";
            this._textBoxNameContainerPreliminary.Size = new System.Drawing.Size(240, 20);
            this._textBoxNameContainerPreliminary.TabIndex = 2;
            this._textBoxNameContainerPreliminary.TabStop = false;
            // 
            // _labelNameContainerParallelClosing
            // 
            this._labelNameContainerParallelClosing.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelNameContainerParallelClosing.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._labelNameContainerParallelClosing.Location = new System.Drawing.Point(208, 51);
            this._labelNameContainerParallelClosing.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelNameContainerParallelClosing.Name = "_labelNameContainerParallelClosing";
            this._labelNameContainerParallelClosing.Size = new System.Drawing.Size(104, 20);
            this._labelNameContainerParallelClosing.TabIndex = 7;
            this._labelNameContainerParallelClosing.Text = "Bezeichnung";
            this._labelNameContainerParallelClosing.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelNameContainerBreakCondition
            // 
            this._labelNameContainerBreakCondition.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelNameContainerBreakCondition.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._labelNameContainerBreakCondition.Location = new System.Drawing.Point(208, 27);
            this._labelNameContainerBreakCondition.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelNameContainerBreakCondition.Name = "_labelNameContainerBreakCondition";
            this._labelNameContainerBreakCondition.Size = new System.Drawing.Size(104, 20);
            this._labelNameContainerBreakCondition.TabIndex = 4;
            this._labelNameContainerBreakCondition.Text = "Bezeichnung";
            this._labelNameContainerBreakCondition.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelNameContainerPremilinary
            // 
            this._labelNameContainerPremilinary.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelNameContainerPremilinary.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._labelNameContainerPremilinary.Location = new System.Drawing.Point(208, 3);
            this._labelNameContainerPremilinary.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelNameContainerPremilinary.Name = "_labelNameContainerPremilinary";
            this._labelNameContainerPremilinary.Size = new System.Drawing.Size(104, 20);
            this._labelNameContainerPremilinary.TabIndex = 1;
            this._labelNameContainerPremilinary.Text = "Bezeichnung";
            this._labelNameContainerPremilinary.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _checkBoxHasContainerParallelClosing
            // 
            this._checkBoxHasContainerParallelClosing.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._checkBoxHasContainerParallelClosing.Dock = System.Windows.Forms.DockStyle.Fill;
            this._checkBoxHasContainerParallelClosing.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._checkBoxHasContainerParallelClosing.Location = new System.Drawing.Point(0, 51);
            this._checkBoxHasContainerParallelClosing.Margin = new System.Windows.Forms.Padding(0, 0, 8, 4);
            this._checkBoxHasContainerParallelClosing.Name = "_checkBoxHasContainerParallelClosing";
            this._checkBoxHasContainerParallelClosing.Size = new System.Drawing.Size(200, 20);
            this._checkBoxHasContainerParallelClosing.TabIndex = 6;
            this._checkBoxHasContainerParallelClosing.Text = "Container parallele Auflösung";
            this._checkBoxHasContainerParallelClosing.UseVisualStyleBackColor = true;
            // 
            // _checkBoxHasContainerBreakCondition
            // 
            this._checkBoxHasContainerBreakCondition.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._checkBoxHasContainerBreakCondition.Dock = System.Windows.Forms.DockStyle.Fill;
            this._checkBoxHasContainerBreakCondition.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._checkBoxHasContainerBreakCondition.Location = new System.Drawing.Point(0, 27);
            this._checkBoxHasContainerBreakCondition.Margin = new System.Windows.Forms.Padding(0, 0, 8, 4);
            this._checkBoxHasContainerBreakCondition.Name = "_checkBoxHasContainerBreakCondition";
            this._checkBoxHasContainerBreakCondition.Size = new System.Drawing.Size(200, 20);
            this._checkBoxHasContainerBreakCondition.TabIndex = 3;
            this._checkBoxHasContainerBreakCondition.Text = "Container Abbruchbedingung";
            this._checkBoxHasContainerBreakCondition.UseVisualStyleBackColor = true;
            // 
            // _checkBoxHasContainerPreliminary
            // 
            this._checkBoxHasContainerPreliminary.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._checkBoxHasContainerPreliminary.Dock = System.Windows.Forms.DockStyle.Fill;
            this._checkBoxHasContainerPreliminary.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._checkBoxHasContainerPreliminary.Location = new System.Drawing.Point(0, 3);
            this._checkBoxHasContainerPreliminary.Margin = new System.Windows.Forms.Padding(0, 0, 8, 4);
            this._checkBoxHasContainerPreliminary.Name = "_checkBoxHasContainerPreliminary";
            this._checkBoxHasContainerPreliminary.Size = new System.Drawing.Size(200, 20);
            this._checkBoxHasContainerPreliminary.TabIndex = 0;
            this._checkBoxHasContainerPreliminary.Text = "Container Vorabzug";
            this._checkBoxHasContainerPreliminary.UseVisualStyleBackColor = true;
            // 
            // _controlNavigatorAccountTypeDegreeInternal
            // 
            this._controlNavigatorAccountTypeDegreeInternal.AccountDegree = BellaZo.Base.Lib.AccountDegree.Internal;
            this._controlNavigatorAccountTypeDegreeInternal.AutoCreateMenuForContext = false;
            this._controlNavigatorAccountTypeDegreeInternal.ContextMain = null;
            this._controlNavigatorAccountTypeDegreeInternal.DefaultContextMenuStrip = null;
            this._controlNavigatorAccountTypeDegreeInternal.Dock = System.Windows.Forms.DockStyle.Top;
            this._controlNavigatorAccountTypeDegreeInternal.LabelWidth = 208;
            this._controlNavigatorAccountTypeDegreeInternal.Location = new System.Drawing.Point(0, 144);
            this._controlNavigatorAccountTypeDegreeInternal.Name = "_controlNavigatorAccountTypeDegreeInternal";
            this._controlNavigatorAccountTypeDegreeInternal.ShowAccount = false;
            this._controlNavigatorAccountTypeDegreeInternal.ShowAccountDegree = false;
            this._controlNavigatorAccountTypeDegreeInternal.ShowAccountDegree3 = false;
            this._controlNavigatorAccountTypeDegreeInternal.ShowAccountDegree5 = false;
            this._controlNavigatorAccountTypeDegreeInternal.ShowMandatoryClient = false;
            this._controlNavigatorAccountTypeDegreeInternal.Size = new System.Drawing.Size(550, 24);
            this._controlNavigatorAccountTypeDegreeInternal.TabIndex = 4;
            this._controlNavigatorAccountTypeDegreeInternal.TextLabelAccountType = "Nebenkonten&art:";
            this._controlNavigatorAccountTypeDegreeInternal.AccountTypeChanged += new System.EventHandler(this.Control_SelectedChanged);
            // 
            // _controlNavigatorAccountTypeDegreeDouble
            // 
            this._controlNavigatorAccountTypeDegreeDouble.AccountDegree = BellaZo.Base.Lib.AccountDegree.Double;
            this._controlNavigatorAccountTypeDegreeDouble.AutoCreateMenuForContext = false;
            this._controlNavigatorAccountTypeDegreeDouble.ContextMain = null;
            this._controlNavigatorAccountTypeDegreeDouble.DefaultContextMenuStrip = null;
            this._controlNavigatorAccountTypeDegreeDouble.Dock = System.Windows.Forms.DockStyle.Top;
            this._controlNavigatorAccountTypeDegreeDouble.LabelWidth = 208;
            this._controlNavigatorAccountTypeDegreeDouble.Location = new System.Drawing.Point(0, 96);
            this._controlNavigatorAccountTypeDegreeDouble.Name = "_controlNavigatorAccountTypeDegreeDouble";
            this._controlNavigatorAccountTypeDegreeDouble.ShowAccount = false;
            this._controlNavigatorAccountTypeDegreeDouble.ShowAccountDegree = false;
            this._controlNavigatorAccountTypeDegreeDouble.ShowAccountDegree4 = false;
            this._controlNavigatorAccountTypeDegreeDouble.ShowAccountDegree5 = false;
            this._controlNavigatorAccountTypeDegreeDouble.Size = new System.Drawing.Size(550, 48);
            this._controlNavigatorAccountTypeDegreeDouble.TabIndex = 3;
            this._controlNavigatorAccountTypeDegreeDouble.TextLabelAccountType = "Hauptkonten&art:";
            // 
            // _panelAccountingUnitDocumentType
            // 
            this._panelAccountingUnitDocumentType.Controls.Add(this._comboBoxDocumentType);
            this._panelAccountingUnitDocumentType.Controls.Add(this._labelDocumentType);
            this._panelAccountingUnitDocumentType.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelAccountingUnitDocumentType.Location = new System.Drawing.Point(0, 72);
            this._panelAccountingUnitDocumentType.Name = "_panelAccountingUnitDocumentType";
            this._panelAccountingUnitDocumentType.Size = new System.Drawing.Size(550, 24);
            this._panelAccountingUnitDocumentType.TabIndex = 7;
            // 
            // _comboBoxDocumentType
            // 
            this._comboBoxDocumentType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._comboBoxDocumentType.Location = new System.Drawing.Point(104, 0);
            this._comboBoxDocumentType.MinDropDownWidth = 200;
            this._comboBoxDocumentType.Name = "_comboBoxDocumentType";
            this._comboBoxDocumentType.SelectedIndex = -1;
            this._comboBoxDocumentType.Size = new System.Drawing.Size(445, 21);
            this._comboBoxDocumentType.TabIndex = 2;
            // 
            // _labelDocumentType
            // 
            this._labelDocumentType.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._labelDocumentType.Location = new System.Drawing.Point(0, 0);
            this._labelDocumentType.Margin = new System.Windows.Forms.Padding(0);
            this._labelDocumentType.Name = "_labelDocumentType";
            this._labelDocumentType.Size = new System.Drawing.Size(104, 20);
            this._labelDocumentType.TabIndex = 1;
            this._labelDocumentType.Text = "Belegnummerart:";
            this._labelDocumentType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _controlNumberNameDescription
            // 
            this._controlNumberNameDescription.CaptionNumber = "&Nummer:";
            this._controlNumberNameDescription.ContextMain = null;
            this._controlNumberNameDescription.DefaultContextMenuStrip = null;
            this._controlNumberNameDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this._controlNumberNameDescription.EnforceUniqueNumber = true;
            this._controlNumberNameDescription.LabelWidth = 208;
            this._controlNumberNameDescription.Location = new System.Drawing.Point(0, 0);
            this._controlNumberNameDescription.Name = "_controlNumberNameDescription";
            this._controlNumberNameDescription.Size = new System.Drawing.Size(550, 72);
            this._controlNumberNameDescription.TabIndex = 0;
            // 
            // ControlProceeding
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanelContainerData);
            this.Controls.Add(this._controlNavigatorAccountTypeDegreeInternal);
            this.Controls.Add(this._controlNavigatorAccountTypeDegreeDouble);
            this.Controls.Add(this._panelAccountingUnitDocumentType);
            this.Controls.Add(this._controlNumberNameDescription);
            this.LabelWidth = 208;
            this.Name = "ControlProceeding";
            this.Size = new System.Drawing.Size(550, 240);
            this._tableLayoutPanelContainerData.ResumeLayout(false);
            this._tableLayoutPanelContainerData.PerformLayout();
            this._panelAccountingUnitDocumentType.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
