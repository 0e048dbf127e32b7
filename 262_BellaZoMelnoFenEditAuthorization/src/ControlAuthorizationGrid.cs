/*
 * Shows authorization types as a tree in a C1FlexGrid, with one user's access as a tri-state check
 * in column 1, and reports edited checks as changes. Set builds the rows from type paths split on
 * '/', adding a group row for each new path prefix. Each row's editability comes from the grant
 * flags and the latest authorization of the current user. A check edit is pushed down to editable
 * children, and the result is rolled up to the parents. GetChanges relies on the user and
 * authorization list stored by Set.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using BellaZo.MelnoFen.Lib;
using C1.Win.C1FlexGrid;

namespace BellaZo.MelnoFen.EditAuthorization
{
	public sealed class ControlAuthorizationGrid : ControlStandard
	{
		private bool _allowGrantAll;
		private bool _allowGrantOwn;
		/// <summary>
		/// Copy of the list given to Set, searched by FindLatest in GetChanges and UpdateRows.
		/// </summary>
		private readonly List<Authorization> _authorizations = new List<Authorization>();
		/// <summary>
		/// Keyed by path: group rows under their prefix path (e.g. "A/B"), type rows under their
		/// full path.
		/// </summary>
		private readonly Dictionary<string, Row> _rows = new Dictionary<string, Row>();
		/// <summary>
		/// User whose own authorizations decide which rows are editable.
		/// </summary>
		private User _current;
		/// <summary>
		/// User whose access the check states show and whose changes GetChanges builds.
		/// </summary>
		private User _user;
		private IContainer components;
		private C1FlexGrid _grid;
		public ControlAuthorizationGrid()
		{
			this.InitializeComponent();
		}
		public bool AllowGrantAll
		{
			get
			{
				return this._allowGrantAll;
			}
			set
			{
				this._allowGrantAll = value;
				// Setting a flag re-applies editability to the rows already built, without
				// rebuilding the grid.
				this.UpdateRows();
			}
		}
		public bool AllowGrantOwn
		{
			get
			{
				return this._allowGrantOwn;
			}
			set
			{
				this._allowGrantOwn = value;
				this.UpdateRows();
			}
		}
		public Control Control
		{
			get
			{
				return this;
			}
		}
		public AuthorizationType Selected
		{
			get
			{
				// Returns null while the cursor is on a fixed header row.
				if (this._grid.Row < this._grid.Rows.Fixed)
				{
					return null;
				}
				return this._grid.Rows[this._grid.Row].UserData as AuthorizationType;
			}
			set
			{
				// Selects the first row holding this exact type object; if none matches, the
				// cursor stays where it was.
				for (int i = 0; i < this._grid.Rows.Count; i = i + 1)
				{
					if (this._grid.Rows[i].UserData as AuthorizationType == value)
					{
						this._grid.Row = i;
						break;
					}
				}
			}
		}
		private void Grid_AfterEdit(object sender, RowColEventArgs e)
		{
			// Checks are propagated before Changed is raised, so listeners see the final tree
			// state.
			this.AfterCheckChange(this._grid.Rows[e.Row]);
			this.OnChanged();
		}
		internal void Clear()
		{
			this._grid.BeginUpdate();
			this._grid.Rows.Count = this._grid.Rows.Fixed;
			this._rows.Clear();
			this._authorizations.Clear();
			this._user = null;
			this._current = null;
			// With the grid empty, the check column is locked until Set runs again.
			this._grid.Cols[1].AllowEditing = false;
			this._grid.EndUpdate();
		}
		internal Dictionary<Authorization, bool?> GetChanges()
		{
			Dictionary<Authorization, bool?> dictionary = new Dictionary<Authorization, bool?>();
			// Group rows are also visited but skipped below, because they carry no UserData.
			foreach (Row item in this._rows.Values)
			{
				CheckEnum cellCheck = this._grid.GetCellCheck(item.Index, 1);
				bool? access = null;
				// A grayed check leaves access null.
				switch (cellCheck)
				{
					case CheckEnum.TSChecked:
					{
						access = new bool?(true);
						break;
					}
					case CheckEnum.TSUnchecked:
					{
						access = new bool?(false);
						break;
					}
				}
				AuthorizationType userData = item.UserData as AuthorizationType;
				if (userData != null)
				{
					Authorization authorization = Authorization.FindLatest(this._authorizations, this._user, userData.Path);
					// Example: stored access true and cell unchecked adds false. With no stored
					// entry, an unchecked cell adds nothing, while a grayed cell adds a new
					// authorization with null, since null != false is true.
					if (authorization != null && access != authorization.Access)
					{
						dictionary.Add(authorization, access);
					}
					else if (authorization == null && access != false)
					{
						dictionary.Add(new Authorization(this._user, userData.Path, null), access);
					}
				}
			}
			return dictionary;
		}
		internal void Set(SortedDictionary<string, AuthorizationType> types, List<Authorization> authorizations, User user, User current)
		{
			this._grid.BeginUpdate();
			this._grid.Rows.Count = this._grid.Rows.Fixed;
			this._rows.Clear();
			this._authorizations.Clear();
			this._authorizations.AddRange(authorizations);
			this._user = user;
			this._current = current;
			// An admin user's checks cannot be edited.
			this._grid.Cols[1].AllowEditing = !user.IsAdmin;
			using (SortedDictionary<string, AuthorizationType>.ValueCollection.Enumerator enumerator = types.Values.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					AuthorizationType authorizationType = enumerator.Current;
					string name = authorizationType.Name;
					string description = authorizationType.Description;
					if (string.IsNullOrEmpty(name))
					{
						name = authorizationType.Path;
					}
					// Example: "A/B/C" adds group rows "A" (level 0) and "A/B" (level 1) if
					// missing, then the type row at level 2.
					string[] pathParts = authorizationType.Path.Split(new char[] { '/' });
					string groupPath = "";
					for (int i = 0; i < pathParts.Length - 1; i = i + 1)
					{
						groupPath = groupPath + (i == 0 ? pathParts[i] : "/" + pathParts[i]);
						if (!this._rows.ContainsKey(groupPath))
						{
							Row item = this._grid.Rows.Add();
							item.IsNode = true;
							item.Node.Level = i;
							item[0] = pathParts[i];
							this._rows.Add(groupPath, item);
						}
					}
					Row row = this._grid.Rows.Add();
					row.IsNode = true;
					row.Node.Level = pathParts.Length - 1;
					row.UserData = authorizationType;
					row[0] = name;
					row[2] = description;
					Authorization authorization = Authorization.FindLatest(authorizations, this._current, authorizationType.Path);
					// Grant-all makes every row editable. Grant-own allows editing only where the
					// current user's latest authorization has access true. With neither flag set,
					// the row is locked.
					row.AllowEditing = (this._allowGrantAll ? true : (!this._allowGrantOwn ? false : authorization != null && authorization.Access.GetValueOrDefault()));
					this._rows.Add(authorizationType.Path, row);
					Authorization userAuthorization = Authorization.FindLatest(authorizations, user, authorizationType.Path);
					// Unchecked covers both no authorization and access false; null access shows
					// as grayed.
					CheckEnum cellCheck = CheckEnum.TSUnchecked;
					if (userAuthorization != null)
					{
						if (!userAuthorization.Access.HasValue)
						{
							cellCheck = CheckEnum.TSGrayed;
						}
						else if (userAuthorization.Access.Value)
						{
							cellCheck = CheckEnum.TSChecked;
						}
					}
					this._grid.SetCellCheck(row.Index, 1, cellCheck);
				}
			}
			// Every tree node starts collapsed.
			foreach (Row nodeRow in 
				from r in this._grid.Rows.Cast<Row>()
				where r.IsNode
				select r)
			{
				nodeRow.Node.Collapsed = true;
			}
			this._grid.EndUpdate();
		}
		private void AfterCheckChange(Row row)
		{
			Node node = row.Node;
			this.TransferToChildren(node);
			this.CheckParent(node);
		}
		private void CheckParent(Node node)
		{
			// Recurses upward, so each ancestor up to the root is recomputed after one edit.
			Node parent = node.GetNode(NodeTypeEnum.Parent);
			if (parent != null)
			{
				bool anyGrayed = false;
				bool anyChecked = false;
				bool anyUnchecked = false;
				for (Node child = parent.GetNode(NodeTypeEnum.FirstChild); child != null; child = child.GetNode(NodeTypeEnum.NextSibling))
				{
					CheckEnum cellCheck = this._grid.GetCellCheck(child.Row.Index, 1);
					if (cellCheck == CheckEnum.TSGrayed)
					{
						anyGrayed = true;
						break;
					}
					anyChecked |= cellCheck == CheckEnum.TSChecked;
					anyUnchecked |= cellCheck == CheckEnum.TSUnchecked;
				}
				// Example: one checked and one unchecked child make the parent grayed. Any grayed
				// child stops the scan and grays the parent.
				if (anyGrayed || anyChecked && anyUnchecked)
				{
					this._grid.SetCellCheck(parent.Row.Index, 1, CheckEnum.TSGrayed);
				}
				else if (anyChecked)
				{
					this._grid.SetCellCheck(parent.Row.Index, 1, CheckEnum.TSChecked);
				}
				else if (anyUnchecked)
				{
					this._grid.SetCellCheck(parent.Row.Index, 1, CheckEnum.TSUnchecked);
				}
				this.CheckParent(parent);
			}
		}
		private void TransferToChildren(Node node)
		{
			CheckEnum cellCheck = this._grid.GetCellCheck(node.Row.Index, 1);
			// A grayed state is not pushed down. Locked children are skipped together with their
			// whole subtree.
			if (cellCheck != CheckEnum.TSGrayed)
			{
				for (Node child = node.GetNode(NodeTypeEnum.FirstChild); child != null; child = child.GetNode(NodeTypeEnum.NextSibling))
				{
					if (!child.Row.AllowEditing)
					{
						continue;
					}
					this._grid.SetCellCheck(child.Row.Index, 1, cellCheck);
					this.TransferToChildren(child);
				}
			}
		}
		private void UpdateRows()
		{
			// Rows without a type or without an authorization for the current user fall back to
			// the grant-all flag alone.
			using (List<Row>.Enumerator enumerator = new List<Row>(this._rows.Values).GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Row current = enumerator.Current;
					AuthorizationType userData = current.UserData as AuthorizationType;
					Authorization authorization = null;
					if (userData != null)
					{
						authorization = Authorization.FindLatest(this._authorizations, this._current, userData.Path);
					}
					if (authorization != null)
					{
						current.AllowEditing = (this._allowGrantAll ? true : (!this._allowGrantOwn ? false : authorization.Access.GetValueOrDefault()));
					}
					else
					{
						current.AllowEditing = this._allowGrantAll;
					}
				}
			}
		}
		private void Grid_RowColChange(object sender, EventArgs e)
		{
			this.UpdateContext();
		}
		private void UpdateContext()
		{
			// Publishes the selected type and its display text to the shared context, or clears
			// the context when no type row is selected.
			AuthorizationType userData = (this._grid.IsDataSelected() ? this._grid.Rows[this._grid.RowSel].UserData as AuthorizationType : null);
			if (userData != null)
			{
				base.Context.Set<AuthorizationType>(userData);
				base.Context.Set<string>(this._grid.GetDataDisplay());
				return;
			}
			base.Context.Clear();
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Column layout and styles come from the resource file. The tree is drawn in column 0, and
		/// selection works like a list box, one row at a time.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ControlAuthorizationGrid));
			this._grid = new C1FlexGrid();
			((ISupportInitialize)this._grid).BeginInit();
			base.SuspendLayout();
			this._grid.AllowSorting = AllowSortingEnum.None;
			this._grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Flat;
			this._grid.ColumnInfo = componentResourceManager.GetString("_grid.ColumnInfo");
			this._grid.Dock = DockStyle.Fill;
			this._grid.ExtendLastCol = true;
			this._grid.FocusRect = FocusRectEnum.None;
			this._grid.Font = new Font("Microsoft Sans Serif", 8.25f);
			this._grid.ForeColor = SystemColors.ControlText;
			this._grid.Location = new Point(0, 0);
			this._grid.Name = "_grid";
			this._grid.Rows.Count = 1;
			this._grid.Rows.DefaultSize = 17;
			this._grid.SelectionMode = SelectionModeEnum.ListBox;
			this._grid.Size = new Size(984, 196);
			this._grid.StyleInfo = componentResourceManager.GetString("_grid.StyleInfo");
			this._grid.TabIndex = 1;
			this._grid.Tree.Column = 0;
			this._grid.RowColChange += new EventHandler(this.Grid_RowColChange);
			this._grid.AfterEdit += new RowColEventHandler(this.Grid_AfterEdit);
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this._grid);
			base.Name = "ControlAuthorizationGrid";
			base.Size = new Size(984, 196);
			((ISupportInitialize)this._grid).EndInit();
			base.ResumeLayout(false);
		}
	}
}
