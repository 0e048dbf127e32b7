/*
 * Offers two combo boxes, one for proceedings and one for assessment schemas, each filled by its
 * own Add overload. Each Add replaces the previous entries and selects the first new one. A
 * Changed event from either combo becomes SelectedProceedingChanged or
 * SelectedAssessmentSchemaChanged, followed by the base Changed. Pressing Return in either combo
 * moves focus to the next tab stop. The two lists are independent: selecting a proceeding does not
 * refill the schemas here.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Windows.Forms;
using System.Linq;
using System.ComponentModel;
using BellaZo.GARVALIA.Lib;

namespace BellaZo.GARVALIA.Lib
{
    /// <summary>
    /// Nutzerschnittstelle zur Auswahl von Bewertungsverfahren und Bewertungsschemas.
    /// </summary>
    public class ControlNavigatorProceedingAssessmentSchema :
        ControlStandard
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der Klasse <see cref="ControlNavigatorProceedingAssessmentSchema"/>.
        /// </summary>
        public ControlNavigatorProceedingAssessmentSchema()
        {
            // Handlers are attached after InitializeComponent because the combos only exist once
            // it has run. Both combos share the same KeyDown handler.
            this.InitializeComponent();
            _comboBoxProceeding.Changed += ComboBoxProceeding_Changed;
            _comboBoxProceeding.KeyDown += ComboBox_KeyDown;
            _comboBoxAssessmentSchema.Changed += ComboBoxAssessmentSchema_Changed;
            _comboBoxAssessmentSchema.KeyDown += ComboBox_KeyDown;
        }

        /// <summary>
        /// Ruft einen Wert ab, welcher angibt ob ein Bewertungsschema ausgewählt wurde.
        /// </summary>
        public bool IsAssessmentSchemaSelected
        {
            // Uses a type test, so a selected object that is not an Assessment counts as no
            // selection.
            get { return _comboBoxAssessmentSchema.Selected is Assessment; }
        }

        /// <summary>
        /// Ruft einen Wert ab, welcher angibt ob ein Bewertungsverfahren ausgewählt wurde.
        /// </summary>
        public bool IsProceedingSelected
        {
            get { return _comboBoxProceeding.Selected is IProceeding; }
        }

        /// <summary>
        /// Ruft das ausgewählte Bewertungsschema ab oder legt es fest.
        /// </summary>
        public Assessment SelectedAssessmentSchema
        {
            get { return _comboBoxAssessmentSchema.Selected as Assessment; }
            set
            {
                // Ignored when value already is the selection or when the combo does not contain
                // it. An unknown schema therefore leaves the current selection untouched rather
                // than clearing it.
                if (this.SelectedAssessmentSchema != value &&
                    _comboBoxAssessmentSchema.Contains(value))
                {
                    _comboBoxAssessmentSchema.Selected = value;
                }
            }
        }

        /// <summary>
        /// Ruft das ausgewählte Bewertungsverfahren ab oder legt es fest.
        /// </summary>
        public IProceeding SelectProceeding
        {
            get { return _comboBoxProceeding.Selected as IProceeding; }
            set
            {
                // Same rule as SelectedAssessmentSchema: nothing happens for the current selection
                // or for a proceeding missing from the combo.
                if (this.SelectProceeding != value &&
                    _comboBoxProceeding.Contains(value))
                {
                    _comboBoxProceeding.Selected = value;
                }
            }
        }

        #region Ereignisbehandlung / Ereignisse

        /// <summary>
        /// Raised before the base Changed whenever the schema combo reports a change.
        /// </summary>
        public event EventHandler SelectedAssessmentSchemaChanged;

        public event EventHandler SelectedProceedingChanged;

        /// <summary>
        /// Raises the specific event first, then the general Changed, so subscribers to both see
        /// the specific one earlier.
        /// </summary>
        private void OnSelectedAssessmentSchemaChanged()
        {
            // ReSharper disable once UseNullPropagation
            if (this.SelectedAssessmentSchemaChanged != null) this.SelectedAssessmentSchemaChanged(this, EventArgs.Empty);
            this.OnChanged();
        }

        private void OnSelectedProceedingChanged()
        {
            // ReSharper disable once UseNullPropagation
            if (this.SelectedProceedingChanged != null) this.SelectedProceedingChanged(this, EventArgs.Empty);
            this.OnChanged();
        }

        private void ComboBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Moves forward through tab stops, including nested children, and does not wrap
                // around after the last control.
                this.SelectNextControl((Control)sender, true, true, true, false);
            }
        }

        private void ComboBoxAssessmentSchema_Changed(object sender, EventArgs e)
        {
            this.OnSelectedAssessmentSchemaChanged();
        }

        private void ComboBoxProceeding_Changed(object sender, EventArgs e)
        {
            this.OnSelectedProceedingChanged();
        }

        #endregion

        #region Zugriff

        /// <summary>
        /// Fügt die angegebenen Bewertungsverfahren hinzu.
        /// </summary>
        /// <param name="proceedings">Bewertungsverfahren.</param>
        public void Add(IProceeding[] proceedings)
        {
            // Throws for a null array; an empty array is accepted.
            BellaZo.MelnoFen.Lib.Condition.ArgumentIsNotNull(proceedings, "proceedings");

            // Clearing first makes this a replacement, not an append.
            _comboBoxProceeding.Clear();
            _comboBoxProceeding.Add(proceedings);
            // Selects the first proceeding. With an empty array FirstOrDefault passes null, which
            // the setter applies only if it differs from the selection and the combo reports
            // containing it.
            this.SelectProceeding = proceedings.FirstOrDefault();
        }

        /// <summary>
        /// Fügt die angegebenen Bewertungsschemas hinzu.
        /// </summary>
        /// <param name="assessments">Bewertungsschemas.</param>
        public void Add(Assessment[] assessments)
        {
            BellaZo.MelnoFen.Lib.Condition.ArgumentIsNotNull(assessments, "assessments");

            _comboBoxAssessmentSchema.Clear();
            _comboBoxAssessmentSchema.Add(assessments);
            // Same pattern for schemas: replace the list, then select the first entry through the
            // guarded setter.
            this.SelectedAssessmentSchema = assessments.FirstOrDefault();
        }

        #endregion

        #region IDispose

        /// <summary>
        /// Bereinigt verwendete Ressourcen
        /// </summary>
        /// <param name="disposing">Gibt <c>true</c> zurück, wenn verwaltete Ressourcen gelöscht werden sollen, andernfalls <c>false</c>.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on explicit disposal; the base call follows
            // in every case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlNavigatorProceedingAssessmentSchema));
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._comboBoxAssessmentSchema = new MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelAssessmentSchema = new System.Windows.Forms.Label();
            this._comboBoxProceeding = new MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelProceeding = new System.Windows.Forms.Label();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            resources.ApplyResources(this._tableLayoutPanel, "_tableLayoutPanel");
            this._tableLayoutPanel.Controls.Add(this._comboBoxAssessmentSchema, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._labelAssessmentSchema, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._comboBoxProceeding, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._labelProceeding, 0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            // 
            // _comboBoxAssessmentSchema
            // 
            resources.ApplyResources(this._comboBoxAssessmentSchema, "_comboBoxAssessmentSchema");
            this._comboBoxAssessmentSchema.MinDropDownWidth = 7;
            this._comboBoxAssessmentSchema.Name = "_comboBoxAssessmentSchema";
            this._comboBoxAssessmentSchema.SelectedIndex = -1;
            // 
            // _labelAssessmentSchema
            // 
            resources.ApplyResources(this._labelAssessmentSchema, "_labelAssessmentSchema");
            this._labelAssessmentSchema.Name = "_labelAssessmentSchema";
            // 
            // _comboBoxProceeding
            // 
            resources.ApplyResources(this._comboBoxProceeding, "_comboBoxProceeding");
            this._comboBoxProceeding.MinDropDownWidth = 7;
            this._comboBoxProceeding.Name = "_comboBoxProceeding";
            this._comboBoxProceeding.SelectedIndex = -1;
            // 
            // _labelProceeding
            // 
            resources.ApplyResources(this._labelProceeding, "_labelProceeding");
            this._labelProceeding.Name = "_labelProceeding";
            // 
            // ControlNavigatorProceedingAssessmentSchema
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "ControlNavigatorProceedingAssessmentSchema";
            this._tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// InitializeComponent here does not assign this field, so it stays null and Dispose skips
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.Label _labelProceeding;
        private System.Windows.Forms.Label _labelAssessmentSchema;
        /// <summary>
        /// Proceeding list; its Changed and KeyDown handlers are wired in the constructor.
        /// </summary>
        private MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxProceeding;
        private MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxAssessmentSchema;

        #endregion
    }
}
