using System.Windows.Forms;

namespace BellaZo.MelnoFen.ManageUser;

partial class FormManagement
{
    private System.ComponentModel.IContainer components;

    private BellaZo.MelnoFen.Lib.ControlListNumberNameDescriptionObject _controlUserList;
    private System.Windows.Forms.ImageList _imageList;
    private System.Windows.Forms.Panel _panelContent;
    private System.Windows.Forms.Panel _panelButtons;
    private System.Windows.Forms.FlowLayoutPanel _flowLayoutPanel;
    private System.Windows.Forms.Button _buttonSave;
    private System.Windows.Forms.Button _buttonCancel;
    private System.Windows.Forms.SplitContainer _splitContainer;
    private System.Windows.Forms.ContextMenuStrip _contextMenuStrip;
    private MelnoFen.Lib.ControlExtensionContextContainer _controlExtensionContainer;

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormManagement));
        _controlUserList = new BellaZo.MelnoFen.Lib.ControlListNumberNameDescriptionObject();
        _contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(components);
        _imageList = new System.Windows.Forms.ImageList(components);
        _panelButtons = new System.Windows.Forms.Panel();
        _flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
        _buttonSave = new System.Windows.Forms.Button();
        _buttonCancel = new System.Windows.Forms.Button();
        _panelContent = new System.Windows.Forms.Panel();
        _controlExtensionContainer = new MelnoFen.Lib.ControlExtensionContextContainer();
        _splitContainer = new System.Windows.Forms.SplitContainer();
        _panelButtons.SuspendLayout();
        _flowLayoutPanel.SuspendLayout();
        _panelContent.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(_splitContainer)).BeginInit();
        _splitContainer.Panel1.SuspendLayout();
        _splitContainer.Panel2.SuspendLayout();
        _splitContainer.SuspendLayout();
        SuspendLayout();
        // 
        // _controlUserList
        // 
        _controlUserList.AllowDrop = true;
        _controlUserList.AllowSort = true;
        _controlUserList.BorderStyle = BorderStyle.Fixed3D;
        _controlUserList.CaptionVid = "Login";
        _controlUserList.CheckBoxes = false;
        _controlUserList.ColumnAlignments = new HorizontalAlignment[2];
        _controlUserList.ColumnCaptions = new string[] { "Login", "Name" };
        _controlUserList.ColumnCount = 2;
        _controlUserList.ColumnFormats = new string[] { "number", "name" };
        _controlUserList.ColumnNames = new string[] { "number", "name" };
        _controlUserList.ColumnWidths = new int[] { 60, 60 };
        _controlUserList.ContextMain = null;
        _controlUserList.ContextMenuStrip = _contextMenuStrip;
        _controlUserList.DefaultContextMenuStrip = null;
        _controlUserList.Dock = DockStyle.Fill;
        _controlUserList.Formatter = _controlUserList;
        _controlUserList.ImageList = _imageList;
        _controlUserList.Location = new System.Drawing.Point(0, 0);
        _controlUserList.Name = "_controlUserList";
        _controlUserList.Selected = null;
        _controlUserList.Size = new System.Drawing.Size(421, 659);
        _controlUserList.TabIndex = 0;
        _controlUserList.Changed += ControlUserList_Changed;
        _controlUserList.DragDrop += ControlUserList_DragDrop;
        _controlUserList.DragOver += ControlUserList_DragOver;
        // 
        // _contextMenuStrip
        // 
        _contextMenuStrip.Name = "_contextMenuStrip";
        _contextMenuStrip.Size = new System.Drawing.Size(61, 4);
        // 
        // _imageList
        // 
        _imageList.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("_imageList.ImageStream");
        _imageList.TransparentColor = System.Drawing.Color.Transparent;
        _imageList.Images.SetKeyName(0, "");
        // 
        // _panelButtons
        // 
        _panelButtons.Controls.Add(_flowLayoutPanel);
        _panelButtons.Dock = DockStyle.Bottom;
        _panelButtons.Location = new System.Drawing.Point(0, 619);
        _panelButtons.Name = "_panelButtons";
        _panelButtons.Padding = new Padding(4);
        _panelButtons.Size = new System.Drawing.Size(839, 40);
        _panelButtons.TabIndex = 3;
        // 
        // _flowLayoutPanel
        // 
        _flowLayoutPanel.Controls.Add(_buttonSave);
        _flowLayoutPanel.Controls.Add(_buttonCancel);
        _flowLayoutPanel.Dock = DockStyle.Fill;
        _flowLayoutPanel.FlowDirection = FlowDirection.RightToLeft;
        _flowLayoutPanel.Location = new System.Drawing.Point(4, 4);
        _flowLayoutPanel.Name = "_flowLayoutPanel";
        _flowLayoutPanel.Size = new System.Drawing.Size(831, 32);
        _flowLayoutPanel.TabIndex = 1;
        // 
        // _buttonSave
        // 
        _buttonSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        _buttonSave.DialogResult = DialogResult.OK;
        _buttonSave.FlatStyle = FlatStyle.System;
        _buttonSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        _buttonSave.Location = new System.Drawing.Point(732, 3);
        _buttonSave.Name = "_buttonSave";
        _buttonSave.Size = new System.Drawing.Size(96, 24);
        _buttonSave.TabIndex = 2;
        _buttonSave.Text = "Übernehmen";
        _buttonSave.Click += ButtonSave_Click;
        // 
        // _buttonCancel
        // 
        _buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        _buttonCancel.DialogResult = DialogResult.Cancel;
        _buttonCancel.FlatStyle = FlatStyle.System;
        _buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        _buttonCancel.Location = new System.Drawing.Point(630, 3);
        _buttonCancel.Name = "_buttonCancel";
        _buttonCancel.Size = new System.Drawing.Size(96, 24);
        _buttonCancel.TabIndex = 1;
        _buttonCancel.Text = "Zurücksetzen";
        _buttonCancel.Click += ButtonCancel_Click;
        // 
        // _panelContent
        // 
        _panelContent.Controls.Add(_controlExtensionContainer);
        _panelContent.Dock = DockStyle.Fill;
        _panelContent.Location = new System.Drawing.Point(0, 0);
        _panelContent.Name = "_panelContent";
        _panelContent.Size = new System.Drawing.Size(839, 619);
        _panelContent.TabIndex = 4;
        // 
        // _controlExtensionContainer
        // 
        _controlExtensionContainer.AutoSize = true;
        _controlExtensionContainer.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        _controlExtensionContainer.Dock = DockStyle.Fill;
        _controlExtensionContainer.Location = new System.Drawing.Point(0, 0);
        _controlExtensionContainer.MinimumSize = new System.Drawing.Size(200, 200);
        _controlExtensionContainer.Name = "_controlExtensionContainer";
        _controlExtensionContainer.Padding = new Padding(0, 0, 8, 0);
        _controlExtensionContainer.Size = new System.Drawing.Size(839, 619);
        _controlExtensionContainer.TabIndex = 0;
        _controlExtensionContainer.Changed += ControlExtensionContainer_Changed;
        // 
        // _splitContainer
        // 
        _splitContainer.Dock = DockStyle.Fill;
        _splitContainer.Location = new System.Drawing.Point(0, 0);
        _splitContainer.Name = "_splitContainer";
        // 
        // _splitContainer.Panel1
        // 
        _splitContainer.Panel1.Controls.Add(_controlUserList);
        // 
        // _splitContainer.Panel2
        // 
        _splitContainer.Panel2.Controls.Add(_panelContent);
        _splitContainer.Panel2.Controls.Add(_panelButtons);
        _splitContainer.Size = new System.Drawing.Size(1264, 659);
        _splitContainer.SplitterDistance = 421;
        _splitContainer.TabIndex = 5;
        // 
        // FormManagement
        // 
        ClientSize = new System.Drawing.Size(1264, 681);
        Controls.Add(_splitContainer);
        Name = "FormManagement";
        Text = "Benutzerverwaltung";
        Controls.SetChildIndex(_splitContainer, 0);
        _panelButtons.ResumeLayout(false);
        _flowLayoutPanel.ResumeLayout(false);
        _panelContent.ResumeLayout(false);
        _panelContent.PerformLayout();
        _splitContainer.Panel1.ResumeLayout(false);
        _splitContainer.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(_splitContainer)).EndInit();
        _splitContainer.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();
    }
}
