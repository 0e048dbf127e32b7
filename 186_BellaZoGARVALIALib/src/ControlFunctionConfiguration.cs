/*
 * Edits one function configuration through a combo box of plugin working functions, a read-only
 * description box and a name box. The combo's ReadOnly flag holds the mode. In create mode,
 * FunctionConfiguration is built on demand from the entered name and function. Assigning
 * FunctionConfiguration switches to edit mode and loads its stored values. Add must list the
 * functions before a configuration is assigned, because loading looks up the stored function among
 * the combo's items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.GARVALIA.Lib.Properties;

namespace BellaZo.GARVALIA.Lib
{
	public class ControlFunctionConfiguration : ControlStandard
	{
		IContainer components;
		IFunctionConfiguration _functionConfiguration;
		/// <summary>
		/// When false, name and combo changes raise no Changed event. Add and InitializeControl
		/// clear it while filling fields and restore it in a finally block, so an exception cannot
		/// leave notifications muted.
		/// </summary>
		bool _handleControlChangedEvent = true;
		Panel _panel0;
		Label _labelWorkingFunction;
		Label _labelPluginFunctionDescription;
		ComboBoxMelnoFen _comboBoxMelnoFenWorkingFunction;
		TextBox _textBoxWorkingFunctionDescription;
		TextBox _textBoxWorkingName;
		Label _labelWorkingName;

		public ControlFunctionConfiguration() : base()
		{
			this.InitializeComponent();
			_comboBoxMelnoFenWorkingFunction.Enter += new EventHandler(ComboBoxMelnoFenWorkingFunction_Enter);
			_comboBoxMelnoFenWorkingFunction.Changed += new EventHandler(ComboBoxMelnoFenWorkingFunction_Changed);
			_textBoxWorkingName.TextChanged += new EventHandler(TextBoxWorkingName_TextChanged);
		}

		#region Properties

		/// <summary>
		/// Passed to configurations built in create mode; in edit mode it is copied from the
		/// assigned configuration.
		/// </summary>
		public IAccountConfiguration AccountConfiguration { private get; set; }

		public IFunctionConfiguration FunctionConfiguration
		{
			get
			{
				// In create mode the configuration is made on the first read after both name and
				// function are present, then cached. Later selection changes do not rebuild it;
				// only Clear drops it.
				if (this.IsModeCreate)
				{
					if (_functionConfiguration == null)
					{
						if (this.IsWorkingNameAssigned && this.IsWorkingFunctionAssigned)
						{
							_functionConfiguration = new FunctionConfiguration(this.AccountConfiguration, this.WorkingFunction);
						}
					}
				}
				return _functionConfiguration;
			}
			set
			{
				if (_functionConfiguration != value)
				{
                    _functionConfiguration = value;
					// Locking the combo enters edit mode, so an existing configuration's function
					// cannot be switched here.
					_comboBoxMelnoFenWorkingFunction.ReadOnly = true;
					this.AccountConfiguration = this.FunctionConfiguration.AccountConfiguration;
					this.InitializeControl();
				}
			}
		}

		bool IsModeCreate
		{
			get
			{
				return !_comboBoxMelnoFenWorkingFunction.ReadOnly;
			}
		}
		
		public bool IsWorkingFunctionAssigned
		{
			get
			{
				return _comboBoxMelnoFenWorkingFunction.Selected != null;
			}
		}

		bool IsWorkingFunctionAvaiable
		{
			get
			{
				return this.FunctionConfiguration != null && _comboBoxMelnoFenWorkingFunction.GetValues<PluginWorkingFunction>().Any(p => p.PluginId == this.FunctionConfiguration.WorkingFunction.PluginId);
			}
		}

		public bool IsWorkingNameAssigned
		{
			get
			{
				return !string.IsNullOrEmpty(_textBoxWorkingName.Text.Trim());
			}
		}

		public override bool Modified
		{
			get
			{
				// In create mode any entry counts as a change. In edit mode the trimmed name is
				// compared, so " A " against a stored "A" is unchanged, while a cleared or
				// different plugin counts as a change.
				return this.IsModeCreate ? this.IsWorkingNameAssigned || this.IsWorkingFunctionAssigned :
                    _textBoxWorkingName.Text.Trim() != this.FunctionConfiguration.Name || this.WorkingFunction == null || this.WorkingFunction.PluginId != this.FunctionConfiguration.WorkingFunction.PluginId;
			}
		}

		public override bool Savable
		{
			get
			{
				return this.Modified && this.IsWorkingNameAssigned && this.IsWorkingFunctionAssigned;
			}
		}

		public FunctionConfigurationData ValueFunctionConfigurationData
		{
			get
			{
				// In create mode FunctionConfiguration is still null until both name and function
				// are filled.
				return new FunctionConfigurationData(this.FunctionConfiguration, _textBoxWorkingName.Text.Trim());
			}
		}
		
		PluginWorkingFunction WorkingFunction
		{
			get
			{
				return this.IsWorkingFunctionAssigned ? (PluginWorkingFunction)_comboBoxMelnoFenWorkingFunction.Selected : null;
			}
		}

		#endregion   // Properties
		#region Event Handlers

		void ComboBoxMelnoFenWorkingFunction_Changed(object sender, EventArgs e)
		{
			if (this.IsWorkingFunctionAssigned)
			{
				// A name the user already typed is kept; only an empty name takes the function's
				// own name.
				if (string.IsNullOrEmpty(_textBoxWorkingName.Text.Trim()))
				{
					_textBoxWorkingName.Text = this.WorkingFunction.Name;
				}
				_textBoxWorkingFunctionDescription.Text = this.WorkingFunction.Description;
			}
			this.ControlChanged();
		}

		void ComboBoxMelnoFenWorkingFunction_Enter(object sender, EventArgs e)
		{
			if (!_comboBoxMelnoFenWorkingFunction.ReadOnly)
			{
				_comboBoxMelnoFenWorkingFunction.DroppedDown = true;
			}
		}

		void TextBoxWorkingName_TextChanged(object sender, EventArgs e)
		{
			if (_handleControlChangedEvent)
			{
				this.OnChanged();
			}
		}

		#endregion   // Event Handlers
		#region Methods
		
		public void Add(IEnumerable<IPluginWorkingFunction> workingFunctions)
		{
			_handleControlChangedEvent = false;
			try
			{
				foreach (IPluginWorkingFunction workingFunction in workingFunctions)
				{
					_comboBoxMelnoFenWorkingFunction.Add(workingFunction, workingFunction.Name);
				}
			}
			finally
			{
				_handleControlChangedEvent = true;
			}
		}

		void ControlChanged()
		{ 
			if (_handleControlChangedEvent)
			{
				OnChanged();
			}
		}

		public override void Clear()
		{
			_textBoxWorkingName.Text = string.Empty;
			_comboBoxMelnoFenWorkingFunction.SelectedIndex = -1;
			// Edit mode reloads the stored values rather than leaving the fields empty. Create
			// mode drops the cached configuration so the getter builds a fresh one from new input.
			if (!this.IsModeCreate)
			{
				this.InitializeControl();
			}
			else
			{
				_functionConfiguration = null;
			}
		}

        void InitializeControl()
		{
			_handleControlChangedEvent = false;
			try
			{
				// Needs Add to have listed a function with the same PluginId; otherwise it throws
				// with the stored function's name and id in the message.
				if (!IsWorkingFunctionAvaiable)
				{
					throw new NotImplementedException(string.Format(BellaZo.GARVALIA.Lib.Properties.Resources.MessageMissingWorkingFunction, this.FunctionConfiguration.WorkingFunction.Name + " = " + this.FunctionConfiguration.WorkingFunction.PluginId));
				}
				_comboBoxMelnoFenWorkingFunction.Selected = _comboBoxMelnoFenWorkingFunction.GetValues<PluginWorkingFunction>().First(p => p.PluginId == this.FunctionConfiguration.WorkingFunction.PluginId);
				_textBoxWorkingName.Text = this.FunctionConfiguration.Name;
				_textBoxWorkingFunctionDescription.Text = this.FunctionConfiguration.WorkingFunction.Description;
			}
			finally
			{
				_handleControlChangedEvent = true;
			}
		}

		#endregion // Methods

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

		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._panel0 = new System.Windows.Forms.Panel();
			this._textBoxWorkingName = new System.Windows.Forms.TextBox();
			this._labelWorkingName = new System.Windows.Forms.Label();
			this._textBoxWorkingFunctionDescription = new System.Windows.Forms.TextBox();
			this._labelPluginFunctionDescription = new System.Windows.Forms.Label();
			this._comboBoxMelnoFenWorkingFunction = new MelnoFen.Lib.ComboBoxMelnoFen();
			this._labelWorkingFunction = new System.Windows.Forms.Label();
			this._panel0.SuspendLayout();
			this.SuspendLayout();
			// 
			// _panel0
			// 
			this._panel0.Controls.Add(this._textBoxWorkingName);
			this._panel0.Controls.Add(this._labelWorkingName);
			this._panel0.Controls.Add(this._textBoxWorkingFunctionDescription);
			this._panel0.Controls.Add(this._labelPluginFunctionDescription);
			this._panel0.Controls.Add(this._comboBoxMelnoFenWorkingFunction);
			this._panel0.Controls.Add(this._labelWorkingFunction);
			this._panel0.Dock = System.Windows.Forms.DockStyle.Fill;
			this._panel0.Location = new System.Drawing.Point(0, 0);
			this._panel0.Name = "_panel0";
			this._panel0.Size = new System.Drawing.Size(490, 155);
			this._panel0.TabIndex = 0;
			// 
			// _textBoxWorkingName
			// 
			this._textBoxWorkingName.BackColor = System.Drawing.SystemColors.Window;
			this._textBoxWorkingName.Location = new System.Drawing.Point(104, 130);
			this._textBoxWorkingName.MaxLength = 100;
			this._textBoxWorkingName.Name = "_textBoxWorkingName";
			this._textBoxWorkingName.Size = new System.Drawing.Size(386, 20);
			this._textBoxWorkingName.TabIndex = 6;
			// 
			// _labelWorkingName
			// 
			this._labelWorkingName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._labelWorkingName.Location = new System.Drawing.Point(0, 130);
			this._labelWorkingName.Name = "_labelWorkingName";
			this._labelWorkingName.Size = new System.Drawing.Size(104, 20);
			this._labelWorkingName.TabIndex = 5;
			this._labelWorkingName.Text = "N&ame:";
			this._labelWorkingName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _textBoxWorkingFunctionDescription
			// 
			this._textBoxWorkingFunctionDescription.BackColor = System.Drawing.SystemColors.Window;
			this._textBoxWorkingFunctionDescription.Location = new System.Drawing.Point(104, 24);
			this._textBoxWorkingFunctionDescription.MaxLength = 100;
			this._textBoxWorkingFunctionDescription.Multiline = true;
			this._textBoxWorkingFunctionDescription.Name = "_textBoxWorkingFunctionDescription";
			this._textBoxWorkingFunctionDescription.ReadOnly = true;
			this._textBoxWorkingFunctionDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this._textBoxWorkingFunctionDescription.Size = new System.Drawing.Size(386, 102);
			this._textBoxWorkingFunctionDescription.TabIndex = 4;
			this._textBoxWorkingFunctionDescription.TabStop = false;
			// 
			// _labelPluginFunctionDescription
			// 
			this._labelPluginFunctionDescription.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._labelPluginFunctionDescription.Location = new System.Drawing.Point(0, 24);
			this._labelPluginFunctionDescription.Name = "_labelPluginFunctionDescription";
			this._labelPluginFunctionDescription.Size = new System.Drawing.Size(104, 20);
			this._labelPluginFunctionDescription.TabIndex = 3;
			this._labelPluginFunctionDescription.Text = "Beschreibung:";
			this._labelPluginFunctionDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _comboBoxMelnoFenWorkingFunction
			// 
			this._comboBoxMelnoFenWorkingFunction.Alignments = new C1.Win.C1List.AlignHorzEnum[] {
        C1.Win.C1List.AlignHorzEnum.Left};
			this._comboBoxMelnoFenWorkingFunction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this._comboBoxMelnoFenWorkingFunction.Captions = new string[] {
        "Funktionalität"};
			this._comboBoxMelnoFenWorkingFunction.DisplayLimit = 0;
			this._comboBoxMelnoFenWorkingFunction.DropDownWidth = 384;
			this._comboBoxMelnoFenWorkingFunction.Location = new System.Drawing.Point(104, 0);
			this._comboBoxMelnoFenWorkingFunction.Name = "_comboBoxMelnoFenWorkingFunction";
			this._comboBoxMelnoFenWorkingFunction.SelectedIndex = -1;
			this._comboBoxMelnoFenWorkingFunction.Size = new System.Drawing.Size(386, 21);
			this._comboBoxMelnoFenWorkingFunction.TabIndex = 2;
			this._comboBoxMelnoFenWorkingFunction.Widths = new int[] {
        100};
			this._comboBoxMelnoFenWorkingFunction.Changed += new System.EventHandler(this.ComboBoxMelnoFenWorkingFunction_Changed);
			this._comboBoxMelnoFenWorkingFunction.Enter += new System.EventHandler(this.ComboBoxMelnoFenWorkingFunction_Enter);
			// 
			// _labelWorkingFunction
			// 
			this._labelWorkingFunction.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._labelWorkingFunction.Location = new System.Drawing.Point(0, 0);
			this._labelWorkingFunction.Name = "_labelWorkingFunction";
			this._labelWorkingFunction.Size = new System.Drawing.Size(104, 20);
			this._labelWorkingFunction.TabIndex = 1;
			this._labelWorkingFunction.Text = "Funktion:";
			this._labelWorkingFunction.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ControlFunctionConfiguration
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._panel0);
			this.Name = "ControlFunctionConfiguration";
			this.Size = new System.Drawing.Size(490, 155);
			this._panel0.ResumeLayout(false);
			this._panel0.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
