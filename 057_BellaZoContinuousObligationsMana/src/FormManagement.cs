/*
 * Shows continuous obligations in a two-pane window. When the tag control on the left raises
 * ResultChanged, ShowResult refills the list on the right with that control's result. The list
 * draws its cells through this form as ICustomFormatter: every column's format string is its
 * column name, so Format answers number and name itself and hands every other column to the
 * supplier of the matching ColumnDefinition. SetColumns keeps the list's parallel column arrays in
 * step with _columns. Export builds the exporter from the same definitions, with two fixed leading
 * columns, and writes a copy of the rows the list shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.ContinuousObligations.Lib;
using BellaZo.ContinuousObligations.Manage.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.ContinuousObligations.Manage
{
    /// <summary>
    /// The window of the continuous obligations: their tags on the left (ControlManagement), the
    /// obligations of the chosen tags on the right, with the columns the column suppliers add;
    /// their context functions act on the chosen ones. The list exports to Excel.
    /// </summary>
    public class FormManagement : FormStandard, ICustomFormatter
    {
        /// <summary>
        /// These are the format strings the list passes back to Format for the two fixed columns. A
        /// supplier column with either name is answered by the switch in Format and never reaches
        /// its supplier.
        /// </summary>
        private const string _COLUMN_NAME = "columnName";
        private const string _COLUMN_NUMBER = "columnNumber";

        private readonly ToolStripButton _buttonExport;
        private readonly ControlManagement _controlManagement;
        private readonly ControlListNumberNameDescriptionObject _list;
        /// <summary>
        /// Supplier columns that follow number and name, in display order. SetColumns replaces them
        /// all, and Format searches them by name, taking the first match.
        /// </summary>
        private readonly List<ColumnDefinition> _columns = new List<ColumnDefinition>();

        public FormManagement()
        {
            _controlManagement = new ControlManagement { Dock = DockStyle.Fill, Name = "_controlManagement" };
            // Each change of the tag choice refills the list, so the list follows the control's
            // current result.
            _controlManagement.ResultChanged += (sender, e) => ShowResult();
            // The form's Details follow the control's; Export hands the control's value on to the
            // exporter as well.
            _controlManagement.DetailsChanged += (sender, e) => Details = _controlManagement.Details;
            _list = new ControlListNumberNameDescriptionObject
            {
                Dock = DockStyle.Fill,
                Name = "_list",
                AutoCreateMenuForContext = true,
                ContextMain = typeof(ContinuousObligation),
                AllowSort = true,
            };
            // The list asks this form to format its cells; Format resolves each cell by the
            // column's format string.
            _list.Formatter = this;
            var split = new SplitContainer { Dock = DockStyle.Fill, Name = "_splitContainer", SplitterDistance = 220 };
            split.Panel1.Controls.Add(_controlManagement);
            split.Panel2.Controls.Add(_list);
            _buttonExport = new ToolStripButton(Resources.CaptionExport) { Name = "_buttonExport" };
            _buttonExport.Click += (sender, e) => AskAndExport();
            var toolStrip = new ToolStrip { Name = "_toolStrip" };
            toolStrip.Items.Add(_buttonExport);
            Controls.Add(split);
            Controls.Add(toolStrip);
            // Bringing the filled split to the front makes docking lay it out last, in the space
            // the tool strip leaves, rather than under the strip.
            split.BringToFront();
            ClientSize = new System.Drawing.Size(900, 520);
            Text = Resources.FormCaption;
            // Starts with only the number and name columns, so the list's column arrays are set
            // before any data arrives.
            SetColumns(new ColumnDefinition[0]);
        }

        /// <summary>
        /// The unit in which the export shows amounts.
        /// </summary>
        public IAccountingUnit DefaultAccountingUnit { get; set; }

        [AddData(AddDataEnum.AddRange)]
        public void AddRange(IEnumerable<ContinuousObligation> obligations)
        {
            // Only the tag control keeps the obligations; the list gets its rows from that
            // control's result through ResultChanged.
            Condition.ArgumentIsNotNull(obligations, nameof(obligations));
            _controlManagement.AddRange(obligations);
        }

        /// <summary>
        /// Writes the obligations listed, with the list's columns, into the Excel file.
        /// </summary>
        public void Export(string file)
        {
            // Number and name come first, backed by NoSupplier, then the supplier columns, in the
            // same order the list shows them.
            var columns = GetColumnDefinitions().ToArray();
            var exporter = new ExcelExporterContinuousObligation(DefaultAccountingUnit, columns, new IColumnDefinition[0])
            {
                Header = Resources.FormCaption,
                Details = _controlManagement.Details,
            };
            // GetListed takes a copy of the rows on show, so the export holds only what the chosen
            // tags list, not every obligation added.
            exporter.WriteToExcel(file, GetListed().ToArray());
        }

        /// <summary>
        /// The list calls this with the column name as format. Number and name are read from the
        /// row object itself, and the cast throws if it is no INumberNameDescriptionObject. Any
        /// other name goes to the first column of that name and its supplier, and Convert.ToString
        /// turns a null value into an empty string. A name matching no column also gives an empty
        /// string.
        /// </summary>
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            switch (format)
            {
                case _COLUMN_NUMBER:
                    return ((INumberNameDescriptionObject)arg).Number;
                case _COLUMN_NAME:
                    return ((INumberNameDescriptionObject)arg).Name;
            }
            var column = _columns.FirstOrDefault(c => c.Name == format);
            return column == null ? string.Empty : Convert.ToString(column.Supplier.GetValue(column.Name, arg));
        }

        /// <summary>
        /// The obligations listed (of the tags chosen).
        /// </summary>
        public IEnumerable<ContinuousObligation> GetListed() => _list.GetValues().Cast<ContinuousObligation>().ToList();

        /// <summary>
        /// Shows an obligation among all, or the obligations of a tag ("$" for all).
        /// </summary>
        public override void Select(object obj)
        {
            // Objects of other types are ignored. For an obligation the all-tags item is chosen
            // before the list selects it, so the obligation can be among the listed rows.
            switch (obj)
            {
                case ContinuousObligation obligation:
                    _controlManagement.IsSpecialItemAllTagsSelected = true;
                    _list.Selected = obligation;
                    break;
                case TagWrapper wrapper when wrapper.IsSpecialTagAll():
                    _controlManagement.IsSpecialItemAllTagsSelected = true;
                    break;
                case TagWrapper wrapper:
                    // Replaces the whole tag choice with this one tag.
                    _controlManagement.SelectedTags = new[] { wrapper.Tag };
                    break;
            }
        }

        /// <summary>
        /// The columns beside number and name.
        /// </summary>
        public void SetColumns(IEnumerable<ColumnDefinition> columns)
        {
            // All of the list's column arrays get 2 + n entries in the same order. For example,
            // three supplier columns give ColumnCount 5 and widths 92, 240, 100, 100, 100.
            _columns.Clear();
            _columns.AddRange(columns);
            _list.ColumnCount = 2 + _columns.Count;
            _list.ColumnNames = new[] { _COLUMN_NUMBER, _COLUMN_NAME }.Concat(_columns.Select(c => c.Name)).ToArray();
            // Each column's format string is its own name, which is the value Format switches on.
            _list.ColumnFormats = _list.ColumnNames;
            _list.ColumnAlignments = new[] { HorizontalAlignment.Left, HorizontalAlignment.Left }.Concat(_columns.Select(c => c.Alignment)).ToArray();
            _list.ColumnWidths = new[] { 92, 240 }.Concat(_columns.Select(c => 100)).ToArray();
            _list.ColumnCaptions = new[] { Resources.CaptionNumber, Resources.CaptionName }.Concat(_columns.Select(c => c.Caption)).ToArray();
        }

        private void AskAndExport()
        {
            // The dialog is disposed after use, and a cancelled dialog exports nothing. The
            // suggested file name is the window caption followed by .xlsx.
            using (var dialog = new SaveFileDialog { Filter = Resources.FilterExcel, FileName = Resources.FormCaption + ".xlsx" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    Export(dialog.FileName);
                }
            }
        }

        private IEnumerable<IColumnDefinition> GetColumnDefinitions()
        {
            // NoSupplier backs these two columns because Format answers number and name itself.
            var number = new ColumnDefinition(new NoSupplier(), _COLUMN_NUMBER, Resources.CaptionNumber, typeof(string), HorizontalAlignment.Left);
            var name = new ColumnDefinition(new NoSupplier(), _COLUMN_NAME, Resources.CaptionName, typeof(string), HorizontalAlignment.Left);
            return new[] { number, name }.Concat(_columns);
        }

        private void ShowResult()
        {
            // Clearing first removes rows of tags no longer chosen. Result items that are not
            // INumberNameDescriptionObject are skipped.
            _list.Clear();
            _list.AddRange(_controlManagement.Result.OfType<INumberNameDescriptionObject>());
        }

        /// <summary>
        /// The supplier of the list's own columns (number and name), which the window fills itself.
        /// </summary>
        private sealed class NoSupplier : IColumnSupplier
        {
            /// <summary>
            /// Offers no columns, returns null for every value, treats all rows as equal and
            /// handles no type, so it adds nothing beyond the two fixed columns.
            /// </summary>
            public IEnumerable<ColumnDefinition> Columns => new ColumnDefinition[0];

            public int Compare(string columnName, object x, object y) => 0;

            public object GetValue(string columnName, object o) => null;

            public bool Handle(Type type) => false;
        }
    }
}
