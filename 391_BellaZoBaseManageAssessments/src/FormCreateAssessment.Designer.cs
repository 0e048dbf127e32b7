namespace BellaZo.Base.ManageAssessments
{
    partial class FormCreateAssessment
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._modelCreateAssessmentBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this._controlNumberNameDescription = new BellaZo.Base.Lib.ControlNumberNameDescription();
            this._panelContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._modelCreateAssessmentBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // _panelButtons
            // 
            this._panelButtons.Location = new System.Drawing.Point(0, 138);
            // 
            // _panelContent
            // 
            this._panelContent.Controls.Add(this._controlNumberNameDescription);
            // 
            // _modelCreateAssessmentBindingSource
            // 
            this._modelCreateAssessmentBindingSource.DataSource = typeof(BellaZo.Base.ManageAssessments.ModelCreateAssessment);
            // 
            // _controlNumberNameDescription
            // 
            this._controlNumberNameDescription.ContextMain = null;
            this._controlNumberNameDescription.DataBindings.Add(new System.Windows.Forms.Binding("DisplayDescription", this._modelCreateAssessmentBindingSource, "Description", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._controlNumberNameDescription.DataBindings.Add(new System.Windows.Forms.Binding("DisplayName", this._modelCreateAssessmentBindingSource, "Name", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._controlNumberNameDescription.DataBindings.Add(new System.Windows.Forms.Binding("DisplayNumber", this._modelCreateAssessmentBindingSource, "Number", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._controlNumberNameDescription.DefaultContextMenuStrip = null;
            this._controlNumberNameDescription.DisplayDescription = "";
            this._controlNumberNameDescription.DisplayName = "";
            this._controlNumberNameDescription.DisplayNumber = "";
            this._controlNumberNameDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlNumberNameDescription.Location = new System.Drawing.Point(8, 16);
            this._controlNumberNameDescription.MinimumSize = new System.Drawing.Size(206, 90);
            this._controlNumberNameDescription.Name = "_controlNumberNameDescription";
            this._controlNumberNameDescription.ReadOnly = false;
            this._controlNumberNameDescription.Size = new System.Drawing.Size(418, 114);
            this._controlNumberNameDescription.TabIndex = 0;
            // 
            // FormCreateAssessment
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(434, 200);
            this.DataBindings.Add(new System.Windows.Forms.Binding("Status", this._modelCreateAssessmentBindingSource, "Status", true, System.Windows.Forms.DataSourceUpdateMode.Never));
            this.Name = "FormCreateAssessment";
            this.Text = "Bewertungsschema anlegen";
            this._panelContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._modelCreateAssessmentBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private BellaZo.Base.Lib.ControlNumberNameDescription _controlNumberNameDescription;
        private System.Windows.Forms.BindingSource _modelCreateAssessmentBindingSource;
    }
}
