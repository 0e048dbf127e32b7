using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.ContinuousObligations.Lib
{
    public partial class ControlRecurringDates
    {
        private IContainer components;
        private CheckBox _checkBox01;
        private NumericUpDown _numericUpDownDay;
        private FlowLayoutPanel _flp;
        private CheckBox _checkBox02;
        private CheckBox _checkBox03;
        private CheckBox _checkBox04;
        private CheckBox _checkBox05;
        private CheckBox _checkBox06;
        private CheckBox _checkBox07;
        private CheckBox _checkBox08;
        private CheckBox _checkBox09;
        private CheckBox _checkBox10;
        private CheckBox _checkBox11;
        private CheckBox _checkBox12;
        private Button _buttonSelectAll;
        private Button _buttonSelectNone;

        public RecurringDates Dates
        {
            get
            {
                return new RecurringDates
                {
                    Day = (int)_numericUpDownDay.Value,
                    [1] = _checkBox01.Checked,
                    [2] = _checkBox02.Checked,
                    [3] = _checkBox03.Checked,
                    [4] = _checkBox04.Checked,
                    [5] = _checkBox05.Checked,
                    [6] = _checkBox06.Checked,
                    [7] = _checkBox07.Checked,
                    [8] = _checkBox08.Checked,
                    [9] = _checkBox09.Checked,
                    [10] = _checkBox10.Checked,
                    [11] = _checkBox11.Checked,
                    [12] = _checkBox12.Checked,
                };
            }
            set
            {
                _numericUpDownDay.Value = value.Day;
                _checkBox01.Checked = value[1];
                _checkBox02.Checked = value[2];
                _checkBox03.Checked = value[3];
                _checkBox04.Checked = value[4];
                _checkBox05.Checked = value[5];
                _checkBox06.Checked = value[6];
                _checkBox07.Checked = value[7];
                _checkBox08.Checked = value[8];
                _checkBox09.Checked = value[9];
                _checkBox10.Checked = value[10];
                _checkBox11.Checked = value[11];
                _checkBox12.Checked = value[12];
            }
        }

        private void _buttonSelectAll_Click(object sender, EventArgs e)
        {
            SelectAll();
        }

        private void _buttonSelectNone_Click(object sender, EventArgs e)
        {
            SelectNone();
        }

        private void _controlChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void Control_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SelectNextControlOnForm((Control)sender, true);
            }
        }

        public void SetBegin(DateTime begin)
        {
            _numericUpDownDay.Value = begin.Day;
        }

        private void SelectAll()
        {
            foreach (CheckBox l_checkBox in _flp.Controls.OfType<CheckBox>())
            {
                l_checkBox.Checked = true;
            }
        }

        private void SelectNone()
        {
            foreach (CheckBox l_checkBox in _flp.Controls.OfType<CheckBox>())
            {
                l_checkBox.Checked = false;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
            this._checkBox01 = new System.Windows.Forms.CheckBox();
            this._numericUpDownDay = new System.Windows.Forms.NumericUpDown();
            this._flp = new System.Windows.Forms.FlowLayoutPanel();
            this._checkBox02 = new System.Windows.Forms.CheckBox();
            this._checkBox03 = new System.Windows.Forms.CheckBox();
            this._checkBox04 = new System.Windows.Forms.CheckBox();
            this._checkBox05 = new System.Windows.Forms.CheckBox();
            this._checkBox06 = new System.Windows.Forms.CheckBox();
            this._checkBox07 = new System.Windows.Forms.CheckBox();
            this._checkBox08 = new System.Windows.Forms.CheckBox();
            this._checkBox09 = new System.Windows.Forms.CheckBox();
            this._checkBox10 = new System.Windows.Forms.CheckBox();
            this._checkBox11 = new System.Windows.Forms.CheckBox();
            this._checkBox12 = new System.Windows.Forms.CheckBox();
            this._buttonSelectAll = new System.Windows.Forms.Button();
            this._buttonSelectNone = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this._numericUpDownDay)).BeginInit();
            this._flp.SuspendLayout();
            this.SuspendLayout();
            // 
            // _checkBox01
            // 
            this._checkBox01.Location = new System.Drawing.Point(0, 0);
            this._checkBox01.Margin = new System.Windows.Forms.Padding(0);
            this._checkBox01.Name = "_checkBox01";
            this._checkBox01.Size = new System.Drawing.Size(38, 17);
            this._checkBox01.TabIndex = 0;
            this._checkBox01.Text = "1";
            this._checkBox01.UseVisualStyleBackColor = true;
            this._checkBox01.CheckedChanged += new System.EventHandler(this._controlChanged);
            this._checkBox01.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Control_KeyDown);
            // 
            // _numericUpDownDay
            // 
            this._numericUpDownDay.Location = new System.Drawing.Point(0, 0);
            this._numericUpDownDay.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this._numericUpDownDay.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._numericUpDownDay.Name = "_numericUpDownDay";
            this._numericUpDownDay.Size = new System.Drawing.Size(38, 20);
            this._numericUpDownDay.TabIndex = 0;
            this._numericUpDownDay.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._numericUpDownDay.ValueChanged += new System.EventHandler(this._controlChanged);
            this._numericUpDownDay.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Control_KeyDown);
            // 
            // _flp
            // 
            this._flp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._flp.Controls.Add(this._checkBox01);
            this._flp.Controls.Add(this._checkBox02);
            this._flp.Controls.Add(this._checkBox03);
            this._flp.Controls.Add(this._checkBox04);
            this._flp.Controls.Add(this._checkBox05);
            this._flp.Controls.Add(this._checkBox06);
            this._flp.Controls.Add(this._checkBox07);
            this._flp.Controls.Add(this._checkBox08);
            this._flp.Controls.Add(this._checkBox09);
            this._flp.Controls.Add(this._checkBox10);
            this._flp.Controls.Add(this._checkBox11);
            this._flp.Controls.Add(this._checkBox12);
            this._flp.Location = new System.Drawing.Point(0, 26);
            this._flp.Name = "_flp";
            this._flp.Size = new System.Drawing.Size(456, 14);
            this._flp.TabIndex = 1;
            this._flp.TabStop = true;
            // 
            // _checkBox02
            // 
            this._checkBox02.Location = new System.Drawing.Point(38, 0);
            this._checkBox02.Margin = new System.Windows.Forms.Padding(0);
            this._checkBox02.Name = "_checkBox02";
            this._checkBox02.Size = new System.Drawing.Size(38, 17);
            this._checkBox02.TabIndex = 1;
            this._checkBox02.Text = "2";
            this._checkBox02.UseVisualStyleBackColor = true;
            this._checkBox02.CheckedChanged += new System.EventHandler(this._controlChanged);
            this._checkBox02.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Control_KeyDown);
            // 
            // _checkBox03
            // 
            this._checkBox03.Location = new System.Drawing.Point(76, 0);
            this._checkBox03.Margin = new System.Windows.Forms.Padding(0);
            this._checkBox03.Name = "_checkBox03";
            this._checkBox03.Size = new System.Drawing.Size(38, 17);
            this._checkBox03.TabIndex = 2;
            this._checkBox03.Text = "3";
            this._checkBox03.UseVisualStyleBackColor = true;
            this._checkBox03.CheckedChanged += new System.EventHandler(this._controlChanged);
            this._checkBox03.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Control_KeyDown);
            // 
            // _checkBox04
            // 
            this._checkBox04.Location = new System.Drawing.Point(114, 0);
            this._checkBox04.Margin = new System.Windows.Forms.Padding(0);
            this._checkBox04.Name = "_checkBox04";
            this._checkBox04.Size = new System.Drawing.Size(38, 17);
            this._checkBox04.TabIndex = 3;
            this._checkBox04.Text = "4";
            this._checkBox04.UseVisualStyleBackColor = true;
            this._checkBox04.CheckedChanged += new System.EventHandler(this._controlChanged);
            this._checkBox04.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Control_KeyDown);
            // 
            // _checkBox05
            // 
            this._checkBox05.Location = new System.Drawing.Point(152, 0);
            this._checkBox05.Margin = new System.Windows.Forms.Padding(0);
            this._checkBox05.Name = "_checkBox05";
            this._checkBox05.Size = new System.Drawing.Size(38, 17);
            this._checkBox05.TabIndex = 4;
            this._checkBox05.Text = "5";
            this._checkBox05.UseVisualStyleBackColor = true;
            this._checkBox05.CheckedChanged += new System.EventHandler(this._controlChanged);
            this._checkBox05.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Control_KeyDown);
            // 
            // _checkBox06
            // 
            this._checkBox06.Location = new System.Drawing.Point(190, 0);
            this._checkBox06.Margin = new System.Windows.Forms.Padding(0);
            this._checkBox06.Name = "_checkBox06";
            this._checkBox06.Size = new System.Drawing.Size(38, 17);
            this._checkBox06.TabIndex = 5;
            this._checkBox06.Text = "6";
            this._checkBox06.UseVisualStyleBackColor = true;
            this._checkBox06.CheckedChanged += new System.EventHandler(this._controlChanged);
            this._checkBox06.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Control_KeyDown);
            // 
            // _checkBox07
            // 
            this._checkBox07.Location = new System.Drawing.Point(228, 0);
            this._checkBox07.Margin = new System.Windows.Forms.Padding(0);
            this._checkBox07.Name = "_checkBox07";
            this._checkBox07.Size = new System.Drawing.Size(38, 17);
            this._checkBox07.TabIndex = 6;
            this._checkBox07.Text = "7";
            this._checkBox07.UseVisualStyleBackColor = true;
            this._checkBox07.CheckedChanged += new System.EventHandler(this._controlChanged);
            this._checkBox07.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Control_KeyDown);
            // 
            // _checkBox08
            // 
            this._checkBox08.Location = new System.Drawing.Point(266, 0);
            this._checkBox08.Margin = new System.Windows.Forms.Padding(0);
            this._checkBox08.Name = "_checkBox08";
            this._checkBox08.Size = new System.Drawing.Size(38, 17);
            this._checkBox08.TabIndex = 7;
            this._checkBox08.Text = "8";
            this._checkBox08.UseVisualStyleBackColor = true;
            this._checkBox08.CheckedChanged += new System.EventHandler(this._controlChanged);
            this._checkBox08.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Control_KeyDown);
            // 
            // _checkBox09
            // 
            this._checkBox09.Location = new System.Drawing.Point(304, 0);
            this._checkBox09.Margin = new System.Windows.Forms.Padding(0);
            this._checkBox09.Name = "_checkBox09";
            this._checkBox09.Size = new System.Drawing.Size(38, 17);
            this._checkBox09.TabIndex = 8;
            this._checkBox09.Text = "9";
            this._checkBox09.UseVisualStyleBackColor = true;
            this._checkBox09.CheckedChanged += new System.EventHandler(this._controlChanged);
            this._checkBox09.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Control_KeyDown);
            // 
            // _checkBox10
            // 
            this._checkBox10.Location = new System.Drawing.Point(342, 0);
            this._checkBox10.Margin = new System.Windows.Forms.Padding(0);
            this._checkBox10.Name = "_checkBox10";
            this._checkBox10.Size = new System.Drawing.Size(38, 17);
            this._checkBox10.TabIndex = 9;
            this._checkBox10.Text = "10";
            this._checkBox10.UseVisualStyleBackColor = true;
            this._checkBox10.CheckedChanged += new System.EventHandler(this._controlChanged);
            this._checkBox10.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Control_KeyDown);
            // 
            // _checkBox11
            // 
            this._checkBox11.Location = new System.Drawing.Point(380, 0);
            this._checkBox11.Margin = new System.Windows.Forms.Padding(0);
            this._checkBox11.Name = "_checkBox11";
            this._checkBox11.Size = new System.Drawing.Size(38, 17);
            this._checkBox11.TabIndex = 10;
            this._checkBox11.Text = "11";
            this._checkBox11.UseVisualStyleBackColor = true;
            this._checkBox11.CheckedChanged += new System.EventHandler(this._controlChanged);
            this._checkBox11.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Control_KeyDown);
            // 
            // _checkBox12
            // 
            this._checkBox12.Location = new System.Drawing.Point(418, 0);
            this._checkBox12.Margin = new System.Windows.Forms.Padding(0);
            this._checkBox12.Name = "_checkBox12";
            this._checkBox12.Size = new System.Drawing.Size(38, 17);
            this._checkBox12.TabIndex = 11;
            this._checkBox12.Text = "12";
            this._checkBox12.UseVisualStyleBackColor = true;
            this._checkBox12.CheckedChanged += new System.EventHandler(this._controlChanged);
            this._checkBox12.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Control_KeyDown);
            // 
            // _buttonSelectAll
            // 
            this._buttonSelectAll.Location = new System.Drawing.Point(44, 0);
            this._buttonSelectAll.Name = "_buttonSelectAll";
            this._buttonSelectAll.Size = new System.Drawing.Size(86, 20);
            this._buttonSelectAll.TabIndex = 3;
            this._buttonSelectAll.TabStop = false;
            this._buttonSelectAll.Text = "Alle auswählen";
            this._buttonSelectAll.UseVisualStyleBackColor = true;
            this._buttonSelectAll.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Control_KeyDown);
            this._buttonSelectAll.Click += new System.EventHandler(this._buttonSelectAll_Click);
            // 
            // _buttonSelectNone
            // 
            this._buttonSelectNone.Location = new System.Drawing.Point(136, 0);
            this._buttonSelectNone.Name = "_buttonSelectNone";
            this._buttonSelectNone.Size = new System.Drawing.Size(86, 20);
            this._buttonSelectNone.TabIndex = 1;
            this._buttonSelectNone.TabStop = false;
            this._buttonSelectNone.Text = "Alle abwählen";
            this._buttonSelectNone.UseVisualStyleBackColor = true;
            this._buttonSelectNone.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Control_KeyDown);
            this._buttonSelectNone.Click += new System.EventHandler(this._buttonSelectNone_Click);
            // 
            // ControlRecurringDates
            // 
            this.AutoCreateMenuForContext = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._buttonSelectNone);
            this.Controls.Add(this._buttonSelectAll);
            this.Controls.Add(this._flp);
            this.Controls.Add(this._numericUpDownDay);
            this.Name = "ControlRecurringDates";
            this.Size = new System.Drawing.Size(456, 41);
            ((System.ComponentModel.ISupportInitialize)(this._numericUpDownDay)).EndInit();
            this._flp.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
