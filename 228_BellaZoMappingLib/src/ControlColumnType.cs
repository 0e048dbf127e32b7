/*
 * A user control whose two radio buttons keep a nullable column type in step. Setting Selected
 * checks the matching button, and each resulting check change runs the shared handler. The handler
 * recomputes the value, passes it to SetContext and raises OnChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib
{
	/// <summary>
	/// Lets the user choose whether a column holds data or a formula.
	/// </summary>
	public class ControlColumnType : ControlStandard
	{
		/// <summary>
		/// Null means neither button is checked.
		/// </summary>
		private ColumnType? _type;
        private System.ComponentModel.Container components;
        private System.Windows.Forms.RadioButton _radioButtonFormula;
        private System.Windows.Forms.RadioButton _radioButtonData;

		public ControlColumnType()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		public ColumnType? Selected
		{
			get 
			{
				return _type;
			}
			set
			{
				// The value is stored before the buttons change, so the handler fired by those
				// changes already sees it.
				this._type = value;
				_radioButtonData.Checked = (this._type == ColumnType.Data);
				_radioButtonFormula.Checked = (this._type == ColumnType.Formula);
			}
		}

		private void _radioButtonDegreeX_CheckedChanged(object sender, System.EventArgs e)
		{
			// The unchecking event is skipped unless the value is null. Switching Data to Formula
			// therefore reports once, and clearing to null still reports.
			if ((sender as RadioButton).Checked || this.Selected == null)
			{
				if (_radioButtonData.Checked)
				{
					this._type = ColumnType.Data;
				}
				else if (_radioButtonFormula.Checked)
				{
					this._type = ColumnType.Formula;
				}
				else
				{
					this._type = null;
				}
				this.SetContext(this._type);
				OnChanged();
			}
		}

		public void Clear()
		{
			// Unchecking the checked button sends the handler down its null branch.
			this.Selected = null;
		}

		#region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._radioButtonFormula = new System.Windows.Forms.RadioButton();
            this._radioButtonData = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // _radioButtonFormula
            // 
            this._radioButtonFormula.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._radioButtonFormula.Location = new System.Drawing.Point(104, 0);
            this._radioButtonFormula.Name = "_radioButtonFormula";
            this._radioButtonFormula.Size = new System.Drawing.Size(104, 24);
            this._radioButtonFormula.TabIndex = 11;
            this._radioButtonFormula.Text = "Formel";
            this._radioButtonFormula.CheckedChanged += new System.EventHandler(this._radioButtonDegreeX_CheckedChanged);
            // 
            // _radioButtonData
            // 
            this._radioButtonData.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._radioButtonData.Location = new System.Drawing.Point(0, 0);
            this._radioButtonData.Name = "_radioButtonData";
            this._radioButtonData.Size = new System.Drawing.Size(104, 24);
            this._radioButtonData.TabIndex = 10;
            this._radioButtonData.Text = "Daten";
            this._radioButtonData.CheckedChanged += new System.EventHandler(this._radioButtonDegreeX_CheckedChanged);
            // 
            // ControlColumnType
            // 
            this.Controls.Add(this._radioButtonFormula);
            this.Controls.Add(this._radioButtonData);
            this.Name = "ControlColumnType";
            this.Size = new System.Drawing.Size(208, 24);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
