namespace MelnoFen.History.Controls
{
    partial class ControlHistorySettings
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label _labelEnd;
        private System.Windows.Forms.Label _labelStart;
        private System.Windows.Forms.Label _labelUser;
        private BellaZo.MelnoFen.Lib.ControlDatePicker _controlDatePickerStart;
        private BellaZo.MelnoFen.Lib.ControlDatePicker _controlDatePickerEnd;
        private BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended _comboBoxUser;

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
            _labelEnd = new System.Windows.Forms.Label();
            _labelStart = new System.Windows.Forms.Label();
            _labelUser = new System.Windows.Forms.Label();
            _controlDatePickerStart = new BellaZo.MelnoFen.Lib.ControlDatePicker();
            _controlDatePickerEnd = new BellaZo.MelnoFen.Lib.ControlDatePicker();
            _comboBoxUser = new BellaZo.MelnoFen.Lib.ComboBoxVisibleUniqueObjectExtended();
            SuspendLayout();
            // 
            // _labelEnd
            // 
            _labelEnd.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            _labelEnd.Location = new System.Drawing.Point(0, 24);
            _labelEnd.Name = "_labelEnd";
            _labelEnd.Size = new System.Drawing.Size(114, 20);
            _labelEnd.TabIndex = 3;
            _labelEnd.Text = "Spätester Zeitpunkt:";
            _labelEnd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelStart
            // 
            _labelStart.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            _labelStart.Location = new System.Drawing.Point(0, 0);
            _labelStart.Name = "_labelStart";
            _labelStart.Size = new System.Drawing.Size(114, 20);
            _labelStart.TabIndex = 1;
            _labelStart.Text = "Frühester Zeitpunkt:";
            _labelStart.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _labelUser
            // 
            _labelUser.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            _labelUser.Location = new System.Drawing.Point(0, 48);
            _labelUser.Name = "_labelUser";
            _labelUser.Size = new System.Drawing.Size(114, 20);
            _labelUser.TabIndex = 5;
            _labelUser.Text = "Benutzer:";
            _labelUser.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _controlDatePickerStart
            // 
            _controlDatePickerStart.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            _controlDatePickerStart.Location = new System.Drawing.Point(104, 0);
            _controlDatePickerStart.Name = "_controlDatePickerStart";
            _controlDatePickerStart.ShowTime = true;
            _controlDatePickerStart.Size = new System.Drawing.Size(256, 20);
            _controlDatePickerStart.TabIndex = 2;
            _controlDatePickerStart.Changed += new System.EventHandler(setting_Changed);
            // 
            // _controlDatePickerEnd
            // 
            _controlDatePickerEnd.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            _controlDatePickerEnd.Location = new System.Drawing.Point(104, 24);
            _controlDatePickerEnd.Name = "_controlDatePickerEnd";
            _controlDatePickerEnd.ShowTime = true;
            _controlDatePickerEnd.Size = new System.Drawing.Size(256, 20);
            _controlDatePickerEnd.TabIndex = 4;
            _controlDatePickerEnd.Changed += new System.EventHandler(setting_Changed);
            // 
            // _comboBoxUser
            // 
            _comboBoxUser.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            _comboBoxUser.Location = new System.Drawing.Point(104, 48);
            _comboBoxUser.MinDropDownWidth = 200;
            _comboBoxUser.Name = "_comboBoxUser";
            _comboBoxUser.SelectedIndex = -1;
            _comboBoxUser.Size = new System.Drawing.Size(256, 21);
            _comboBoxUser.TabIndex = 6;
            _comboBoxUser.Changed += new System.EventHandler(setting_Changed);
            // 
            // ControlHistorySettings
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            Controls.Add(_comboBoxUser);
            Controls.Add(_controlDatePickerEnd);
            Controls.Add(_controlDatePickerStart);
            Controls.Add(_labelEnd);
            Controls.Add(_labelStart);
            Controls.Add(_labelUser);
            Name = "ControlHistorySettings";
            Size = new System.Drawing.Size(360, 70);
            ResumeLayout(false);
        }

        #endregion
    }
}
