/*
 * Lets the user pick one of three account degrees with radio buttons and exposes the choice as
 * Degree. The first, second and third button stand for Double, Internal and OpenItem, and none
 * checked reads back as Undefined. Each Show flag hides one button and reruns the layout so the
 * visible buttons pack to the left. The two shared handlers serve all three buttons: one raises
 * change notifications, the other moves focus on digit keys.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BellaZo.Base.Lib
{
	/// <summary>
	/// Kontrolle zur Festlegung der Kontenstufenart
	/// </summary>
	public class ControlAccountDegree : BellaZo.MelnoFen.Lib.ControlStandard
	{
		#region  VISUAL COMPONENTS DESIGNER SUPPORT

		public ControlAccountDegree() : base()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();
			// Runs after InitializeComponent so the packed positions replace those loaded from
			// resources; with every flag at its default true the buttons sit at 0, 104 and 208.
			Arrange();
		}

		// Die Komponente überschreibt den Löschvorgang zum Bereinigen der Komponentenliste.
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		// Für den Windows Form-Designer erforderlich
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.RadioButton _radioButtonDegree3;
		private System.Windows.Forms.RadioButton _radioButtonDegree2;
		private System.Windows.Forms.RadioButton _radioButtonDegree1;

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlAccountDegree));
			this._radioButtonDegree3 = new System.Windows.Forms.RadioButton();
			this._radioButtonDegree2 = new System.Windows.Forms.RadioButton();
			this._radioButtonDegree1 = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			//
			//_radioButtonDegree3
			//
			resources.ApplyResources(this._radioButtonDegree3, "_radioButtonDegree3");
			this._radioButtonDegree3.Name = "_radioButtonDegree3";
			this._radioButtonDegree3.CheckedChanged += new System.EventHandler(this.RadioButtonDegreeX_CheckedChanged);
			this._radioButtonDegree3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RadioButtonDegreeX_KeyDown);
			//
			//_radioButtonDegree2
			//
			resources.ApplyResources(this._radioButtonDegree2, "_radioButtonDegree2");
			this._radioButtonDegree2.Name = "_radioButtonDegree2";
			this._radioButtonDegree2.CheckedChanged += new System.EventHandler(this.RadioButtonDegreeX_CheckedChanged);
			this._radioButtonDegree2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RadioButtonDegreeX_KeyDown);
			//
			//_radioButtonDegree1
			//
			resources.ApplyResources(this._radioButtonDegree1, "_radioButtonDegree1");
			this._radioButtonDegree1.Name = "_radioButtonDegree1";
			this._radioButtonDegree1.CheckedChanged += new System.EventHandler(this.RadioButtonDegreeX_CheckedChanged);
			this._radioButtonDegree1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RadioButtonDegreeX_KeyDown);
			//
			//ControlAccountDegree
			//
			this.AutoCreateMenuForContext = false;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this._radioButtonDegree3);
			this.Controls.Add(this._radioButtonDegree2);
			this.Controls.Add(this._radioButtonDegree1);
			this.Name = "ControlAccountDegree";
			this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// Kontenart / Darf nicht auf Undefined gesetzt werden!
		/// </summary>
		[System.ComponentModel.DefaultValue(AccountDegree.Undefined)]
		public AccountDegree Degree
		{
			get
			{
				if (_radioButtonDegree1.Checked)
					return AccountDegree.Double;
				if (_radioButtonDegree2.Checked)
					return AccountDegree.Internal;
				if (_radioButtonDegree3.Checked)
					return AccountDegree.OpenItem;
				return AccountDegree.Undefined;
			}

			set
			{
				// Each button is set to whether it matches the value, so Undefined, or any other
				// value, clears all three.
				_radioButtonDegree1.Checked = (value == AccountDegree.Double);
				_radioButtonDegree2.Checked = (value == AccountDegree.Internal);
				_radioButtonDegree3.Checked = (value == AccountDegree.OpenItem);
			}
		}

		[System.ComponentModel.DefaultValue("false")]
		public bool ReadOnly
		{
			get
			{
				// Only the first button is read; the setter keeps all three in step.
				return !(_radioButtonDegree1.Enabled);
			}

			set
			{
				_radioButtonDegree1.Enabled = !value;
				_radioButtonDegree2.Enabled = !value;
				_radioButtonDegree3.Enabled = !value;
			}
		}

		private bool _showItemDegree = true;
		[System.ComponentModel.Description("Legt fest, ob die Postenkontenstufe angezeigt wird"), System.ComponentModel.Category("Appearance"), System.ComponentModel.DefaultValue("true")]
		public bool ShowItemDegree
		{
			get
			{
				return _showItemDegree;
			}

			set
			{
				_showItemDegree = value;
				UpdateVisibility();
			}
		}

		private bool _showMainDegree = true;
		[System.ComponentModel.Description("Legt fest, ob die Kontostufe 3 angezeigt wird"), System.ComponentModel.Category("Appearance"), System.ComponentModel.DefaultValue("true")]
		public bool ShowMainDegree
		{
			get
			{
				return _showMainDegree;
			}

			set
			{
				_showMainDegree = value;
				UpdateVisibility();
			}
		}

		private bool _showSecondaryDegree = true;
		[System.ComponentModel.Description("Legt fest, ob die Nebenkontenstufe angezeigt wird"), System.ComponentModel.Category("Appearance"), System.ComponentModel.DefaultValue("true")]
		public bool ShowSecondaryDegree
		{
			get
			{
				return _showSecondaryDegree;
			}

			set
			{
				_showSecondaryDegree = value;
				UpdateVisibility();
			}
		}

		private void RadioButtonDegreeX_CheckedChanged(System.Object sender, System.EventArgs e)
		{
			// Notifies when the sender became checked, or when no button is left checked after an
			// uncheck, as when Degree is set to Undefined.
			if (((System.Windows.Forms.RadioButton)sender).Checked || Degree == AccountDegree.Undefined)
			{
				OnPropertyChanged("Degree");
				OnChanged();
			}
		}

		private void RadioButtonDegreeX_KeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				// Digit keys 3, 4 and 5 move focus to the first, second and third button; other
				// keys go to the control's own key handling.
				case Keys.D3:
					_radioButtonDegree1.Focus();
					break;
				case Keys.D4:
					_radioButtonDegree2.Focus();
					break;
				case Keys.D5:
					_radioButtonDegree3.Focus();
					break;
				default:
					this.OnKeyDown(e);
					break;
			}
		}

		private void Arrange()
		{
			// Visible buttons go left to right in 104-pixel steps from 0, skipping hidden ones;
			// with the main degree hidden, the second button lands at 0 and the third at 104.
			int left = 0;
			if (_showMainDegree)
			{
				_radioButtonDegree1.Left = left;
				left += 104;
			}
			if (_showSecondaryDegree)
			{
				_radioButtonDegree2.Left = left;
				left += 104;
			}
			if (_showItemDegree)
			{
				_radioButtonDegree3.Left = left;
			}
		}

		private void UpdateVisibility()
		{
			_radioButtonDegree1.Visible = _showMainDegree;
			_radioButtonDegree2.Visible = _showSecondaryDegree;
			_radioButtonDegree3.Visible = _showItemDegree;
			Arrange();
		}
	}
}
