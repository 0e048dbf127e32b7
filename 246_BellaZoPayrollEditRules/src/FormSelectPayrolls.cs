/*
 * Shows a dialog in which the user ticks any number of payrolls from a given list. The caller sets
 * Payrolls, and optionally Description, before showing the dialog and reads Checked afterwards.
 * Ticking items does not change what UpdateCanAccept passes to CanAccept, and CanAcceptDialog
 * starts as true.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using BellaZo.Payroll.Lib;

using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.EditRules
{
    /// <summary>
    /// mehrere der verfügbaren Lohnzettel auswählen
    /// </summary>
    public class FormSelectPayrolls : FormDialog
    {
        #region --- private fields ----------

        private System.ComponentModel.IContainer components;
        private CheckedListBox _checkedListBox;
        private Label _labelDescription;

        #endregion

        #region --- constructors ----------

        /// <summary>
        /// Form zur Auswahl von Lohnzetteln. Aktivierung per Checkbox.
        /// </summary>
        public FormSelectPayrolls()
        {
            InitializeComponent();
        }

        #endregion

        #region --- public properties ----------

        /// <summary>
        /// Lohnzettel die auf dem Steuerungselement angehakt wurden
        /// </summary>
        public IEnumerable<BellaZo.Payroll.Lib.Payroll> Checked
        {
            get
            {
                // Cast lazily over CheckedItems, so the result reflects the ticks at enumeration
                // time; every item is a Payroll because only the Payrolls setter fills the list.
                return _checkedListBox.CheckedItems.Cast<BellaZo.Payroll.Lib.Payroll>();
            }
        }

        /// <summary>
        /// Beschreibung
        /// </summary>
        public string Description
        {
            get
            {
                return _labelDescription.Text;
            }
            set
            {
                _labelDescription.Text = value;
            }
        }

        /// <summary>
        /// Eine oder mehrere Lohnzettel die angehakt und so zurückgegeben werden können
        /// </summary>
        public IEnumerable<BellaZo.Payroll.Lib.Payroll> Payrolls
        {
            get
            {
                return _checkedListBox.Items.Cast<BellaZo.Payroll.Lib.Payroll>();
            }
            set
            {
                // Clearing first drops all earlier items along with their ticks, so every new item
                // starts unticked; a null value throws from ToArray after the list has already
                // been emptied.
                _checkedListBox.Items.Clear();
                _checkedListBox.Items.AddRange(value.ToArray());
            }
        }

        #endregion

        #region --- overrides ----------

        protected override void UpdateCanAccept()
        {
            // The argument never depends on the checked items, so ticking or unticking boxes does
            // not alter acceptance here.
            CanAccept(string.Empty);
        }

        #endregion

        #region --- private methods ----------

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// CheckOnClick is set so that a single click toggles a box instead of first only selecting
        /// the item.
        /// </summary>
        private void InitializeComponent()
        {
            this._labelDescription = new System.Windows.Forms.Label();
            this._checkedListBox = new System.Windows.Forms.CheckedListBox();
            this._panelContent.SuspendLayout();
            this.SuspendLayout();
            this._panelButtons.Location = new System.Drawing.Point(0, 223);
            this._panelContent.Controls.Add(this._checkedListBox);
            this._panelContent.Controls.Add(this._labelDescription);
            this._panelContent.Size = new System.Drawing.Size(434, 223);
            this._labelDescription.AutoSize = true;
            this._labelDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this._labelDescription.Location = new System.Drawing.Point(8, 16);
            this._labelDescription.Name = "_labelDescription";
            this._labelDescription.Padding = new System.Windows.Forms.Padding(0, 8, 0, 8);
            this._labelDescription.Size = new System.Drawing.Size(134, 29);
            this._labelDescription.TabIndex = 0;
            this._labelDescription.Text = "Wählen Sie Lohnzettel aus";
            this._checkedListBox.CheckOnClick = true;
            this._checkedListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._checkedListBox.FormattingEnabled = true;
            this._checkedListBox.Location = new System.Drawing.Point(8, 45);
            this._checkedListBox.Name = "_checkedListBox";
            this._checkedListBox.Size = new System.Drawing.Size(418, 170);
            this._checkedListBox.TabIndex = 1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CanAcceptDialog = true;
            this.ClientSize = new System.Drawing.Size(434, 285);
            this.Name = "FormSelectPayrolls";
            this.Text = "Lohnzettel auswählen";
            this._panelContent.ResumeLayout(false);
            this._panelContent.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
