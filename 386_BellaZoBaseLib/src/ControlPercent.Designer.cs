using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BellaZo.Base.Lib
{
public partial class ControlPercent
{
	/*
	**	Components
	*/
	private IContainer				components;

	private RadioButton				_radioButtonSplit;
	private RadioButton				_radioButtonSource;
	private	FlowLayoutPanel			_flowLayoutPanel;

	/*
	**	Component Designer
	*/
	private void					InitializeComponent()
		{
		this._radioButtonSplit = new System.Windows.Forms.RadioButton();
		this._radioButtonSource = new System.Windows.Forms.RadioButton();
		this._flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
		this._flowLayoutPanel.SuspendLayout();
		this.SuspendLayout();
		// 
		// _radioButtonSplit
		// 
		this._radioButtonSplit.Checked = true;
		this._radioButtonSplit.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this._radioButtonSplit.Location = new System.Drawing.Point(138, 0);
		this._radioButtonSplit.Margin = new System.Windows.Forms.Padding(0);
		this._radioButtonSplit.Name = "_radioButtonSplit";
		this._radioButtonSplit.Size = new System.Drawing.Size(104, 24);
		this._radioButtonSplit.TabIndex = 3;
		this._radioButtonSplit.TabStop = true;
		this._radioButtonSplit.Text = "Prozentsatzkonto";
		this._radioButtonSplit.CheckedChanged += new System.EventHandler(this._radioButtonSplit_CheckedChanged);
		// 
		// _radioButtonSource
		// 
		this._radioButtonSource.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this._radioButtonSource.Location = new System.Drawing.Point(0, 0);
		this._radioButtonSource.Margin = new System.Windows.Forms.Padding(0);
		this._radioButtonSource.Name = "_radioButtonSource";
		this._radioButtonSource.Size = new System.Drawing.Size(138, 24);
		this._radioButtonSource.TabIndex = 2;
		this._radioButtonSource.Text = "Bemessungsgrundlage";
		this._radioButtonSource.CheckedChanged += new System.EventHandler(this._radioButtonSource_CheckedChanged);
		// 
		// _flowLayoutPanel
		// 
		this._flowLayoutPanel.Controls.Add(this._radioButtonSource);
		this._flowLayoutPanel.Controls.Add(this._radioButtonSplit);
		this._flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
		this._flowLayoutPanel.Location = new System.Drawing.Point(0, 0);
		this._flowLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
		this._flowLayoutPanel.Name = "_flowLayoutPanel";
		this._flowLayoutPanel.Size = new System.Drawing.Size(300, 24);
		this._flowLayoutPanel.TabIndex = 1;
		this._flowLayoutPanel.WrapContents = false;
		// 
		// ControlPercent
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this._flowLayoutPanel);
		this.Name = "ControlPercent";
		this.Size = new System.Drawing.Size(300, 24);
		this._flowLayoutPanel.ResumeLayout(false);
		this.ResumeLayout(false);
		}
	}
}
