/*
 * A dialog for creating a row. The user picks a row schema, then a parent row from that schema's
 * available rows, then fills in the row fields in an embedded ControlRow. Picking a schema empties
 * and refills the parent list and the row control. Picking a parent proposes a number when none
 * has been entered. Any change in either combo box or the row control, and the form's Load,
 * re-runs UpdateCanAccept, which reports the first missing or conflicting input. Callers supply
 * schemas through AddRange before showing the form and read the result through the public
 * properties.
 */
using BellaZo.Mapping.Lib;
using BellaZo.Mapping.CreateRow.Properties;
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System;
using System.Windows.Forms;

namespace BellaZo.Mapping.CreateRow
{
    public class FormCreateRow
        : FormDialog
    {
        #region Fields

        private IContainer components;
        private ControlRow _controlRow;
        private Label _labelParentRow;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxParentRow;
        private Label _labelRowSchema;
        private ComboBoxVisibleUniqueObjectExtended _comboBoxRowSchema;
        private TableLayoutPanel _tableLayoutPanel;
        /// <summary>
        /// Holds the same RowWrapper instances that are in the parent combo box, so the RowParent
        /// setter can find and select the wrapper for a given row; UpdateComboBox rebuilds it.
        /// </summary>
        private readonly List<RowWrapper> _wrapper = new List<RowWrapper>();

        #endregion

        #region Constructors

        public
        FormCreateRow()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        public string
        RowAlternativeName
        {
            get => _controlRow.RowAlternativeName;
            set => _controlRow.RowAlternativeName = value;
        }

        public string
        RowAlternativeNumber
        {
            get => _controlRow.RowAlternativeNumber;
            set => _controlRow.RowAlternativeNumber = value;
        }

        public IRow
        RowAlternativeRow
        {
            get => _controlRow.RowAlternativeRow;
            set => _controlRow.RowAlternativeRow = value;
        }

        public string
        RowDescription => _controlRow.RowDescription;

        public string
        RowName => _controlRow.RowName;

        public string
        RowNumber
        {
            get => _controlRow.RowNumber;
            set => _controlRow.RowNumber = value;
        }

        public IRow
        RowParent
        {
            get => (_comboBoxParentRow.Selected as RowWrapper)?.Row;
            // Single throws unless exactly one wrapper holds this very row (== on an interface
            // compares references), so a parent can only be set after RowSchema is set and only to
            // one of that schema's available rows.
            set => _comboBoxParentRow.Selected = value is null
                ? null
                : _wrapper.Single(w => w.Row is IRow r && r == value);
        }

        public IRowSchema
        RowSchema
        {
            get => (IRowSchema)_comboBoxRowSchema.Selected;
            set => _comboBoxRowSchema.Selected = (INumberNameDescriptionObject)value;
        }

        public Switch
        RowSwitch
        {
            get => _controlRow.RowSwitch;
            set => _controlRow.RowSwitch = value;
        }

        #endregion

        #region Methods

        protected override void
        UpdateCanAccept()
        {
            // The checks run in dependency order: the parent list comes from the schema, and the
            // collision check needs the parent's rows, so each check assumes the earlier ones
            // passed.
            if (RowSchema is null)
            {
                CanNotAccept(Resources.StatusSelectRowSchema);
                return;
            }

            if (RowParent is null)
            {
                CanNotAccept(Resources.StatusSelectParentRow);
                return;
            }

            if (string.IsNullOrWhiteSpace(RowNumber))
            {
                CanNotAccept(Resources.StatusEnterNumber);
                return;
            }

            if (RowParent.GetAvailableRows().IsOccupied(RowNumber))
            {
                // For example, with "10" already taken, the message shows "10" together with the
                // row that holds it.
                var other = RowParent.GetAvailableRows().ByNumber(RowNumber);

                CanNotAccept(string.Format(Resources.StatusNumberCollision, RowNumber, other));
                return;
            }

            // An alternative row is required for every switch value except Never.
            if (RowSwitch != Switch.Never && RowAlternativeRow is null)
            {
                CanNotAccept(Resources.StatusSelectAlternativeRow);
                return;
            }

            CanAccept(Resources.StatusReady);
        }

        private void
        _comboBoxParentRow_Changed(object sender, EventArgs e)
        {
            // The number is proposed before validation, so the check sees the proposed number
            // rather than an empty one.
            SuggestNumber();

            UpdateCanAccept();
        }

        private void
        _comboBoxRowSchema_Changed(object sender, EventArgs e)
        {
            UpdateCanAccept();

            // A new schema discards the current parent selection and the row inputs, because
            // UpdateComboBox clears them.
            UpdateComboBox();
        }

        private void
        _controlRow_Changed(object sender, EventArgs e)
            => UpdateCanAccept();

        private void
        FormCreateRow_Load(object sender, EventArgs e)
            => UpdateCanAccept();

        [AddData(AddDataEnum.Range)]
        public void
        AddRange(IEnumerable<IRowSchema> rowSchemas)
        {
            // Condition.ArgumentIsNotNull is called with the argument's name.
            Condition.ArgumentIsNotNull(rowSchemas, nameof(rowSchemas));

            _comboBoxRowSchema.Add(rowSchemas);
        }

        private void
        SuggestNumber()
        {
            // Runs only when the number is blank and a parent is chosen, so a number the user
            // typed is never overwritten.
            if (string.IsNullOrWhiteSpace(RowNumber) && !(RowParent is null))
            {
               RowNumber = MelnoFen.Lib.Util.NextNumber(RowParent.GetAvailableRows());
            }
        }

        private void
        UpdateComboBox()
        {
            // The row control, the parent combo box and _wrapper are cleared together so they stay
            // in step; with no schema selected, all three stay empty.
            _controlRow.Clear();
            _comboBoxParentRow.Clear();
            _wrapper.Clear();

            if (!(_comboBoxRowSchema.Selected is null))
            {
                var wrapper = RowSchema.GetAvailableRows()
                    .Select(r => new RowWrapper(r))
                    .ToList();

                _wrapper.AddRange(wrapper);

                _comboBoxParentRow.Add(wrapper);
                // The parent combo box gets wrappers, while the row control gets the schema's rows
                // directly.
                _controlRow.AddRange(RowSchema.GetAvailableRows());
            }
        }

        #endregion
        #region Windows Form Designer generated code

        protected override void
        Dispose(bool disposing)
        {
            // Frees the designer's component container only on an explicit dispose, then lets the
            // base dialog dispose the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._labelParentRow = new System.Windows.Forms.Label();
            this._comboBoxParentRow = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelRowSchema = new System.Windows.Forms.Label();
            this._comboBoxRowSchema = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._controlRow = new BellaZo.Mapping.Lib.ControlRow();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._panelContent.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelButtons
            // 
            this._panelButtons.Location = new System.Drawing.Point(0, 240);
            this._panelButtons.Size = new System.Drawing.Size(538, 40);
            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._tableLayoutPanel);
            this._panelContent.Size = new System.Drawing.Size(538, 240);
            // 
            // _labelParentRow
            // 
            this._labelParentRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelParentRow.Location = new System.Drawing.Point(0, 24);
            this._labelParentRow.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelParentRow.Name = "_labelParentRow";
            this._labelParentRow.Size = new System.Drawing.Size(104, 20);
            this._labelParentRow.TabIndex = 3;
            this._labelParentRow.Text = "Zeile:";
            this._labelParentRow.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxParentRow
            // 
            this._comboBoxParentRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxParentRow.Location = new System.Drawing.Point(104, 24);
            this._comboBoxParentRow.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxParentRow.MinDropDownWidth = 200;
            this._comboBoxParentRow.Name = "_comboBoxParentRow";
            this._comboBoxParentRow.SelectedIndex = -1;
            this._comboBoxParentRow.Size = new System.Drawing.Size(418, 24);
            this._comboBoxParentRow.TabIndex = 4;
            this._comboBoxParentRow.Changed += new System.EventHandler(this._comboBoxParentRow_Changed);
            // 
            // _labelRowSchema
            // 
            this._labelRowSchema.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelRowSchema.Location = new System.Drawing.Point(0, 0);
            this._labelRowSchema.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelRowSchema.Name = "_labelRowSchema";
            this._labelRowSchema.Size = new System.Drawing.Size(104, 20);
            this._labelRowSchema.TabIndex = 1;
            this._labelRowSchema.Text = "Zeilen-Schema:";
            this._labelRowSchema.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxRowSchema
            // 
            this._comboBoxRowSchema.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxRowSchema.Location = new System.Drawing.Point(104, 0);
            this._comboBoxRowSchema.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxRowSchema.MinDropDownWidth = 200;
            this._comboBoxRowSchema.Name = "_comboBoxRowSchema";
            this._comboBoxRowSchema.SelectedIndex = -1;
            this._comboBoxRowSchema.Size = new System.Drawing.Size(418, 24);
            this._comboBoxRowSchema.TabIndex = 2;
            this._comboBoxRowSchema.Changed += new System.EventHandler(this._comboBoxRowSchema_Changed);
            // 
            // _controlRow
            // 
            this._controlRow.AllowSwitch = true;
            this._controlRow.AutoCreateMenuForContext = false;
            this._tableLayoutPanel.SetColumnSpan(this._controlRow, 2);
            this._controlRow.ContextMain = null;
            this._controlRow.DefaultContextMenuStrip = null;
            this._controlRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlRow.Location = new System.Drawing.Point(0, 48);
            this._controlRow.Margin = new System.Windows.Forms.Padding(0);
            this._controlRow.Name = "_controlRow";
            this._controlRow.RowAlternativeName = "";
            this._controlRow.RowAlternativeNumber = "";
            this._controlRow.RowAlternativeRow = null;
            this._controlRow.RowDescription = "";
            this._controlRow.RowName = "";
            this._controlRow.RowNumber = "";
            this._tableLayoutPanel.SetRowSpan(this._controlRow, 7);
            this._controlRow.RowSwitch = BellaZo.Mapping.Lib.Switch.Never;
            this._controlRow.Size = new System.Drawing.Size(522, 168);
            this._controlRow.TabIndex = 5;
            this._controlRow.Changed += new System.EventHandler(this._controlRow_Changed);
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._comboBoxParentRow, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._comboBoxRowSchema, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._controlRow, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._labelParentRow, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._labelRowSchema, 0, 0);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(8, 16);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 10;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(522, 216);
            this._tableLayoutPanel.TabIndex = 1;
            // 
            // FormCreateRow
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(538, 302);
            this.Name = "FormCreateRow";
            this.Text = "Zeile anlegen";
            this.Load += new System.EventHandler(this.FormCreateRow_Load);
            this._panelContent.ResumeLayout(false);
            this._tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    #endregion

        #endregion
    }
}
