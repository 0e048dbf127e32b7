/*
 * Exports grid rows to an Excel workbook, with one worksheet for each top-level node row.
 * WriteToExcel creates the workbook, writes the sheets and saves it. For each sheet it writes a
 * header, then walks the node tree recursively. Each node produces a grouping row, followed by the
 * non-node assignment rows that come right after that node in the flat row array. Every written
 * row gets an outline level and advances the inherited CurrentRowIndex, so rows must be written
 * strictly top to bottom.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using C1.Win.C1FlexGrid;

using BellaZo.MelnoFen.AuthorizationSummary.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.AuthorizationSummary
{
    public class ExcelExporterAuthorizations : ExcelExporterRoot
    {
        #region Member variables

        /// <summary>
        /// Text goes into this column and the next; the outline column stays empty and is hidden
        /// once the sheet is done.
        /// </summary>
        const int _FIRST_COLUMN = 3;
        const int _OUTLINE_COLUMN = 2;

        readonly ViewState _currentView;
        readonly Row[] _rows;

        #endregion

        #region Constructor and destructor

        public ExcelExporterAuthorizations(ViewState currentView, IEnumerable<Row> rows)
        {
            Condition.ArgumentIsNotNull(rows, "rows");
            Condition.ArgumentIs(currentView, _ => _ != ViewState.UnKnownView, "currentView");

            _currentView = currentView;
            // Copied into an array because the row list is scanned again for every node.
            _rows = rows.ToArray();
        }

        #endregion

        #region Public methods

        public override void WriteToExcel(string file)
        {
            CreateWorkBook(file);

            WriteWorkSheets();

            Save();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Takes the run of non-node rows right after nodeRow and stops at the next node. For [N1,
        /// a, b, N2, c] and N1 this gives [a, b]; if nodeRow is absent the result is empty.
        /// </summary>
        Row[] GetRowsUnderNode(Row nodeRow)
        {
            return _rows.SkipWhile(r => r != nodeRow)
                        .Skip(1)
                        .TakeWhile(r => !r.IsNode)
                        .ToArray();
        }

        string[] GetShapeHeaderItems(Row root)
        {
            if (_currentView == ViewState.UserView)
            {
                User selectedUser = root.UserData as User;
                // If UserData is not a User, the second header item is empty.
                return new [] { Resources.TextAuthorizationsViewUser, selectedUser?.ToStringLong() ?? String.Empty };
            }
            else if (_currentView == ViewState.AuthorizationView)
            {
                return new [] { Resources.TextAuthorizationsViewAuthorization, root[0].ToString() };
            }
            else
            {
                return new string[0];
            }
        }

        string GetTextProgress(Row root)
        {
            return (_currentView == ViewState.UserView ? Resources.CaptionColumnUser : Resources.CaptionColumnAuthorization) + ": " + root[0].ToString();
        }

        void WriteAsssignmentsUnderNode(Row rowAuthorizationType, int outlineLevel)
        {
            foreach (var rowAssignment in GetRowsUnderNode(rowAuthorizationType))
            {
                WriteStrings(_FIRST_COLUMN, rowAssignment[1].ToString());

                // Only the user view writes a second column for assignments.
                if (_currentView == ViewState.UserView)
                {
                    WriteStrings(_FIRST_COLUMN + 1, rowAssignment[2].ToString());
                }

                SetOutlineLevel(_OUTLINE_COLUMN, outlineLevel, false);
                CurrentRowIndex++;
            }
        }

        void WriteAuthorizations(Row root)
        {
            // Only level-0 node rows start a sheet; any other row writes nothing.
            if (!root.IsNode || root.Node.Level != 0)
            {
                return;
            }

            int level = 0;

            // In the authorization view the root is written as a bold level-0 row and its children
            // start at level 1. In the user view the root appears only in the header, so its
            // children start at level 0.
            if (_currentView == ViewState.AuthorizationView)
            {
                WriteStrings(_FIRST_COLUMN, root[0].ToString());
                WriteStrings(_FIRST_COLUMN + 1, root[2].ToString());
                SetStyleBold(CurrentRowIndex);

                SetOutlineLevel(_OUTLINE_COLUMN, level, false);
                CurrentRowIndex++;
                WriteAsssignmentsUnderNode(root, level + 1);

                level++;
            }

            foreach (Node node in root.Node.Nodes)
            {
                WriteAuthorizations(node, level);
            }

            SetColumnWidthAutoFit(_FIRST_COLUMN, _FIRST_COLUMN + 1);
        }

        void WriteAuthorizations(Node node, int outlineLevel)
        {
            // Single throws unless exactly one row matches the node's row.
            Row rowOfGroup = _rows.Single(r => r == node.Row);
            SetOutlineLevel(2, outlineLevel, false);
            // Authorization groups show column 0, while user groups show column 1.
            int index = _currentView == ViewState.AuthorizationView ? 0 : 1;

            WriteStrings(_FIRST_COLUMN, rowOfGroup[index].ToString());
            WriteStrings(_FIRST_COLUMN + 1, rowOfGroup[2].ToString());

            if (_currentView == ViewState.AuthorizationView)
            {
                SetStyleBold(CurrentRowIndex);
            }

            CurrentRowIndex++;

            // In the user view, assignments are written only under leaf nodes.
            if (_currentView == ViewState.AuthorizationView
                ||
                (_currentView == ViewState.UserView && node.Nodes.Length == 0))
            {
                WriteAsssignmentsUnderNode(rowOfGroup, outlineLevel + 1);
            }

            foreach (Node subNode in node.Nodes)
            {
                WriteAuthorizations(subNode, outlineLevel + 1);
            }
        }

        void WriteWorkSheet(Row root)
        {
            // Each sheet is named after the root's first cell.
            CreateWorksheet(root[0].ToString());
            WriteShapeHeader(_OUTLINE_COLUMN, _FIRST_COLUMN + 1, GetShapeHeaderItems(root));
            CurrentRowIndex++;

            WriteAuthorizations(root);
            
            HideColumns(_OUTLINE_COLUMN);
            FitWidthToPages(1);
        }

        void WriteWorkSheets()
        {
            Row[] rows = _rows.Where(r => r.IsNode && r.Node.Level == 0)
                              .ToArray();

            // Integer division, so 3 sheets give a step of 33 each. With no level-0 rows this
            // throws DivideByZeroException.
            int progress = 100 / rows.Length;

            foreach(Row row in rows)
            {
                WriteWorkSheet(row);

                ReportProgress(progress, GetTextProgress(row));
            }
        }

        #endregion
    }
}
