/*
 * A WinForms control for editing a link: a read-only account box, a switch selector and a combo
 * box of alternative rows. Rows are wrapped by RowWrapper.Create and kept in _wrapper, so
 * LinkAlternativeRow can turn a selected wrapper back into its row and find the wrapper for a
 * given row by reference. Changes in either selector raise OnChanged. A switch change also shows
 * or hides the row picker, which is hidden while the switch is Never.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib;

public class ControlLink : ControlStandard
{
    private IContainer components;
    private Label _labelAccount;
    private TextBox _textBoxAccount;
    private TableLayoutPanel _tableLayoutPanel;
    private ComboBoxVisibleUniqueObjectExtended _comboBoxAlternativeRow;
    private Label _labelException;
    private ControlSwitchParent _controlSwitchParent;
    private Label _labelAlternativeRow;

    /// <summary>
    /// Every wrapper added so far, searched by the LinkAlternativeRow setter, so a row must go
    /// through AddRange before it is assigned.
    /// </summary>
    private readonly List<RowWrapper> _wrapper = [];

    public ControlLink()
    {
        InitializeComponent();

        // The designer sets the switch before subscribing to Changed, so the picker's first
        // visibility is set here.
        UpdateEnabledAlternative();
    }

    public string Account
    {
        // Only the getter trims, so a value with spaces does not read back as written.
        get => _textBoxAccount.Text.Trim();
        set => _textBoxAccount.Text = value;
    }

    public IRow? LinkAlternativeRow
    {
        get => _comboBoxAlternativeRow.Selected is not RowWrapper l ? null : l.Row;
        // Single throws if the row was never added, or if the same reference was added twice.
        set => _comboBoxAlternativeRow.Selected =
            value is null ? null : _wrapper.Single(w => ReferenceEquals(w.Row, value));
    }

    public Switch LinkSwitch
    {
        get => _controlSwitchParent.Selected;
        set => _controlSwitchParent.Selected = value;
    }

    private void _comboBoxAlternativeRow_Changed(object sender, EventArgs e)
    {
        OnChanged();
    }

    private void _controlSwitchParent_Changed(object sender, EventArgs e)
    {
        OnChanged();

        UpdateEnabledAlternative();
    }

    public void AddRange(IEnumerable<IRow> rows)
    {
        Condition.ArgumentIsNotNull(rows);

        var wrapper = RowWrapper.Create(rows);

        _wrapper.AddRange(wrapper);

        _comboBoxAlternativeRow.Add(wrapper);
    }

    public void Clear()
    {
        // Emptying _wrapper means rows assigned before Clear can no longer be selected until they
        // are added again.
        _wrapper.Clear();

        _textBoxAccount.Clear();
        _controlSwitchParent.Clear();
        _comboBoxAlternativeRow.Clear();
    }

    private void UpdateEnabledAlternative()
    {
        var enabled = LinkSwitch != Switch.Never;

        _labelAlternativeRow.Visible = enabled;
        _comboBoxAlternativeRow.Visible = enabled;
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
        components = new Container();
        _tableLayoutPanel = new TableLayoutPanel();
        _labelAccount = new Label();
        _textBoxAccount = new TextBox();
        _comboBoxAlternativeRow = new ComboBoxVisibleUniqueObjectExtended();
        _labelException = new Label();
        _controlSwitchParent = new ControlSwitchParent();
        _labelAlternativeRow = new Label();
        _tableLayoutPanel.SuspendLayout();
        SuspendLayout();
        //
        // _tableLayoutPanel
        //
        _tableLayoutPanel.ColumnCount = 2;
        _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 104F));
        _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _tableLayoutPanel.Controls.Add(_labelAccount, 0, 0);
        _tableLayoutPanel.Controls.Add(_textBoxAccount, 1, 0);
        _tableLayoutPanel.Controls.Add(_comboBoxAlternativeRow, 1, 2);
        _tableLayoutPanel.Controls.Add(_labelException, 0, 1);
        _tableLayoutPanel.Controls.Add(_controlSwitchParent, 1, 1);
        _tableLayoutPanel.Controls.Add(_labelAlternativeRow, 0, 2);
        _tableLayoutPanel.Dock = DockStyle.Fill;
        _tableLayoutPanel.Location = new Point(0, 0);
        _tableLayoutPanel.Name = "_tableLayoutPanel";
        _tableLayoutPanel.RowCount = 4;
        _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
        _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
        _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
        _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        _tableLayoutPanel.Size = new Size(500, 72);
        _tableLayoutPanel.TabIndex = 5;
        //
        // _labelAccount
        //
        _labelAccount.Dock = DockStyle.Fill;
        _labelAccount.Location = new Point(0, 0);
        _labelAccount.Margin = new Padding(0, 0, 0, 4);
        _labelAccount.Name = "_labelAccount";
        _labelAccount.Size = new Size(104, 20);
        _labelAccount.TabIndex = 1;
        _labelAccount.Text = "&Konto:";
        _labelAccount.TextAlign = ContentAlignment.MiddleLeft;
        //
        // _textBoxAccount
        //
        _textBoxAccount.BackColor = SystemColors.Window;
        _textBoxAccount.Dock = DockStyle.Fill;
        _textBoxAccount.Location = new Point(104, 0);
        _textBoxAccount.Margin = new Padding(0);
        _textBoxAccount.Name = "_textBoxAccount";
        _textBoxAccount.ReadOnly = true;
        _textBoxAccount.Size = new Size(396, 20);
        _textBoxAccount.TabIndex = 2;
        //
        // _comboBoxAlternativeRow
        //
        _comboBoxAlternativeRow.Dock = DockStyle.Fill;
        _comboBoxAlternativeRow.Location = new Point(104, 48);
        _comboBoxAlternativeRow.Margin = new Padding(0);
        _comboBoxAlternativeRow.MinDropDownWidth = 200;
        _comboBoxAlternativeRow.Name = "_comboBoxAlternativeRow";
        _comboBoxAlternativeRow.SelectedIndex = -1;
        _comboBoxAlternativeRow.Size = new Size(396, 24);
        _comboBoxAlternativeRow.TabIndex = 4;
        _comboBoxAlternativeRow.Changed += _comboBoxAlternativeRow_Changed;
        //
        // _labelException
        //
        _labelException.Dock = DockStyle.Fill;
        _labelException.Location = new Point(0, 24);
        _labelException.Margin = new Padding(0, 0, 0, 4);
        _labelException.Name = "_labelException";
        _labelException.Size = new Size(104, 20);
        _labelException.TabIndex = 2;
        _labelException.Text = "&Ausnahme:";
        _labelException.TextAlign = ContentAlignment.MiddleLeft;
        //
        // _controlSwitchParent
        //
        _controlSwitchParent.AutoCreateMenuForContext = false;
        _controlSwitchParent.ContextMain = null;
        _controlSwitchParent.DefaultContextMenuStrip = null;
        _controlSwitchParent.Dock = DockStyle.Fill;
        _controlSwitchParent.Location = new Point(104, 24);
        _controlSwitchParent.Margin = new Padding(0, 0, 0, 4);
        _controlSwitchParent.Name = "_controlSwitchParent";
        _controlSwitchParent.Selected = Switch.Never;
        _controlSwitchParent.Size = new Size(396, 20);
        _controlSwitchParent.TabIndex = 3;
        _controlSwitchParent.Changed += _controlSwitchParent_Changed;
        //
        // _labelAlternativeRow
        //
        _labelAlternativeRow.Dock = DockStyle.Fill;
        _labelAlternativeRow.Location = new Point(0, 48);
        _labelAlternativeRow.Margin = new Padding(0, 0, 0, 4);
        _labelAlternativeRow.Name = "_labelAlternativeRow";
        _labelAlternativeRow.Size = new Size(104, 20);
        _labelAlternativeRow.TabIndex = 3;
        _labelAlternativeRow.Text = "&Zeile:";
        _labelAlternativeRow.TextAlign = ContentAlignment.MiddleLeft;
        //
        // ControlLink
        //
        AutoCreateMenuForContext = false;
        AutoScaleDimensions = new SizeF(6F, 13F);
        Controls.Add(_tableLayoutPanel);
        Name = "ControlLink";
        Size = new Size(500, 72);
        _tableLayoutPanel.ResumeLayout(false);
        _tableLayoutPanel.PerformLayout();
        ResumeLayout(false);
    }
}
