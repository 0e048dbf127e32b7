namespace BellaZo.Base.Lib
{
    partial class FormReport
    {
        #region "Variables"
        private System.ComponentModel.IContainer components;
        #endregion

        #region "Constructors"

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region "Methods"

        #region "Windows Form Designer generated code"

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Text = "FormReport";
        }
        #endregion

        #endregion
    }
}  
