/*
 * Shows each stored version of a versioned object as one row in a read-only grid. Set reads the
 * property list from the first version's type, then BuildGrid adds one column per property and one
 * row per version. Creation time and user go into cells 0 and 1, and property values start at cell
 * 2. Every row but the last version's is struck out, and moving the cursor pushes the current
 * cell's text into Context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util.BaseControls;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.MelnoFen.ShowHistoryVersionedDataObject
{
    public partial class ControlModificationsVersionedDataObject : ControlStandard
    {
        public ControlModificationsVersionedDataObject()
        {
            InitializeComponent();
        }

        /// <summary>
        /// BuildColumns and SetPresentablePropertyData both walk this list in the same order, which
        /// keeps each value under its own column.
        /// </summary>
        private readonly List<PropertyInfo> _properties = new List<PropertyInfo>();

        private void _c1FlexGrid_RowColChange(object sender, EventArgs e)
        {
            UpdateContext();
        }

        public void Set<TVersioned, TData>(TVersioned dataObject)
            where TVersioned : IVersionedDataObject<TData>
            where TData : class, IUserCreatedObject
        {
            // Data must hold at least one item, or First throws; only the first version's runtime
            // type decides the columns.
            AssignPropertieInfosForPresentableProperties(dataObject.Data.First());

            BuildGrid(dataObject.Data);
        }

        private void AddColumn(PropertyInfo propertyInfo)
        {
            Column column = _c1FlexGrid.Cols.Add();
            column.Name = propertyInfo.Name;
            column.Caption = propertyInfo.GetDisplayName();
            column.DataType = propertyInfo.PropertyType;
            column.Visible = true;
            column.Width = 144;
            column.TextAlign = TextAlignEnum.LeftCenter;
        }

        private void AddRow(IUserCreatedObject data, bool strikeout)
        {
            var row = _c1FlexGrid.Rows.Add();

            if (strikeout)
            {
                SetStrikeoutStyle(row);
            }

            SetCreationData(data, row);

            SetPresentablePropertyData(data, row);
        }

        private void AssignPropertieInfosForPresentableProperties(IUserCreatedObject data)
        {
            _properties.AddRange(data.GetType().GetPublicProperties().Where(IsPresentable));
        }

        private void BuildColumns()
        {
            foreach (var propertyInfo in _properties)
            {
                AddColumn(propertyInfo);
            }
        }

        private void BuildGrid(IEnumerable<IUserCreatedObject> data)
        {
            _c1FlexGrid.BeginUpdate();

            BuildColumns();
            BuildRows(data);

            _c1FlexGrid.EndUpdate();
        }

        private void BuildRows(IEnumerable<IUserCreatedObject> data)
        {
            // The test is by reference, so with versions A, B, C, rows A and B are struck out and
            // C keeps the normal font. Data is enumerated again in the loop below.
            IUserCreatedObject current = data.Last();

            foreach (var item in data)
            {
                AddRow(item, item != current);
            }
        }

        private static bool IsPresentable(PropertyInfo propertyInfo) =>
            !string.IsNullOrEmpty(propertyInfo.GetDisplayName()) &&
            propertyInfo.GetIndexParameters().None();

        private static void SetColumnValue(IUserCreatedObject data, PropertyInfo propertyInfo, int column, Row row)
        {
            // The success flag is ignored, so whatever value comes out is written to the cell.
            propertyInfo.TryGetValue(data, out var value);

            row[column] = value;
        }

        private static void SetCreationData(IUserCreatedObject data, Row row)
        {
            row[0] = data.TimeCreation;
            row[1] = data.UserCreation;
        }

        private void SetPresentablePropertyData(IUserCreatedObject data, Row row)
        {
            // Starts at 2 because SetCreationData fills cells 0 and 1.
            int column = 2;
            foreach (var propertyInfo in _properties)
            {
                SetColumnValue(data, propertyInfo, column++, row);
            }
        }

        private static void SetStrikeoutStyle(Row row)
        {
            // StyleNew gives this row its own style, and the new font keeps the family and size
            // but takes Strikeout as its only style.
            row.StyleNew.Font = new System.Drawing.Font(row.StyleNew.Font, System.Drawing.FontStyle.Strikeout);
        }

        private void UpdateContext()
        {
            // The flag from BeginUpdate goes back to EndUpdate around the change. A blank or
            // whitespace-only cell clears the string entry instead of setting it.
            bool isContextUpdated = Context.BeginUpdate();

            if (!string.IsNullOrWhiteSpace(_c1FlexGrid.GetDataDisplay()))
            {
                Context.Set(_c1FlexGrid.GetDataDisplay());
            }
            else
            {
                Context.Clear<string>();
            }

            Context.EndUpdate(isContextUpdated);
        }
    }
}
