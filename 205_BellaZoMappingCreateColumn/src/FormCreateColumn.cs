/*
 * Provides a dialog for creating a column: a combo box picks the column schema, and an embedded
 * column control edits everything else, with most public properties reading and writing that
 * control directly. Callers supply the selectable schemas, mandatory clients and assessments
 * through the Add overloads before showing the dialog. Every change in the combo box or the column
 * control re-runs UpdateCanAccept, which checks the inputs in a fixed order and either blocks OK
 * with the first problem's status text or enables it. Clicking the control's editor opens a
 * navigator dialog, seeded with the stored mandatory clients, to choose the account.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Mapping.CreateColumn.Properties;
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.CreateColumn
{
    /// <summary>
    /// Mit diesem Dialog kann ein <see cref="IColumn"/> mit seinen wichztigsten Eigenschaften 
    /// dargestellt und verändert werden.
    /// </summary>
    public class FormCreateColumn : MelnoFen.Lib.FormDialog
    {

        /// <summary>
        /// Initialisiert eine Instanz von <see cref="FormCreateColumn"/>.
        /// </summary>
        public FormCreateColumn() : base()
        {

            // Builds the child controls and wires their Changed and EditorClick events; the column
            // control starts with type Data and empty text fields.
            InitializeComponent();
        }

        #region Properties 

        /// <summary>
        /// Das <see cref="IAccount"/> dessen Werte in dieser Instanz angezeigt/geändert werden.
        /// </summary>
        public IAccount ColumnAccount
        {
            get
            {
                // Reads the control's current value, so the property always reflects the user's
                // latest edit rather than a stored copy.
                return _controlColumn.ColumnAccount;
            }
            set { _controlColumn.ColumnAccount = value; }
        }

        /// <summary>
        /// Das <see cref="Assessment"/> dessen Werte in dieser Instanz angezeigt/geändert werden.
        /// </summary>
        public Assessment ColumnAssessment
        {
            get
            {
                return _controlColumn.ColumnAssessment;
            }
            set { _controlColumn.ColumnAssessment = value; }
        }

        /// <summary>
        /// Der Beginn (Datum) der Periode der <see cref="IColumn"/> dessen Werte in dieser 
        /// Instanz angezeigt/geändert werden.
        /// </summary>
        [DefaultValue(null)]
        public DateTime? ColumnBeginValue
        {
            get
            {
                return _controlColumn.ColumnBeginValue;
            }
            set { _controlColumn.ColumnBeginValue = value; }
        }

        /// <summary>
        /// Die Beschreibung des <see cref="IColumn"/> dessen Werte in dieser Instanz 
        /// angezeigt/geändert werden.
        /// </summary>
        public string ColumnDescription
        {
            get
            {
                return _controlColumn.ColumnDescription;
            }
            set { _controlColumn.ColumnDescription = value; }
        }

        /// <summary>
        /// Das Ende (Datum) der Periode des <see cref="IColumn"/>, dessen Werte in dieser 
        /// Instanz angezeigt/geändert werden.
        /// </summary>
        [DefaultValue(null)]
        public DateTime? ColumnEndValue
        {
            get
            {
                return _controlColumn.ColumnEndValue;
            }
            set { _controlColumn.ColumnEndValue = value; }
        }

        /// <summary>
        /// Die Formel des <see cref="IColumn"/>, dessen Werte in dieser 
        /// Instanz angezeigt/geändert werden.
        /// </summary>
        public string ColumnFormula
        {
            get
            {
                return _controlColumn.ColumnFormula;
            }
            set { _controlColumn.ColumnFormula = value; }
        }

        /// <summary>
        /// Der Name des <see cref="IColumn"/>, dessen Werte in dieser Instanz 
        /// angezeigt/geändert werden.
        /// </summary>
        public string ColumnName
        {
            get
            {
                return _controlColumn.ColumnName;
            }
            set { _controlColumn.ColumnName = value; }
        }

        /// <summary>
        /// Die Nummer des <see cref="IColumn"/>, dessen Werte in dieser Instanz 
        /// angezeigt/geändert werden.
        /// </summary>
        public string ColumnNumber
        {
            get
            {
                return _controlColumn.ColumnNumber;
            }
            set { _controlColumn.ColumnNumber = value; }
        }

        /// <summary>
        /// Das <see cref="IColumnSchema"/> nach dem das <see cref="IColumn"/> dessen Werte in 
        /// dieser Instanz angezeigt/geändert werden strukturiert ist.
        /// </summary>
        public IColumnSchema ColumnSchema
        {
            get
            {
                // Returns null when nothing is selected; a selected item that is not an
                // IColumnSchema would make this cast throw InvalidCastException.
                return (IColumnSchema)_comboBoxColumnSchema.Selected;
            }
            set { _comboBoxColumnSchema.Selected = (INumberNameDescriptionObject)value; }
        }

        /// <summary>
        /// Der Typ der Daten (Soll/Haben/Saldo) in der Spalte.
        /// </summary>
        [DefaultValue(TransactionDataEnum.Both)]
        public TransactionDataEnum ColumnTransactionData
        {
            get
            {
                return _controlColumn.ColumnTransactionData;
            }
            set { _controlColumn.ColumnTransactionData = value; }

        }

        /// <summary>
        /// Der Typ der Spalte.
        /// </summary>
        public ColumnType? ColumnType
        {
            get
            {
                // Null means no type has been chosen, which UpdateCanAccept rejects.
                return _controlColumn.ColumnType;
            }
            set { _controlColumn.ColumnType = value; }
        }
        #endregion

        /// <summary>
        /// Liste der <see cref="IColumnSchema"/> nach 
        /// der die zu erstellende Spalte strukturiert ist.
        /// </summary>
        [AddData(AddDataEnum.Optional)]
        public void Add(IEnumerable<IColumnSchema> schemas)
        {
            Condition.ArgumentIsNotNull(schemas, (nameof(schemas)));
            // Repeated calls append, so passing the same schema twice adds it twice to both the
            // list and the combo box.
            _columnSchemas.AddRange(schemas);
            _comboBoxColumnSchema.Add(schemas);
        }

        [AddData(AddDataEnum.Optional)]
        public void Add(IEnumerable<IMandatoryClient> mandatoryClients)
        {
            Condition.ArgumentIsNotNull(mandatoryClients, (nameof(mandatoryClients)));
            // These clients are not shown on this form; they are only handed to the navigator
            // dialog opened from the editor click.
            _mandatoryClients.AddRange(mandatoryClients);
        }

        /// <summary>
        /// Liste der <see cref="Assessment"/> zu welchen 
        /// <see cref="IAccount"/> bewertet werden können.
        /// </summary>
        [AddData(AddDataEnum.Optional)]
        public void Add(IEnumerable<Assessment> assessments )
        {
            Condition.ArgumentIsNotNull(assessments, (nameof(assessments)));
            // Assessments go straight to the column control, which offers them for selection.
            _controlColumn.AddRange(assessments);
        }

        /// <summary>
        /// Prüft ob der OK-Button aktiv sein darf.
        /// </summary>
        protected override void UpdateCanAccept()
        {
            // The order of these checks decides which single message is shown: with an empty
            // number and an empty name, only StatusEnterNumber appears until the number is filled
            // in.
            if (_comboBoxColumnSchema.Selected == null)            
            {
                CanNotAccept(Resources.StatusSelectColumnSchema);
            }
            else if (string.IsNullOrEmpty(_controlColumn.ColumnNumber))
            {
                CanNotAccept(Resources.StatusEnterNumber);
            }
            else if (ColumnSchema.GetAvailableColumns().IsOccupied(_controlColumn.ColumnNumber)) {

                // The schema's available columns are fetched a second time here to find which
                // column holds the number, so it can be named in the message.
                IColumn occupierColumn = ColumnSchema.GetAvailableColumns().ByNumber(_controlColumn.ColumnNumber);

                // The format string receives the entered number and the occupying column as its
                // two arguments.
                var message = string.Format(Resources.StatusNumberCollision, ColumnNumber, occupierColumn);
                CanNotAccept(message);
            }
            else if (string.IsNullOrWhiteSpace(ColumnName))
            {
                // Whitespace-only names such as "  " are rejected here, whereas the number check
                // above only rejects null or empty text.
                CanNotAccept(Resources.StatusEnterName);
            }

            else if (_controlColumn.ColumnType == null)
            {
                CanNotAccept(Resources.StatusSelectColumnType);
            }
            else if (_controlColumn.ColumnType.Equals(BellaZo.Mapping.Lib.ColumnType.Data) &&
                _controlColumn.ColumnBeginValue == null)
            {
                // Begin and end dates are required only for Data columns; other types skip these
                // three checks.
                CanNotAccept(Resources.StatusSelectBegin);
            }
            else if (_controlColumn.ColumnType.Equals(BellaZo.Mapping.Lib.ColumnType.Data) &&
                _controlColumn.ColumnEndValue == null)
            {
                CanNotAccept(Resources.StatusSelectEnd);
            }
            else if (_controlColumn.ColumnType.Equals(BellaZo.Mapping.Lib.ColumnType.Data) &&
                _controlColumn.ColumnEndValue < _controlColumn.ColumnBeginValue)
            {
                // Both dates are non-null by this point, because the two branches above catch
                // null; an end date equal to the begin date passes.
                CanNotAccept(Resources.StatusBeginAfterEnd);
            }
          
            else if (_controlColumn.ColumnType.Equals(BellaZo.Mapping.Lib.ColumnType.Formula) &&
                    string.IsNullOrEmpty(_controlColumn.ColumnFormula))
            {
                // A formula is required only for Formula columns; any type other than Data or
                // Formula goes straight to ready once the common checks pass.
                CanNotAccept(Resources.StatusEnterFormula);
            }
            else
            {
                CanAccept(Resources.StatusReady);
            }

        }

        #region Event-Handler

        private void _comboBoxColumnSchema_Changed(object sender, EventArgs e)
        {
            // Changing the schema can change whether the entered number collides, so validation
            // must run again.
            UpdateCanAccept();
        }
        
        private void _controlColumn_Changed(object sender, EventArgs e)
        {
            // Every edit in the column control re-validates, keeping the OK button and status text
            // in step with the inputs.
            UpdateCanAccept();
        }

        private void _controlColumn_EditorClick(object sender, EventArgs e)
        {
            // A fresh navigator is created on each click and filled with the clients collected by
            // Add.
            var formNavigator = new FormComboNavigator();
            formNavigator.Add(_mandatoryClients);


            if (_controlColumn.ColumnAccount != null)
            {
                // Preselects the current account so the navigator opens on it; with no account it
                // opens at its default.
                formNavigator.Account = _controlColumn.ColumnAccount;
            }
            

            if (formNavigator.ShowDialog() == DialogResult.OK)
            {
                // The account is written back only when the user confirms, so cancelling keeps the
                // previous account.
                _controlColumn.ColumnAccount = formNavigator.Account;

            }
        }
        #endregion

        #region Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only for explicit disposal; InitializeComponent
            // never assigns components, so this null check skips it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Vom Designer generiert
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._controlColumn = new BellaZo.Mapping.Lib.ControlColumn();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._comboBoxColumnSchema = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelColumnSchema = new System.Windows.Forms.Label();
            this._panelContent.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelButtons
            // 
            this._panelButtons.Location = new System.Drawing.Point(0, 239);
            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._tableLayoutPanel);
            this._panelContent.Size = new System.Drawing.Size(434, 239);
            // 
            // _controlColumn
            // 
            this._controlColumn.AutoCreateMenuForContext = false;
            this._controlColumn.Column = null;
            this._controlColumn.ColumnAccount = null;
            this._controlColumn.ColumnAssessment = null;
            this._controlColumn.ColumnDescription = "";
            this._controlColumn.ColumnFormula = "";
            this._controlColumn.ColumnName = "";
            this._controlColumn.ColumnNumber = "";
            this._tableLayoutPanel.SetColumnSpan(this._controlColumn, 2);
            this._controlColumn.ColumnType = BellaZo.Mapping.Lib.ColumnType.Data;
            this._controlColumn.ContextMain = null;
            this._controlColumn.DefaultContextMenuStrip = null;
            this._controlColumn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlColumn.Location = new System.Drawing.Point(0, 24);
            this._controlColumn.Margin = new System.Windows.Forms.Padding(0);
            this._controlColumn.Name = "_controlColumn";
            this._tableLayoutPanel.SetRowSpan(this._controlColumn, 11);
            this._controlColumn.Size = new System.Drawing.Size(418, 264);
            this._controlColumn.TabIndex = 3;
            this._controlColumn.EditorClick += new System.EventHandler(this._controlColumn_EditorClick);
            this._controlColumn.Changed += new System.EventHandler(this._controlColumn_Changed);
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._comboBoxColumnSchema, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._controlColumn, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._labelColumnSchema, 0, 0);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(8, 16);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 12;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(418, 215);
            this._tableLayoutPanel.TabIndex = 1;
            // 
            // _comboBoxColumnSchema
            // 
            this._comboBoxColumnSchema.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxColumnSchema.Location = new System.Drawing.Point(104, 0);
            this._comboBoxColumnSchema.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxColumnSchema.MinDropDownWidth = 200;
            this._comboBoxColumnSchema.Name = "_comboBoxColumnSchema";
            this._comboBoxColumnSchema.SelectedIndex = -1;
            this._comboBoxColumnSchema.Size = new System.Drawing.Size(314, 24);
            this._comboBoxColumnSchema.TabIndex = 2;
            this._comboBoxColumnSchema.Changed += new System.EventHandler(this._comboBoxColumnSchema_Changed);
            // 
            // _labelColumnSchema
            // 
            this._labelColumnSchema.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelColumnSchema.Location = new System.Drawing.Point(0, 0);
            this._labelColumnSchema.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelColumnSchema.Name = "_labelColumnSchema";
            this._labelColumnSchema.Size = new System.Drawing.Size(104, 20);
            this._labelColumnSchema.TabIndex = 1;
            this._labelColumnSchema.Text = "Spalten-Schema:";
            this._labelColumnSchema.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FormCreateColumn
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CanAcceptDialog = true;
            this.ClientSize = new System.Drawing.Size(434, 301);
            this.Name = "FormCreateColumn";
            this.Text = "Spalte anlegen";
            this._panelContent.ResumeLayout(false);
            this._tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

 
        }
        #endregion

        /// <summary>
        /// Left null because InitializeComponent does not create a container.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Accumulates every schema passed to Add, alongside the entries given to the combo box.
        /// </summary>
        private readonly List<IColumnSchema> _columnSchemas = new List<IColumnSchema>();
        /// <summary>
        /// Held until the editor click passes it to the navigator dialog.
        /// </summary>
        private readonly List<IMandatoryClient> _mandatoryClients = new List<IMandatoryClient>();
        /// <summary>
        /// Holds most of the column's values; the passthrough properties and the validation read
        /// from this control.
        /// </summary>
        private ControlColumn _controlColumn;
        private TableLayoutPanel _tableLayoutPanel;
        /// <summary>
        /// Its selection backs the ColumnSchema property and is the first thing UpdateCanAccept
        /// checks.
        /// </summary>
        private ComboBoxVisibleUniqueObjectExtended _comboBoxColumnSchema;
        private Label _labelColumnSchema;
    }
}
