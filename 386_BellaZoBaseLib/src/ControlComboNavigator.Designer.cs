using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib;

partial class ControlComboNavigator {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
        if (disposing && (components != null)) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Vom Komponenten-Designer generierter Code

    /// <summary> 
    /// Erforderliche Methode für die Designerunterstützung. 
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent() {
		this.components = new System.ComponentModel.Container();
        this.groupBox = new System.Windows.Forms.GroupBox();
        this.comboBoxMandatoryClientExtended = new ComboBoxVisibleUniqueObjectExtended();
        this.comboBoxAccountTypeExtended = new ComboBoxVisibleUniqueObjectExtended();
        this.comboBoxAccountClassExtended = new ComboBoxVisibleUniqueObjectExtended();
        this.comboBoxAccountExtended = new ComboBoxVisibleUniqueObjectExtended();
        this._controlAccountControlAccountDegree = new ControlAccountDegree();
        this.labelDegree = new System.Windows.Forms.Label();
        this.labelAccountClass = new System.Windows.Forms.Label();
        this.labelMandatoryClient = new System.Windows.Forms.Label();
        this.labelAccountType = new System.Windows.Forms.Label();
        this.labelAccount = new System.Windows.Forms.Label();
        this._deleterMandatoryClient = new ComponentDataChainDeletedObjectFilter(this.components);
        this._updaterMandatoryClient = new ComponentDataChainChangedObjectUpdate(this.components);
        this._storageMandatoryClient = new ComponentDataChainStorage(this.components);
        this.groupBox.SuspendLayout();
        this.SuspendLayout();
        // 
        // groupBox
        // 
        this.groupBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right;
        this.groupBox.Controls.Add(this.comboBoxMandatoryClientExtended);
        this.groupBox.Controls.Add(this.comboBoxAccountTypeExtended);
        this.groupBox.Controls.Add(this.comboBoxAccountClassExtended);
        this.groupBox.Controls.Add(this.comboBoxAccountExtended);
        this.groupBox.Controls.Add(this.labelDegree);
        this.groupBox.Controls.Add(this.labelAccountClass);
        this.groupBox.Controls.Add(this.labelMandatoryClient);
        this.groupBox.Controls.Add(this.labelAccountType);
        this.groupBox.Controls.Add(this.labelAccount);
        this.groupBox.Controls.Add(this._controlAccountControlAccountDegree);
        this.groupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.groupBox.Location = new System.Drawing.Point(0, 0);
        this.groupBox.Name = "groupBox";
        this.groupBox.Size = new System.Drawing.Size(400, 176);
        this.groupBox.TabIndex = 25;
        this.groupBox.TabStop = false;
        this.groupBox.Text = "Navigation";
        // 
        // comboBoxMandatoryClientExtended
        // 
        this.comboBoxMandatoryClientExtended.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.comboBoxMandatoryClientExtended.Location = new System.Drawing.Point(112, 48);
        this.comboBoxMandatoryClientExtended.MinDropDownWidth = 200;
        this.comboBoxMandatoryClientExtended.Name = "comboBoxMandatoryClientExtended";
        this.comboBoxMandatoryClientExtended.SelectedIndex = -1;
        this.comboBoxMandatoryClientExtended.Size = new System.Drawing.Size(280, 21);
        this.comboBoxMandatoryClientExtended.TabIndex = 2;
        this.comboBoxMandatoryClientExtended.Changed += new System.EventHandler(this.comboBoxMandatoryClientExtended_Changed);
        this.comboBoxMandatoryClientExtended.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBox_KeyDown);
        // 
        // comboBoxAccountTypeExtended
        // 
        this.comboBoxAccountTypeExtended.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.comboBoxAccountTypeExtended.Location = new System.Drawing.Point(112, 96);
        this.comboBoxAccountTypeExtended.MinDropDownWidth = 200;
        this.comboBoxAccountTypeExtended.Name = "comboBoxAccountTypeExtended";
        this.comboBoxAccountTypeExtended.SelectedIndex = -1;
        this.comboBoxAccountTypeExtended.Size = new System.Drawing.Size(280, 21);
        this.comboBoxAccountTypeExtended.TabIndex = 6;
        this.comboBoxAccountTypeExtended.Changed += new System.EventHandler(this._comboBoxAccountTypeExtended_Changed);
        this.comboBoxAccountTypeExtended.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBox_KeyDown);
        // 
        // comboBoxAccountClassExtended
        // 
        this.comboBoxAccountClassExtended.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.comboBoxAccountClassExtended.Location = new System.Drawing.Point(112, 120);
        this.comboBoxAccountClassExtended.MinDropDownWidth = 200;
        this.comboBoxAccountClassExtended.Name = "comboBoxAccountClassExtended";
        this.comboBoxAccountClassExtended.SelectedIndex = -1;
        this.comboBoxAccountClassExtended.Size = new System.Drawing.Size(280, 21);
        this.comboBoxAccountClassExtended.TabIndex = 8;
        this.comboBoxAccountClassExtended.Changed += new System.EventHandler(this.comboBoxAccountClassExtended_Changed);
        this.comboBoxAccountClassExtended.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBox_KeyDown);
        // 
        // comboBoxAccountExtended
        // 
        this.comboBoxAccountExtended.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.comboBoxAccountExtended.Location = new System.Drawing.Point(112, 144);
        this.comboBoxAccountExtended.MinDropDownWidth = 200;
        this.comboBoxAccountExtended.Name = "comboBoxAccountExtended";
        this.comboBoxAccountExtended.SelectedIndex = -1;
        this.comboBoxAccountExtended.Size = new System.Drawing.Size(280, 21);
        this.comboBoxAccountExtended.TabIndex = 10;
        this.comboBoxAccountExtended.Changed += new System.EventHandler(this.comboBoxAccountExtended_Changed);
        this.comboBoxAccountExtended.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBox_KeyDown);
        // 
        // _controlAccountControlAccountDegree
        // 
        this._controlAccountControlAccountDegree.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this._controlAccountControlAccountDegree.Location = new System.Drawing.Point(112, 72);
        this._controlAccountControlAccountDegree.Name = "_controlAccountControlAccountDegree";
        this._controlAccountControlAccountDegree.ReadOnly = false;
        this._controlAccountControlAccountDegree.ShowItemDegree = true;
        this._controlAccountControlAccountDegree.ShowMainDegree = true;
        this._controlAccountControlAccountDegree.ShowSecondaryDegree = true;
        this._controlAccountControlAccountDegree.Size = new System.Drawing.Size(287, 24);
        this._controlAccountControlAccountDegree.TabIndex = 4;
        this._controlAccountControlAccountDegree.Changed += new System.EventHandler(this.degreeSelect_AccountDegreeChanged);
        this._controlAccountControlAccountDegree.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBox_KeyDown);
        // 
        // labelDegree
        // 
        this.labelDegree.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.labelDegree.Location = new System.Drawing.Point(8, 72);
        this.labelDegree.Name = "labelDegree";
        this.labelDegree.Size = new System.Drawing.Size(96, 20);
        this.labelDegree.TabIndex = 3;
        this.labelDegree.Text = "Konten&stufe:";
        this.labelDegree.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // labelAccountClass
        // 
        this.labelAccountClass.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.labelAccountClass.Location = new System.Drawing.Point(8, 120);
        this.labelAccountClass.Name = "labelAccountClass";
        this.labelAccountClass.Size = new System.Drawing.Size(96, 20);
        this.labelAccountClass.TabIndex = 7;
        this.labelAccountClass.Text = "Kontenk&lasse:";
        this.labelAccountClass.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // labelMandatoryClient
        // 
        this.labelMandatoryClient.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.labelMandatoryClient.Location = new System.Drawing.Point(8, 48);
        this.labelMandatoryClient.Name = "labelMandatoryClient";
        this.labelMandatoryClient.Size = new System.Drawing.Size(96, 20);
        this.labelMandatoryClient.TabIndex = 1;
        this.labelMandatoryClient.Text = "&Mandant:";
        this.labelMandatoryClient.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // labelAccountType
        // 
        this.labelAccountType.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.labelAccountType.Location = new System.Drawing.Point(8, 96);
        this.labelAccountType.Name = "labelAccountType";
        this.labelAccountType.Size = new System.Drawing.Size(96, 20);
        this.labelAccountType.TabIndex = 5;
        this.labelAccountType.Text = "Konten&art:";
        this.labelAccountType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // labelAccount
        // 
        this.labelAccount.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.labelAccount.Location = new System.Drawing.Point(8, 144);
        this.labelAccount.Name = "labelAccount";
        this.labelAccount.Size = new System.Drawing.Size(96, 20);
        this.labelAccount.TabIndex = 9;
        this.labelAccount.Text = "&Konto:";
        this.labelAccount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // _deleterMandatoryClient
        // 
        this._deleterMandatoryClient.Next = this._updaterMandatoryClient;
        // 
        // _updaterMandatoryClient
        // 
        this._updaterMandatoryClient.Next = this._storageMandatoryClient;
        // 
        // _storageMandatoryClient
        // 
        this._storageMandatoryClient.Next = null;
        this._storageMandatoryClient.ToClear += new System.EventHandler(this._storageMandatoryClient_ToClear);
        this._storageMandatoryClient.ToAddRange += new ComponentDataChain.DataChainEventHandler(this._storageMandatoryClient_ToAddRange);
        this._storageMandatoryClient.ToAdd += new ComponentDataChain.DataChainEventHandler(this._storageMandatoryClient_ToAdd);
        // 
        // ControlComboNavigator
        // 
        this.Controls.Add(this.groupBox);
        this.Name = "ControlComboNavigator";
        this.Size = new System.Drawing.Size(400, 176);
        this.groupBox.ResumeLayout(false);
        this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.GroupBox groupBox;
    private ComboBoxVisibleUniqueObjectExtended comboBoxAccountExtended;
    private ComboBoxVisibleUniqueObjectExtended comboBoxAccountClassExtended;
    private ComboBoxVisibleUniqueObjectExtended comboBoxAccountTypeExtended;
    private ComboBoxVisibleUniqueObjectExtended comboBoxMandatoryClientExtended;
    private System.Windows.Forms.Label labelDegree;
    private System.Windows.Forms.Label labelAccountClass;
    private System.Windows.Forms.Label labelMandatoryClient;
    private System.Windows.Forms.Label labelAccountType;
    private System.Windows.Forms.Label labelAccount;
    private ControlAccountDegree _controlAccountControlAccountDegree;
    private ComponentDataChainDeletedObjectFilter _deleterMandatoryClient;
    private ComponentDataChainChangedObjectUpdate _updaterMandatoryClient;
    private ComponentDataChainStorage _storageMandatoryClient;
}
