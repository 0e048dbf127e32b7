/*
 * Provides an XML template export screen built on the shared file input/output control, with a
 * navigator placed in the settings panel in place of the hidden settings group box. The account,
 * account type and mandatory client are read and written through that navigator. Any change to
 * those three in the navigator is passed on as one setting change of the base control.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System.Collections.Generic;
using System.ComponentModel;

namespace BellaZo.Base.ExportTemplate
{
    public class ControlExportTemplate : ControlFileIO
    {
        private IContainer components;
        private ControlNavigator _navigator;

        public ControlExportTemplate()
        {
            InitializeComponent();

            // The cancel button starts disabled, and nothing in this class enables it again.
            _buttonCancel.Enabled = false;
        }

        /// <summary>
        /// This holds no state of its own and passes reads and writes straight to the navigator, as
        /// AccountType and MandatoryClient do.
        /// </summary>
        internal IAccount Account
        {
            get => _navigator.Account;
            set => _navigator.Account = value;
        }

        internal IAccountType AccountType
        {
            get => _navigator.AccountType;
            set => _navigator.AccountType = value;
        }

        internal IMandatoryClient MandatoryClient
        {
            get => _navigator.MandatoryClient;
            set => _navigator.MandatoryClient = value;
        }

        internal void Add(IEnumerable<IMandatoryClient> clients)
        {
            _navigator.Add(clients);
        }

        internal void SelectFileName()
        {
            _textBoxFileName.Focus();
        }

        /// <summary>
        /// One handler serves the navigator's account, account type and mandatory client change
        /// events.
        /// </summary>
        private void _navigator_SettingChanged(object sender, System.EventArgs e)
        {
            OnSettingChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Hides and shrinks the inherited settings group box, then docks the navigator to fill the
        /// settings panel at child index 0.
        /// </summary>
        private void InitializeComponent()
        {
            this._navigator = new ControlNavigator();
            this._panelSettings.SuspendLayout();
            this._panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // _groupBoxSettings
            // 
            this._groupBoxSettings.Dock = System.Windows.Forms.DockStyle.None;
            this._groupBoxSettings.Size = new System.Drawing.Size(10, 10);
            this._groupBoxSettings.Visible = false;
            // 
            // _panelSettings
            // 
            this._panelSettings.Controls.Add(this._navigator);
            this._panelSettings.Controls.SetChildIndex(this._groupBoxSettings, 0);
            this._panelSettings.Controls.SetChildIndex(this._navigator, 0);
            // 
            // _navigator
            // 
            this._navigator.AccountDegree = Lib.AccountDegree.Double;
            this._navigator.AutoCreateMenuForContext = false;
            this._navigator.ContextMain = null;
            this._navigator.DefaultContextMenuStrip = null;
            this._navigator.Dock = System.Windows.Forms.DockStyle.Fill;
            this._navigator.Location = new System.Drawing.Point(8, 0);
            this._navigator.Name = "_navigator";
            this._navigator.Size = new System.Drawing.Size(587, 188);
            this._navigator.TabIndex = 0;
            this._navigator.TextLabelAccountType = "Konten&art:";
            this._navigator.AccountChanged += new System.EventHandler(this._navigator_SettingChanged);
            this._navigator.AccountTypeChanged += new System.EventHandler(this._navigator_SettingChanged);
            this._navigator.MandatoryClientChanged += new System.EventHandler(this._navigator_SettingChanged);
            // 
            // ControlExportTemplate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.FileFilter = "Template-Dateien (*.xml)|*.xml";
            this.IsImport = false;
            this.Name = "ControlExportTemplate";
            this.Ready = true;
            this._panelSettings.ResumeLayout(false);
            this._panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
