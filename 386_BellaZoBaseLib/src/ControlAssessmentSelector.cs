/*
 * Lets the user pick an assessment scheme from a list and, optionally, a range of it to evaluate.
 * The range is chosen through a drop-down button that the range component drives. A change of
 * either the range or the selected scheme raises OnChanged. While AllowAssessmentRange is off, the
 * range picked there is ignored and the complete range is reported.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// Kontrollelement zur Auswahl und Anpassung eines Bewertungsschemas.
    /// </summary>
    public class ControlAssessmentSelector : ControlStandard
    {
        /// <summary>
        /// Starts as false, matching the disabled drop-down button built in InitializeComponent.
        /// </summary>
        private bool _allowAssessmentRange;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.Label _labelAssessment;
        private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxAssessment;
        private System.Windows.Forms.ToolStrip _toolStripAssessmentRange;
        private System.Windows.Forms.ToolStripDropDownButton _dropDownButtonRange;
        private ComponentAssessmentRange _componentAssessmentRange;

        #region Constructors

        /// <summary>
        /// Konstruktor
        /// </summary>
        public ControlAssessmentSelector()
        {
            InitializeComponent();

            // Subscribed only after InitializeComponent, since the range component and the combo
            // exist only from then on.
            _componentAssessmentRange.Changed += delegate
            {
                OnChanged();
            };

            _comboBoxAssessment.SelectedChanged += delegate
            {
                OnChanged();
            };
        }

        #endregion Constructors

        #region Properties (externally visible)

        /// <summary>
        /// Legt fest, ob Einstellungen zur Auswertung des Bewertungsschemas verfügbar sind.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(false)]
        [Description("Legt fest, ob Einstellungen zur Auswertung des Bewertungsschemas verfügbar sind.")]
        public bool AllowAssessmentRange
        {
            get
            {
                return _allowAssessmentRange;
            }

            set
            {
                _allowAssessmentRange = value;

                // Both the tool strip and its button are switched, so the range choice is disabled
                // as a whole when this is false.
                _toolStripAssessmentRange.Enabled = value;

                _dropDownButtonRange.Enabled = value;
            }
        }

        /// <summary>
        /// Liefert einen Wert, der angibt, ob auf Basis der aktuellen Auswahlen die nächste
        /// Aktion ausgelöst werden kann.
        /// </summary>
        public bool CanAccept
        {
            get
            {
                // Needs a selected scheme and a range whose value is not the enum's zero member;
                // with ranges off, the result depends only on whether Complete is that member.
                return Selected != null && SelectedRange != 0;
            }
        }

        /// <summary>
        /// Liefert das ausgewählte Bewertungsschema.
        /// </summary>
        public Assessment Selected
        {
            get
            {
                // Uses as, so an item that is not an Assessment reads back as null instead of
                // throwing.
                return _comboBoxAssessment.Selected as Assessment;
            }

            set
            {
                _comboBoxAssessment.Selected = value;
            }
        }

        /// <summary>
        /// Liefert den Bereich des auszuwertenden Bewertungsschemas.
        /// </summary>
        public AssessmentRange SelectedRange
        {
            get
            {
                // The range component keeps its value even when ranges are off; it is only masked
                // here, so turning ranges on again restores the earlier choice.
                return AllowAssessmentRange ? _componentAssessmentRange.AssessmentRange : AssessmentRange.Complete;
            }
        }

        #endregion Properties (externally visible)

        #region Methods (externally visible)

        /// <summary>
        /// Fügt Bewertungsschemata der Datenquelle hinzu.
        /// </summary>
        /// <param name="assessments">Hinzuzufügenden Bewertungssemata.</param>
        public void Add(Assessment[] assessments)
        {
            Condition.ArgumentIsNotNull(assessments, "assessments");

            // Cleared first, so each call replaces the list instead of appending to it.
            _comboBoxAssessment.Clear();
            _comboBoxAssessment.Add(assessments);
        }

        /// <summary>
        /// Liefert die Liste der in der Auswahl enthaltenen Bewertungsschemata.
        /// </summary>
        /// <returns>Liste mit Bewertungsschemata.</returns>
        public IEnumerable<Assessment> GetAssessments()
        {
            // Gives CopyValues a new list to fill and returns what CopyValues gives back.
            return this._comboBoxAssessment.CopyValues(new List<Assessment>());
        }
        #endregion Methods (externally visible)

        #region Methods (internal)

        /// <summary> 
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            // The range component was created with this container, so it is disposed here along
            // with it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Methods (internal)

        /// <summary>
        /// Lays out four columns: a 108 pixel label, a stretching combo, an 8 pixel gap and a 48
        /// pixel tool strip, all in one 24 pixel row. The range component is bound to the drop-down
        /// button, which starts disabled and shows Vollständig as its tooltip.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._toolStripAssessmentRange = new System.Windows.Forms.ToolStrip();
            this._dropDownButtonRange = new System.Windows.Forms.ToolStripDropDownButton();
            this._comboBoxAssessment = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelAssessment = new System.Windows.Forms.Label();
            this._componentAssessmentRange = new BellaZo.Base.Lib.ComponentAssessmentRange(this.components);
            this._tableLayoutPanel.SuspendLayout();
            this._toolStripAssessmentRange.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 4;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 108F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 48F));
            this._tableLayoutPanel.Controls.Add(this._toolStripAssessmentRange, 3, 0);
            this._tableLayoutPanel.Controls.Add(this._comboBoxAssessment, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._labelAssessment, 0, 0);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 2;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(492, 26);
            this._tableLayoutPanel.TabIndex = 4;
            // 
            // _toolStripAssessmentRange
            // 
            this._toolStripAssessmentRange.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._dropDownButtonRange});
            this._toolStripAssessmentRange.Location = new System.Drawing.Point(444, 0);
            this._toolStripAssessmentRange.Name = "_toolStripAssessmentRange";
            this._toolStripAssessmentRange.Size = new System.Drawing.Size(48, 24);
            this._toolStripAssessmentRange.TabIndex = 7;
            // 
            // _dropDownButtonRange
            // 
            this._dropDownButtonRange.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._dropDownButtonRange.DoubleClickEnabled = true;
            this._dropDownButtonRange.Enabled = false;
            this._dropDownButtonRange.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._dropDownButtonRange.Name = "_dropDownButtonRange";
            this._dropDownButtonRange.Size = new System.Drawing.Size(23, 19);
            this._dropDownButtonRange.Text = " ";
            this._dropDownButtonRange.ToolTipText = "Vollständig";
            // 
            // _comboBoxAssessment
            // 
            this._comboBoxAssessment.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxAssessment.Location = new System.Drawing.Point(108, 0);
            this._comboBoxAssessment.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxAssessment.MinDropDownWidth = 200;
            this._comboBoxAssessment.Name = "_comboBoxAssessment";
            this._comboBoxAssessment.SelectedIndex = -1;
            this._comboBoxAssessment.Size = new System.Drawing.Size(328, 24);
            this._comboBoxAssessment.TabIndex = 2;
            // 
            // _labelAssessment
            // 
            this._labelAssessment.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelAssessment.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._labelAssessment.Location = new System.Drawing.Point(0, 0);
            this._labelAssessment.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelAssessment.Name = "_labelAssessment";
            this._labelAssessment.Size = new System.Drawing.Size(108, 20);
            this._labelAssessment.TabIndex = 1;
            this._labelAssessment.Text = "Bewertungsschema:";
            this._labelAssessment.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _componentAssessmentRange
            // 
            this._componentAssessmentRange.DropDownButton = this._dropDownButtonRange;
            // 
            // ControlAssessmentSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel);
            this.LabelWidth = 108;
            this.Name = "ControlAssessmentSelector";
            this.Size = new System.Drawing.Size(492, 26);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this._toolStripAssessmentRange.ResumeLayout(false);
            this._toolStripAssessmentRange.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
