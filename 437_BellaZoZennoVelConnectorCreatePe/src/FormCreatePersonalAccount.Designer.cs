namespace BellaZo.ZennoVel.ConnectorCreatePersonalAccount
{
  partial class FormCreatePersonalAccount
  {
    /// <summary>
    ///  Required designer variable.
    /// </summary>
    private global::System.ComponentModel.IContainer components = null;

    /// <summary>
    ///  Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    ///  Required method for Designer support - do not modify
    ///  the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new global::System.ComponentModel.Container();
      this._tableLayoutPanelTop = new global::System.Windows.Forms.TableLayoutPanel();
      this._textBoxTermOfPaymentTemplate = new global::System.Windows.Forms.TextBox();
      this._labelTermOfPaymentTemplate = new global::System.Windows.Forms.Label();
      this._controlNumberNameDescription = new global::BellaZo.Base.Lib.ControlNumberNameDescription();
      this._comboBoxAccountClass = new global::BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
      this._labelAccountClass = new global::System.Windows.Forms.Label();
      this._controlNavigator = new global::BellaZo.Base.Lib.ControlNavigator();
      this._panelBottom = new global::System.Windows.Forms.Panel();
      this._panelDuplicates = new global::System.Windows.Forms.Panel();
      this._controlPossibleDuplicates = new global::BellaZo.MelnoFen.Lib.ControlUserDeletableObjectList();
      this._panelDuplicatesTop = new global::System.Windows.Forms.Panel();
      this._labelPossibleDuplicates = new global::System.Windows.Forms.Label();
      this._panelWpfElementHost = new global::System.Windows.Forms.Panel();
      this._elementHost = new global::System.Windows.Forms.Integration.ElementHost();
      this._wpfControlContact = new global::BellaZo.Connectors.Lib.WpfControlContact();
      this._panelContent.SuspendLayout();
      this._tableLayoutPanelTop.SuspendLayout();
      this._panelBottom.SuspendLayout();
      this._panelDuplicates.SuspendLayout();
      this._panelDuplicatesTop.SuspendLayout();
      this._panelWpfElementHost.SuspendLayout();
      this.SuspendLayout();
      // 
      // _panelButtons
      // 
      this._panelButtons.Location = new global::System.Drawing.Point(0, 839);
      this._panelButtons.Size = new global::System.Drawing.Size(664, 40);
      // 
      // _panelContent
      // 
      this._panelContent.Controls.Add(this._panelBottom);
      this._panelContent.Controls.Add(this._tableLayoutPanelTop);
      this._panelContent.Size = new global::System.Drawing.Size(664, 839);
      // 
      // _tableLayoutPanelTop
      // 
      this._tableLayoutPanelTop.ColumnCount = 3;
      this._tableLayoutPanelTop.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Absolute, 104F));
      this._tableLayoutPanelTop.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Absolute, 104F));
      this._tableLayoutPanelTop.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 100F));
      this._tableLayoutPanelTop.Controls.Add(this._textBoxTermOfPaymentTemplate, 1, 6);
      this._tableLayoutPanelTop.Controls.Add(this._labelTermOfPaymentTemplate, 0, 6);
      this._tableLayoutPanelTop.Controls.Add(this._controlNumberNameDescription, 0, 3);
      this._tableLayoutPanelTop.Controls.Add(this._comboBoxAccountClass, 1, 2);
      this._tableLayoutPanelTop.Controls.Add(this._labelAccountClass, 0, 2);
      this._tableLayoutPanelTop.Controls.Add(this._controlNavigator, 0, 0);
      this._tableLayoutPanelTop.Dock = global::System.Windows.Forms.DockStyle.Top;
      this._tableLayoutPanelTop.Location = new global::System.Drawing.Point(8, 16);
      this._tableLayoutPanelTop.Name = "_tableLayoutPanelTop";
      this._tableLayoutPanelTop.RowCount = 7;
      this._tableLayoutPanelTop.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelTop.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelTop.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelTop.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelTop.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelTop.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelTop.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 24F));
      this._tableLayoutPanelTop.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 20F));
      this._tableLayoutPanelTop.Size = new global::System.Drawing.Size(648, 171);
      this._tableLayoutPanelTop.TabIndex = 1;
      // 
      // _textBoxTermOfPaymentTemplate
      // 
      this._tableLayoutPanelTop.SetColumnSpan(this._textBoxTermOfPaymentTemplate, 2);
      this._textBoxTermOfPaymentTemplate.Dock = global::System.Windows.Forms.DockStyle.Fill;
      this._textBoxTermOfPaymentTemplate.Location = new global::System.Drawing.Point(112, 144);
      this._textBoxTermOfPaymentTemplate.Margin = new global::System.Windows.Forms.Padding(8, 0, 0, 0);
      this._textBoxTermOfPaymentTemplate.Name = "_textBoxTermOfPaymentTemplate";
      this._textBoxTermOfPaymentTemplate.Size = new global::System.Drawing.Size(536, 20);
      this._textBoxTermOfPaymentTemplate.TabIndex = 6;
      // 
      // _labelTermOfPaymentTemplate
      // 
      this._labelTermOfPaymentTemplate.Dock = global::System.Windows.Forms.DockStyle.Fill;
      this._labelTermOfPaymentTemplate.Location = new global::System.Drawing.Point(0, 144);
      this._labelTermOfPaymentTemplate.Margin = new global::System.Windows.Forms.Padding(0, 0, 0, 4);
      this._labelTermOfPaymentTemplate.Name = "_labelTermOfPaymentTemplate";
      this._labelTermOfPaymentTemplate.Size = new global::System.Drawing.Size(104, 23);
      this._labelTermOfPaymentTemplate.TabIndex = 5;
      this._labelTermOfPaymentTemplate.Text = "Zahlungskondition:";
      this._labelTermOfPaymentTemplate.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _controlNumberNameDescription
      // 
      this._controlNumberNameDescription.AutoCreateMenuForContext = false;
      this._controlNumberNameDescription.CaptionNumber = "&Nummer:";
      this._tableLayoutPanelTop.SetColumnSpan(this._controlNumberNameDescription, 3);
      this._controlNumberNameDescription.ContextMain = null;
      this._controlNumberNameDescription.DefaultContextMenuStrip = null;
      this._controlNumberNameDescription.Dock = global::System.Windows.Forms.DockStyle.Fill;
      this._controlNumberNameDescription.LabelWidth = 112;
      this._controlNumberNameDescription.Location = new global::System.Drawing.Point(0, 72);
      this._controlNumberNameDescription.Margin = new global::System.Windows.Forms.Padding(0);
      this._controlNumberNameDescription.Name = "_controlNumberNameDescription";
      this._tableLayoutPanelTop.SetRowSpan(this._controlNumberNameDescription, 3);
      this._controlNumberNameDescription.Size = new global::System.Drawing.Size(648, 72);
      this._controlNumberNameDescription.TabIndex = 4;
      this._controlNumberNameDescription.UseEnterAsTab = false;
      // 
      // _comboBoxAccountClass
      // 
      this._tableLayoutPanelTop.SetColumnSpan(this._comboBoxAccountClass, 2);
      this._comboBoxAccountClass.Dock = global::System.Windows.Forms.DockStyle.Fill;
      this._comboBoxAccountClass.Location = new global::System.Drawing.Point(112, 48);
      this._comboBoxAccountClass.Margin = new global::System.Windows.Forms.Padding(8, 0, 0, 0);
      this._comboBoxAccountClass.MinDropDownWidth = 200;
      this._comboBoxAccountClass.Name = "_comboBoxAccountClass";
      this._comboBoxAccountClass.SelectedIndex = -1;
      this._comboBoxAccountClass.Size = new global::System.Drawing.Size(536, 24);
      this._comboBoxAccountClass.TabIndex = 3;
      // 
      // _labelAccountClass
      // 
      this._labelAccountClass.AutoSize = true;
      this._labelAccountClass.Dock = global::System.Windows.Forms.DockStyle.Fill;
      this._labelAccountClass.Location = new global::System.Drawing.Point(0, 48);
      this._labelAccountClass.Margin = new global::System.Windows.Forms.Padding(0, 0, 0, 4);
      this._labelAccountClass.Name = "_labelAccountClass";
      this._labelAccountClass.Size = new global::System.Drawing.Size(104, 20);
      this._labelAccountClass.TabIndex = 2;
      this._labelAccountClass.Text = "Kontenklasse:";
      this._labelAccountClass.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _controlNavigator
      // 
      this._controlNavigator.AccountDegree = global::BellaZo.Base.Lib.AccountDegree.Double;
      this._controlNavigator.AutoCreateMenuForContext = false;
      this._tableLayoutPanelTop.SetColumnSpan(this._controlNavigator, 3);
      this._controlNavigator.ContextMain = null;
      this._controlNavigator.DefaultContextMenuStrip = null;
      this._controlNavigator.Dock = global::System.Windows.Forms.DockStyle.Fill;
      this._controlNavigator.LabelWidth = 112;
      this._controlNavigator.Location = new global::System.Drawing.Point(0, 0);
      this._controlNavigator.Margin = new global::System.Windows.Forms.Padding(0);
      this._controlNavigator.Name = "_controlNavigator";
      this._tableLayoutPanelTop.SetRowSpan(this._controlNavigator, 2);
      this._controlNavigator.ShowAccount = false;
      this._controlNavigator.ShowAccountDegree = false;
      this._controlNavigator.ShowAccountDegree5 = false;
      this._controlNavigator.Size = new global::System.Drawing.Size(648, 48);
      this._controlNavigator.TabIndex = 1;
      this._controlNavigator.TextLabelAccountType = "Konten&art:";
      // 
      // _panelBottom
      // 
      this._panelBottom.Controls.Add(this._panelDuplicates);
      this._panelBottom.Controls.Add(this._panelWpfElementHost);
      this._panelBottom.Dock = global::System.Windows.Forms.DockStyle.Fill;
      this._panelBottom.Location = new global::System.Drawing.Point(8, 187);
      this._panelBottom.Name = "_panelBottom";
      this._panelBottom.Size = new global::System.Drawing.Size(648, 644);
      this._panelBottom.TabIndex = 2;
      // 
      // _panelDuplicates
      // 
      this._panelDuplicates.Controls.Add(this._controlPossibleDuplicates);
      this._panelDuplicates.Controls.Add(this._panelDuplicatesTop);
      this._panelDuplicates.Dock = global::System.Windows.Forms.DockStyle.Fill;
      this._panelDuplicates.Location = new global::System.Drawing.Point(0, 428);
      this._panelDuplicates.Name = "_panelDuplicates";
      this._panelDuplicates.Size = new global::System.Drawing.Size(648, 216);
      this._panelDuplicates.TabIndex = 1;
      // 
      // _controlPossibleDuplicates
      // 
      this._controlPossibleDuplicates.CheckBoxes = false;
      this._controlPossibleDuplicates.ColumnAlignments = new global::System.Windows.Forms.HorizontalAlignment[] {
        global::System.Windows.Forms.HorizontalAlignment.Left,
        global::System.Windows.Forms.HorizontalAlignment.Left,
        global::System.Windows.Forms.HorizontalAlignment.Left,
        global::System.Windows.Forms.HorizontalAlignment.Left};
      this._controlPossibleDuplicates.ColumnCaptions = new string[] {
        "Id",
        "Nummer",
        "Name",
        "Beschreibung"};
      this._controlPossibleDuplicates.ColumnCount = 4;
      this._controlPossibleDuplicates.ColumnFormats = new string[] {
        "fId",
        "fNumber",
        "fName",
        "fDescription"};
      this._controlPossibleDuplicates.ColumnNames = new string[] {
        "colId",
        "colNumber",
        "colName",
        "colDescription"};
      this._controlPossibleDuplicates.ColumnWidths = new global::System.Int32[] {
        60,
        104,
        204,
        280};
      this._controlPossibleDuplicates.ContextMain = null;
      this._controlPossibleDuplicates.DefaultContextMenuStrip = null;
      this._controlPossibleDuplicates.Dock = global::System.Windows.Forms.DockStyle.Fill;
      this._controlPossibleDuplicates.Formatter = null;
      this._controlPossibleDuplicates.ImageList = null;
      this._controlPossibleDuplicates.Location = new global::System.Drawing.Point(0, 24);
      this._controlPossibleDuplicates.Name = "_controlPossibleDuplicates";
      this._controlPossibleDuplicates.OrderingColumn = "colId";
      this._controlPossibleDuplicates.Selected = null;
      this._controlPossibleDuplicates.Size = new global::System.Drawing.Size(648, 192);
      this._controlPossibleDuplicates.TabIndex = 1;
      // 
      // _panelDuplicatesTop
      // 
      this._panelDuplicatesTop.Controls.Add(this._labelPossibleDuplicates);
      this._panelDuplicatesTop.Dock = global::System.Windows.Forms.DockStyle.Top;
      this._panelDuplicatesTop.Location = new global::System.Drawing.Point(0, 0);
      this._panelDuplicatesTop.Name = "_panelDuplicatesTop";
      this._panelDuplicatesTop.Size = new global::System.Drawing.Size(648, 24);
      this._panelDuplicatesTop.TabIndex = 0;
      // 
      // _labelPossibleDuplicates
      // 
      this._labelPossibleDuplicates.AutoSize = true;
      this._labelPossibleDuplicates.Dock = global::System.Windows.Forms.DockStyle.Left;
      this._labelPossibleDuplicates.Location = new global::System.Drawing.Point(0, 0);
      this._labelPossibleDuplicates.Name = "_labelPossibleDuplicates";
      this._labelPossibleDuplicates.Padding = new global::System.Windows.Forms.Padding(4, 4, 0, 0);
      this._labelPossibleDuplicates.Size = new global::System.Drawing.Size(101, 17);
      this._labelPossibleDuplicates.TabIndex = 0;
      this._labelPossibleDuplicates.Text = "mögliche Duplikate";
      this._labelPossibleDuplicates.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // _panelWpfElementHost
      // 
      this._panelWpfElementHost.Controls.Add(this._elementHost);
      this._panelWpfElementHost.Dock = global::System.Windows.Forms.DockStyle.Top;
      this._panelWpfElementHost.Location = new global::System.Drawing.Point(0, 0);
      this._panelWpfElementHost.Name = "_panelWpfElementHost";
      this._panelWpfElementHost.Size = new global::System.Drawing.Size(648, 428);
      this._panelWpfElementHost.TabIndex = 0;
      // 
      // _elementHost
      // 
      this._elementHost.Dock = global::System.Windows.Forms.DockStyle.Fill;
      this._elementHost.Location = new global::System.Drawing.Point(0, 0);
      this._elementHost.Name = "_elementHost";
      this._elementHost.Size = new global::System.Drawing.Size(648, 428);
      this._elementHost.TabIndex = 2;
      this._elementHost.Text = "_elementHost";
      this._elementHost.Child = this._wpfControlContact;
      // 
      // FormCreatePersonalAccount
      // 
      this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
      this.CanAcceptDialog = true;
      this.ClientSize = new global::System.Drawing.Size(664, 901);
      this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.Sizable;
      this.MinimumSize = new global::System.Drawing.Size(600, 400);
      this.Name = "FormCreatePersonalAccount";
      this.Text = "Personenkonto anlegen";
      this._panelContent.ResumeLayout(false);
      this._tableLayoutPanelTop.ResumeLayout(false);
      this._tableLayoutPanelTop.PerformLayout();
      this._panelBottom.ResumeLayout(false);
      this._panelDuplicates.ResumeLayout(false);
      this._panelDuplicatesTop.ResumeLayout(false);
      this._panelDuplicatesTop.PerformLayout();
      this._panelWpfElementHost.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion


    private global::System.Windows.Forms.TableLayoutPanel _tableLayoutPanelTop;
    private global::System.Windows.Forms.TextBox _textBoxTermOfPaymentTemplate;
    private global::System.Windows.Forms.Label _labelTermOfPaymentTemplate;
    private global::BellaZo.Base.Lib.ControlNumberNameDescription _controlNumberNameDescription;
    private global::BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxAccountClass;
    private global::System.Windows.Forms.Label _labelAccountClass;
    private global::BellaZo.Base.Lib.ControlNavigator _controlNavigator;
    private global::System.Windows.Forms.Panel _panelBottom;
    private global::System.Windows.Forms.Panel _panelDuplicates;
    private global::System.Windows.Forms.Panel _panelWpfElementHost;
    private global::System.Windows.Forms.Integration.ElementHost _elementHost;
    private global::BellaZo.Connectors.Lib.WpfControlContact _wpfControlContact;
    private global::System.Windows.Forms.Panel _panelDuplicatesTop;
    private global::System.Windows.Forms.Label _labelPossibleDuplicates;
    private global::BellaZo.MelnoFen.Lib.ControlUserDeletableObjectList _controlPossibleDuplicates;
  }
}
