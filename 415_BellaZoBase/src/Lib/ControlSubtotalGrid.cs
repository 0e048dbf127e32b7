/*
 * Shows a tree of numbered, named nodes with one decimal value per column in a C1FlexGrid. Each
 * node with children gets a sum row, and a grand-total row comes last. Callers build the model
 * with AddColumn, AddNode and AddDetailRow; columns and nodes are addressed by integer ids, and
 * the SubtotalNode tree under _rootNode is the source the grid rows are derived from. After each
 * change TryRebuild runs UpdateModel, which hides empty leaves and columns by the null-value
 * rules, and then UpdateView, which adds, removes, sorts and refreshes grid rows to match. Between
 * BeginUpdate and EndUpdate rebuilds are skipped and done once at the end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using BellaZo.Base.ReportsLib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public class ControlSubtotalGrid : ControlStandard, ISettingValueColors, INotifyPropertyChanged, ISettingExpandAndCollapseAll, ISettingColumns, ISettingColumnsBase, ISettingNullValues, ISimpleSearch
    {
        /// <summary>
        /// Width given to every new subtotal column, and restored by SetColumnDefaultWidth.
        /// </summary>
        private const int _DEFAULT_COLUMN_WIDTH = 150;
        private readonly Column _columnName;

        private readonly Column _columnNumber;

        private readonly Column _columnRemarks;

        /// <summary>
        /// Top of the node tree. It is never given a grid row: its children form the top level, and
        /// its sum row is the grand-total row.
        /// </summary>
        private readonly SubtotalNode _rootNode = new SubtotalNode();

        /// <summary>
        /// Sign styles cloned from Normal in the constructor; SetCellStyle picks one of the three
        /// for each value cell of a node row.
        /// </summary>
        private readonly CellStyle _styleNegative;

        private readonly CellStyle _stylePositive;

        private readonly CellStyle _styleZero;

        /// <summary>
        /// Subtotal columns keyed by id; a column's grid index shifts when columns move, so the
        /// code always reads Column.Index at the time of use.
        /// </summary>
        private readonly Dictionary<int, SubtotalColumn> _subtotalColumns = new Dictionary<int, SubtotalColumn>();

        /// <summary>
        /// Maps node id to node, and is also indexed by node to get the id back, as GetParentRowId,
        /// GetCollapsedRows and the collapse handler do.
        /// </summary>
        private readonly Map<int, SubtotalNode> _subtotalNodes = new Map<int, SubtotalNode>();

        /// <summary>
        /// Detail rows already inserted into the grid. HashSet.Add returning false stops UpdateView
        /// from inserting one again on later rebuilds; cleared only by ClearNodes together with the
        /// rows.
        /// </summary>
        private readonly HashSet<SubtotalDetailRow> _detailRowsInGrid = new HashSet<SubtotalDetailRow>();

        /// <summary>
        /// False between BeginUpdate and EndUpdate, so AddNode and the setters only change the
        /// model and EndUpdate runs a single rebuild.
        /// </summary>
        private bool _enableRebuild = true;

        private bool _enableRemarks = true;

        /// <summary>
        /// Grid index of the first column added by AddNonSubtotalColumn, or -1 while there is none.
        /// AddDetailRowToGrid pads detail values up to it, and ClearNonSubtotalColumns removes
        /// every column from it to the end.
        /// </summary>
        private int _firstNonSubtotalColumn = -1;

        /// <summary>
        /// Deepest tree level seen by AddRow; Sort() sorts every level from 0 to this.
        /// </summary>
        private int _maximumLevel = 0;

        /// <summary>
        /// Next subtotal column id: starts at 0, grows by one per AddColumn and goes back to 0 only
        /// in ClearColumns, so ids are not reused before then.
        /// </summary>
        private int _nextColumnId = 0;

        private NullValueVisibility _nullValueVisibility = NullValueVisibility.All;

        /// <summary>
        /// Set when a ToggleableColumnsChanged event was held back during an update, so that
        /// EndUpdate raises it once.
        /// </summary>
        private bool _toggleableColumnsChangedCached = false;

        private IContainer components;

        private C1.Win.C1FlexGrid.C1FlexGrid _grid;

        private ColorDialog _colorDialog;

        private ContextMenuStrip _contextMenu;

        private ToolStripMenuItem testToolStripMenuItem;

        private ComponentSearch _componentSearch;

        /// <summary>
        /// When true, each UpdateModel shows a subtotal column only if ShouldBeVisible finds a
        /// displayable value in it anywhere in the visible tree.
        /// </summary>
        public bool AutoHideEmptyColumns { get; set; } = true;


        public ControlSubtotalGrid()
        {
            InitializeComponent();

            // Initialize fields.
            _columnNumber = _grid.Cols["ColumnNumber"];
            _columnName = _grid.Cols["ColumnName"];
            _columnRemarks = _grid.Cols["ColumnRemarks"];

            // Separate styles keep the sign colours apart from Normal, so the TextColor properties
            // can change each one alone; all three start black.
            _stylePositive = _grid.Styles.Add("", _grid.Styles.Normal);
            _stylePositive.ForeColor = Color.Black;

            _styleNegative = _grid.Styles.Add("", _grid.Styles.Normal);
            _styleNegative.ForeColor = Color.Black;

            _styleZero = _grid.Styles.Add("", _grid.Styles.Normal);
            _styleZero.ForeColor = Color.Black;

            Context.RankDefaultFunction = "base-10_report_30_details";
            // The grid merges only fixed cells, so this lets equal captions in the main header row
            // merge with those in the header rows ExtraHeaders adds.
            _grid.Rows[0].AllowMerging = true;
            _componentSearch.SimpleSearch = this;
        }


        /// <summary>
        /// Raised by _grid_AfterCollapse with the id of the node the user collapsed or expanded.
        /// </summary>
        public event EventHandler<TypedEventArgs<Int32>> AfterCollapse;

        public event EventHandler<TypedEventArgs<Int32>> AfterExpand;

        /// <summary>
        /// Occurs when the progress of building the view changes.
        /// </summary>
        public event EventHandler<TypedEventArgs<Int32>> ProgressBuildingView;

        /// <summary>
        /// Raised after every cursor move, once UpdateContext has refreshed the shared Context.
        /// </summary>
        public event EventHandler SelectedChanged;

        [Category("Appearance")]
        [DefaultValue("Bezeichnung")]
        public String CaptionName
        {
            get { return _columnName.Caption; }
            set { _columnName.Caption = value; }
        }

        [Category("Appearance")]
        [DefaultValue("Nummer")]
        public String CaptionNumber
        {
            get { return _columnNumber.Caption; }
            set { _columnNumber.Caption = value; }
        }

        public Dictionary<String, Int32> ColumnsWidth
        {
            // Maps every grid column name to its displayed width; ToDictionary throws if two
            // columns share a name. The setter expects each key to name an existing column.
            get { return _grid.Cols.OfType<Column>().ToDictionary(col => col.Name, col => col.WidthDisplay); }
            set
            {
                foreach (var pair in value)
                {
                    _grid.Cols[pair.Key].WidthDisplay = pair.Value;
                }
            }
        }

        public Boolean EnableRemarks
        {
            get { return _enableRemarks; }
            set
            {
                _enableRemarks = value;
                // Disabling remarks also hides the column, while enabling leaves its visibility
                // unchanged, since &= can only clear it. The event follows because
                // GetToggableColumns lists remarks only while it is enabled.
                VisibleRemarks &= _enableRemarks;
                OnToggleableColumnsChanged();
            }
        }

        /// <remarks>
        /// <para>NOTE: The property has design-time support, but the changes are not applied until you
        /// restart the app. Setting up this property via <c>InitializeComponents()</c> doesn't work, and we
        /// don't want to write a workaround for this property since this may not work the next update of
        /// C1FlexGrid. Anyway this is rather of cosmetic nature, which means there's no obvious need to find
        /// a working solution.</para>
        /// </remarks>
        [Category("Appearance")]
        [DefaultValue(0)]
        public Int32 ExtraHeaders
        {
            // Row 0 is always the main header, so the extra headers are the fixed rows minus one;
            // for example, 3 fixed rows give 2.
            get { return _grid.Rows.Fixed - 1; }
            set
            {
                Condition.ArgumentIsInRangeIf(value, value >= 0, "value",
                                              ReportsLib.Properties.Resources.
                                                  ControlSubtotalGrid_ExceptionMessage_NumberOfExtraHeadersMayNotBeNegative);
                // Removal example: going from 2 to 0 sets Fixed to 1 and removes the two rows
                // starting at index 1, which are the extra headers.
                if (value < ExtraHeaders) // Do removal.
                {
                    var countRemove = ExtraHeaders - value;
                    _grid.Rows.Fixed = value + 1;
                    _grid.Rows.RemoveRange(_grid.Rows.Fixed, countRemove);
                }
                else if (value > ExtraHeaders) // Do addition.
                {
                    // Fixed keeps its old value during the loop, so each new row lands just below
                    // the existing headers. Going from 0 to 2 puts two rows at index 1, and then
                    // Fixed becomes 3. Only the number, name and remarks captions are copied;
                    // subtotal columns fill their header rows from AddColumn captions.
                    for (var i = ExtraHeaders; i < value; i++)
                    {
                        var row = _grid.Rows.Add();
                        row.Move(_grid.Rows.Fixed);
                        row[_columnNumber.Index] = _columnNumber.Caption;
                        row[_columnName.Index] = _columnName.Caption;
                        row[_columnRemarks.Index] = _columnRemarks.Caption;
                        row.AllowMerging = true;
                    }
                    _grid.Rows.Fixed = value + 1;
                }
            }
        }

        /// <summary>
        /// True as soon as the root has any child, hidden or not.
        /// </summary>
        public Boolean HasData { get { return _rootNode.HasChildren; } }

        /// <remarks>
        /// <para>NOTE: The property has design-time support, but the changes are not applied until you
        /// restart the app. Setting up this property via <c>InitializeComponents()</c> doesn't work, and we
        /// don't want to write a workaround for this property since this may not work the next update of
        /// C1FlexGrid. Anyway this is rather of cosmetic nature, which means there's no obvious need to find
        /// a working solution.</para>
        /// </remarks>
        [Category("Appearance")]
        [DefaultValue(false)]
        public Boolean PreSetColumnsFixed
        {
            get
            {
                var fixedCols = 0;
                ThreadSafe(() => fixedCols = _grid.Cols.Fixed);
                // Reports true whenever any column is fixed, not only the two this setter fixes.
                return fixedCols > 0;
            }
            set
            {
                if (value == PreSetColumnsFixed)
                {
                    return;
                }
                // Only enabling reorders the columns: number first, name second and remarks last,
                // so the two fixed columns are number and name. Disabling leaves positions as they
                // are and only unlocks dragging and the fixed area.
                if (value)
                {
                    ThreadSafe(() =>
                               {
                                   _columnNumber.Move(0);
                                   _columnName.Move(1);
                                   _columnRemarks.Move(_grid.Cols.Count - 1);
                               });
                }
                ThreadSafe(() =>
                           {
                               _columnNumber.AllowDragging = !value;
                               _columnName.AllowDragging = !value;
                               _columnRemarks.AllowDragging = !value;
                               _grid.Cols.Fixed = value
                                                      ? 2
                                                      : 0;
                           });
            }
        }

        /// <summary>
        /// Symbol written into the number cell of the grand-total row by AddSumRow.
        /// </summary>
        public String RootSymbol { get { return _rootNode.Symbol; } set { _rootNode.Symbol = value; } }

        /// <summary>
        /// <para>Gets the selected object.</para>
        /// <para>NOTE: If the selected item is not a number name description object <c>null</c> is returned.</para>
        /// </summary>
        public INumberNameDescriptionObject Selected
        {
            get
            {
                INumberNameDescriptionObject selected = null;
                // A node row yields its node's object, and a sum row yields the object its parent
                // node was added with; see GetSelected.
                ThreadSafe(() => selected = GetSelected());
                return selected;
            }
        }

        public Int32? SelectedColumnId
        {
            get
            {
                Int32? col = null;
                ThreadSafe(() =>
                           {
                               // Linear scan comparing each subtotal column's current grid index
                               // with the cursor column. Number, name, remarks and non-subtotal
                               // columns give null.
                               foreach (var colId in _subtotalColumns.Keys)
                               {
                                   if (_subtotalColumns[colId].Column.Index == _grid.Col)
                                   {
                                       col = colId;
                                       break;
                                   }
                               }
                           });
                return col;
            }
        }

        public Object SelectedColumnObject
        {
            get
            {
                Object obj = null;
                ThreadSafe(() =>
                           {
                               // Col is -1 when there is no cursor column. Otherwise the result is
                               // the user data passed to AddColumn, which is null for columns
                               // without one.
                               var col = _grid.Col >= 0
                                             ? _grid.Cols[_grid.Col]
                                             : null;
                               if (col != null)
                               {
                                   obj = col.UserData;
                               }
                           });
                return obj;
            }
        }

        public Int32? SelectedRowId
        {
            get
            {
                Int32? row = null;
                ThreadSafe(() =>
                           {
                               // Looks for the node whose own row is under the cursor. Sum rows,
                               // detail rows and header rows give null, and so do hidden nodes,
                               // whose Row is null.
                               foreach (var rowId in _subtotalNodes.Keys)
                               {
                                   if (_subtotalNodes[rowId].Row != null
                                       && _subtotalNodes[rowId].Row.Index == _grid.Row)
                                   {
                                       row = rowId;
                                       break;
                                   }
                               }
                           });
                return row;
            }
        }

        /// <remarks>
        /// <para>NOTE: The property has design-time support, but the changes are not applied until you
        /// restart the app. Setting up this property via <c>InitializeComponents()</c> doesn't work, and we
        /// don't want to write a workaround for this property since this may not work the next update of
        /// C1FlexGrid. Anyway this is rather of cosmetic nature, which means there's no obvious need to find
        /// a working solution.</para>
        /// </remarks>
        [Category("Appearance")]
        [DefaultValue(false)]
        public Boolean VisibleRemarks
        {
            get { return _columnRemarks.Visible; }
            set
            {
                // ExtendLastCol follows the remarks visibility, so the last column stretches to
                // the control's width only while remarks are shown.
                _columnRemarks.Visible = value;
                _grid.ExtendLastCol = value;
                OnPropertyChanged("VisibleRemarks");
                OnVisibleColumnsChanged();
            }
        }

        /// <summary>
        /// With no name given, the private AddColumn names the column after its id, which
        /// GetCaptions later parses back.
        /// </summary>
        public Int32 AddColumn(NumberFormatInfo formatInfo, Boolean handleNullBalances, params String[] captions)
        {
            return AddColumn(null, formatInfo, handleNullBalances, captions);
        }

        public Int32 AddColumn(String name, NumberFormatInfo formatInfo, Boolean handleNullBalances,
                               params String[] captions)
        {
            return AddColumn(name, null, formatInfo, handleNullBalances, captions);
        }

        public Int32 AddColumn(Object obj, NumberFormatInfo formatInfo, Boolean handleNullBalances,
                               params String[] captions)
        {
            return AddColumn(null, obj, formatInfo, handleNullBalances, captions);
        }

        /// <summary>
        /// Changes only the model and does not rebuild, so the row reaches the grid at the next
        /// rebuild: AddNode, SetHandleNullBalances, a NullValueVisibility change or EndUpdate.
        /// </summary>
        public void AddDetailRow(Int32 parent, SubtotalDetailRow row)
        {
            Condition.ArgumentIsNotNull(row, "row");
            _subtotalNodes[parent].Add(row);
        }

        /// <summary>
        /// These overloads add top-level nodes under the root. Number and name default to the
        /// object's, values to an empty set, and the sum row gets factor 1 and the symbol "Σ".
        /// </summary>
        public Int32 AddNode(INumberNameDescriptionObject obj, String remarks)
        {
            return AddNode(_rootNode, obj, obj.Number, obj.Name,
                           remarks, new Dictionary<Int32, Decimal>(), Decimal.One, "Σ");
        }

        public Int32 AddNode(INumberNameDescriptionObject obj, String remarks, Dictionary<Int32, Decimal> values)
        {
            return AddNode(_rootNode, obj, obj.Number, obj.Name, remarks, values, Decimal.One, "Σ");
        }

        public Int32 AddNode(INumberNameDescriptionObject obj, String number, String name, String remarks)
        {
            return AddNode(_rootNode, obj, number, name, remarks, new Dictionary<Int32, Decimal>(), Decimal.One, "Σ");
        }

        public Int32 AddNode(INumberNameDescriptionObject obj, String number, String name, String remarks, Decimal factor, String symbol)
        {
            return AddNode(_rootNode, obj, number, name, remarks, new Dictionary<Int32, Decimal>(), factor, symbol);
        }

        /// <summary>
        /// The parent is an id returned by an earlier AddNode.
        /// </summary>
        public Int32 AddNode(Int32 parent, INumberNameDescriptionObject obj, String number, String name, String remarks,
                             Decimal factor, String symbol)
        {
            var parentNode = _subtotalNodes[parent];
            return AddNode(parentNode, obj, number, name, remarks, new Dictionary<Int32, Decimal>(), factor, symbol);
        }

        public Int32 AddNode(INumberNameDescriptionObject obj, String number, String name, String remarks,
                             Dictionary<Int32, Decimal> values)
        {
            return AddNode(_rootNode, obj, number, name, remarks, values, Decimal.One, "Σ");
        }

        public Int32 AddNode(Int32 parent, INumberNameDescriptionObject obj, String remarks)
        {
            var parentNode = _subtotalNodes[parent];
            return AddNode(parentNode, obj, obj.Number, obj.Name, remarks, new Dictionary<Int32, Decimal>(), Decimal.One, "Σ");
        }

        public Int32 AddNode(Int32 parent, INumberNameDescriptionObject obj, String remarks, Dictionary<Int32, Decimal> values)
        {
            var parentNode = _subtotalNodes[parent];
            return AddNode(parentNode, obj, obj.Number, obj.Name, remarks, values, Decimal.One, "Σ");
        }

        public Int32 AddNode(Int32 parent, INumberNameDescriptionObject obj, String number, String name, String remarks)
        {
            var parentNode = _subtotalNodes[parent];
            return AddNode(parentNode, obj, number, name, remarks, new Dictionary<Int32, Decimal>(), Decimal.One, "Σ");
        }

        public Int32 AddNode(Int32 parent, INumberNameDescriptionObject obj, String number, String name, String remarks,
                             Dictionary<Int32, Decimal> values)
        {
            // Only this overload rejects null values; the private AddNode just skips a null
            // dictionary.
            Condition.ArgumentIsNotNull(values, "values");
            var parentNode = _subtotalNodes[parent];
            return AddNode(parentNode, obj, number, name, remarks, values, Decimal.One, "Σ");
        }

        /// <summary>
        /// Adds a column to the non subtotal column area. May not be used after any subtotal column has been added.
        /// </summary>
        /// <param name="name">The name of the column.</param>
        /// <param name="captions">
        /// The captions to be displayed in the heading rows of the column. The number of header rows is determined by
        /// the exptra header count.
        /// </param>
        /// <param name="width">The column width.</param>
        /// <param name="format">The column format.</param>
        /// <param name="dataType">The datatype of the cell values of the column.</param>
        /// <param name="textAlign">The text alignment of the cells of the column.</param>
        /// <returns>The index of the new column.</returns>
        public Int32 AddNonSubtotalColumn(String name, String[] captions, Int32 width, String format = null,
                                          Type dataType = null, TextAlignEnum textAlign = TextAlignEnum.LeftCenter)
        {
            Condition.ArgumentIsNotNull(name, "name");
            Condition.ArgumentIsNotNull(captions, "captions");
            dataType = dataType ?? typeof(String);
            // One caption per header row at most: with ExtraHeaders 1, up to two captions are
            // accepted.
            if (captions.Length > ExtraHeaders + 1)
            {
                throw new ArgumentException(
                    ReportsLib.Properties.Resources.ControlSubtotalGrid_ExceptionMessage_TooManyHeaders,
                    "captions");
            }
            // Appended at the far right; unlike subtotal columns it is not moved in front of the
            // remarks column.
            var column = _grid.Cols.Add();
            column.DataType = dataType;
            column.Name = name;
            column.Width = width;
            if (!String.IsNullOrEmpty(format))
            {
                column.Format = format;
            }
            column.TextAlign = textAlign;
            column.TextAlignFixed = textAlign;
            column.AllowMerging = true;
            column.AllowEditing = false;
            column.AllowDragging = true;

            // The first caption goes to Caption in row 0 and the rest into header rows 1 and on
            // through the column indexer; header rows without a caption stay empty.
            column.Caption = captions.Length > 0
                                 ? captions[0]
                                 : String.Empty;
            for (var i = 1; i < captions.Length; i++)
            {
                column[i] = captions[i];
            }

            // Only the first call records its index; later columns sit to its right, so
            // ClearNonSubtotalColumns removes them all.
            if (_firstNonSubtotalColumn == -1)
            {
                _firstNonSubtotalColumn = column.Index;
            }
            OnToggleableColumnsChanged();
            return column.Index;
        }

        public void AutoSizeCols()
        {
            _grid.AutoSizeCols(10);
        }

        public override void BeginUpdate()
        {
            base.BeginUpdate();

            // Control-level batching: rebuilds and grid painting stay off until EndUpdate.
            _enableRebuild = false;
            _grid.BeginUpdate();
        }

        public void ClearColumns()
        {
            // Non-subtotal columns are removed first, while the recorded start index still matches
            // the grid.
            ClearNonSubtotalColumns();
            foreach (var column in _subtotalColumns.Values)
            {
                _grid.Cols.Remove(column.Column);
            }
            _subtotalColumns.Clear();
            OnToggleableColumnsChanged();
            // Ids start again at 0 once every subtotal column is gone.
            _nextColumnId = 0;
        }

        public void ClearNodes()
        {
            ThreadSafe(() =>
                       {
                           // Cutting the row count to the fixed rows drops every node, sum and
                           // detail row at once. The model, the id map and the detail set are
                           // cleared with it, so the next AddNode returns id 1 and detail rows are
                           // inserted again.
                           _grid.Rows.Count = _grid.Rows.Fixed;
                           _rootNode.Clear();
                           _subtotalNodes.Clear();
                           _detailRowsInGrid.Clear();
                       });
        }

        public void ClearNonSubtotalColumns()
        {
            if (_firstNonSubtotalColumn > -1)
            {
                var i = _grid.Cols.Count - 1;
                while (i >= _firstNonSubtotalColumn)
                {
                    _grid.Cols.Remove(i--);
                }
                _firstNonSubtotalColumn = -1;
            }
        }

        public void CollapseAll()
        {
            // Hidden nodes have no row and are skipped; sum rows are not touched.
            foreach (var node in _subtotalNodes.Values)
            {
                if (node.Row != null)
                {
                    node.Row.Node.Expanded = false;
                }
            }
        }

        public override void EndUpdate()
        {
            // The flag is restored first so the deferred rebuild actually runs. The rebuild comes
            // before the grid's EndUpdate, so the grid repaints once with the final rows, and a
            // held-back ToggleableColumnsChanged is raised only after base.EndUpdate.
            _enableRebuild = true;
            TryRebuild();

            _grid.EndUpdate();
            base.EndUpdate();
            if (_toggleableColumnsChangedCached)
            {
                OnToggleableColumnsChanged();
            }
        }

        [Obsolete]
        public void ExcelExport(String title, String fileName, String tableName)
        {
            _grid.ExcelExport(title, fileName, tableName);
        }

        public void ExpandAll()
        {
            foreach (var node in _subtotalNodes.Values)
            {
                if (node.Row != null)
                {
                    node.Row.Node.Expanded = true;
                }
            }
        }

        public String GetCaption(String columnName)
        {
            return _grid.GetCaption(columnName);
        }

        public String[] GetCaptions(String columnName)
        {
            // The remarks column has a single caption. Any other name must be a subtotal column
            // id, as AddColumn assigns when no name is given, because it is parsed with
            // Int32.Parse. For column "3" with header cells "Actual" and "", the result is
            // ["Actual"], since empty captions are dropped.
            if (columnName == _columnRemarks.Name)
            {
                return new[] { _columnRemarks.Caption };
            }

            var captions = new String[_grid.Rows.Fixed];
            var colId = Int32.Parse(columnName);
            var col = _subtotalColumns[colId].Column;
            for (var i = 0; i < _grid.Rows.Fixed; i++)
            {
                captions[i] = col[i] as String ?? String.Empty;
            }
            return captions.Where(s => !String.IsNullOrEmpty(s)).ToArray();
        }

        public List<Int32> GetCollapsedRows()
        {
            return GetCollapsedRows(_rootNode);
        }

        public List<Int32> GetColumnIds(Object obj)
        {
            // Matches by reference equality on the column user data; ids are returned in ascending
            // order.
            var result = _subtotalColumns.Keys.Where(id => _subtotalColumns[id].Column.UserData == obj).ToList();
            result.Sort();
            return result;
        }

        public Int32 GetColumnIndex(Int32 id)
        {
            return _subtotalColumns[id].Column.Index;
        }

        public List<SubtotalRow> GetDisplayed()
        {
            var result = new List<SubtotalRow>();
            // Visible top-level nodes in grid order, each with its displayed subtree, followed by
            // the grand-total row. This needs the root's sum row, which UpdateSumRow creates only
            // once the root has children, and a row for each non-hidden node, for the ordering by
            // Row.Index.
            foreach (var child in _rootNode.Children.Where(n => !n.Hidden).OrderBy(n => n.Row.Index))
            {
                result.AddRange(GetDisplayed(child));
            }
            result.Add(ConvertSumRowToSubtotalRow(_rootNode));
            return result;
        }

        public Boolean GetHandleNullBalances(Int32 id)
        {
            return _subtotalColumns[id].HandleNullBalances;
        }

        public List<Int32> GetNodeIds(INumberNameDescriptionObject obj)
        {
            // Nodes whose object is the same reference, in ascending id order.
            var result = _subtotalNodes.Where(pair => pair.Value.Object == obj).Select(pair => pair.Key).ToList();
            result.Sort();
            return result;
        }

        public INumberNameDescriptionObject GetObject(Int32 nodeId)
        {
            // Checks the id explicitly and throws ArgumentException with the resource message for
            // an unknown id.
            if (!_subtotalNodes.ContainsKey(nodeId))
            {
                throw new ArgumentException(ReportsLib.Properties.Resources.ControlSubtotalGrid_ExceptionMessage_InvalidNodeId,
                                            "nodeId");
            }
            return _subtotalNodes[nodeId].Object;
        }

        public Int32? GetParentRowId(Int32 childRowId)
        {
            var child = _subtotalNodes[childRowId];
            // Top-level nodes hang from the root, which has no id, so they report null; any other
            // node gets its parent's id by reverse lookup.
            if (child.Parent != _rootNode)
            {
                return _subtotalNodes[child.Parent];
            }
            return null;
        }

        public Boolean GetVisible(Int32 id)
        {
            return _subtotalColumns[id].Column.Visible;
        }

        /// <summary>
        /// Gets the visible objects within the grid control, regardless of whether the node is expanded or collapsed.
        /// </summary>
        /// <returns>The visible objects within the grid control in a specific order.</returns>
        public IEnumerable<INumberNameDescriptionObject> GetVisibleObjectsIgnoreStateCollapsed()
        {
            var result = new List<INumberNameDescriptionObject>();
            // Pre-order listing that ignores the collapsed state. Hidden nodes and their subtrees
            // are left out, and a node without an object adds only its descendants.
            foreach (var child in _rootNode.Children.Where(n => !n.Hidden).OrderBy(n => n.Row.Index))
            {
                result.AddRange(GetVisibleObjectsIgnoreStateCollapsed(child));
            }
            return result;
        }

        public Boolean IsVisibleColumn(Object obj)
        {
            // The first column whose user data is the same reference decides. A null argument
            // matches the first column that has no user data, and false comes back when nothing
            // matches.
            foreach (Column col in _grid.Cols)
            {
                if (col.UserData == obj)
                {
                    return col.Visible;
                }
            }
            return false;
        }

        public Boolean Print(String documentName, String header, String footer)
        {
            return _grid.Print(documentName, header, footer);
        }

        public void Reset()
        {
            // Header rows are reset first, then data rows and model, then columns.
            ThreadSafe(() =>
                       {
                           ExtraHeaders = 0;
                           ClearNodes();
                           ClearColumns();
                       });
        }

        public Boolean Search(String text)
        {
            return _grid.Search(text);
        }

        public void SetCollapsed(Int32 nodeId, Boolean collapsed)
        {
            if (!_subtotalNodes.ContainsKey(nodeId))
            {
                throw new ArgumentException(ReportsLib.Properties.Resources.ControlSubtotalGrid_ExceptionMessage_InvalidNodeId,
                                            "nodeId");
            }
            var node = _subtotalNodes[nodeId];
            // Hidden nodes have no row, so the request is ignored for them and is not applied when
            // the node reappears later.
            if (node.Row != null)
            {
                node.Row.Node.Collapsed = collapsed;
            }
        }

        public void SetColumnDefaultWidth(Int32 columnId)
        {
            // The range check treats ids as 0 to Count-1, which matches the ids handed out since
            // the last ClearColumns, because columns are never removed one by one.
            Condition.ArgumentIsInRangeIf(columnId, columnId >= 0 && columnId < _subtotalColumns.Count, "columnId");
            _subtotalColumns[columnId].Column.Width = _DEFAULT_COLUMN_WIDTH;
        }

        public void SetColumnVisible(Boolean visible, params Int32[] columnIds)
        {
            // Only columns whose visibility really changes are touched, and the event is raised
            // only if there is at least one. Example: hiding ids 1 and 2 while 2 is already hidden
            // changes only column 1.
            var target = columnIds.Select(id => _subtotalColumns[id].Column).Where(c => c.Visible != visible).ToList();
            if (target.Any())
            {
                target.ForEach(c => c.Visible = visible);
                OnVisibleColumnsChanged();
            }
        }

        public void SetColumnWidth(Int32 columnId, Int32 width)
        {
            Condition.ArgumentIsInRangeIf(columnId, columnId >= 0 && columnId < _subtotalColumns.Count, "columnId");
            _subtotalColumns[columnId].Column.Width = width;
        }

        public void SetFormatInfo(NumberFormatInfo formatInfo)
        {
            foreach (var columnId in _subtotalColumns.Keys)
            {
                SetFormatInfo(columnId, formatInfo);
            }
        }

        public void SetFormatInfo(Int32 columnId, NumberFormatInfo formatInfo)
        {
            var subtotalColumn = _subtotalColumns[columnId];
            // Work is skipped when the new format equals the current one; null on either side
            // always counts as a change, and a null format falls back to the "N" number format.
            // RepaintColumn then rewrites the column's cells so they show in the new format.
            if (subtotalColumn.FormatInfo == null || formatInfo == null || !subtotalColumn.FormatInfo.Equals(formatInfo))
            {
                subtotalColumn.FormatInfo = formatInfo;
                subtotalColumn.Column.Format = formatInfo != null
                                                   ? formatInfo.GetCurrencyFormat()
                                                   : "N";
                RepaintColumn(columnId, _rootNode);
            }
        }

        public void SetHandleNullBalances(Int32 id, Boolean handleNullBalances)
        {
            // Which columns count for hiding empty leaves affects both rows and columns, so a full
            // rebuild follows, bracketed by grid updates.
            _subtotalColumns[id].HandleNullBalances = handleNullBalances;
            _grid.BeginUpdate();
            TryRebuild();
            _grid.EndUpdate();
        }

        public void SetNodeValues(Int32 nodeId, Dictionary<Int32, Decimal> values)
        {
            var node = _subtotalNodes[nodeId];
            // Every subtotal column is overwritten: ids missing from values become null rather
            // than keeping their old value. With columns 0, 1 and 2 and values {1: 5}, the node
            // gets null, 5 and null.
            foreach (var columnId in _subtotalColumns.Keys)
            {
                if (values.ContainsKey(columnId))
                {
                    node[columnId] = values[columnId];
                }
                else
                {
                    node[columnId] = null;
                }
            }
            // Hidden nodes only get model values. No rebuild runs here, so hiding leaves and
            // auto-hiding columns are not re-evaluated until the next rebuild.
            if (!node.Hidden)
            {
                // Refreshes the sum row of this node and of every ancestor up to the root.
                UpdateSumRow(node, true);
                // The node's own row shows values only when it has no sum row or is collapsed;
                // otherwise the sum row carries them.
                if (node.SumRow == null || !node.Row.Node.Expanded)
                {
                    RepaintRow(node);
                }
            }
        }

        public void Sort()
        {
            // Sorts each tree level by grid column 0 in ascending order. Sorting also moves sum
            // rows among their siblings, so afterwards each one is moved back to be last under its
            // node, and the grand-total row last of all.
            for (var level = 0; level <= _maximumLevel; level++)
            {
                _grid.Tree.Sort(level, SortFlags.Ascending, 0, 0);
            }
            foreach (var node in _subtotalNodes.Values)
            {
                if (node.SumRow != null)
                {
                    node.SumRow.Node.Move(NodeMoveEnum.Last);
                }
            }
            if (_rootNode.SumRow != null)
            {
                _rootNode.SumRow.Node.Move(NodeMoveEnum.Last);
            }
        }


        private Int32 AddColumn(String name, Object obj, NumberFormatInfo formatInfo, Boolean handleNullBalances, params String[] captions)
        {
            // Same caption limit as AddNonSubtotalColumn: at most ExtraHeaders + 1.
            Condition.ArgumentIsNotNull(captions, "captions");

            if (captions.Length > ExtraHeaders + 1)
            {
                throw new ArgumentException(ReportsLib.Properties.Resources.ControlSubtotalGrid_ExceptionMessage_TooManyHeaders, "captions");
            }

            // Positionate column before remarks column.
            var indexBefore = _columnRemarks.Index;
            // The remarks index is read before the new column is appended, so the move puts the
            // column in that slot and pushes remarks right. With number 0, name 1 and remarks 2,
            // the first subtotal column goes to 2 and remarks to 3, and the next one goes to 3, so
            // columns keep their creation order.
            var columnId = _nextColumnId;

            // Create column.
            var column = new SubtotalColumn(_grid.Cols.Add(), formatInfo, handleNullBalances);
            _subtotalColumns.Add(columnId, column);
            _nextColumnId++;

            // Initialize column.
            column.Column.DataType = typeof(decimal);
            column.Column.Format = formatInfo != null ? formatInfo.GetCurrencyFormat() : "N";
            column.Column.TextAlign = TextAlignEnum.RightCenter;
            column.Column.TextAlignFixed = TextAlignEnum.LeftCenter;
            column.Column.AllowMerging = true;
            column.Column.AllowEditing = false;
            column.Column.AllowDragging = true;
            column.Column.AllowMerging = true;
            column.Column.UserData = obj;
            column.Column.Width = _DEFAULT_COLUMN_WIDTH;
            // Without a name, the column is called by its id in invariant culture, such as "0",
            // which GetCaptions relies on.
            column.Column.Name = name ?? columnId.ToString(CultureInfo.InvariantCulture);
            column.Column.Caption = captions.Length > 0 ? captions[0] : String.Empty;
            for (var i = 1; i < captions.Length; i++)
            {
                column.Column[i] = captions[i];
            }

            // Move column to it's correct positon.
            column.Column.Move(indexBefore);
            OnToggleableColumnsChanged();

            return columnId;
        }

        private void AddDetailRowToGrid(Row parentGridRow, SubtotalDetailRow detailRow)
        {
            var values = new List<Object>();
            var c = 0;
            // Pads nulls up to the first non-subtotal column so detail values start there. With a
            // start of 5, the loop adds 5 nulls and leaves c at 6, so c - 1 is 5. With -1 nothing
            // is padded and c - 1 is 0.
            while (c++ < _firstNonSubtotalColumn)
            {
                values.Add(null);
            }
            values.AddRange(detailRow.Values);
            var newRow = _grid.AddItem(values.ToArray());
            // The user data marks the row as a detail row for SetCellStyleDetailColumns; it keeps
            // UpdateColor and UpdateContext from treating it as a node.
            newRow.UserData = detailRow;
            SetCellStyleDetailColumns(newRow, c - 1);

            // Without a parent row the detail row stays at the top level; otherwise it becomes the
            // last child of the parent's node.
            if (parentGridRow != null)
            {
                newRow.Node.Move(NodeMoveEnum.ChildOf, parentGridRow.Node);
                newRow.Node.Move(NodeMoveEnum.Last);
            }
        }

        private Int32 AddNode(SubtotalNode parent, INumberNameDescriptionObject obj, String number, String name, String remarks,
                              Dictionary<Int32, Decimal> values, Decimal factor, String symbol)
        {
            var node = parent.AddChild(number, name, remarks, obj, factor, symbol);
            // Ids start at 1 and follow insertion order. Nodes are removed only all at once by
            // ClearNodes, so the ids stay unique; the third node added gets 3.
            var id = _subtotalNodes.Count + 1;
            // Add node to map.
            _subtotalNodes[id] = node;
            if (values != null)
            {
                foreach (var colId in values.Keys)
                {
                    // Keys are taken as column ids and stored as given.
                    node[colId] = values[colId];
                }
            }
            // Each added node triggers a rebuild unless it comes inside BeginUpdate and EndUpdate.
            _grid.BeginUpdate();
            TryRebuild();
            _grid.EndUpdate();
            return id;
        }

        private void AddRow(SubtotalNode node)
        {
            // Sized to the current column count so cells can be set by grid index; non-subtotal
            // columns stay null in node rows.
            var values = new Object[_grid.Cols.Count];
            values[_columnNumber.Index] = node.Number;
            values[_columnName.Index] = node.Name;
            values[_columnRemarks.Index] = node.Remarks;
            foreach (var colId in _subtotalColumns.Keys)
            {
                var column = _subtotalColumns[colId];
                values[column.Column.Index] = node[colId];
            }

            var row = _grid.AddItem(values);
            row.IsNode = true;
            row.UserData = node;
            node.Row = row;

            // Multi-line names get the "MultiLineCell" style merged into the name cell, and the
            // row height is fitted to the text.
            if (node.Name.Contains(Environment.NewLine))
            {
                _grid.GetCellRange(row.Index, _columnName.Index).StyleNew.MergeWith(_grid.Styles["MultiLineCell"]);
                _grid.AutoSizeRow(row.Index);
            }

            foreach (var columnId in _subtotalColumns.Keys)
            {
                var column = _subtotalColumns[columnId];
                // Colours each subtotal cell by sign; null values keep the default style.
                UpdateColor(node.Row, column.Column.Index, node[columnId]);
            }

            // The root has no row, so its children stay at the top level; any other node becomes
            // the last child of its parent's row, and Sort fixes the order later.
            var parentRow = node.Parent.Row;
            if (parentRow != null)
            {
                row.Node.Move(NodeMoveEnum.ChildOf, parentRow.Node);
                row.Node.Move(NodeMoveEnum.Last);
            }
            if (row.Node.Level > _maximumLevel)
            {
                _maximumLevel = row.Node.Level;
            }
        }

        private void AddSumRow(SubtotalNode parent)
        {
            // Created only once, on the first UpdateSumRow of a node with children.
            parent.SumRow = _grid.Rows.Add();
            parent.SumRow.IsNode = true;
            parent.SumRow.Style = _grid.Styles[CellStyleEnum.Subtotal0];
            // The user data is the parent's object rather than the node. UpdateColor,
            // UpdateContext and SelectedRowId therefore skip sum rows, while GetSelected still
            // reports the parent's object.
            parent.SumRow.UserData = parent.Object;
            parent.SumRow[_columnNumber.Index] = parent.Symbol;
            parent.SumRow[_columnName.Index] = parent.Name;

            // Move sum row into node.
            if (parent.Row != null)
            {
                parent.SumRow.Node.Move(NodeMoveEnum.ChildOf, parent.Row.Node);
            }
            parent.SumRow.Node.Move(NodeMoveEnum.Last);

            // Redraws the parent's own row, which is cleared while it is expanded because the sum
            // row now shows its totals.
            if (parent != _rootNode)
            {
                RepaintRow(parent);
            }
        }

        private SubtotalRow ConvertSumRowToSubtotalRow(SubtotalNode node)
        {
            // Values come from GetSubtotals, so only visible columns with non-null values appear.
            return new SubtotalRow
                   {
                       Number = node.Symbol,
                       Name = node.Name,
                       IsDetailRow = false,
                       IsHeadRow = false,
                       IsSumRow = true,
                       Level = node.SumRow.Node.Level,
                       Values = GetSubtotals(node)
                   };
        }

        private SubtotalRow ConvertToSubtotalRow(SubtotalNode node)
        {
            // A collapsed node with children is marked both head and sum row, since its own row
            // then carries the totals; a leaf counts as a detail row.
            return new SubtotalRow
                   {
                       Number = node.Number,
                       Name = node.Name,
                       IsHeadRow = !node.IsLeaf,
                       IsSumRow = !node.IsLeaf && node.Row.Node.Collapsed,
                       IsDetailRow = node.IsLeaf,
                       Level = node.Row.Node.Level,
                       Values = GetSubtotals(node)
                   };
        }

        private List<Int32> GetCollapsedRows(SubtotalNode node)
        {
            var result = new List<Int32>();
            // Pre-order walk. The root and hidden nodes have no row and are never listed.
            if (node.Row != null && node.Row.Node.Collapsed)
            {
                result.Add(_subtotalNodes[node]);
            }
            foreach (var child in node.Children)
            {
                result.AddRange(GetCollapsedRows(child));
            }
            return result;
        }

        private IEnumerable<SubtotalRow> GetDisplayed(SubtotalNode node)
        {
            var result = new List<SubtotalRow>();
            var subtotalRow = ConvertToSubtotalRow(node);
            result.Add(subtotalRow);

            // An expanded node with children is emitted as a head row without values, then its
            // visible children in grid order, then its sum row with the totals, matching the grid
            // layout.
            if (!node.IsLeaf && !node.Row.Node.Collapsed)
            {
                foreach (var child in node.Children.Where(n => !n.Hidden).OrderBy(n => n.Row.Index))
                {
                    result.AddRange(GetDisplayed(child));
                }
                subtotalRow.Values = null;
                result.Add(ConvertSumRowToSubtotalRow(node));
            }
            return result;
        }

        private INumberNameDescriptionObject GetSelected()
        {
            // The cursor must be on a data row inside the row count. Detail rows carry a
            // SubtotalDetailRow, so they yield an object only if that type implements the
            // interface.
            if (_grid.Row >= _grid.Rows.Fixed && _grid.Row < _grid.Rows.Count)
            {
                var row = _grid.Rows[_grid.Row];
                var node = row.UserData as SubtotalNode;
                if (node != null)
                {
                    return node.Object;
                }
                return row.UserData as INumberNameDescriptionObject;
            }
            return null;
        }

        private Dictionary<Int32, Decimal> GetSubtotals(SubtotalNode node)
        {
            var result = new Dictionary<Int32, Decimal>();
            // Only visible subtotal columns are visited, from left to right; null values are
            // skipped, so the result can be empty.
            foreach (var columnId in _subtotalColumns.Where(p => p.Value.Column.Visible).OrderBy(p => p.Value.Column.Index).Select(p => p.Key))
            {
                var value = node[columnId];
                if (value != null)
                {
                    result.Add(columnId, (Decimal)value);
                }
            }
            return result;
        }

        private IEnumerable<Column> GetToggableColumns()
        {
            // Subtotal columns, plus the remarks column only while remarks are enabled.
            return _subtotalColumns.Values.Select(subtotalColumn => subtotalColumn.Column).Union(
                EnableRemarks
                ? new[]
                  {
                      _columnRemarks
                  }
                : new Column[0]);
        }

        /// <summary>
        /// NOTE: Returns all visible objects, but provides no hierarchical structure.
        /// </summary>
        private IEnumerable<INumberNameDescriptionObject> GetVisibleObjectsIgnoreStateCollapsed(SubtotalNode node)
        {
            var result = new List<INumberNameDescriptionObject>();
            if (node.Object != null)
            {
                result.Add(node.Object);
            }
            if (!node.IsLeaf)
            {
                foreach (var child in node.Children.Where(n => !n.Hidden).OrderBy(n => n.Row.Index))
                {
                    result.AddRange(GetVisibleObjectsIgnoreStateCollapsed(child));
                }
            }
            return result;
        }

        private Boolean IsVisible(Decimal? value)
        {
            // All shows every value. HideEmpty needs a value. HideZero needs a non-zero value, so
            // 0 and null are both hidden. Any other setting hides everything.
            if (NullValueVisibility == NullValueVisibility.All
                || NullValueVisibility == NullValueVisibility.HideEmpty && value.HasValue
                || NullValueVisibility == NullValueVisibility.HideZero && value.HasValue && value != 0)
            {
                return true;
            }
            return false;
        }

        private void OnCollapse(TypedEventArgs<Int32> args)
        {
            if (AfterCollapse != null)
            {
                AfterCollapse(this, args);
            }
        }

        private void OnExpand(TypedEventArgs<Int32> args)
        {
            if (AfterExpand != null)
            {
                AfterExpand(this, args);
            }
        }

        private void OnProgressBuildingView(Int32 progress)
        {
            if (ProgressBuildingView != null)
            {
                ProgressBuildingView(this, new TypedEventArgs<Int32>(progress));
            }
        }

        private void OnSelectedChanged()
        {
            ThreadSafe(() =>
                       {
                           if (SelectedChanged != null)
                           {
                               SelectedChanged(this, EventArgs.Empty);
                           }
                       });
        }

        private void OnToggleableColumnsChanged()
        {
            // During a base update the event is held back through the flag, and EndUpdate raises
            // it once however many changes came in.
            if (base.Updating)
            {
                _toggleableColumnsChangedCached = true;
                return;
            }
            _toggleableColumnsChangedCached = false;

            if (ToggleableColumnsChanged != null)
            {
                ToggleableColumnsChanged(this, EventArgs.Empty);
            }
        }

        private void OnVisibleColumnsChanged()
        {
            if (VisibleColumnsChanged != null)
            {
                VisibleColumnsChanged(this, EventArgs.Empty);
            }
        }

        private void RemoveRow(SubtotalNode node)
        {
            // The sum row goes first, and both references are cleared so that a later rebuild
            // recreates the rows through AddRow and AddSumRow.
            if (node.SumRow != null)
            {
                _grid.Rows.Remove(node.SumRow);
                node.SumRow = null;
            }
            _grid.Rows.Remove(node.Row);
            node.Row = null;
        }

        /// <summary>
        /// Rewrites one column's cells over a subtree so they pick up a new format. A node with
        /// children writes its total into its sum row and clears its own cell while expanded; a
        /// leaf writes its own value.
        /// </summary>
        private void RepaintColumn(Int32 columnId, SubtotalNode currentNode)
        {
            var column = _subtotalColumns[columnId];
            if (currentNode.HasChildren)
            {
                // Sum row may not be initialized, when setting the format of the text box in designer mode.
                if (currentNode.SumRow != null)
                {
                    currentNode.SumRow[column.DisplayIndex] = currentNode[columnId];
                }
                // Row may not be initialized, when setting the format of the text box in designer mode.
                if (currentNode.RowIsExpanded)
                {
                    currentNode.Row[column.Column.Index] = null;
                }
                foreach (var child in currentNode.Children)
                {
                    RepaintColumn(columnId, child);
                }
            }
            // Row may not be initialized, when setting the format of the text box in designer mode.
            else if (currentNode.Row != null)
            {
                currentNode.Row[column.Column.Index] = currentNode[columnId];
            }
        }

        private void RepaintRow(SubtotalNode node)
        {
            if (node.Row != null)
            {
                // An expanded node with a sum row shows blank value cells, since the sum row
                // carries the totals. A collapsed node, or one without children, shows and colours
                // its own values.
                if (node.SumRow != null && node.Row.Node.Expanded)
                {
                    foreach (var columnId in _subtotalColumns.Keys)
                    {
                        var column = _subtotalColumns[columnId];
                        node.Row[column.Column.Index] = null;
                    }
                }
                else
                {
                    foreach (var columnId in _subtotalColumns.Keys)
                    {
                        var column = _subtotalColumns[columnId];
                        var value = node[columnId];
                        node.Row[column.Column.Index] = value;
                        UpdateColor(node.Row, column.Column.Index, value);
                    }
                }
            }
        }

        private void SetCellStyle(Row row, Int32 col, Decimal value)
        {
            // Decimal comparison treats a negative zero such as -0.00 as zero, so it gets the zero
            // style.
            if (value == 0)
            {
                _grid.SetCellStyle(row.Index, col, _styleZero);
            }
            else if (value > 0)
            {
                _grid.SetCellStyle(row.Index, col, _stylePositive);
            }
            else
            {
                _grid.SetCellStyle(row.Index, col, _styleNegative);
            }
        }

        private void SetCellStyleDetailColumns(Row row, Int32 firstColumn)
        {
            var detailRow = row.UserData as SubtotalDetailRow;
            if (detailRow != null)
            {
                // Rows of a dynamic accounting circle get a changed background on every detail
                // value cell, starting at firstColumn.
                if (detailRow.DataObject is AccountingCircleRow && ((AccountingCircleRow)detailRow.DataObject).AccountingCircle.IsDynamic)
                {
                    for (var i = 0; i < detailRow.Values.Count(); i++)
                    {
                        var cr = _grid.GetCellRange(row.Index, firstColumn + i);
                        cr.StyleNew.BackColor = cr.Style.BackColor.ToDynamic();
                    }
                }
            }
        }

        private Boolean ShouldBeVisible(Int32 columnId, SubtotalNode parent)
        {
            // A column stays visible if the node's value is displayable or any non-hidden
            // descendant's is. With HideZero, a root total of 0 from children +5 and -5 still
            // keeps the column, because the +5 child passes.
            var value = parent[columnId];
            if (!IsVisible(value))
            {
                return parent.Children.Where(c => !c.Hidden).Any(child => ShouldBeVisible(columnId, child));
            }
            return true;
        }

        private void Sort(SubtotalNode node)
        {
            // Any node but the root sorts only its own row's direct children by column 0; the root
            // sorts the whole grid. Either way the sum row is then moved back to last place.
            if (node != _rootNode)
            {
                node.Row.Node.Sort(SortFlags.Ascending, 0, 0);
            }
            else
            {
                _grid.Sort(SortFlags.Ascending, 0, 0);
            }

            if (node.SumRow != null)
            {
                node.SumRow.Node.Move(NodeMoveEnum.Last);
            }
        }

        private void TryRebuild()
        {
            // Does nothing between BeginUpdate and EndUpdate; EndUpdate calls it again.
            if (_enableRebuild)
            {
                UpdateModel();
                UpdateView();
            }
        }

        private void UpdateColor(Row row, Int32 col, Decimal? value)
        {
            // Only node rows with a value are coloured; sum rows, whose user data is the object,
            // and detail rows keep their style.
            if (value.HasValue && row.UserData is SubtotalNode)
            {
                SetCellStyle(row, col, (Decimal)value);
            }
        }

        private void UpdateColors()
        {
            // Recolours every node that has a row, after one of the TextColor properties changed.
            _grid.BeginUpdate();
            foreach (var node in _subtotalNodes.Values)
            {
                if (node.Row != null)
                {
                    // The loop runs over the subtotal column ids and looks up the grid index of
                    // each.
                    foreach (var columnId in _subtotalColumns.Keys)
                    {
                        var col = GetColumnIndex(columnId);
                        UpdateColor(node.Row, col, node[columnId]);
                    }
                }
            }
            _grid.EndUpdate();
        }

        private void UpdateContext()
        {
            // Context changes are batched, and the previous single object and object range are
            // cleared before being filled again.
            var update = Context.BeginUpdate();

            Context.Clear<INumberNameDescriptionObject>();
            Context.Clear<IEnumerable<INumberNameDescriptionObject>>();

            if (_grid.IsDataSelected())
            {
                var displayText = _grid.GetDataDisplay();
                if (!String.IsNullOrWhiteSpace(displayText))
                {
                    Context.Add(displayText);
                }
            }

            // A single-row selection sets just that node's object.
            if (_grid.Selection.r1 == _grid.Selection.r2)
            {
                if (_grid.IsDataSelected())
                {
                    var node = _grid.Rows[_grid.Row].UserData as SubtotalNode;
                    if (node != null && node.Object != null)
                    {
                        Context.Set(node.Object);
                    }
                }
            }
            else
            {
                // A multi-row selection collects the objects of the node rows from top to bottom.
                // Sum and detail rows add nothing, so the range can be empty.
                var objects = new List<INumberNameDescriptionObject>();
                for (var row = _grid.Selection.r1; row <= _grid.Selection.r2; row++)
                {
                    if (_grid.IsDataSelected())
                    {
                        var node = _grid.Rows[row].UserData as SubtotalNode;
                        if (node != null && node.Object != null)
                        {
                            objects.Add(node.Object);
                        }
                    }
                }
                Context.SetRange(objects);
            }

            Context.EndUpdate(update);
        }

        private void UpdateModel()
        {
            var values = _subtotalColumns.Keys.ToList();
            // A leaf is hidden when at least one column handles null balances and none of those
            // columns holds a displayable value. With column 0 handling nulls and column 1 not,
            // under HideZero, a leaf with {0: 0, 1: 5} is hidden, because only column 0 counts.
            var nullColumns = values.Where(id => _subtotalColumns[id].HandleNullBalances).ToList();
            foreach (var node in _rootNode.GetLeaves())
            {
                node.Hidden = nullColumns.Any() && !nullColumns.Any(id => IsVisible(node[id]));
            }

            // The root is no longer a leaf once it has a child, and only then are hidden flags and
            // column values recalculated from the leaves up.
            if (!_rootNode.IsLeaf) // i.e. Root row has been built.
            {
                _rootNode.RecalculateHidden();
                foreach (var id in values)
                {
                    _rootNode.RecalculateValue(id);
                }
            }

            if (AutoHideEmptyColumns)
            {
                // The names are saved first, so VisibleColumnsChanged is raised only when
                // auto-hiding actually changed the set or order of visible columns.
                var visibleColumnNames = VisibleColumns;
                foreach (var pair in _subtotalColumns)
                {
                    var columnId = pair.Key;
                    pair.Value.Column.Visible = ShouldBeVisible(columnId, _rootNode);
                }
                if (!visibleColumnNames.SequenceEqual(VisibleColumns))
                {
                    OnVisibleColumnsChanged();
                }
            }
        }

        private void UpdateSumRow(SubtotalNode node, Boolean recursive)
        {
            // Counts hidden children too. The sum row is created once and afterwards moved to the
            // end, so rows appended since then stay above it.
            if (node.Children.Count > 0)
            {
                if (node.SumRow == null)
                {
                    AddSumRow(node);
                }
                else
                {
                    node.SumRow.Node.Move(NodeMoveEnum.Last);
                }
                // Copies the node's value for each subtotal column into its sum row.
                foreach (var columnId in _subtotalColumns.Keys)
                {
                    var column = _subtotalColumns[columnId];
                    var value = node[columnId];
                    node.SumRow[column.Column.Index] = value;
                }
            }
            // With recursive set, the walk climbs to the root and refreshes every ancestor whose
            // totals include this node.
            if (recursive && node.Parent != null)
            {
                UpdateSumRow(node.Parent, true);
            }
        }

        private void UpdateView()
        {
            // Progress counts every node once, hidden ones included.
            var total = _rootNode.GetTotalOfNodes();
            var progress = 0;

            // Aggregate with | visits every child, unlike ||. Dirty means a top-level row was
            // added; new rows deeper down are sorted inside the recursion.
            var dirty = _rootNode.Children.Aggregate(false, (current, child) => current | UpdateView(child, ref progress, total));
            if (dirty)
            {
                Sort(_rootNode);
            }
            // Creates or refreshes the grand-total row; its values are copied from the root.
            UpdateSumRow(_rootNode, false);
        }


        private Boolean UpdateView(SubtotalNode node, ref Int32 progress, Int32 total)
        {
            // True when the node already has a grid row.
            var nodeIsVisible = node.Row != null;
            var visible = !node.Hidden;
            var result = false;
            if (visible)
            {
                // A parent is handled before its children, so its row exists when AddRow nests a
                // child under it. The result reports only whether this node's own row was added.
                if (!nodeIsVisible)
                {
                    AddRow(node);
                    result = true;
                }
                if (node.HasDetails)
                {
                    foreach (var detailRow in node.DetailRows)
                    {
                        if (_detailRowsInGrid.Add(detailRow))
                        {
                            AddDetailRowToGrid(node.Row, detailRow);
                        }
                    }
                }
            }
            // Percent of nodes handled: with 4 nodes in total, the event reports 25, 50, 75 and
            // 100.
            OnProgressBuildingView(++progress * 100 / total);

            var nested = false;
            foreach (var child in node.Children)
            {
                //NOTE: nested has to be left first as the lazy evaluation of "||" will not evaluate
                //the second expression if the first expression evaluates to true.
                nested = UpdateView(child, ref progress, total) || nested;
            }
            if (visible)
            {
                // At this point the sort order of the rows has to be repaired.
                if (nested)
                {
                    Sort(node);
                }
                UpdateSumRow(node, false);
            }
            // The row of a node that just became hidden is removed only after its children have
            // been handled.
            if (nodeIsVisible && !visible)
            {
                RemoveRow(node);
            }
            return result;
        }

        private void _grid_AfterCollapse(Object sender, RowColEventArgs e)
        {
            // Header rows are ignored.
            if (e.Row >= _grid.Rows.Fixed)
            {
                var row = _grid.Rows[e.Row];
                var node = (SubtotalNode)row.UserData;
                // Redraws the node so its own row shows the totals when collapsed and blank cells
                // when expanded.
                RepaintRow(node);
                if (row.Node.Collapsed)
                {
                    // The id comes from a reverse lookup of the node in the map.
                    OnCollapse(new TypedEventArgs<Int32>(_subtotalNodes[node]));
                }
                else
                {
                    OnExpand(new TypedEventArgs<Int32>(_subtotalNodes[node]));
                }
            }
        }

        private void _grid_AfterRowColChange(Object sender, RangeEventArgs e)
        {
            // The Context is refreshed first, so SelectedChanged handlers see the new selection in
            // it.
            UpdateContext();
            OnSelectedChanged();
        }

        private void _grid_DoubleClick(Object sender, EventArgs e)
        {
            var rowColEventArgs = _grid.HitTest();
            // HitTest finds the row under the mouse; a double-click on a header row does nothing.
            if (rowColEventArgs.Row >= _grid.Rows.Fixed)
            {
                Context.ExecuteDefaultFunction();
            }
        }

        public event EventHandler ToggleableColumnsChanged;

        public event EventHandler VisibleColumnsChanged;

        public String[] ToggableColumns
        {
            // Names in grid order, from left to right.
            get
            { return GetToggableColumns().OrderBy(col => col.Index).Select(column => column.Name).ToArray(); }
        }

        public String[] VisibleColumns
        {
            get { return _grid.GetVisibleColumnNames().ToArray(); }
            set
            {
                // The grid helper gets the toggleable names along with the wanted ones;
                // ExtendLastCol is then re-synced with the remarks visibility. The event is raised
                // even when nothing changed.
                _grid.SetVisibleColumnsByName(value, ToggableColumns);
                _grid.ExtendLastCol = _columnRemarks.Visible;
                OnVisibleColumnsChanged();
            }
        }

        #region ISettingColors

        public NullValueVisibility NullValueVisibility
        {
            get { return _nullValueVisibility; }
            set
            {
                // Acts only on a real change, with a full rebuild, since both leaf hiding and
                // column auto-hiding depend on this setting.
                if (value != _nullValueVisibility)
                {
                    _nullValueVisibility = value;
                    _grid.BeginUpdate();
                    TryRebuild();
                    _grid.EndUpdate();
                    OnPropertyChanged("NullValueVisibility");
                }
            }
        }

        #endregion ISettingColors

        #region ISettingValueColors

        [Category("Appearance")]
        [DefaultValue(typeof(Color), "Black")]
        public Color TextColorNegative
        {
            get { return _styleNegative.ForeColor; }
            set
            {
                // Recolours all existing node cells at once.
                _styleNegative.ForeColor = value;
                UpdateColors();
                OnPropertyChanged("TextColorNegative");
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(Color), "Black")]
        public Color TextColorPositive
        {
            get { return _stylePositive.ForeColor; }
            set
            {
                _stylePositive.ForeColor = value;
                UpdateColors();
                OnPropertyChanged("TextColorPositive");
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(Color), "Silver")]
        public Color TextColorZero
        {
            get { return _styleZero.ForeColor; }
            set
            {
                _styleZero.ForeColor = value;
                UpdateColors();
                OnPropertyChanged("TextColorZero");
            }
        }

        #endregion ISettingValueColors

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up the grid so the tree is drawn in grid column 0 with a 12-pixel indent, selection
        /// works by whole rows, merging happens only in fixed cells, and the user can neither edit,
        /// sort nor drag. The column layout and styles are loaded from resources, the grid events
        /// are wired to the handlers above, and the context menu also serves as the search
        /// component's tool strip.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(ControlSubtotalGrid));
            _grid = new C1.Win.C1FlexGrid.C1FlexGrid();
            _colorDialog = new ColorDialog();
            _contextMenu = new ContextMenuStrip(components);
            testToolStripMenuItem = new ToolStripMenuItem();
            _componentSearch = new ComponentSearch(components);
            ((ISupportInitialize)_grid).BeginInit();
            SuspendLayout();

            // _grid
            _grid.AllowDragging = AllowDraggingEnum.None;
            _grid.AllowEditing = false;
            _grid.AllowMerging = AllowMergingEnum.FixedOnly;
            _grid.AllowSorting = AllowSortingEnum.None;
            _grid.AutoClipboard = true;
            _grid.AutoResize = true;
            _grid.AutoSearch = AutoSearchEnum.FromCursor;
            _grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            _grid.ColumnInfo = resources.GetString("_grid.ColumnInfo");
            _grid.Dock = DockStyle.Fill;
            _grid.ExtendLastCol = true;
            _grid.Font = new Font("Microsoft Sans Serif", 8.25F);
            _grid.Location = new Point(0, 0);
            _grid.Name = "_grid";
            _grid.Rows.Count = 1;
            _grid.Rows.DefaultSize = 17;
            _grid.SelectionMode = SelectionModeEnum.Row;
            _grid.Size = new Size(800, 300);
            _grid.StyleInfo = resources.GetString("_grid.StyleInfo");
            _grid.TabIndex = 0;
            _grid.Tree.Column = 0;
            _grid.Tree.Indent = 12;
            _grid.Tree.Style = TreeStyleFlags.Lines | TreeStyleFlags.Symbols | TreeStyleFlags.ButtonBar | TreeStyleFlags.Leaf;
            _grid.AfterRowColChange += _grid_AfterRowColChange;
            _grid.AfterCollapse += _grid_AfterCollapse;
            _grid.DoubleClick += _grid_DoubleClick;

            // _contextMenu
            _contextMenu.Name = "_contextMenuStripSearch";
            _contextMenu.Size = new Size(156, 26);

            // testToolStripMenuItem
            testToolStripMenuItem.Name = "testToolStripMenuItem";
            testToolStripMenuItem.Size = new Size(152, 22);
            testToolStripMenuItem.Text = "Test";

            // _componentSearch
            _componentSearch.FormDetail = null;
            _componentSearch.FormStartPosition = FormStartPosition.Manual;
            _componentSearch.NotifyFailedSearch = false;
            _componentSearch.ToolStrip = _contextMenu;

            // ControlSubtotalGrid
            AutoScaleDimensions = new SizeF(6F, 13F);
            ContextCategory = ContextFunctionCategory.Report;
            Controls.Add(_grid);
            DefaultContextMenuStrip = _contextMenu;
            Name = "ControlSubtotalGrid";
            Size = new Size(800, 300);
            ((ISupportInitialize)_grid).EndInit();
            ResumeLayout(false);
        }
    }
}
