/*
 * Grid listing history modifications, one row per Modification, with the object itself kept in the
 * row's UserData. Callers fill it with Add, one call per category, and empty it with Clear.
 * GetModifications and Selected read the objects back from UserData. When the row selection
 * changes, the shared Context is set to the selected target and the displayed data, and then
 * SelectedChanged fires.
 */
using C1.Win.C1FlexGrid.Util;
using MelnoFen.History.Classes;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace MelnoFen.History.Controls
{
    public partial class ControlModifications : ControlStandard, ISimpleSearch
    {
        /// <summary>
        /// Column names used as row indexers in Add; they must match the columns defined by the
        /// grid's ColumnInfo resource.
        /// </summary>
        private const string _COL_CATEGORY = "Category";
        private const string _COL_DATETIME = "DateTime";
        private const string _COL_SUMMARY = "Summary";
        private const string _COL_TARGET = "Target";
        private const string _COL_USER = "User";
        private const string _COL_MODIFICATION = "ModificationType";
        private const string _COL_ID = "Id";

        public event EventHandler SelectedChanged;

        #region Properties

        /// <summary>
        /// Null when no data row is selected or when the selected row's UserData is not a
        /// Modification.
        /// </summary>
        public Modification Selected => _grid.IsDataSelected() ? _grid.Rows[_grid.RowSel].UserData as Modification : null;

        #endregion

        #region Constructor

        public ControlModifications()
        {
            InitializeComponent();
        }

        #endregion

        #region public methods

        /// <summary>
        /// The base control is opened first and the grid second; EndUpdate closes them in reverse
        /// order so the nesting matches.
        /// </summary>
        public override void BeginUpdate()
        {
            base.BeginUpdate();

            _grid.BeginUpdate();
        }

        public override void EndUpdate()
        {
            _grid.EndUpdate();

            base.EndUpdate();
        }

        #endregion

        #region private methods

        private void OnSelectedChanged()
        {
            SelectedChanged?.Invoke(this, EventArgs.Empty);
        }

        private void _grid_RowColChange(object sender, EventArgs e)
        {
            // Context is refreshed before subscribers are notified, so SelectedChanged handlers
            // already see the new context.
            UpdateContext();

            OnSelectedChanged();
        }

        #endregion

        public bool Search(string text)
        {
            return _grid.Search(text);
        }

        public void Add(string category, List<Modification> modifications)
        {
            foreach (var modification in modifications)
            {
                Add(category, modification);
            }
        }

        public void Clear()
        {
            // Cutting the count back to the fixed rows keeps the header and drops every data row;
            // with one fixed row, a grid of 1+n rows shrinks to 1.
            _grid.Rows.Count = _grid.Rows.Fixed;
        }

        public IEnumerable<Modification> GetModifications()
        {
            // Header rows carry no Modification and are filtered out; the result is lazy and
            // follows the grid's row order.
            return _grid.Rows.OfType<C1.Win.C1FlexGrid.Row>()
                        .Where(r => r.UserData is Modification)
                        .Select(r => (Modification)r.UserData);
        }

        private void Add(string category, Modification modification)
        {
            var row = _grid.Rows.Add();

            row[_COL_CATEGORY]     = category;
            row[_COL_DATETIME]     = modification.DateTime;
            row[_COL_MODIFICATION] = modification.Type.ToDisplayName();
            // Each difference is rendered for the modification's type and combined through Concat
            // with the separator ", ".
            row[_COL_SUMMARY]      = modification.Differences
                                                    .Select(diff => diff.ToString(modification.Type))
                                                    .Concat(", "); 
            row[_COL_TARGET]       = modification.Target.ToString();
            // Goes through IdTarget, so an explicitly set identifier takes precedence over the
            // target's own id.
            row[_COL_ID]           = modification.IdTarget;
            row[_COL_USER]         = modification.User;

            row.UserData = modification;
        }

        private void UpdateContext()
        {
            var modification = _grid.IsDataSelected() ? (Modification)_grid.Rows[_grid.RowSel].UserData : null;

            // With a selection, both the target and the grid's displayed data are placed in
            // Context; without one, Context is cleared.
            if (modification != null)
            {
                Context.Set(modification.Target);
                Context.Set(_grid.GetDataDisplay());
            }
            else
            {
                Context.Clear();
            }
        }
    }
}
