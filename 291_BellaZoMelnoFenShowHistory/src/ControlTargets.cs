/*
 * Lists history objects, each wrapped in a HistoryObjectItemProxy that carries the shown text and
 * the object, and copies the current selection into the inherited Context. A change of selection
 * sets Context to the selected object, or clears it when nothing is selected, and then raises
 * SelectedChanged. Add, Remove and Clear each recolour the list, so an empty list looks like the
 * control background and a filled one like a normal window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.ShowHistory
{
    public class ControlTargets : ControlStandard
    {
        private System.ComponentModel.IContainer components;
        private ListBox _listBox;

        public event EventHandler SelectedChanged;

        public ControlTargets()
        {
            InitializeComponent();
            _listBox.SelectedIndexChanged += ListBox_SelectedIndexChanged;
        }

        /// <summary>
        /// Null when nothing is selected; otherwise the object wrapped by the selected proxy.
        /// </summary>
        public object Selected { get { return ((HistoryObjectItemProxy)_listBox.SelectedItem)?.Value; } }

        /// <summary>
        /// Builds a new array in list order on each read, so changing the array does not change the
        /// list.
        /// </summary>
        public IHistoryObject[] Targets
        {
            get
            {
                List<IHistoryObject> items = new List<IHistoryObject>();

                foreach (HistoryObjectItemProxy target in _listBox.Items)
                {
                    items.Add(target.Value);
                }
                return items.ToArray();
            }
        }

        private void OnSelectedChanged()
        {
            SelectedChanged?.Invoke(this, EventArgs.Empty);
        }

        private void ListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Selected != null)
            {
                // Context is updated before SelectedChanged is raised, so listeners already see
                // the new context.
                Context.Set(Selected);
            }
            else
            {
                Context.Clear();
            }
            OnSelectedChanged();
        }

        public void Add(IHistoryObject target, string display)
        {
            _listBox.Items.Add(new HistoryObjectItemProxy(display, target));
            UpdateBackColor();
        }

        public void Clear()
        {
            _listBox.Items.Clear();
            UpdateBackColor();
        }

        internal IEnumerable<HistoryObjectItemProxy> GetTargets()
        {
            return _listBox.Items.OfType<HistoryObjectItemProxy>();
        }

        /// <summary>
        /// Looks up the list's own items, which Add fills with HistoryObjectItemProxy instances
        /// rather than the wrapped objects.
        /// </summary>
        public bool Contains(object o)
        {
            return _listBox.Items.Contains(o);
        }

        public void Remove(object o)
        {
            _listBox.Items.Remove(o);
            UpdateBackColor();
        }

        private void UpdateBackColor()
        {
            // Removing the last item drops Count to 0 and switches to the Control colour; the
            // property is assigned only when the colour actually differs.
            var color = _listBox.Items.Count == 0 ? SystemColors.Control : SystemColors.Window;

            if (_listBox.BackColor != color)
            {
                _listBox.BackColor = color;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._listBox = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // _listBox
            // 
            this._listBox.BackColor = System.Drawing.SystemColors.Control;
            this._listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._listBox.DisplayMember = "Display";
            this._listBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._listBox.FormattingEnabled = true;
            this._listBox.Location = new System.Drawing.Point(0, 0);
            this._listBox.Name = "_listBox";
            this._listBox.Size = new System.Drawing.Size(150, 143);
            this._listBox.TabIndex = 0;
            this._listBox.ValueMember = "Value";
            // 
            // ControlTargets
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this._listBox);
            this.Name = "ControlTargets";
            this.ResumeLayout(false);
        }
    }
}
