/*
 * Edits a decimal booking amount in one text box while the number itself lives in _value. With
 * focus the box shows the plain decimal; otherwise it shows the value formatted by the optional
 * unit. Typing parses the text back into _value, and programmatic writes go through UpdateText,
 * which turns off _handleEvents so they are not parsed again.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BellaZo.Base.Lib
{
	/// <summary>
	/// Kontrolle zur Eingabe eines Buchungsbetrages
	/// </summary>
	public class ControlAccountingAmount : BellaZo.MelnoFen.Lib.ControlStandard
	{
		private IAccountingUnit _unit;
		private decimal _value;

		#region  VISUAL COMPONENTS DESIGNER SUPPORT

		public ControlAccountingAmount() : base()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();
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
		// HINWEIS: Der folgende Prozeduraufruf ist für den Windows Form-Designer erforderlich
		// Auf einem Windows Form-Designer verändern. Verwenden Sie nicht den Code-Editor zur Bearbeitung.

		private System.Windows.Forms.TextBox _textBox;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._textBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			//
			//_textBox
			//
			this._textBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._textBox.Location = new System.Drawing.Point(0, 0);
			this._textBox.Name = "_textBox";
			this._textBox.Size = new System.Drawing.Size(125, 20);
			this._textBox.TabIndex = 0;
			this._textBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this._textBox.TextChanged += new System.EventHandler(this._textBox_TextChanged);
			this._textBox.Enter += new System.EventHandler(this._textBox_Enter);
			this._textBox.Leave += new System.EventHandler(this._textBox_Leave);
			//
			//ControlAccountingAmount
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 13.0F);
			this.ContextCategory = BellaZo.MelnoFen.Lib.ContextFunctionCategory.EditControl;
			this.Controls.Add(this._textBox);
			this.MinimumSize = new System.Drawing.Size(0, 20);
			this.Name = "ControlAccountingAmount";
			this.Size = new System.Drawing.Size(125, 23);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private bool _allowInvalidInput = true;
		public bool AllowInvalidInput
		{
			get
			{
				return _allowInvalidInput;
			}

			set
			{
				_allowInvalidInput = value;
			}
		}

		public bool ReadOnly
		{
			get
			{
				return _textBox.ReadOnly;
			}

			set
			{
				_textBox.ReadOnly = value;
			}
		}

		public IAccountingUnit Unit
		{
			get
			{
				return _unit;
			}

			set
			{
				_unit = value;
				// Unit formatting is skipped while the box has focus so the text being edited
				// keeps the plain number.
				UpdateText(!_textBox.Focused);
			}
		}

		public decimal Value
		{
			get
			{
				return _value;
			}

			set
			{
				_value = value;
				UpdateText(!_textBox.Focused);
				OnChanged();
			}
		}

		private void _textBox_Enter(object sender, System.EventArgs e)
		{
			// Swaps the formatted text for the plain number to edit, unless the box is read-only.
			if (!_textBox.ReadOnly)
				_textBox.Text = _value.ToString();
		}

		private void _textBox_Leave(object sender, System.EventArgs e)
		{
			UpdateText(true);
		}

		private void _textBox_TextChanged(object sender, System.EventArgs e)
		{
			if (!_handleEvents)
				return;
			// A successful parse stores and notifies; failed text sets 0 and notifies only when
			// invalid input is allowed, otherwise the last valid value stays silently.
			var ret = Parse(_textBox.Text);
			if (ret.HasValue)
			{
				_value = ret.Value;
				OnChanged();
			}
			else if (_allowInvalidInput)
			{
				_value = 0;
				OnChanged();
			}
		}

		private decimal? Parse(string text)
		{
			try
			{
				// Any exception from either parser yields null.
				return _unit != null ? _unit.Parse(text, false) : decimal.Parse(text);
			}
			catch (Exception)
			{
				return null;
			}
		}

		private void UpdateText(bool includeabbreviation)
		{
			_handleEvents = false;
			if (includeabbreviation && _unit != null)
			{
				_textBox.Text = _unit.ToString(_value);
			}
			else
			{
				_textBox.Text = _value.ToString();
			}
			_handleEvents = true;
		}

		private bool _handleEvents = true;
	}
}
