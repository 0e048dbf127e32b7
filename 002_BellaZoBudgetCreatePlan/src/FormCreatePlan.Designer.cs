namespace BellaZo.Budget.CreatePlan;

sealed partial class FormCreatePlan
{
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0051:Remove unused private members", Justification = "<Pending>")]
    System.ComponentModel.IContainer components;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "CA1823:Avoid unused private fields", Justification = "<Pending>")]
    System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "CA1823:Avoid unused private fields", Justification = "<Pending>")]
    Budget.Lib.ControlPeriods _controlPeriods;

    Budget.Lib.ControlPlan _controlPlan;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "CA1823:Avoid unused private fields", Justification = "<Pending>")]
    System.Windows.Forms.TextBox _textBoxTemplate;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "CA1823:Avoid unused private fields", Justification = "<Pending>")]
    global::System.Windows.Forms.Label _labelTemplate;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "<Pending>")]
    void InitializeComponent()
    {
        components = new global::System.ComponentModel.Container();
        _tableLayoutPanel = new global::System.Windows.Forms.TableLayoutPanel();
        _controlPlan = new global::BellaZo.Budget.Lib.ControlPlan();
        _controlPeriods = new global::BellaZo.Budget.Lib.ControlPeriods();
        _textBoxTemplate = new global::System.Windows.Forms.TextBox();
        _labelTemplate = new global::System.Windows.Forms.Label();
        _panelContent.SuspendLayout();
        _tableLayoutPanel.SuspendLayout();
        SuspendLayout();
        // 
        // _panelButtons
        // 
        _panelButtons.Location = new global::System.Drawing.Point(0, 499);
        _panelButtons.Size = new global::System.Drawing.Size(1008, 40);
        // 
        // _panelContent
        // 
        _panelContent.Controls.Add(_tableLayoutPanel);
        _panelContent.Size = new global::System.Drawing.Size(1008, 499);
        // 
        // _tableLayoutPanel
        // 
        _tableLayoutPanel.ColumnCount = 4;
        _tableLayoutPanel.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Absolute, 104F));
        _tableLayoutPanel.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Absolute, 388F));
        _tableLayoutPanel.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Absolute, 8F));
        _tableLayoutPanel.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Absolute, 492F));
        _tableLayoutPanel.Controls.Add(_controlPlan, 0, 0);
        _tableLayoutPanel.Controls.Add(_controlPeriods, 0, 8);
        _tableLayoutPanel.Controls.Add(_textBoxTemplate, 3, 1);
        _tableLayoutPanel.Controls.Add(_labelTemplate, 3, 0);
        _tableLayoutPanel.Dock = global::System.Windows.Forms.DockStyle.Fill;
        _tableLayoutPanel.Location = new global::System.Drawing.Point(8, 16);
        _tableLayoutPanel.Name = "_tableLayoutPanel";
        _tableLayoutPanel.RowCount = 9;
        _tableLayoutPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 24F));
        _tableLayoutPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 24F));
        _tableLayoutPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 24F));
        _tableLayoutPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 24F));
        _tableLayoutPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 24F));
        _tableLayoutPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 24F));
        _tableLayoutPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 24F));
        _tableLayoutPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 24F));
        _tableLayoutPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Percent, 100F));
        _tableLayoutPanel.Size = new global::System.Drawing.Size(992, 475);
        _tableLayoutPanel.TabIndex = 0x01;
        // 
        // _controlPlan
        // 
        _controlPlan.AutoCreateMenuForContext = false;
        _tableLayoutPanel.SetColumnSpan(_controlPlan, 0x02);
        _controlPlan.ContextMain = null;
        _controlPlan.DefaultContextMenuStrip = null;
        _controlPlan.Dock = global::System.Windows.Forms.DockStyle.Fill;
        _controlPlan.Location = new global::System.Drawing.Point(0, 0);
        _controlPlan.Margin = new global::System.Windows.Forms.Padding(0);
        _controlPlan.Name = "_controlPlan";
        _controlPlan.PlanAccountingUnit = null;
        _controlPlan.PlanAssessment = null;
        _controlPlan.PlanDescription = "";
        _controlPlan.PlanMandatoryClient = null;
        _controlPlan.PlanName = "";
        _controlPlan.PlanNumber = "";
        _controlPlan.ReadOnlyMandatoryClient = false;
        _tableLayoutPanel.SetRowSpan(_controlPlan, 0x08);
        _controlPlan.Size = new global::System.Drawing.Size(492, 192);
        _controlPlan.TabIndex = 0x01;
        _controlPlan.VisibleAccountingUnit = true;
        _controlPlan.VisibleAssessment = true;
        _controlPlan.VisibleMandatoryClient = true;
        _controlPlan.Changed += _controlPlan_Changed;
        // 
        // _controlPeriods
        // 
        _tableLayoutPanel.SetColumnSpan(_controlPeriods, 0x02);
        _controlPeriods.ContextMain = null;
        _controlPeriods.DefaultContextMenuStrip = null;
        _controlPeriods.Dock = global::System.Windows.Forms.DockStyle.Fill;
        _controlPeriods.Location = new global::System.Drawing.Point(0, 192);
        _controlPeriods.Margin = new global::System.Windows.Forms.Padding(0);
        _controlPeriods.Name = "_controlPeriods";
        _controlPeriods.Size = new global::System.Drawing.Size(492, 283);
        _controlPeriods.TabIndex = 0x03;
        // 
        // _textBoxTemplate
        // 
        _textBoxTemplate.AcceptsReturn = true;
        _textBoxTemplate.AcceptsTab = true;
        _textBoxTemplate.Dock = global::System.Windows.Forms.DockStyle.Fill;
        _textBoxTemplate.Location = new global::System.Drawing.Point(500, 24);
        _textBoxTemplate.Margin = new global::System.Windows.Forms.Padding(0);
        _textBoxTemplate.Multiline = true;
        _textBoxTemplate.Name = "_textBoxTemplate";
        _tableLayoutPanel.SetRowSpan(_textBoxTemplate, 8);
        _textBoxTemplate.Size = new global::System.Drawing.Size(492, 451);
        _textBoxTemplate.TabIndex = 0x04;
        _textBoxTemplate.TextChanged += _textBoxTemplate_TextChanged;
        // 
        // _labelTemplate
        // 
        _labelTemplate.AutoSize = true;
        _labelTemplate.Dock = global::System.Windows.Forms.DockStyle.Fill;
        _labelTemplate.Location = new global::System.Drawing.Point(500, 0);
        _labelTemplate.Margin = new global::System.Windows.Forms.Padding(0);
        _labelTemplate.Name = "_labelTemplate";
        _labelTemplate.Size = new global::System.Drawing.Size(492, 24);
        _labelTemplate.TabIndex = 0x05;
        _labelTemplate.Text = "(Z(eile) | P(osition)) → Nummer → Name → Beschreibung";
        _labelTemplate.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // FormCreatePlan
        // 
        AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
        CanAcceptDialog = true;
        CanExpandAndCollapse = true;
        ClientSize = new global::System.Drawing.Size(1008, 561);
        Name = "FormCreatePlan";
        Text = "Budget-Plan anlegen";
        Load += FormCreatePlan_Load;
        _panelContent.ResumeLayout(false);
        _tableLayoutPanel.ResumeLayout(false);
        _tableLayoutPanel.PerformLayout();
        ResumeLayout(false);
    }
}
