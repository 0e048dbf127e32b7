namespace BellaZo.Base.CreateMandatoryClient
{
    partial class FormCreateMandatoryClient
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCreateMandatoryClient));
            this._dateTimePickerStart = new System.Windows.Forms.DateTimePicker();
            this._labelStart = new System.Windows.Forms.Label();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._controlNumberNameDescription = new Lib.ControlNumberNameDescription();
            this._controlAssistant = new Lib.ControlAssistant();
            this._panelContent.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelButtons
            // 
            resources.ApplyResources(this._panelButtons, "_panelButtons");
            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._tableLayoutPanel);
            resources.ApplyResources(this._panelContent, "_panelContent");
            // 
            // _dateTimePickerStart
            // 
            resources.ApplyResources(this._dateTimePickerStart, "_dateTimePickerStart");
            this._dateTimePickerStart.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this._dateTimePickerStart.Name = "_dateTimePickerStart";
            // 
            // _labelStart
            // 
            resources.ApplyResources(this._labelStart, "_labelStart");
            this._labelStart.Name = "_labelStart";
            // 
            // _tableLayoutPanel
            // 
            resources.ApplyResources(this._tableLayoutPanel, "_tableLayoutPanel");
            this._tableLayoutPanel.Controls.Add(this._labelStart, 0, 3);
            this._tableLayoutPanel.Controls.Add(this._dateTimePickerStart, 1, 3);
            this._tableLayoutPanel.Controls.Add(this._controlNumberNameDescription, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._controlAssistant, 0, 4);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            // 
            // _controlNumberNameDescription
            // 
            this._controlNumberNameDescription.AutoCreateMenuForContext = false;
            this._controlNumberNameDescription.CaptionNumber = "&Nummer:";
            this._tableLayoutPanel.SetColumnSpan(this._controlNumberNameDescription, 2);
            this._controlNumberNameDescription.ContextMain = null;
            this._controlNumberNameDescription.DefaultContextMenuStrip = null;
            resources.ApplyResources(this._controlNumberNameDescription, "_controlNumberNameDescription");
            this._controlNumberNameDescription.Name = "_controlNumberNameDescription";
            this._tableLayoutPanel.SetRowSpan(this._controlNumberNameDescription, 3);
            this._controlNumberNameDescription.UseEnterAsTab = false;
            this._controlNumberNameDescription.Changed += new System.EventHandler(this._controlNumberNameDescription_Changed);
            // 
            // _controlAssistant
            // 
            this._tableLayoutPanel.SetColumnSpan(this._controlAssistant, 2);
            this._controlAssistant.ContextMain = null;
            this._controlAssistant.DefaultContextMenuStrip = null;
            resources.ApplyResources(this._controlAssistant, "_controlAssistant");
            this._controlAssistant.Name = "_controlAssistant";
            // 
            // FormCreateMandatoryClient
            // 
            resources.ApplyResources(this, "$this");
            this.CanAcceptDialog = true;
            this.Name = "FormCreateMandatoryClient";
            this._panelContent.ResumeLayout(false);
            this._tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label _labelStart;
        private System.Windows.Forms.DateTimePicker _dateTimePickerStart;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private Lib.ControlNumberNameDescription _controlNumberNameDescription;
        private Lib.ControlAssistant _controlAssistant;
    }
}
