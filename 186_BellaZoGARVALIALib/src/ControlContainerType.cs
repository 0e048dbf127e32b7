/*
 * Provides a user control with four mutually exclusive radio buttons for picking a ContainerType,
 * and calls OnChanged whenever any of them toggles. Selected reads the checked button as a
 * ContainerType, or None when no button is checked. Writing Selected checks the matching button
 * inside a BeginUpdate/EndUpdate pair, unless an update is already running. ContainerMainVisible
 * shows or hides the first button and re-places the rest through AlignRadioButtons. Three setter
 * methods enable or disable the other buttons one at a time.
 */
namespace BellaZo.GARVALIA.Lib;

using System.ComponentModel;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

public class ControlContainerType : ControlStandard
{
    private IContainer components;
    private FlowLayoutPanel _flowLayoutPanel;
    private RadioButton _radioContainerMain;
    private RadioButton _radioButtonContainerPreliminary;
    private RadioButton _radioButtonContainerBreakCondition;
    private RadioButton _radioButtonContainerParallelClosing;
    public ControlContainerType()
    {
        InitializeComponent();
        // All four buttons share one handler. Switching from one button to another fires
        // CheckedChanged on both the old and the new button, so OnChanged runs twice for that
        // switch.
        _radioContainerMain.CheckedChanged += RadioButton_CheckedChanged;
        _radioButtonContainerPreliminary.CheckedChanged += RadioButton_CheckedChanged;
        _radioButtonContainerBreakCondition.CheckedChanged += RadioButton_CheckedChanged;
        _radioButtonContainerParallelClosing.CheckedChanged += RadioButton_CheckedChanged;
    }
    private void RadioButton_CheckedChanged(object sender, System.EventArgs e)
    {
        OnChanged();
    }
    [Category("Appearance")]
    [DefaultValue(true)]
    public bool ContainerMainVisible
    {
        get { return _radioContainerMain.Visible; }
        set
        {
            _radioContainerMain.Visible = value;
            // Hiding the main button would leave a gap at the left, so the remaining buttons are
            // shifted to close it.
            AlignRadioButtons();
        }
    }
    public ContainerType Selected
    {
        get
        {
            if (_radioContainerMain.Checked)
                return ContainerType.Main;
            if (_radioButtonContainerPreliminary.Checked)
                return ContainerType.Preliminary;
            if (_radioButtonContainerBreakCondition.Checked)
                return ContainerType.BreakCondition;
            if (_radioButtonContainerParallelClosing.Checked)
                return ContainerType.ParallelClosing;
            // None is returned when no button is checked, for example after Selected was set to
            // None.
            return ContainerType.None;
        }
        set
        {
            // Assigning the value that is already selected does nothing, so no update bracket is
            // opened and no change is reported.
            if (value != Selected)
            {
                // The caller may already be inside an update. Only the bracket opened here is
                // closed here, so an outer update is not ended early.
                var upd = Updating;
                if (!upd) BeginUpdate();
                // Each button gets an explicit true or false rather than only setting the new one.
                // That way a value of None clears all four buttons.
                _radioContainerMain.Checked = value == ContainerType.Main;
                _radioButtonContainerPreliminary.Checked = value == ContainerType.Preliminary;
                _radioButtonContainerBreakCondition.Checked = value == ContainerType.BreakCondition;
                _radioButtonContainerParallelClosing.Checked = value == ContainerType.ParallelClosing;
                if (!upd) EndUpdate();
            }
        }
    }
    /// <summary>
    /// Enables or disables radio button for Break Condition.
    /// </summary>
    /// <param name="state">true to enable, false to disable</param>
    public void SetContainerBreakConditionEnabled(bool state)
    {
        _radioButtonContainerBreakCondition.Enabled = state;
    }
    /// <summary>
    /// Enables or disables radio button for Preliminary.
    /// </summary>
    /// <param name="state">true to enable, false to disable</param>
    public void SetContainerPreliminaryEnabled(bool state)
    {
        _radioButtonContainerPreliminary.Enabled = state;
    }
    /// <summary>
    /// Enables or disables radio button for parallel closing.
    /// </summary>
    /// <param name="state">true to enable, false to disable</param>
    public void SetContainerParallelClosingEnabled(bool state)
    {
        _radioButtonContainerParallelClosing.Enabled = state;
    }
    /// <summary>
    /// Each Left is the sum of the widths of the visible buttons before it. With the widths 104,
    /// 104 and 118, the lefts are 0, 104, 208 and 326 when the main button is visible. When it is
    /// hidden they are 0, 104 and 222, and the hidden button's Left is left unchanged.
    /// </summary>
    private void AlignRadioButtons()
    {
        if (_radioContainerMain.Visible)
        {
            _radioContainerMain.Left = 0;
            _radioButtonContainerPreliminary.Left = _radioContainerMain.Width;
            _radioButtonContainerBreakCondition.Left = _radioContainerMain.Width + _radioButtonContainerPreliminary.Width;
            _radioButtonContainerParallelClosing.Left = _radioContainerMain.Width + _radioButtonContainerPreliminary.Width + _radioButtonContainerBreakCondition.Width;
        }
        else
        {
            _radioButtonContainerPreliminary.Left = 0;
            _radioButtonContainerBreakCondition.Left = _radioButtonContainerPreliminary.Width;
            _radioButtonContainerParallelClosing.Left = _radioButtonContainerPreliminary.Width + _radioButtonContainerBreakCondition.Width;
        }
    }
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    #region object designer generated code
    /// <summary> 
    /// Required method for the object designer support - 
    /// do not modify the content of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            components = new Container();
            _flowLayoutPanel = new FlowLayoutPanel();
            _radioContainerMain = new RadioButton();
            _radioButtonContainerPreliminary = new RadioButton();
            _radioButtonContainerBreakCondition = new RadioButton();
            _radioButtonContainerParallelClosing = new RadioButton();
            _flowLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _flowLayoutPanel
            // 
            _flowLayoutPanel.Controls.Add(_radioContainerMain);
            _flowLayoutPanel.Controls.Add(_radioButtonContainerPreliminary);
            _flowLayoutPanel.Controls.Add(_radioButtonContainerBreakCondition);
            _flowLayoutPanel.Controls.Add(_radioButtonContainerParallelClosing);
            _flowLayoutPanel.Dock = DockStyle.Fill;
            _flowLayoutPanel.Location = new System.Drawing.Point(0, 0);
            _flowLayoutPanel.Margin = new Padding(0);
            _flowLayoutPanel.Name = "_flowLayoutPanel";
            _flowLayoutPanel.Size = new System.Drawing.Size(488, 24);
            _flowLayoutPanel.TabIndex = 2;
            _flowLayoutPanel.WrapContents = false;
            // 
            // _radioContainerMain
            // 
            _radioContainerMain.FlatStyle = FlatStyle.System;
            _radioContainerMain.Location = new System.Drawing.Point(0, 0);
            _radioContainerMain.Margin = new Padding(0);
            _radioContainerMain.Name = "_radioContainerMain";
            _radioContainerMain.Size = new System.Drawing.Size(104, 20);
            _radioContainerMain.TabIndex = 2;
            _radioContainerMain.Text = "Hauptcontainer";
            // 
            // _radioButtonContainerPreliminary
            // 
            _radioButtonContainerPreliminary.FlatStyle = FlatStyle.System;
            _radioButtonContainerPreliminary.Location = new System.Drawing.Point(104, 0);
            _radioButtonContainerPreliminary.Margin = new Padding(0);
            _radioButtonContainerPreliminary.Name = "_radioButtonContainerPreliminary";
            _radioButtonContainerPreliminary.Size = new System.Drawing.Size(104, 20);
            _radioButtonContainerPreliminary.TabIndex = 3;
            _radioButtonContainerPreliminary.Text = "Vorabzug";
            // 
            // _radioButtonContainerBreakCondition
            // 
            _radioButtonContainerBreakCondition.FlatStyle = FlatStyle.System;
            _radioButtonContainerBreakCondition.Location = new System.Drawing.Point(208, 0);
            _radioButtonContainerBreakCondition.Margin = new Padding(0);
            _radioButtonContainerBreakCondition.Name = "_radioButtonContainerBreakCondition";
            _radioButtonContainerBreakCondition.Size = new System.Drawing.Size(118, 20);
            _radioButtonContainerBreakCondition.TabIndex = 1;
            _radioButtonContainerBreakCondition.Text = "Abbruchbedingung";
            // 
            // _radioButtonContainerParallelClosing
            // 
            _radioButtonContainerParallelClosing.Checked = true;
            _radioButtonContainerParallelClosing.FlatStyle = FlatStyle.System;
            _radioButtonContainerParallelClosing.Location = new System.Drawing.Point(326, 0);
            _radioButtonContainerParallelClosing.Margin = new Padding(0);
            _radioButtonContainerParallelClosing.Name = "_radioButtonContainerParallelClosing";
            _radioButtonContainerParallelClosing.Size = new System.Drawing.Size(115, 20);
            _radioButtonContainerParallelClosing.TabIndex = 4;
            _radioButtonContainerParallelClosing.TabStop = true;
            _radioButtonContainerParallelClosing.Text = "parallele Auflösung";
            // 
            // ControlContainerType
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_flowLayoutPanel);
            Name = "ControlContainerType";
            Size = new System.Drawing.Size(488, 24);
            _flowLayoutPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    #endregion
}
