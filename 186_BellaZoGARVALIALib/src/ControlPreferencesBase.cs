/*
 * Shows a preferences panel that lists user-deletable objects in a tree on the left and edits the
 * selected one in an extension container on the right. Selecting a tree node hands that object to
 * the container, and container changes are re-raised through OnChanged. Modified and Savable come
 * straight from the container. Callers fill the tree through the Add overloads, then call Save or
 * Reset, which act on the container's extensions.
 */
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.GARVALIA.Lib
{
	public	class	ControlPreferencesBase	:	ControlStandard
	{
		/// <summary>
		/// Holds at most one placeholder proceeding: later AddDummyProceeding calls are ignored
		/// until RemoveDummyProceeding clears it.
		/// </summary>
		private	IProceeding	_dummyProceeding;

		private	System.ComponentModel.IContainer	components;
		private	System.Windows.Forms.SplitContainer	_splitContainer0;
		private	BellaZo.MelnoFen.Lib.ControlExtensionContextContainer	_controlExtensionContextContainer;
		private	BellaZo.MelnoFen.Lib.ControlUserDeletableObjectTree	_controlUserDeletableObjectTree;
		public	ControlPreferencesBase()
		{
			InitializeComponent();
			// Subscribed only after InitializeComponent, because the tree is created there.
			_controlUserDeletableObjectTree.AfterTreeNodeCreated += ControlUserDeletableObjectTree_AfterTreeNodeCreated;
		}
		public BellaZo.MelnoFen.Lib.ControlExtensionContextContainer	ControlExtensionContextContainer => _controlExtensionContextContainer;

		public override bool Modified => _controlExtensionContextContainer.Modified;
		public override bool Savable => _controlExtensionContextContainer.Savable;
		private void	ControlExtensionContextContainer_Changed(object sender, System.EventArgs e)
		{
			OnChanged();
		}
		/// <summary>
		/// An object comes as it is stored, before its data (number and name): its node takes its
		/// text once the storing is done.
		/// </summary>
		private void	ControlUserDeletableObjectTree_AfterTreeNodeCreated(object sender, TypedEventArgs<TreeNode> e)
		{
			// BeginInvoke needs a window handle, so nodes created before the handle exists keep
			// the text they were created with.
			if (IsHandleCreated)
			{
				BeginInvoke(new MethodInvoker(() => e.Argument.Text = e.Argument.Tag.ToString()));
			}
		}
		private void	ControlUserDeletableObjectTree_Changed(object sender, EventArgs e)
		{
			// The selection, which may be null, reaches the container first; only a non-null
			// selection is expanded.
			_controlExtensionContextContainer.Set(_controlUserDeletableObjectTree.Selected);
			if (_controlUserDeletableObjectTree.Selected != null)
			{
				_controlUserDeletableObjectTree.Expand(_controlUserDeletableObjectTree.Selected);
			}
		}
		public void	Add(List<BellaZo.MelnoFen.Lib.IExtensionContext> extensions)
		{
			_controlExtensionContextContainer.Add(extensions);
		}
		/// <summary>
		/// The Contains check keeps a proceeding that is already listed from being added twice.
		/// </summary>
		public void Add(IEnumerable<IProceeding> proceedings)
		{
			foreach (var proceeding in proceedings)
			{
				if (!_controlUserDeletableObjectTree.Contains(proceeding))
				{
					_controlUserDeletableObjectTree.Add(proceeding);
				}
			}
		}
		public void AddDummyProceeding(IProceeding proceeding)
		{
			if (_dummyProceeding == null)
			{
				_dummyProceeding = proceeding;
				_controlUserDeletableObjectTree.Add(proceeding);
			}
		}
		public void RemoveDummyProceeding()
		{
			if (_dummyProceeding != null)
			{
				_controlUserDeletableObjectTree.Remove(_dummyProceeding);
				_dummyProceeding = null;
			}
		}
		public	void	Add(IEnumerable<IAccountConfiguration> accountConfigurations)
		{
			foreach (var accountConfiguration in accountConfigurations)
			{
				if (!_controlUserDeletableObjectTree.Contains(accountConfiguration))
				{
					_controlUserDeletableObjectTree.Add(accountConfiguration);
				}
			}
		}
		public	void	Add(IEnumerable<IFunctionConfiguration> functionConfigurations)
		{
			foreach (var functionConfiguration in functionConfigurations)
			{
				if (!_controlUserDeletableObjectTree.Contains(functionConfiguration))
				{
					_controlUserDeletableObjectTree.Add(functionConfiguration);
				}
			}
		}
		public	void	Add(IUserDeletableObject newItem)
		{
			_controlUserDeletableObjectTree.Add(newItem);
			// A parent is found only when newItem is a UserDeletableObject; otherwise null is
			// passed to Expand.
			_controlUserDeletableObjectTree.Expand((newItem as UserDeletableObject)?.Parent);
		}
		public	void	Add(IEnumerable<IUserDeletableObject> items)
		{
			// Passes the whole sequence on, without the Contains check used by the typed
			// overloads.
			_controlUserDeletableObjectTree.Add(items);
		}
		public void	ExpandAll()
		{
			_controlUserDeletableObjectTree.ExpandAll();
		}
		public void	Reset()
		{
			// Each extension is cast to IExtensionEditable, so one that lacks that interface
			// throws InvalidCastException.
			foreach (var	extension in _controlExtensionContextContainer.GetExtensions(true, true))
			{
				((IExtensionEditable)extension).Reset();
			}
		}
		public	void	Save()
		{
			_controlExtensionContextContainer.Save();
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
		/// The tree is 242 wide, plus the default 4-pixel splitter, plus the 455-wide container,
		/// which fills the 701-wide control.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._splitContainer0 = new System.Windows.Forms.SplitContainer();
			this._controlUserDeletableObjectTree = new BellaZo.MelnoFen.Lib.ControlUserDeletableObjectTree();
			this._controlExtensionContextContainer = new BellaZo.MelnoFen.Lib.ControlExtensionContextContainer();
			this._splitContainer0.Panel1.SuspendLayout();
			this._splitContainer0.Panel2.SuspendLayout();
			this._splitContainer0.SuspendLayout();
			this.SuspendLayout();
			// 
			// _splitContainer0
			// 
			this._splitContainer0.Dock = System.Windows.Forms.DockStyle.Fill;
			this._splitContainer0.Location = new System.Drawing.Point(0, 0);
			this._splitContainer0.Name = "_splitContainer0";
			// 
			// _splitContainer0.Panel1
			// 
			this._splitContainer0.Panel1.Controls.Add(this._controlUserDeletableObjectTree);
			// 
			// _splitContainer0.Panel2
			// 
			this._splitContainer0.Panel2.Controls.Add(this._controlExtensionContextContainer);
			this._splitContainer0.Size = new System.Drawing.Size(701, 522);
			this._splitContainer0.SplitterDistance = 242;
			this._splitContainer0.TabIndex = 0;
			// 
			// _controlUserDeletableObjectTree
			// 
			this._controlUserDeletableObjectTree.CheckBoxes = false;
			this._controlUserDeletableObjectTree.ContextMain = null;
			this._controlUserDeletableObjectTree.DefaultContextMenuStrip = null;
			this._controlUserDeletableObjectTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this._controlUserDeletableObjectTree.ImageIndex = null;
			this._controlUserDeletableObjectTree.ImageList = null;
			this._controlUserDeletableObjectTree.Location = new System.Drawing.Point(0, 0);
			this._controlUserDeletableObjectTree.Name = "_controlUserDeletableObjectTree";
			this._controlUserDeletableObjectTree.ReadOnly = false;
			this._controlUserDeletableObjectTree.Size = new System.Drawing.Size(242, 522);
			this._controlUserDeletableObjectTree.TabIndex = 0;
			this._controlUserDeletableObjectTree.Changed += new System.EventHandler(this.ControlUserDeletableObjectTree_Changed);
			// 
			// _controlExtensionContextContainer
			// 
			this._controlExtensionContextContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this._controlExtensionContextContainer.Location = new System.Drawing.Point(0, 0);
			this._controlExtensionContextContainer.Name = "_controlExtensionContextContainer";
			this._controlExtensionContextContainer.Size = new System.Drawing.Size(455, 522);
			this._controlExtensionContextContainer.TabIndex = 0;
			this._controlExtensionContextContainer.Changed += new System.EventHandler(this.ControlExtensionContextContainer_Changed);
			// 
			// ControlPreferencesBase
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._splitContainer0);
			this.Name = "ControlPreferencesBase";
			this.Size = new System.Drawing.Size(701, 522);
			this._splitContainer0.Panel1.ResumeLayout(false);
			this._splitContainer0.Panel2.ResumeLayout(false);
			this._splitContainer0.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
