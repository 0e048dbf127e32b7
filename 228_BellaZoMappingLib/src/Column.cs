using System;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib
{
    /// <summary>
    /// Eine Spalte eines Spaltenschemas.
    /// </summary>
    public sealed class Column : NumberNameDescriptionObject<IColumnData>, IColumn
    {
        /// <summary>
        /// The schema is handed to the base class as the parent, and the Schema property below
        /// casts Parent back to IColumnSchema.
        /// </summary>
        public Column(IColumnSchema schema) : base(schema)
        {
            // The null check runs only after the base constructor has already received the schema.
            Condition.ArgumentIsNotNull(schema, nameof(schema));
        }

        /// <summary>
        /// Konto-Filter.
        /// </summary>
        public IAccount Account => this.FromLastDataIfAvailable(d => d.Account);

        /// <summary>
        /// Detail-Bewertung für das Konto.
        /// </summary>
        public Assessment Assessment => FromLastData(d => d.Assessment);

        /// <summary>
        /// Von-Datum.
        /// </summary>
        public DateTime? Begin => FromLastData(d => d.Begin);

        /// <summary>
        /// Bis-Datum.
        /// </summary>
        public DateTime? End => FromLastData(d => d.End);

        /// <summary>
        /// Berechnungsausdruck.
        /// </summary>
        public string Formula => FromLastData(d => d.Formula, String.Empty);

        /// <inheritdoc />
        public IColumnSchema Schema => (IColumnSchema)Parent;

        /// <summary>
        /// Filter for transactiondata.
        /// </summary>
        public TransactionDataEnum TransactionData => FromLastData(d => d.TransactionData, TransactionDataEnum.Both);

        /// <summary>
        /// Die Bedeutung dieser Spalte.
        /// </summary>
        public ColumnType Type => FromLastData(d => d.Type);
    }
}
