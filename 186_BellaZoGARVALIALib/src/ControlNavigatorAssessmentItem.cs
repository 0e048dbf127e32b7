/*
 * Combines a proceeding combo box with an assessment-item selector. Most public properties and the
 * AssessmentItemChanged event forward straight to the inner _controlAssessmentItem, while
 * proceeding state is read from _comboBoxProceeding. When a proceeding is selected and multiple
 * items are allowed, the combo's SelectedChanged handler adds that proceeding's available items,
 * subordinates included, to the selector. The shared flag _handleChangedEvent lets the Set methods
 * fill both controls without raising ProceedingChanged or Changed. Set(IAssessmentItem) sets the
 * proceeding first and the item second.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Linq;

namespace BellaZo.GARVALIA.Lib
{
    /// <summary>
    /// Nutzerschnittstelle zur Verwaltung von Bewertungsposten.
    /// </summary>
    public class ControlNavigatorAssessmentItem :
        ControlStandard
    {
        #region Private Felder

        /// <summary>
        /// When false, the inner controls' handlers do not raise ProceedingChanged or Changed. The
        /// Set methods lower it while they fill the controls and restore it afterwards.
        /// </summary>
        private bool _handleChangedEvent = true;

        #endregion

        /// <summary>
        /// Nutzerschnittstelle zur Verwaltung von Bewertungsposten.
        /// </summary>
        public ControlNavigatorAssessmentItem()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Pass-through to the inner selector; the designer initializes the inner value to false.
        /// </summary>
        public bool AllowAssessmentItemSubordinate
        {
            get { return _controlAssessmentItem.AllowAssessmentItemSubordinate; }
            set { _controlAssessmentItem.AllowAssessmentItemSubordinate = value; }
        }

        /// <summary>
        /// Legt fest, ob die Anzeige / Auswahl mehrerer Bewertungsposten zulässig ist.
        /// </summary>
        [System.ComponentModel.Description("Legt fest, ob die Anzeige / Auswahl mehrerer Bewertungsposten zulässig ist.")]
        [System.ComponentModel.DefaultValue(false)]
        public bool AllowMultipleAssessmentItems
        {
            get { return _controlAssessmentItem.AllowMultipleAssessmentItems; }
            set { _controlAssessmentItem.AllowMultipleAssessmentItems = value; }
        }

        /// <summary>
        /// Ruft einen Wert ab, welcher angibt ob für die Anzeige eines untergeordneten Bewertungspostens
        /// das Vorhandensein mindestens einer Funktionskonfiguration erzwungen werden soll.
        /// </summary>
        [System.ComponentModel.Description("Legt fest, ob für die Anzeige eines untergeordneten Bewertungspostens das Vorhandensein mindestes einer Funktionskonfiguration erzwungen werden soll")]
        [System.ComponentModel.DefaultValue(true)]
        public bool EnforceFunctionConfiguration
        {
            get { return _controlAssessmentItem.EnforceFunctionConfiguration; }
            set { _controlAssessmentItem.EnforceFunctionConfiguration = value; }
        }

        /// <summary>
        /// Ruft einen Wert ab, welcher angibt, ob ein(!) Bewertungsposten ausgewählt wurde.
        /// </summary>
        public bool IsAnyAssessmentItemSelected
        {
            // Read-only pass-through to the inner selector; SelectedAssessmentItem depends on it.
            get { return _controlAssessmentItem.IsAnyAssessmentItemSelected; }
        }

        /// <summary>
        /// Ruft einen Wert ab, welcher angibt, ob ein untergeordneter Bewertungsposten ausgewählt wurde.
        /// </summary>
        public bool IsAssessmentItemSubordinateSelected
        {
            get { return _controlAssessmentItem.IsAssessmentItemSubordinateSelected; }
        }

        /// <summary>
        /// Legt fest, ob das Bewertungsschema ausgewählt werden kann.
        /// </summary>
        [System.ComponentModel.Description("Legt fest, ob das Bewertungsschema ausgewählt werden kann.")]
        [System.ComponentModel.DefaultValue(false)]
        public bool IsProceedingSelectable
        {
            // Selectable is the inverse of the combo's ReadOnly. The designer starts the combo
            // read-only, which matches the default of false.
            get { return !_comboBoxProceeding.ReadOnly; }
            set { _comboBoxProceeding.ReadOnly = !value; }
        }

        /// <summary>
        /// Ruft einen Wert ab, welcher angibt, ob ein(!) Verfahren ausgewählt wurde.
        /// </summary>
        public bool IsProceedingSelected
        {
            // True whenever the combo has any selected object, even one that is not an
            // IProceeding.
            get { return _comboBoxProceeding.Selected != null; }
        }

        /// <summary>
        /// Builds a new list on every read and hands it to CopyValues. Set(IProceeding) reads this
        /// twice, once for the lookup and once for the count.
        /// </summary>
        private System.Collections.Generic.IEnumerable<IProceeding> Proceedings
        {
            get
            {
                var proceedings = new System.Collections.Generic.List<IProceeding>();
                return _comboBoxProceeding.CopyValues<IProceeding>(proceedings);
            }
        }

        public IAssessmentItemBase SelectedAssessmentItem
        {
            // Returns null rather than the inner Selected when nothing is selected.
            get { return this.IsAnyAssessmentItemSelected ? _controlAssessmentItem.Selected : null; }
        }

        public IProceeding SelectedProceeding
        {
            // Null when nothing is selected or when the selected object is not an IProceeding.
            get { return this.IsProceedingSelected ? _comboBoxProceeding.Selected as IProceeding : null; }
        }

        #region Ereignisbehandlung / Ereignisse

        /// <summary>
        /// Subscriptions are stored on the inner selector itself. These handlers are therefore not
        /// gated by _handleChangedEvent and still fire during Set.
        /// </summary>
        public event EventHandler AssessmentItemChanged
        {
            add { _controlAssessmentItem.AssessmentItemChanged += value; }
            remove { _controlAssessmentItem.AssessmentItemChanged -= value; }
        }

        /// <summary>
        /// Raised from the combo's SelectedChanged handler, and only while _handleChangedEvent is
        /// true.
        /// </summary>
        public event EventHandler ProceedingChanged;

        private void OnProceedingChanged()
        {
            if (this.ProceedingChanged != null) this.ProceedingChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Wird ausgelöst, wenn das Bewertungsverfahren zugewiesen wurde.
        /// </summary>
        private void ComboBoxProceeding_SelectedChanged(object sender, EventArgs e)
        {
            // Only in multiple-item mode are the selected proceeding's items, subordinates
            // included, added to the selector. This runs regardless of _handleChangedEvent, so it
            // also happens when Set selects a proceeding.
            if (this.IsProceedingSelected && this.AllowMultipleAssessmentItems)
            {
                _controlAssessmentItem.Add(this.SelectedProceeding.GetAvailableAssessmentItemsSubordinateIncluded());
            }

            // Only the notification is suppressed during Set, not the item loading above.
            if (_handleChangedEvent)
            {
                this.OnProceedingChanged();
            }
        }

        /// <summary>
        /// Wird ausgelöst, wenn der Bewertungsposten geändert wurde.
        /// </summary>
        private void ControlAssessmentItem_Changed(object sender, EventArgs e)
        {
            // Forwards the inner selector's Changed as this control's Changed, unless Set is
            // filling the controls.
            if (_handleChangedEvent)
            {
                this.OnChanged();
            }
        }

        #endregion

        #region Zugriff

        /// <summary>
        /// Legt Werte der Nutzerschnittstelle über zu verwendende Objekte fest.
        /// </summary>
        /// <param name="assessmentItem">Bewertungsposten.</param>
        public void Set(IAssessmentItem assessmentItem)
        {
            // Suppresses notifications for both steps. A null assessmentItem throws at
            // assessmentItem.Proceeding, and finally still re-enables events.
            _handleChangedEvent = false;
            try
            {
                // The proceeding goes in first, so the combo already holds it, and may have
                // selected it, before the item is handed to the selector.
                this.Set(assessmentItem.Proceeding);
                _controlAssessmentItem.Set(assessmentItem);
            }
            finally
            {
                // Resets to true unconditionally rather than to the earlier value, so calling this
                // while events are already suppressed turns them back on.
                _handleChangedEvent = true;
            }
        }

        /// <summary>
        /// Legt Werte der Nutzerschnittstelle über zu verwendende Objekte fest.
        /// </summary>
        /// <param name="proceeding">Bewertungsverfahren.</param>
        public void Set(IProceeding proceeding)
        {
            // The flag is restored to its previous value in finally, so when called from
            // Set(IAssessmentItem) the following _controlAssessmentItem.Set still runs with events
            // suppressed.
            var previousHandleChangedEvent = _handleChangedEvent;
            try
            {
                _handleChangedEvent = false;

                // The Equals comparison keeps the combo free of duplicates when the same
                // proceeding is set again.
                var found = this.Proceedings.Any(p => p.Equals(proceeding));
                if (!found)
                {
                    _comboBoxProceeding.Add(proceeding);
                }
                // Auto-selection only happens when the combo holds exactly one entry. Example:
                // with an empty combo, Set(p1) adds p1 and selects it; a later Set(p2) adds p2,
                // the count becomes 2, and p1 stays selected.
                if (this.Proceedings.Count() == 1)
                {
                    _comboBoxProceeding.Selected = proceeding;
                }
            }
            finally
            {
                _handleChangedEvent = previousHandleChangedEvent;
            }
        }

        #endregion

        #region IDispose

        /// <summary>
        /// Bereinigt verwendete Ressourcen
        /// </summary>
        /// <param name="disposing">Gibt <c>true</c> zurück, wenn verwaltete Ressourcen gelöscht werden sollen, andernfalls <c>false</c>.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on explicit disposal; the base call then
            // handles the control itself.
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
            this.components = new System.ComponentModel.Container();
            this._comboBoxProceeding = new MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            this._labelProceeding = new System.Windows.Forms.Label();
            this._controlAssessmentItem = new ControlAssessmentItemSelectable();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _comboBoxProceeding
            // 
            this._comboBoxProceeding.Dock = System.Windows.Forms.DockStyle.Fill;
            this._comboBoxProceeding.Location = new System.Drawing.Point(104, 0);
            this._comboBoxProceeding.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxProceeding.MinDropDownWidth = 200;
            this._comboBoxProceeding.Name = "_comboBoxProceeding";
            this._comboBoxProceeding.ReadOnly = true;
            this._comboBoxProceeding.SelectedIndex = -1;
            this._comboBoxProceeding.Size = new System.Drawing.Size(296, 24);
            this._comboBoxProceeding.TabIndex = 8;
            this._comboBoxProceeding.TabStop = false;
            this._comboBoxProceeding.SelectedChanged += new System.EventHandler(this.ComboBoxProceeding_SelectedChanged);
            // 
            // _labelProceeding
            // 
            this._labelProceeding.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._labelProceeding.Location = new System.Drawing.Point(0, 0);
            this._labelProceeding.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._labelProceeding.Name = "_labelProceeding";
            this._labelProceeding.Size = new System.Drawing.Size(104, 20);
            this._labelProceeding.TabIndex = 7;
            this._labelProceeding.Text = "Verfahren:";
            this._labelProceeding.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _controlAssessmentItem
            // 
            this._controlAssessmentItem.AllowAssessmentItemSubordinate = false;
            this._tableLayoutPanel.SetColumnSpan(this._controlAssessmentItem, 2);
            this._controlAssessmentItem.ContextMain = null;
            this._controlAssessmentItem.DefaultContextMenuStrip = null;
            this._controlAssessmentItem.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlAssessmentItem.EnforceFunctionConfiguration = true;
            this._controlAssessmentItem.Location = new System.Drawing.Point(0, 24);
            this._controlAssessmentItem.Margin = new System.Windows.Forms.Padding(0);
            this._controlAssessmentItem.Name = "_controlAssessmentItem";
            this._controlAssessmentItem.Size = new System.Drawing.Size(400, 24);
            this._controlAssessmentItem.TabIndex = 0;
            this._controlAssessmentItem.Changed += new System.EventHandler(this.ControlAssessmentItem_Changed);
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._controlAssessmentItem, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._comboBoxProceeding, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._labelProceeding, 0, 0);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 3;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(400, 48);
            this._tableLayoutPanel.TabIndex = 1;
            // 
            // ControlNavigatorAssessmentItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "ControlNavigatorAssessmentItem";
            this.Size = new System.Drawing.Size(400, 48);
            this._tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label _labelProceeding;
        /// <summary>
        /// Holds the proceedings; its selection drives IsProceedingSelected and the item loading.
        /// </summary>
        private MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxProceeding;
        /// <summary>
        /// Inner selector to which most public properties and AssessmentItemChanged delegate.
        /// </summary>
        private ControlAssessmentItemSelectable _controlAssessmentItem;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;

        #endregion
    }
}
