namespace BellaZo.Base.Management
{
    partial class FormManagement
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private System.Windows.Forms.Button _buttonCancel;
        private System.Windows.Forms.Button _buttonSave;
        private BellaZo.Base.Lib.ControlAccountTabs _controlAccountTabs;
        private BellaZo.MelnoFen.Lib.ControlExtensionContextContainer _controlExtensionContextContainer;
        private BellaZo.Base.Lib.ControlNavigator _controlNavigator;
        private System.Windows.Forms.FlowLayoutPanel _flowLayoutPanel;
        private System.Windows.Forms.GroupBox _groupBoxNavigator;
        private System.Windows.Forms.ImageList _imageList;
        private System.Windows.Forms.Panel _panelButtons;
        private System.Windows.Forms.Panel _panelCenter;
        private System.Windows.Forms.Panel _panelTop;
        private System.Windows.Forms.SplitContainer _splitContainer;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormManagement));
            _splitContainer = new System.Windows.Forms.SplitContainer();
            _controlAccountTabs = new BellaZo.Base.Lib.ControlAccountTabs();
            _panelCenter = new System.Windows.Forms.Panel();
            _controlExtensionContextContainer = new BellaZo.MelnoFen.Lib.ControlExtensionContextContainer();
            _panelButtons = new System.Windows.Forms.Panel();
            _flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            _buttonSave = new System.Windows.Forms.Button();
            _buttonCancel = new System.Windows.Forms.Button();
            _panelTop = new System.Windows.Forms.Panel();
            _groupBoxNavigator = new System.Windows.Forms.GroupBox();
            _controlNavigator = new BellaZo.Base.Lib.ControlNavigator();
            _imageList = new System.Windows.Forms.ImageList(components);
            ((System.ComponentModel.ISupportInitialize)(_splitContainer)).BeginInit();
            _splitContainer.Panel1.SuspendLayout();
            _splitContainer.Panel2.SuspendLayout();
            _splitContainer.SuspendLayout();
            _panelCenter.SuspendLayout();
            _panelButtons.SuspendLayout();
            _flowLayoutPanel.SuspendLayout();
            _panelTop.SuspendLayout();
            _groupBoxNavigator.SuspendLayout();
            SuspendLayout();
            // 
            // _splitContainer
            // 
            _splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            _splitContainer.Location = new System.Drawing.Point(0, 0);
            _splitContainer.Name = "_splitContainer";
            // 
            // _splitContainer.Panel1
            // 
            _splitContainer.Panel1.Controls.Add(_controlAccountTabs);
            _splitContainer.Panel1MinSize = 200;
            // 
            // _splitContainer.Panel2
            // 
            _splitContainer.Panel2.Controls.Add(_panelCenter);
            _splitContainer.Panel2.Controls.Add(_panelButtons);
            _splitContainer.Panel2.Controls.Add(_panelTop);
            _splitContainer.Size = new System.Drawing.Size(792, 549);
            _splitContainer.SplitterDistance = 264;
            _splitContainer.TabIndex = 1;
            // 
            // _controlAccountTabs
            // 
            _controlAccountTabs.AccountDegree = BellaZo.Base.Lib.AccountDegree.Double;
            _controlAccountTabs.ContextMain = null;
            _controlAccountTabs.DefaultContextMenuStrip = null;
            _controlAccountTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            _controlAccountTabs.Location = new System.Drawing.Point(0, 0);
            _controlAccountTabs.Name = "_controlAccountTabs";
            _controlAccountTabs.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
            _controlAccountTabs.ShowDegreeInternal = true;
            _controlAccountTabs.ShowDegreeMain = true;
            _controlAccountTabs.ShowDegreeOpenItem = false;
            _controlAccountTabs.Size = new System.Drawing.Size(264, 549);
            _controlAccountTabs.TabIndex = 0;
            _controlAccountTabs.Changed += ControlAccountTabs_Changed;
            // 
            // _panelCenter
            // 
            _panelCenter.Controls.Add(_controlExtensionContextContainer);
            _panelCenter.Dock = System.Windows.Forms.DockStyle.Fill;
            _panelCenter.Location = new System.Drawing.Point(0, 144);
            _panelCenter.Name = "_panelCenter";
            _panelCenter.Size = new System.Drawing.Size(524, 365);
            _panelCenter.TabIndex = 4;
            // 
            // _controlExtensionContextContainer
            // 
            _controlExtensionContextContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            _controlExtensionContextContainer.Location = new System.Drawing.Point(0, 0);
            _controlExtensionContextContainer.Name = "_controlExtensionContextContainer";
            _controlExtensionContextContainer.Size = new System.Drawing.Size(524, 365);
            _controlExtensionContextContainer.TabIndex = 0;
            _controlExtensionContextContainer.Changed += ControlExtensionContainer_Changed;
            // 
            // _panelButtons
            // 
            _panelButtons.Controls.Add(_flowLayoutPanel);
            _panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            _panelButtons.Location = new System.Drawing.Point(0, 509);
            _panelButtons.Name = "_panelButtons";
            _panelButtons.Padding = new System.Windows.Forms.Padding(4);
            _panelButtons.Size = new System.Drawing.Size(524, 40);
            _panelButtons.TabIndex = 5;
            // 
            // _flowLayoutPanel
            // 
            _flowLayoutPanel.Controls.Add(_buttonSave);
            _flowLayoutPanel.Controls.Add(_buttonCancel);
            _flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            _flowLayoutPanel.Location = new System.Drawing.Point(4, 4);
            _flowLayoutPanel.Name = "_flowLayoutPanel";
            _flowLayoutPanel.Size = new System.Drawing.Size(516, 32);
            _flowLayoutPanel.TabIndex = 2;
            // 
            // _buttonSave
            // 
            _buttonSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            _buttonSave.Enabled = false;
            _buttonSave.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            _buttonSave.Location = new System.Drawing.Point(417, 3);
            _buttonSave.Name = "_buttonSave";
            _buttonSave.Size = new System.Drawing.Size(96, 24);
            _buttonSave.TabIndex = 0;
            _buttonSave.Text = "Übernehmen";
            _buttonSave.UseVisualStyleBackColor = true;
            _buttonSave.Click += ButtonSave_Click;
            // 
            // _buttonCancel
            // 
            _buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            _buttonCancel.Enabled = false;
            _buttonCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            _buttonCancel.Location = new System.Drawing.Point(315, 3);
            _buttonCancel.Name = "_buttonCancel";
            _buttonCancel.Size = new System.Drawing.Size(96, 24);
            _buttonCancel.TabIndex = 1;
            _buttonCancel.Text = "Zurücksetzen";
            _buttonCancel.UseVisualStyleBackColor = true;
            _buttonCancel.Click += ButtonCancel_Click;
            // 
            // _panelTop
            // 
            _panelTop.Controls.Add(_groupBoxNavigator);
            _panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            _panelTop.Location = new System.Drawing.Point(0, 0);
            _panelTop.Name = "_panelTop";
            _panelTop.Padding = new System.Windows.Forms.Padding(0, 8, 8, 8);
            _panelTop.Size = new System.Drawing.Size(524, 144);
            _panelTop.TabIndex = 3;
            // 
            // _groupBoxNavigator
            // 
            _groupBoxNavigator.Controls.Add(_controlNavigator);
            _groupBoxNavigator.Dock = System.Windows.Forms.DockStyle.Fill;
            _groupBoxNavigator.Location = new System.Drawing.Point(0, 8);
            _groupBoxNavigator.Name = "_groupBoxNavigator";
            _groupBoxNavigator.Padding = new System.Windows.Forms.Padding(8);
            _groupBoxNavigator.Size = new System.Drawing.Size(516, 128);
            _groupBoxNavigator.TabIndex = 36;
            _groupBoxNavigator.TabStop = false;
            _groupBoxNavigator.Text = "Navigation";
            // 
            // _controlNavigator
            // 
            _controlNavigator.AccountDegree = BellaZo.Base.Lib.AccountDegree.Double;
            _controlNavigator.AutoCreateMenuForContext = false;
            _controlNavigator.ContextMain = null;
            _controlNavigator.DefaultContextMenuStrip = null;
            _controlNavigator.Dock = System.Windows.Forms.DockStyle.Fill;
            _controlNavigator.LabelWidth = 108;
            _controlNavigator.Location = new System.Drawing.Point(8, 21);
            _controlNavigator.Name = "_controlNavigator";
            _controlNavigator.ShowAccountDegree5 = false;
            _controlNavigator.Size = new System.Drawing.Size(500, 99);
            _controlNavigator.TabIndex = 35;
            _controlNavigator.TextLabelAccountType = "Kontenart:";
            _controlNavigator.AccountChanged += ControlNavigator_AccountChanged;
            _controlNavigator.AccountDegreeChanged += ControlNavigator_AccountDegreeChanged;
            _controlNavigator.AccountTypeChanged += ControlNavigator_AccountTypeChanged;
            _controlNavigator.MandatoryClientChanged += ControlNavigator_MandatoryClientChanged;
            // 
            // _imageList
            // 
            _imageList.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("_imageList.ImageStream");
            _imageList.TransparentColor = System.Drawing.Color.Transparent;
            _imageList.Images.SetKeyName(0, "");
            _imageList.Images.SetKeyName(1, "");
            _imageList.Images.SetKeyName(2, "");
            _imageList.Images.SetKeyName(3, "");
            // 
            // FormManagement
            // 
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            ClientSize = new System.Drawing.Size(792, 571);
            Controls.Add(_splitContainer);
            Name = "FormManagement";
            Text = "Kontenverwaltung";
            Load += FormAccountManagement_Load;
            KeyDown += FormManagement_KeyDown;
            Controls.SetChildIndex(_splitContainer, 0);
            _splitContainer.Panel1.ResumeLayout(false);
            _splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(_splitContainer)).EndInit();
            _splitContainer.ResumeLayout(false);
            _panelCenter.ResumeLayout(false);
            _panelButtons.ResumeLayout(false);
            _flowLayoutPanel.ResumeLayout(false);
            _panelTop.ResumeLayout(false);
            _groupBoxNavigator.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Windows Form Designer generated code
    }
}
