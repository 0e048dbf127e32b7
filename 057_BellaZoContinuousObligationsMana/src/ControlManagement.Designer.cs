namespace BellaZo.ContinuousObligations.Manage
{
    partial class ControlManagement
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private global::System.ComponentModel.IContainer
            components = null;

        /// <summary>
        /// Henter fanebladsudsnit.
        /// </summary>
        private global::System.Windows.Forms.ListView _listView;

        /// <summary>
        /// Henter ikonliste.
        /// </summary>
        private global::System.Windows.Forms.ImageList _imageList;

        /// <summary>
        /// Henter komponenten '_chainHead'.
        /// </summary>
        private global::BellaZo.MelnoFen.Lib.ComponentDataChain _chainHead;

        /// <summary>
        /// Henter komponenten '_chainDeleted'.
        /// </summary>
        private global::BellaZo.MelnoFen.Lib.ComponentDataChainDeletedObjectFilter _chainDeleted;

        /// <summary>
        /// Henter komponenten '_chainUpdate'.
        /// </summary>
        private global::BellaZo.MelnoFen.Lib.ComponentDataChainChangedObjectUpdate _chainUpdate;

        /// <summary>
        /// Henter komponenten '_chainTail'.
        /// </summary>
        private global::BellaZo.MelnoFen.Lib.ComponentDataChainStorage _chainTail;

        /// <summary>
        /// Henter søjle for informationer.
        /// </summary>
        private System.Windows.Forms.ColumnHeader columnHeader1;

        /// <summary>
        /// Henter søjle for antal.
        /// </summary>
        private System.Windows.Forms.ColumnHeader columnHeader2;

        /// <summary>
        /// Henter komponenten '_componentSettingsListView'.
        /// </summary>
        private global::BellaZo.MelnoFen.Lib.ComponentSettingsListView _componentSettingsListView;

        /// <summary>
        /// Clean up any resources being used.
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            global::System.Windows.Forms.ListViewItem listViewItem = new global::System.Windows.Forms.ListViewItem(new string[] {
            "Alle",
            "0"}, 1);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlManagement));
            this._listView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this._imageList = new System.Windows.Forms.ImageList(this.components);
            this._chainHead = new global::BellaZo.MelnoFen.Lib.ComponentDataChain(this.components);
            this._chainDeleted = new global::BellaZo.MelnoFen.Lib.ComponentDataChainDeletedObjectFilter(this.components);
            this._chainUpdate = new global::BellaZo.MelnoFen.Lib.ComponentDataChainChangedObjectUpdate(this.components);
            this._chainTail = new global::BellaZo.MelnoFen.Lib.ComponentDataChainStorage(this.components);
            this._componentSettingsListView = new global::BellaZo.MelnoFen.Lib.ComponentSettingsListView(this.components);
            this.SuspendLayout();
            //
            // _listView
            //
            this._listView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this._listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._listView.HideSelection = false;
            this._listView.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem});
            this._listView.Location = new System.Drawing.Point(4, 4);
            this._listView.Name = "_listView";
            this._listView.Size = new System.Drawing.Size(213, 392);
            this._listView.SmallImageList = this._imageList;
            this._listView.TabIndex = 0;
            this._listView.UseCompatibleStateImageBehavior = false;
            this._listView.View = System.Windows.Forms.View.Details;
            this._listView.SelectedIndexChanged += new System.EventHandler(this.ListView_SelectedIndexChanged);
            //
            // columnHeader1
            //
            this.columnHeader1.Text = "Tag";
            this.columnHeader1.Width = 172;
            //
            // columnHeader2
            //
            this.columnHeader2.Text = "#";
            this.columnHeader2.Width = 39;
            //
            // _imageList
            //
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.TransparentColor = global::System.Drawing.Color.Magenta;
            this._imageList.Images.SetKeyName(0, "VSFolder_closed.bmp");
            this._imageList.Images.SetKeyName(1, "VSFolder_closed_virtual.bmp");
            //
            // _chainHead
            //
            this._chainHead.Next = this._chainDeleted;
            //
            // _chainDeleted
            //
            this._chainDeleted.Next = this._chainUpdate;
            //
            // _chainUpdate
            //
            this._chainUpdate.Next = this._chainTail;
            //
            // _chainTail
            //
            this._chainTail.Next = null;
            this._chainTail.ToAddRange += new global::BellaZo.MelnoFen.Lib.ComponentDataChain.DataChainEventHandler(this.ChainTail_ToAddRange);
            this._chainTail.ToClear += new System.EventHandler(this.ChainTail_ToClear);
            this._chainTail.ToRemove += new global::BellaZo.MelnoFen.Lib.ComponentDataChain.DataChainEventHandler(this.ChainTail_ToRemove);
            this._chainTail.ToUpdate += new global::BellaZo.MelnoFen.Lib.ComponentDataChain.DataChainEventHandler(this.ChainTail_ToUpdate);
            //
            // _componentSettingsListView
            //
            this._componentSettingsListView.ListView = this._listView;
            //
            // ControlManagement
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = global::System.Drawing.SystemColors.Window;
            this.Controls.Add(this._listView);
            this.Name = "ControlManagement";
            this.Padding = new System.Windows.Forms.Padding(4);
            this.Size = new System.Drawing.Size(221, 400);
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
