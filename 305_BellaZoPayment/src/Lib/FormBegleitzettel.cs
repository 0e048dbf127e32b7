/*
 * Shows a set of DTA builders as checkable rows in a dialog and allows accepting only while at
 * least one row is checked. Assigning Builders refills the internal list, rebuilds one row per
 * builder and refreshes the accept state. Selected maps checked rows back to their builders
 * through each row's Tag. Every check change re-runs the accept test.
 */
namespace BellaZo.Payment.Lib
{
    using BellaZo.MelnoFen.Lib;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;

    public sealed class FormBegleitzettel : FormDialog
    {
        /// <summary>
        /// Owned by the form: the Builders setter clears and refills this list instead of replacing
        /// it, and the getter hands it out directly.
        /// </summary>
        private readonly List<IDtaBuilder> _builders = new List<IDtaBuilder>();
        private IContainer components;
        private ListView _listView;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;

        public FormBegleitzettel()
        {
            InitializeComponent();
            // No rows exist yet, so Selected is empty and the dialog starts in the not-acceptable
            // state.
            this.UpdateCanAccept();
        }

        public IEnumerable<IDtaBuilder> Builders
        {
            get
            {
                return this._builders;
            }
            set
            {
                this._builders.Clear();
                // A null assignment simply leaves the list and the view empty.
                if (value != null)
                {
                    this._builders.AddRange(value);
                }
                this.Rebuild();
                this.UpdateCanAccept();
            }
        }

        public IEnumerable<IDtaBuilder> Selected
        {
            get
            {
                // Depends on AddRow storing the builder in each item's Tag; the final cast fails
                // for any checked row holding another Tag.
                return  this._listView.CheckedItems.Cast<ListViewItem>().Select<ListViewItem, object>(i => i.Tag).Cast<IDtaBuilder>();
            }
        }

        protected override void UpdateCanAccept()
        {
            if (this.Selected.Any())
            {
                this.CanAccept("Die Begleitzettel können ausgedruckt werden.");
            }
            else
            {
                this.CanNotAccept("Wählen Sie einen Eintrag aus.");
            }
        }

        private void _listView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            this.UpdateCanAccept();
        }

        private void AddRow(IDtaBuilder builder)
        {
            ListViewItem item = new ListViewItem(builder.DateTransmission.ToString());
            item.SubItems.Add(builder.Description);
            item.SubItems.Add(builder.RecordCount.ToString());
            item.SubItems.Add(GetSum(builder));
            item.SubItems.Add(builder.FileName);
            item.Tag = builder;
            this._listView.Items.Add(item);
        }

        private static string GetSum(IDtaBuilder builder)
        {
            // N2 gives two decimals with group separators in the current culture, e.g. 1234.5
            // becomes "1,234.50" under en-US.
            return builder.RecordAmountSum.ToString("N2");
        }

        private void Rebuild()
        {
            this._listView.Items.Clear();
            foreach (IDtaBuilder builder in this.Builders)
            {
                this.AddRow(builder);
            }
            // Resizing runs after all rows are added so widths fit the longest cell.
            this._listView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._listView = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.columnHeader4 = new ColumnHeader();
            this.columnHeader5 = new ColumnHeader();
            this._panelContent.SuspendLayout();
            base.SuspendLayout();
            this._panelButtons.Location = new System.Drawing.Point(0, 278);
            this._panelButtons.Size = new System.Drawing.Size(661, 40);
            this._panelContent.Controls.Add(this._listView);
            this._panelContent.Size = new System.Drawing.Size(661, 278);
            this._listView.CheckBoxes = true;
            this._listView.Columns.AddRange(new ColumnHeader[] { this.columnHeader1, this.columnHeader2, this.columnHeader3, this.columnHeader4, this.columnHeader5 });
            this._listView.Dock = DockStyle.Fill;
            this._listView.Location = new System.Drawing.Point(8, 8);
            this._listView.Name = "_listView";
            this._listView.Size = new System.Drawing.Size(0x285, 0x106);
            this._listView.TabIndex = 0;
            this._listView.UseCompatibleStateImageBehavior = false;
            this._listView.View = View.Details;
            this._listView.ItemChecked += new ItemCheckedEventHandler(this._listView_ItemChecked);
            this.columnHeader1.Text = "Erstellzeitpunkt";
            this.columnHeader2.Text = "Art";
            this.columnHeader2.TextAlign = HorizontalAlignment.Right;
            this.columnHeader3.Text = "#";
            this.columnHeader3.TextAlign = HorizontalAlignment.Right;
            this.columnHeader4.Text = "Summe";
            this.columnHeader4.TextAlign = HorizontalAlignment.Right;
            this.columnHeader5.Text = "Datei";
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(0x295, 340);
            base.FormBorderStyle = FormBorderStyle.Sizable;
            base.Name = "FormBegleitzettel";
            this.Text = "Begleitzettel erstellen";
            this._panelContent.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
