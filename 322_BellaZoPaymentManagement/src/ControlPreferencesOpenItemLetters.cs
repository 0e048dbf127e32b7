/*
 * A WinForms editor for a list of named entries, each pairing a display name with a file path kept
 * in the list item's Tag. Selecting an item loads its name and path into the text boxes, and edits
 * in those boxes write straight back to the selected item and raise Changed. The context menu adds
 * and deletes entries, and the owner reads the results through Names and FileNames, which follow
 * the list's order.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace BellaZo.Payment.Management
{
	public class ControlPreferencesOpenItemLetters : UserControl
	{
		private System.ComponentModel.IContainer components;
		private SplitContainer _splitContainer;
		private ListView _listViewNames;
		private TextBox _textBoxName;
		private Label _labelName;
		private Button _buttonFileDialog;
		private Label _labelFile;
		private ContextMenuStrip _contextMenuStrip;
		private ToolStripMenuItem _toolStripMenuItemNew;
		private ToolStripMenuItem _toolStripMenuItemDelete;
		private TextBox _textBoxFileName;

		public ControlPreferencesOpenItemLetters()
		{
			InitializeComponent();

			UpdateSelection();
		}

		/// <summary>
		/// Entry i here belongs with entry i of Names; a missing or non-string Tag yields an empty
		/// string.
		/// </summary>
		internal List<string> FileNames
		{
			get
			{
				List<string> fileNames = new List<string>();
				foreach (ListViewItem item in _listViewNames.Items)
				{
					fileNames.Add(item.Tag as string ?? string.Empty);
				}
				return fileNames;
			}
		}

		internal List<string> Names
		{
			get
			{
				List<string> names = new List<string>();
				foreach (ListViewItem item in _listViewNames.Items)
				{
					names.Add(item.Text);
				}
				return names;
			}
		}

		/// <summary>
		/// Null unless exactly one item is selected, so every caller must handle the no-selection
		/// case.
		/// </summary>
		ListViewItem SelectedItem
		{
			get
			{
				if (_listViewNames.SelectedItems.Count == 1)
				{
					return _listViewNames.SelectedItems[0];
				}
				return null;
			}
		}

		public event EventHandler Changed;

		private void OnChanged()
		{
			Changed?.Invoke(this, EventArgs.Empty);
		}

		private void buttonFileDialog_Click(object sender, EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Filter = "Word-Dokumente (*.doc)|*.doc";
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				_textBoxFileName.Text = openFileDialog.FileName;
			}
		}

		private void listViewNames_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateSelection();
		}

		/// <summary>
		/// When UpdateSelection fills this box, the same path is written back and Changed may fire.
		/// </summary>
		private void textBoxFileName_TextChanged(object sender, EventArgs e)
		{
			if (SelectedItem != null)
			{
				SelectedItem.Tag = _textBoxFileName.Text;
				OnChanged();
			}
		}

		private void textBoxName_TextChanged(object sender, EventArgs e)
		{
			if (SelectedItem != null)
			{
				SelectedItem.Text = _textBoxName.Text;
				OnChanged();
			}
		}

		/// <summary>
		/// Assumes an item is selected; UpdateSelection disables this menu item otherwise.
		/// </summary>
		private void toolStripMenuItemDelete_Click(object sender, EventArgs e)
		{
			if (BellaZo.MelnoFen.Lib.Util.DeleteQuestion("Löschen", "Möchten Sie den Eintrag \"" + SelectedItem.Text + "\" wirklich löschen?") == true)
			{
				_listViewNames.Items.Remove(SelectedItem);
				OnChanged();
			}
		}

		private void toolStripMenuItemNew_Click(object sender, EventArgs e)
		{
			// Add raises Changed, and selecting the new last item fires SelectedIndexChanged,
			// which loads "Neu" into the name box so it can be overwritten at once.
			Add("Neu", "");
			_listViewNames.Items[_listViewNames.Items.Count - 1].Selected = true;
			_textBoxName.Focus();
			_textBoxName.SelectAll();
		}

		internal void Add(string name, string fileName)
		{
			_listViewNames.Items.Add(name).Tag = fileName ?? string.Empty;
			OnChanged();
		}

		internal void Clear()
		{
			// Changed is not raised here, so callers refilling the list are not reported as edits.
			_listViewNames.Clear();
			UpdateSelection();
		}

		/// <summary>
		/// Called from the constructor as well, so the editor starts empty and disabled.
		/// </summary>
		private void UpdateSelection()
		{
			_textBoxName.Text = SelectedItem == null ? string.Empty : SelectedItem.Text;
			_textBoxFileName.Text = SelectedItem == null ? string.Empty : SelectedItem.Tag?.ToString() ?? string.Empty;
			_textBoxName.Enabled = SelectedItem != null;
			_textBoxFileName.Enabled = SelectedItem != null;
			_buttonFileDialog.Enabled = SelectedItem != null;
			_toolStripMenuItemDelete.Enabled = SelectedItem != null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			_splitContainer = new SplitContainer();
			_listViewNames = new ListView();
			_contextMenuStrip = new ContextMenuStrip(components);
			_toolStripMenuItemNew = new ToolStripMenuItem();
			_toolStripMenuItemDelete = new ToolStripMenuItem();
			_labelFile = new Label();
			_textBoxFileName = new TextBox();
			_textBoxName = new TextBox();
			_buttonFileDialog = new Button();
			_labelName = new Label();
			_splitContainer.Panel1.SuspendLayout();
			_splitContainer.Panel2.SuspendLayout();
			_splitContainer.SuspendLayout();
			_contextMenuStrip.SuspendLayout();
			SuspendLayout();
			// 
			// _splitContainer
			// 
			_splitContainer.Dock = DockStyle.Fill;
			_splitContainer.FixedPanel = FixedPanel.Panel1;
			_splitContainer.Location = new System.Drawing.Point(0, 0);
			_splitContainer.Name = "_splitContainer";
			_splitContainer.Panel1.Controls.Add(_listViewNames);
			_splitContainer.Panel2.Controls.Add(_buttonFileDialog);
			_splitContainer.Panel2.Controls.Add(_textBoxFileName);
			_splitContainer.Panel2.Controls.Add(_labelFile);
			_splitContainer.Panel2.Controls.Add(_textBoxName);
			_splitContainer.Panel2.Controls.Add(_labelName);
			_splitContainer.Size = new System.Drawing.Size(673, 316);
			_splitContainer.SplitterDistance = 200;
			_splitContainer.TabIndex = 0;
			// 
			// _listViewNames
			// 
			_listViewNames.ContextMenuStrip = _contextMenuStrip;
			_listViewNames.Dock = DockStyle.Fill;
			_listViewNames.FullRowSelect = true;
			_listViewNames.HideSelection = false;
			_listViewNames.Location = new System.Drawing.Point(0, 0);
			_listViewNames.MultiSelect = false;
			_listViewNames.Name = "_listViewNames";
			_listViewNames.Size = new System.Drawing.Size(200, 316);
			_listViewNames.TabIndex = 0;
			_listViewNames.UseCompatibleStateImageBehavior = false;
			_listViewNames.View = View.List;
			_listViewNames.SelectedIndexChanged += new EventHandler(listViewNames_SelectedIndexChanged);
			// 
			// _contextMenuStrip
			// 
			_contextMenuStrip.Items.AddRange(new ToolStripItem[] { _toolStripMenuItemNew, _toolStripMenuItemDelete });
			_contextMenuStrip.Name = "contextMenuStrip1";
			_contextMenuStrip.Size = new System.Drawing.Size(152, 48);
			// 
			// _toolStripMenuItemNew
			// 
			_toolStripMenuItemNew.Name = "_toolStripMenuItemNew";
			_toolStripMenuItemNew.ShortcutKeys = Keys.N | Keys.Control;
			_toolStripMenuItemNew.Size = new System.Drawing.Size(151, 22);
			_toolStripMenuItemNew.Text = "Neu";
			_toolStripMenuItemNew.Click += new EventHandler(toolStripMenuItemNew_Click);
			// 
			// _toolStripMenuItemDelete
			// 
			_toolStripMenuItemDelete.Name = "_toolStripMenuItemDelete";
			_toolStripMenuItemDelete.ShortcutKeys = Keys.Delete;
			_toolStripMenuItemDelete.Size = new System.Drawing.Size(151, 22);
			_toolStripMenuItemDelete.Text = "Löschen";
			_toolStripMenuItemDelete.Click += new EventHandler(toolStripMenuItemDelete_Click);
			// 
			// _labelFile
			// 
			_labelFile.Location = new System.Drawing.Point(8, 32);
			_labelFile.Name = "_labelFile";
			_labelFile.Size = new System.Drawing.Size(90, 24);
			_labelFile.TabIndex = 5;
			_labelFile.Text = "Datei";
			_labelFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _textBoxFileName
			// 
			_textBoxFileName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_textBoxFileName.Location = new System.Drawing.Point(96, 32);
			_textBoxFileName.Name = "_textBoxFileName";
			_textBoxFileName.Size = new System.Drawing.Size(343, 20);
			_textBoxFileName.TabIndex = 1;
			_textBoxFileName.TextChanged += new EventHandler(textBoxFileName_TextChanged);
			// 
			// _textBoxName
			// 
			_textBoxName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_textBoxName.BackColor = System.Drawing.SystemColors.Window;
			_textBoxName.Location = new System.Drawing.Point(96, 8);
			_textBoxName.MaxLength = 32;
			_textBoxName.Name = "_textBoxName";
			_textBoxName.Size = new System.Drawing.Size(343, 20);
			_textBoxName.TabIndex = 0;
			_textBoxName.TextChanged += new EventHandler(textBoxName_TextChanged);
			// 
			// _buttonFileDialog
			// 
			_buttonFileDialog.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			_buttonFileDialog.FlatStyle = FlatStyle.System;
			_buttonFileDialog.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			_buttonFileDialog.Location = new System.Drawing.Point(440, 32);
			_buttonFileDialog.Margin = new Padding(0, 2, 0, 0);
			_buttonFileDialog.Name = "_buttonFileDialog";
			_buttonFileDialog.Padding = new Padding(0, 0, 0, 4);
			_buttonFileDialog.Size = new System.Drawing.Size(24, 21);
			_buttonFileDialog.TabIndex = 2;
			_buttonFileDialog.Text = "...";
			_buttonFileDialog.Click += new EventHandler(buttonFileDialog_Click);
			// 
			// _labelName
			// 
			_labelName.Location = new System.Drawing.Point(8, 8);
			_labelName.Name = "_labelName";
			_labelName.Size = new System.Drawing.Size(90, 20);
			_labelName.TabIndex = 5;
			_labelName.Text = "Name";
			_labelName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ControlPreferencesOpenItemLetters
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(_splitContainer);
			Name = "ControlPreferencesOpenItemLetters";
			Size = new System.Drawing.Size(673, 316);
			_splitContainer.Panel1.ResumeLayout(false);
			_splitContainer.Panel2.ResumeLayout(false);
			_splitContainer.Panel2.PerformLayout();
			_splitContainer.ResumeLayout(false);
			_contextMenuStrip.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
