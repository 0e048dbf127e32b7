/*
 * Shows accounting keys in a checkable two-column list beside a tax-key label, and acts as the
 * list's own formatter so that each row reads as its key and description. Keys arrive through Add,
 * one at a time, or through Set, which replaces the whole list. Both reject input whose combined
 * keys fail IsSingleOrNoneMandatoryClient. Set with an assigned array checks those keys once the
 * list is filled. Change events from the list are passed on through OnChanged.
 */
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.IO.Datev.Lib
{
    public class ControlAccountingKeys : MelnoFen.Lib.ControlStandard, ICustomFormatter
    {
        private Container components = null;
        private Panel _panelContent;
        private TableLayoutPanel _tableLayoutPanel;
        private Label _labelKeyTaxRate;
        private MelnoFen.Lib.ControlList _controlListAccountingKeys;

        public ControlAccountingKeys() : base()
        {
            InitializeComponent();
            // This must follow InitializeComponent, which sets Formatter to null; an earlier
            // assignment would be overwritten and Format would never be called.
            _controlListAccountingKeys.Formatter = this;
            _controlListAccountingKeys.Changed += ControlListAccountingKeys_Changed;
        }

        public KeyTaxRatePercentage KeyTaxRatePercentage { get; set; }

        public IAccountingKey SelectedAccountingKey
            => _controlListAccountingKeys.Selected as IAccountingKey;

        /// <summary>
        /// Only checked entries that implement IAccountingKey are returned; checked entries of any
        /// other type are silently dropped.
        /// </summary>
        public IEnumerable<IAccountingKey> SelectedAccountingKeys
            => _controlListAccountingKeys
            .GetChecked()
            .OfType<IAccountingKey>();

        public void Add(IAccountingKey accountingKey)
        {
            Condition.ArgumentIsNotNull(accountingKey, nameof(accountingKey));
            // A key that is already in the list is rejected.
            Condition.ArgumentIs(accountingKey, key => !_controlListAccountingKeys.Contains(key), nameof(accountingKey), "");
            // The rule is checked on the existing keys plus the candidate, so a key that passes
            // alone still fails if it breaks the rule together with the keys already listed.
            Condition.ArgumentIs(accountingKey, key =>
            _controlListAccountingKeys
            .GetValues<IAccountingKey>()
            .Concat(new[] { key })
            .IsSingleOrNoneMandatoryClient(), nameof(accountingKey), "");
            _controlListAccountingKeys.Add(accountingKey);
        }

        public void Clear() => _controlListAccountingKeys.Clear();

        public void CustomizeSingelChoice()
        {
            _controlListAccountingKeys.CheckBoxes = false;
            _controlListAccountingKeys.MultiSelect = false;
        }

        /// <summary>
        /// Column 0 holds the tax-key label, so hiding it leaves only the list visible.
        /// </summary>
        public void HideColumn0() => _tableLayoutPanel.SetColumnVisible(0, false, 0);

        private void ControlListAccountingKeys_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void Validate(IAccountingKey[] accountingKeys)
        {
            Condition.ArgumentIsNotNull(accountingKeys, nameof(accountingKeys));
            Condition.ArgumentIs(accountingKeys, keys => keys.IsSingleOrNoneMandatoryClient(), nameof(accountingKeys), "");
        }

        /// <summary>
        /// The list is rebuilt first, so the assigned keys are checked against the new entries
        /// rather than the old ones.
        /// </summary>
        public void Set(IAccountingKey[] assigned, IAccountingKey[] accountingKeys)
        {
            Set(accountingKeys);
            _controlListAccountingKeys.SetChecked(assigned);
        }

        public void Set(IAccountingKey[] accountingKeys)
        {
            Validate(accountingKeys);
            _controlListAccountingKeys.Clear();
            _controlListAccountingKeys.AddRange(accountingKeys);
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            IAccountingKey accountingKey = (IAccountingKey)arg;
            // The format is matched against the list's column names: "colKey" returns the key,
            // "colDescription" returns the description, and any other format returns an empty
            // string, while the cast above throws if arg is not an IAccountingKey.
            if (format == _controlListAccountingKeys.ColumnNames[0])
            {
                return accountingKey.Key;
            }
            if (format == _controlListAccountingKeys.ColumnNames[1])
            {
                return accountingKey.Description;
            }
            return string.Empty;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                components?.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._panelContent = new System.Windows.Forms.Panel();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._labelKeyTaxRate = new System.Windows.Forms.Label();
            this._controlListAccountingKeys = new MelnoFen.Lib.ControlList();
            this._panelContent.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._tableLayoutPanel);
            this._panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelContent.Location = new System.Drawing.Point(0, 0);
            this._panelContent.Name = "_panelContent";
            this._panelContent.Size = new System.Drawing.Size(625, 273);
            this._panelContent.TabIndex = 0;
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 3;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 520F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._labelKeyTaxRate, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._controlListAccountingKeys, 1, 0);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 2;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(625, 273);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _labelKeyTaxRate
            // 
            this._labelKeyTaxRate.AutoSize = true;
            this._labelKeyTaxRate.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelKeyTaxRate.Location = new System.Drawing.Point(0, 0);
            this._labelKeyTaxRate.Margin = new System.Windows.Forms.Padding(0);
            this._labelKeyTaxRate.Name = "_labelKeyTaxRate";
            this._labelKeyTaxRate.Size = new System.Drawing.Size(104, 24);
            this._labelKeyTaxRate.TabIndex = 0;
            this._labelKeyTaxRate.Text = "Steuerschlüssel:";
            this._labelKeyTaxRate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _controlListAccountingKeys
            // 
            this._controlListAccountingKeys.CheckBoxes = true;
            this._controlListAccountingKeys.ColumnAlignments = new System.Windows.Forms.HorizontalAlignment[] {
        System.Windows.Forms.HorizontalAlignment.Left,
        System.Windows.Forms.HorizontalAlignment.Left};
            this._controlListAccountingKeys.ColumnCaptions = new string[] {
        "Steuerschlüssel",
        "Beschreibung"};
            this._controlListAccountingKeys.ColumnCount = 2;
            this._controlListAccountingKeys.ColumnFormats = new string[] {
        "colKey",
        "colDescription"};
            this._controlListAccountingKeys.ColumnNames = new string[] {
        "colKey",
        "colDescription"};
            this._tableLayoutPanel.SetColumnSpan(this._controlListAccountingKeys, 2);
            this._controlListAccountingKeys.ColumnWidths = new int[] {
        104,
        406};
            this._controlListAccountingKeys.ContextMain = null;
            this._controlListAccountingKeys.DefaultContextMenuStrip = null;
            this._controlListAccountingKeys.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlListAccountingKeys.Formatter = null;
            this._controlListAccountingKeys.ImageList = null;
            this._controlListAccountingKeys.Location = new System.Drawing.Point(104, 3);
            this._controlListAccountingKeys.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this._controlListAccountingKeys.Name = "_controlListAccountingKeys";
            this._controlListAccountingKeys.OrderingColumn = "colKey";
            this._tableLayoutPanel.SetRowSpan(this._controlListAccountingKeys, 2);
            this._controlListAccountingKeys.Selected = null;
            this._controlListAccountingKeys.Size = new System.Drawing.Size(518, 267);
            this._controlListAccountingKeys.TabIndex = 1;
            this._controlListAccountingKeys.Changed += new System.EventHandler(this.ControlListAccountingKeys_Changed);
            // 
            // ControlAccountingKeys
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._panelContent);
            this.Name = "ControlAccountingKeys";
            this.Size = new System.Drawing.Size(625, 273);
            this._panelContent.ResumeLayout(false);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
