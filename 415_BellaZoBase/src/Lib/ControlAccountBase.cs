/*
 * A user control that shows the bound account's text in a header above a splitter and a fill panel
 * for subclasses to populate. Setting Account updates the header, and setting Selected raises
 * Changed. Add only checks its argument and stores nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace BellaZo.Base.Lib
{
	/// <summary>
	/// ControlAccountBase の概要の説明です。
	/// </summary>
	public class ControlAccountBase : UserControl
	{
		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private Panel _panelTop;
		private Label _labelTop;
		protected Panel _panelBottom;
		private Splitter _splitterH;

		private IAccount _account;
		private AccountingRowAccount _selected;

		/// <summary> 
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード 
		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this._panelTop = new System.Windows.Forms.Panel();
			this._labelTop = new System.Windows.Forms.Label();
			this._splitterH = new System.Windows.Forms.Splitter();
			this._panelBottom = new System.Windows.Forms.Panel();
			this._panelTop.SuspendLayout();
			this.SuspendLayout();
			// 
			// _panelTop
			// 
			this._panelTop.Controls.Add(this._labelTop);
			this._panelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this._panelTop.Location = new System.Drawing.Point(0, 0);
			this._panelTop.Name = "_panelTop";
			this._panelTop.Size = new System.Drawing.Size(360, 50);
			this._panelTop.TabIndex = 0;
			// 
			// _labelTop
			// 
			this._labelTop.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this._labelTop.Dock = System.Windows.Forms.DockStyle.Fill;
			this._labelTop.Location = new System.Drawing.Point(0, 0);
			this._labelTop.Name = "_labelTop";
			this._labelTop.Size = new System.Drawing.Size(360, 50);
			this._labelTop.TabIndex = 0;
			this._labelTop.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// _splitterH
			// 
			this._splitterH.BackColor = System.Drawing.SystemColors.ControlDark;
			this._splitterH.Dock = System.Windows.Forms.DockStyle.Top;
			this._splitterH.Location = new System.Drawing.Point(0, 50);
			this._splitterH.Name = "_splitterH";
			this._splitterH.Size = new System.Drawing.Size(360, 2);
			this._splitterH.TabIndex = 1;
			this._splitterH.TabStop = false;
			// 
			// _panelBottom
			// 
			this._panelBottom.Dock = System.Windows.Forms.DockStyle.Fill;
			this._panelBottom.Location = new System.Drawing.Point(0, 52);
			this._panelBottom.Name = "_panelBottom";
			this._panelBottom.Size = new System.Drawing.Size(360, 98);
			this._panelBottom.TabIndex = 2;
			// 
			// ControlAccountBase
			// 
			this.Controls.Add(this._panelBottom);
			this.Controls.Add(this._splitterH);
			this.Controls.Add(this._panelTop);
			this.Name = "ControlAccountBase";
			this.Size = new System.Drawing.Size(360, 150);
			this._panelTop.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public event System.EventHandler Changed;

		public ControlAccountBase()
		{
			// この呼び出しは Windows.Forms フォーム デザイナで必要です。
			InitializeComponent();
		}

		public IAccount Account
		{
			get
			{
				return _account;
			}
			set
			{
				_account = value;
				// A null account is stored first and then throws here, so the field can end up
				// null even though the header is unchanged.
				_labelTop.Text = _account.ToString();
			}
		}

		public virtual AccountingRowAccount Selected
		{
			get
			{
				return _selected;
			}
			protected set
			{
				_selected = value;
				// Changed fires on every assignment, including reassigning the same row.
				OnChanged();
			}
		}

		public virtual void Add( AccountingRowAccount rowAccount )
		{
			if( rowAccount == null )
			{
				throw new ArgumentNullException( "rowAccount" );
			}
			// Rows whose Account is not the one bound to this control are rejected.
			if( rowAccount.Account != _account )
			{
				throw new ArgumentException( "rowAccount" );
			}
		}

		private void OnChanged()
		{
			// With no subscribers this does nothing.
			if( Changed != null )
			{
				Changed( this, EventArgs.Empty );
			}
		}
	}
}
