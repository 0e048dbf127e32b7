/*
 * Provides an editor for a number, a name, a description and optional tags, arranged in a table
 * layout panel. Changes in each child control are passed on as this control's own Display…Changed
 * events and as property-change notifications, and each notification also raises Changed. Set
 * fills the fields from a number/name/description object, Clear empties them all, and IsSufficient
 * checks that number and name are filled. The tags box is read-only, so tags are set only through
 * DisplayTags, and the edit button raises DemandEditTags for the host to handle.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
	[Obsolete]
	public partial class ControlNumberNameDescription : ControlStandard
	{
		private System.ComponentModel.IContainer components;
		private ControlNumber _controlNumber;
		private TextBox _textBoxDescription;
		private Label _labelDescription;
		private TextBox _textBoxName;
		private Label _labelName;
		private Label _labelNumber;
		private TableLayoutPanel _tableLayoutPanel;
		private Label _labelNumberExtension;
		private TextBox _textBoxTags;
		private Label _labelTags;
		private Button _buttonEditTags;
		/// <summary>
		/// Width of the layout's second column (index 1), which holds the number control; a
		/// NumberMaxLength of 32 doubles it to 192, and any other length uses 96.
		/// </summary>
		private const int _COLUMN_2_DEFAULT_WIDTH = 96;

		public event EventHandler DemandEditTags;

		public event EventHandler DisplayDescriptionChanged;

		public event EventHandler DisplayNameChanged;

		public event EventHandler DisplayNumberChanged;

		public ControlNumberNameDescription()
		{
			this.InitializeComponent();

			// Setting AllowTags to false hides the tags row at construction, so by default only
			// number, name and description are shown.
			AllowTags = false;
			_textBoxTags.ReadOnly = true;

			// Every property-change notification also raises Changed, because OnPropertyChanged is
			// overridden further down to call OnChanged as well.
			// A binding (Mono's) learns of a change of a property only through its event
			// <Property>Changed, raised first so that the source is current when Changed is.
			_controlNumber.Changed += (a, b) => { DisplayNumberChanged?.Invoke(this, EventArgs.Empty); OnPropertyChanged("DisplayNumber"); };
			_textBoxName.TextChanged += (a, b) => { DisplayNameChanged?.Invoke(this, EventArgs.Empty); OnPropertyChanged("DisplayName"); };
			_textBoxDescription.TextChanged += (a, b) => { DisplayDescriptionChanged?.Invoke(this, EventArgs.Empty); OnPropertyChanged("DisplayDescription"); };
			_textBoxTags.TextChanged += (a, b) => OnPropertyChanged("DisplayTags");

			// The tags box gets no Enter handler because it is read-only.
			_controlNumber.KeyDown += TextBoxX_KeyDown;
			_textBoxName.KeyDown += TextBoxX_KeyDown;
			_textBoxDescription.KeyDown += TextBoxX_KeyDown;

			_buttonEditTags.Click += ButtonEditTags_Click;
			_textBoxName.MouseDown += TextBoxName_MouseDown;
		}

		#region Properties

		[DefaultValue(false),
		Category("Behavior")]
		public bool AllowTags
		{
			get
			{
				return _allowTags;
			}
			set
			{
				_allowTags = value;

				_textBoxTags.Visible = value;
				// Hides or shows the whole tags row in the layout, not just the text box, so the
				// control does not keep an empty row.
				_tableLayoutPanel.SetRowVisible(_textBoxTags, value, 24);
			}
		}
		private bool _allowTags;

		[Category("Data"),
		DefaultValue("Nummer")]
		public string CaptionNumber
		{
			get { return _labelNumber.Text; }
			set { _labelNumber.Text = value; }
		}

		public string DescriptionTagsIncluded
		{
			get
			{
				// Tags count only when tags are allowed and contain non-blank text; otherwise only
				// the trimmed description is returned.
				if (!AllowTags || DisplayTags.IsNullOrWhiteSpace())
				{
					return DisplayDescription;
				}
				else
				{
					// The tags text is trimmed here although DisplayTags returns it untrimmed; for
					// example, description "Miete" with tags " a b " gives "Miete" + TagToken +
					// TagTokenSeparator + "a b".
					return DisplayDescription + MelnoFen.Lib.Properties.Resources.TagToken + MelnoFen.Lib.Properties.Resources.TagTokenSeparator + _textBoxTags.Text.Trim();
				}
			}
		}

		[Category("Data"),
		DefaultValue("")]
		public string DisplayDescription
		{
			// The getter trims and the setter stores the text unchanged, so setting " x " and
			// reading it back gives "x".
			get { return _textBoxDescription.Text.Trim(); }
			set { _textBoxDescription.Text = value; }
		}

		[Category("Data"),
		DefaultValue("")]
		public string DisplayName
		{
			get { return _textBoxName.Text.Trim(); }
			set { _textBoxName.Text = value; }
		}

		[Category("Data"),
		DefaultValue("")]
		public string DisplayNumber
		{
			get { return _controlNumber.Value; }
			set { _controlNumber.Value = value; }
		}

		[Category("Data"),
		DefaultValue("")]
		public string DisplayTags
		{
			get { return _textBoxTags.Text; }
			set { _textBoxTags.Text = value; }
		}

		public int Id
		{
			// This property can only be written, and it overwrites NumberExtension; for example,
			// Id = 42 shows "   Id: 42" next to the number.
			set { _labelNumberExtension.Text = "   Id: " + value.ToString(); }
		}

		[DefaultValue("")]
		public string NumberExtension
		{
			get { return _labelNumberExtension.Text; }
			set { _labelNumberExtension.Text = value; }
		}

		[DefaultValue(32767)]
		public int DescriptionMaxLength
		{
			get { return _textBoxDescription.MaxLength; }
			set { _textBoxDescription.MaxLength = value; }
		}

		[DefaultValue(22)]
		public int NumberMaxLength
		{
			get { return _controlNumber.MaxLength; }
			set
			{ 
				_controlNumber.MaxLength = value;
				// Keeps the number column wide enough for the new maximum length.
				SetColumnWidthColumn2();
			}
		}

		[DefaultValue(false)]
		public virtual bool ReadOnly
		{
			// Reads only the name box; the setter keeps all three editable fields in step.
			get { return _textBoxName.ReadOnly; }
			set
			{
				_controlNumber.ReadOnly = value;
				_textBoxName.ReadOnly = value;
				_textBoxDescription.ReadOnly = value;
				// The tags button is enabled exactly when the fields are editable.
				_buttonEditTags.Enabled = !_controlNumber.ReadOnly;
			}
		}

		[Category("Behavior")]
		public bool UseEnterAsTab { get; set; }

		#endregion	//	Properties

		public void Clear()
		{
			_controlNumber.Clear();
			_textBoxName.Clear();
			_textBoxDescription.Clear();
			_textBoxTags.Clear();
		}

		public bool IsSufficient()
		{
			return !DisplayNumber.IsNullOrWhiteSpace() && !DisplayName.IsNullOrWhiteSpace();
		}

		public void Set(INumberNameDescriptionObject obj)
		{
			Condition.ArgumentIsNotNull(obj, "obj");

			DisplayNumber = obj.Number;
			DisplayName = obj.Name;
			DisplayDescription = obj.Description;

			// Id is set only for objects that also implement IIdObject; otherwise the extension
			// label keeps its earlier text. Tags are not touched by Set.
			IIdObject idObject = obj as IIdObject;
			if (idObject != null)
			{
				this.Id = idObject.Id;
			}
		}

		protected override void OnPropertyChanged(string property)
		{
			base.OnPropertyChanged(property);
			// Every property notification, including those from the child controls, also raises
			// Changed.
			OnChanged();
		}

		private void ButtonEditTags_Click(object sender, EventArgs e)
		{
			OnDemandEditTags();
		}

		private void OnDemandEditTags()
		{
			EventHandler eventHandler = DemandEditTags;
			if (eventHandler != null)
			{
				eventHandler(this, EventArgs.Empty);
			}
		}

		private void SetColumnWidthColumn2()
		{
			if (_controlNumber.MaxLength == 22)
			{
				_tableLayoutPanel.ColumnStyles[1].Width = _COLUMN_2_DEFAULT_WIDTH;
			}
			else if (_controlNumber.MaxLength == 32)
			{
				_tableLayoutPanel.ColumnStyles[1].Width = _COLUMN_2_DEFAULT_WIDTH * 2;
			}
			else
			{
				_tableLayoutPanel.ColumnStyles[1].Width = _COLUMN_2_DEFAULT_WIDTH;
			}
		}

		private void TextBoxName_MouseDown(object sender, MouseEventArgs e)
		{
			try
			{
				// A right-click on the name box rewrites the clipboard text without line feeds, so
				// pasting from the context menu gives a single line. Any exception from clipboard
				// access is swallowed, so a right-click never throws.
				if (e.Button == MouseButtons.Right && Clipboard.ContainsText())
				{
					Clipboard.SetText(Clipboard.GetText().RemoveLineFeeds());
				}
			}
			catch
			{ }
		}

		private void TextBoxX_KeyDown(object sender, KeyEventArgs e)
		{
			// Without UseEnterAsTab, Enter is left to the text box.
			if (e.KeyCode == Keys.Return && UseEnterAsTab)
			{
				base.SelectNextControlOnForm(sender as Control, true);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Grid layout: row 0 holds the number label, number control and extension label (spanning
		/// 2 columns); rows 1 and 2 hold name and description (spanning 3); row 3 holds the tags
		/// label, the tags box (spanning 2) and the edit button in column 3.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlNumberNameDescription));
			this._textBoxDescription = new System.Windows.Forms.TextBox();
			this._labelDescription = new System.Windows.Forms.Label();
			this._textBoxName = new System.Windows.Forms.TextBox();
			this._labelName = new System.Windows.Forms.Label();
			this._labelNumber = new System.Windows.Forms.Label();
			this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._buttonEditTags = new System.Windows.Forms.Button();
			this._textBoxTags = new System.Windows.Forms.TextBox();
			this._labelTags = new System.Windows.Forms.Label();
			this._controlNumber = new ControlNumber();
			this._labelNumberExtension = new System.Windows.Forms.Label();
			this._tableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			//
			// _textBoxDescription
			//
			this._tableLayoutPanel.SetColumnSpan(this._textBoxDescription, 3);
			resources.ApplyResources(this._textBoxDescription, "_textBoxDescription");
			this._textBoxDescription.Name = "_textBoxDescription";
			//
			// _labelDescription
			//
			resources.ApplyResources(this._labelDescription, "_labelDescription");
			this._labelDescription.Name = "_labelDescription";
			//
			// _textBoxName
			//
			this._textBoxName.BackColor = System.Drawing.SystemColors.Window;
			this._tableLayoutPanel.SetColumnSpan(this._textBoxName, 3);
			resources.ApplyResources(this._textBoxName, "_textBoxName");
			this._textBoxName.Name = "_textBoxName";
			//
			// _labelName
			//
			resources.ApplyResources(this._labelName, "_labelName");
			this._labelName.Name = "_labelName";
			//
			// _labelNumber
			//
			resources.ApplyResources(this._labelNumber, "_labelNumber");
			this._labelNumber.Name = "_labelNumber";
			//
			// _tableLayoutPanel
			//
			resources.ApplyResources(this._tableLayoutPanel, "_tableLayoutPanel");
			this._tableLayoutPanel.Controls.Add(this._buttonEditTags, 3, 3);
			this._tableLayoutPanel.Controls.Add(this._textBoxTags, 1, 3);
			this._tableLayoutPanel.Controls.Add(this._labelTags, 0, 3);
			this._tableLayoutPanel.Controls.Add(this._labelNumber, 0, 0);
			this._tableLayoutPanel.Controls.Add(this._textBoxDescription, 1, 2);
			this._tableLayoutPanel.Controls.Add(this._controlNumber, 1, 0);
			this._tableLayoutPanel.Controls.Add(this._textBoxName, 1, 1);
			this._tableLayoutPanel.Controls.Add(this._labelName, 0, 1);
			this._tableLayoutPanel.Controls.Add(this._labelDescription, 0, 2);
			this._tableLayoutPanel.Controls.Add(this._labelNumberExtension, 2, 0);
			this._tableLayoutPanel.Name = "_tableLayoutPanel";
			//
			// _buttonEditTags
			//
			resources.ApplyResources(this._buttonEditTags, "_buttonEditTags");
			this._buttonEditTags.Name = "_buttonEditTags";
			this._buttonEditTags.UseVisualStyleBackColor = true;
			//
			// _textBoxTags
			//
			this._textBoxTags.BackColor = System.Drawing.SystemColors.Window;
			this._tableLayoutPanel.SetColumnSpan(this._textBoxTags, 2);
			resources.ApplyResources(this._textBoxTags, "_textBoxTags");
			this._textBoxTags.Name = "_textBoxTags";
			//
			// _labelTags
			//
			resources.ApplyResources(this._labelTags, "_labelTags");
			this._labelTags.Name = "_labelTags";
			//
			// _controlNumber
			//
			resources.ApplyResources(this._controlNumber, "_controlNumber");
			this._controlNumber.Name = "_controlNumber";
			this._controlNumber.Prefix = "";
			this._controlNumber.ReadOnly = false;
			this._controlNumber.SelectionLength = 0;
			this._controlNumber.SelectionStart = 0;
			this._controlNumber.Value = "";
			//
			// _labelNumberExtension
			//
			resources.ApplyResources(this._labelNumberExtension, "_labelNumberExtension");
			this._tableLayoutPanel.SetColumnSpan(this._labelNumberExtension, 2);
			this._labelNumberExtension.Name = "_labelNumberExtension";
			//
			// ControlNumberNameDescription
			//
			this.AutoCreateMenuForContext = false;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._tableLayoutPanel);
			this.Name = "ControlNumberNameDescription";
			this._tableLayoutPanel.ResumeLayout(false);
			this._tableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);
		}

	}
}
