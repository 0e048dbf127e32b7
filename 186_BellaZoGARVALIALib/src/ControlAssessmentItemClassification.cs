using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BellaZo.GARVALIA.Lib {
    /// <summary>
    /// Kombiniert die Controls zur Einstellung der Bewertungsinformationen.
    /// </summary>
    public class ControlAssessmentItemClassification : ControlStandard {
        /// <summary>
        /// Backing Store für IsAssessmentSchemaSelectable
        /// </summary>
        private bool _isAssessmentSchemaSelectable;

        /// <summary>
        /// IContainer für das Control.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Navigation-Control zur Einstellung der Bewertungsinformation.
        /// </summary>
        private ControlNavigatorAssessmentItem _controlNavigatorAssessmentItem;

        /// <summary>
        /// Control zur Einstellung des Bewertungsschema.
        /// </summary>
        private ComboBoxVisibleUniqueObjectExtended _comboBoxAssessmentSchema;

        /// <summary>
        /// Label zur Beschriftung der <see cref="_comboBoxAssessmentSchema"/>.
        /// </summary>
        private System.Windows.Forms.Label _labelAssessmentSchema;

        /// <summary>
        /// Ursprung der Control-Positionierung.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;

        /// <summary>
        /// Tritt nach der Änderung eines ausgewählten <see cref="IAssessmentItemBase"/> ein.
        /// </summary>
        public event EventHandler AssessmentItemChanged {
            // Subscriptions are stored on the inner navigator, not on this control. The navigator
            // raises the event, so handlers get whatever sender it passes. This works only after
            // InitializeComponent has created the navigator.
            add { _controlNavigatorAssessmentItem.AssessmentItemChanged += value; }
            remove { _controlNavigatorAssessmentItem.AssessmentItemChanged -= value; }
        }

        /// <summary>
        /// Tritt nach der Änderung des ausgewählten Bewertungsschemas ein.
        /// </summary>
        public event EventHandler AssessmentSchemaChanged;

        /// <summary>
        /// Tritt nach der Änderung des ausgewählten <see cref="IProceeding"/> ein.
        /// </summary>
        public event EventHandler ProceedingChanged {
            // Forwarded to the navigator in the same way as AssessmentItemChanged.
            add { _controlNavigatorAssessmentItem.ProceedingChanged += value; }
            remove { _controlNavigatorAssessmentItem.ProceedingChanged -= value; }
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="ControlAssessmentItemClassification" />.
        /// </summary>
        public ControlAssessmentItemClassification() {
            InitializeComponent();
            // Subscribed after InitializeComponent because the combo box does not exist before it.
            // Selection changes made inside InitializeComponent, such as SelectedIndex = -1,
            // therefore do not raise AssessmentSchemaChanged.
            _comboBoxAssessmentSchema.SelectedChanged += ComboBoxAssessmentSchema_SelectedChanged;
        }

        /// <summary>
        /// Gibt an, ob <see cref="IAssessmentItemSubordinate"/> zugelassen sind.
        /// </summary>
        public bool AllowAssessmentItemSubordinate {
            // Pass-through to the navigator. Reads and writes take effect on it directly.
            get { return _controlNavigatorAssessmentItem.AllowAssessmentItemSubordinate; }
            set { _controlNavigatorAssessmentItem.AllowAssessmentItemSubordinate = value; }
        }

        /// <summary>
        /// Gibt an, ob mehrere Instanzen eines Bewertungsvorhaben zugelassen sind.
        /// </summary>
        public bool AllowMultipleAssessmentItems {
            get { return _controlNavigatorAssessmentItem.AllowMultipleAssessmentItems; }
            set { _controlNavigatorAssessmentItem.AllowMultipleAssessmentItems = value; }
        }

        /// <summary>
        /// Gibt an, ob Funktionen erzwungen werden sollen.
        /// </summary>
        public bool EnforceFunctionConfiguration {
            get { return _controlNavigatorAssessmentItem.EnforceFunctionConfiguration; }
            set { _controlNavigatorAssessmentItem.EnforceFunctionConfiguration = value; }
        }

        /// <summary>
        /// Gibt an, ob <see cref="IAssessmentItemBase"/> ausgewählt ist.
        /// </summary>
        public bool IsAnyAssessmentItemSelected {
            // Read-only pass-through. There is no matching setter because the selection is changed
            // through Set.
            get { return _controlNavigatorAssessmentItem.IsAnyAssessmentItemSelected; }
        }

        /// <summary>
        /// Gibt an, ob <see cref="IAssessmentItemSubordinate"/> ausgewählt ist.
        /// </summary>
        public bool IsAssessmentItemSubordinateSelected {
            get { return _controlNavigatorAssessmentItem.IsAssessmentItemSubordinateSelected; }
        }

        /// <summary>
        /// Gibt an, ob das Bewertungsschema eingestellt werden kann.
        /// </summary>
        [Description("Legt fest, ob das Bewertungsschema eingestellt werden kann."),
            DefaultValue(false)]
        public bool IsAssessmentSchemaSelectable {
            get { return _isAssessmentSchemaSelectable; }
            set {
                // The backing field starts as false and the designer sets ReadOnly to true, which
                // matches DefaultValue(false). The guard keeps ReadOnly and the field in step and
                // skips redundant writes. Setting true makes ReadOnly false.
                if (value != IsAssessmentSchemaSelectable) {
                    _comboBoxAssessmentSchema.ReadOnly = !value;
                    _isAssessmentSchemaSelectable = value;
                }
            }
        }

        /// <summary>
        /// Gibt an, ob das Bewertungsschema ausgewählt ist.
        /// </summary>
        public bool IsAssessmentSchemaSelected {
            // A null Selected means no scheme is chosen, for example while the list is empty or
            // after SelectedIndex = -1.
            get { return _comboBoxAssessmentSchema.Selected != null; }
        }

        /// <summary>
        /// Gibt an, ob Verfahrensschritte ausgewählt werden können.
        /// </summary>
        public bool IsProceedingSelectable {
            get { return _controlNavigatorAssessmentItem.IsProceedingSelectable; }
            set { _controlNavigatorAssessmentItem.IsProceedingSelectable = value; }
        }

        /// <summary>
        /// Gibt an, ob ein <see cref="IProceeding"/> ausgewählt ist.
        /// </summary>
        public bool IsProceedingSelected {
            get { return _controlNavigatorAssessmentItem.IsProceedingSelected; }
        }

        /// <summary>
        /// Ruft das ausgewählte <see cref="IAssessmentItemBase"/> ab.
        /// </summary>
        public IAssessmentItemBase SelectedAssessmentItem {
            get { return _controlNavigatorAssessmentItem.SelectedAssessmentItem; }
        }

        /// <summary>
        /// Ruft das ausgewählte <see cref="Assessment"/> ab.
        /// </summary>
        public Assessment SelectedAssessmentSchema {
            // The "as" cast yields null both when nothing is selected and when the selected entry
            // is not an Assessment. In the second case IsAssessmentSchemaSelected can be true
            // while this returns null.
            get { return _comboBoxAssessmentSchema.Selected as Assessment; }
        }

        /// <summary>
        /// Ruft das ausgewählte <see cref="IProceeding"/> ab.
        /// </summary>
        public IProceeding SelectedProceeding {
            get { return _controlNavigatorAssessmentItem.SelectedProceeding; }
        }

        /// <summary>
        /// Löst das Ereignis <see cref="AssessmentSchemaChanged"/> aus.
        /// </summary>
        private void OnAssessmentSchemaChanged() {
            // The null check skips raising the event when no handler is attached.
            if (AssessmentSchemaChanged != null) AssessmentSchemaChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Tritt nach der Änderung des angezeigten Bewertungsschema ein.
        /// </summary>
        private void ComboBoxAssessmentSchema_SelectedChanged(object sender, EventArgs e) {
            // Adapts the combo box notification to this control's own event, with this control as
            // sender and empty arguments.
            OnAssessmentSchemaChanged();
        }

        /// <summary>
        /// Zeigt das angegebene <see cref="IAssessmentItem"/> an.
        /// </summary>
        /// <param name="assessmentItem">Das anzuzeigende <see cref="IAssessmentItem"/>.</param>
        public void Set(IAssessmentItem assessmentItem) {
            // Item display and item state live entirely in the navigator. This control keeps no
            // copy of them.
            _controlNavigatorAssessmentItem.Set(assessmentItem);
        }

        /// <summary>
        /// Zeigt das angegebene <see cref="IProceeding"/> an.
        /// </summary>
        /// <param name="proceeding">Das anzuzeigende <see cref="IProceeding"/>.</param>
        public void Set(IProceeding proceeding) {
            _controlNavigatorAssessmentItem.Set(proceeding);
        }

        /// <summary>
        /// Fügt die angegebene Reihe an <see cref="Assessment"/> hinzu.
        /// </summary>
        /// <param name="assesmentSchemes">Die hinzuzufügenden <see cref="Assessment"/>.</param>
        public void Add(IEnumerable<Assessment> assesmentSchemes) {
            // Entries go straight into the combo box. This control keeps no separate list of
            // schemes.
            _comboBoxAssessmentSchema.Add(assesmentSchemes);
        }

        /// <summary>
        /// Zeigt das angegebene <see cref="Assessment"/> an.
        /// </summary>
        /// <param name="assessment">Das anzuzeigende <see cref="Assessment"/>.</param>
        public void Set(Assessment assessment) {
            // The scheme is added to the list before it is selected, so the selection refers to an
            // entry the combo box already holds. Whether adding a scheme that is already present
            // creates a second entry depends on the combo box's own Add.
            Add(new Assessment[] { assessment });

            // Any change of selection goes through ComboBoxAssessmentSchema_SelectedChanged, which
            // raises AssessmentSchemaChanged.
            _comboBoxAssessmentSchema.Selected = assessment;
        }

        /// <summary>
        /// Gibt die von der Komponente verwendeten Ressourcen frei.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // components is created in InitializeComponent. The null check only matters if
            // disposal happens before that.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Initialisiert die Komponente.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            _controlNavigatorAssessmentItem = new ControlNavigatorAssessmentItem();
            _comboBoxAssessmentSchema = new ComboBoxVisibleUniqueObjectExtended();
            _labelAssessmentSchema = new System.Windows.Forms.Label();
            _tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            _tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _controlNavigatorAssessmentItem
            // 
            _controlNavigatorAssessmentItem.AllowAssessmentItemSubordinate = false;
            _tableLayoutPanel.SetColumnSpan(_controlNavigatorAssessmentItem, 2);
            _controlNavigatorAssessmentItem.ContextMain = null;
            _controlNavigatorAssessmentItem.DefaultContextMenuStrip = null;
            _controlNavigatorAssessmentItem.Location = new Point(0, 0);
            _controlNavigatorAssessmentItem.Margin = new Padding(0);
            _controlNavigatorAssessmentItem.Name = "_controlNavigatorAssessmentItem";
            _tableLayoutPanel.SetRowSpan(_controlNavigatorAssessmentItem, 2);
            _controlNavigatorAssessmentItem.Size = new Size(400, 47);
            _controlNavigatorAssessmentItem.TabIndex = 0;
            // 
            // _comboBoxAssessmentSchema
            // 
            _comboBoxAssessmentSchema.Dock = System.Windows.Forms.DockStyle.Fill;
            _comboBoxAssessmentSchema.Location = new System.Drawing.Point(104, 48);
            _comboBoxAssessmentSchema.Margin = new Padding(0);
            _comboBoxAssessmentSchema.MinDropDownWidth = 200;
            _comboBoxAssessmentSchema.Name = "_comboBoxAssessmentSchema";
            _comboBoxAssessmentSchema.ReadOnly = true;
            _comboBoxAssessmentSchema.SelectedIndex = -1;
            _comboBoxAssessmentSchema.Size = new System.Drawing.Size(296, 24);
            _comboBoxAssessmentSchema.TabIndex = 2;
            _comboBoxAssessmentSchema.TabStop = false;
            // 
            // _labelAssessmentSchema
            // 
            _labelAssessmentSchema.Dock = System.Windows.Forms.DockStyle.Fill;
            _labelAssessmentSchema.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            _labelAssessmentSchema.Location = new System.Drawing.Point(0, 48);
            _labelAssessmentSchema.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            _labelAssessmentSchema.Name = "_labelAssessmentSchema";
            _labelAssessmentSchema.Size = new System.Drawing.Size(104, 20);
            _labelAssessmentSchema.TabIndex = 1;
            _labelAssessmentSchema.Text = "Bewertungsschema:";
            _labelAssessmentSchema.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _tableLayoutPanel
            // 
            _tableLayoutPanel.ColumnCount = 2;
            _tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            _tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tableLayoutPanel.Controls.Add(_comboBoxAssessmentSchema, 1, 2);
            _tableLayoutPanel.Controls.Add(_controlNavigatorAssessmentItem, 0, 0);
            _tableLayoutPanel.Controls.Add(_labelAssessmentSchema, 0, 2);
            _tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 4;
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tableLayoutPanel.Size = new System.Drawing.Size(400, 72);
            _tableLayoutPanel.TabIndex = 0;
            // 
            // ControlAssessmentItemClassification
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(_tableLayoutPanel);
            Name = "ControlAssessmentItemClassification";
            Size = new System.Drawing.Size(400, 72);
            _tableLayoutPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion /* Vom Komponenten-Designer generierter Code */
    }
}
