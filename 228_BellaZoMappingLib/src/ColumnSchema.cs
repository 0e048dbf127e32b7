/*
 * Keeps the columns of one schema in a list, in the order they were added, and answers queries on
 * them. Only available columns are listed, ordered by number. The data columns among them decide
 * whether any column sets its own transaction, account or assessment filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib
{
    /// <summary>
    /// Spaltenschema.
    /// </summary>
    public class ColumnSchema : NumberNameDescriptionObject<IColumnSchemaData>, IColumnSchema
    {
        /// <summary>
        /// Adds a column.
        /// </summary>
        public void Add(IColumn column)
        {
            Condition.ArgumentIsNotNull(column, nameof(column));
            // Only a column whose Schema is this very instance may be added, so a column made for
            // another schema is rejected. The list allows duplicates, so the same column added
            // twice is stored twice.
            Condition.ArgumentIs(column, c => ReferenceEquals(c.Schema, this), nameof(column));

            _columns.Add(column);
        }

        /// <inheritdoc />
        public bool Contains(IColumn column)
        {
            Condition.ArgumentIsNotNull(column, nameof(column));

            return _columns.Contains(column);
        }

        /// <inheritdoc />
        public IEnumerable<IColumn> GetAvailableColumns() => _columns.Available().OrderByNumber();

        /// <inheritdoc />
        public IEnumerable<IColumn> GetAvailableDataColumns() =>
            GetAvailableColumns().Where(c => c.Type == ColumnType.Data);

        /// <inheritdoc />
        public IEnumerable<IColumn> GetColumns() => _columns.AsEnumerable();

        /// <summary>
        /// Verschiedene Spalten könnten unterschiedliche Buchungsfilter haben.
        /// </summary>
        public bool HasDynamicData => GetAvailableDataColumns().Any(c => c.TransactionData != TransactionDataEnum.Both);

        /// <summary>
        /// Verschiedene Spalten könnten unterschiedliche Kontofilter haben.
        /// </summary>
        public bool HasFilterAccounts => GetAvailableDataColumns().Any(c => c.Account != null);

        /// <summary>
        /// Verschiedene Spalten könnten andere Bewertungen haben.
        /// </summary>
        public bool HasSpecialAssessments => GetAvailableDataColumns().Any(c => c.Assessment != null);

        /// <summary>
        /// Insertion order is kept here. GetColumns returns every entry unfiltered, while
        /// availability and ordering are applied only in GetAvailableColumns.
        /// </summary>
        private readonly List<IColumn> _columns = new List<IColumn>();
    }
}
