/*
 * Holds one immutable set of values for a column. Number, name and description go to the base
 * class, and the filter and calculation settings go into properties that only the constructor
 * assigns. The Display attributes take their captions from resource keys, and the DisplayFormat
 * attributes give the format strings used to show the values. Column reads these values through
 * its FromLastData calls.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib
{
    public sealed class ColumnData : NumberNameDescriptionData, IColumnData
    {
        public ColumnData(
            IColumn column,
            string number,
            string name,
            string description,
            ColumnType type,
            Assessment assessment,
            DateTime? begin,
            DateTime? end,
            TransactionDataEnum transactionData,
            IAccount account,
            string formula) : base(number, name, description, true, true)
        {
            // The owning column must not be null. Condition.ArgumentIsDateOrNull checks begin and
            // end, so null is accepted for either bound. All checks run before any property is
            // set.
            Condition.ArgumentIsNotNull(column, nameof(column));
            Condition.ArgumentIsDateOrNull(begin, nameof(begin));
            Condition.ArgumentIsDateOrNull(end, nameof(end));

            Column = column;
            Type = type;
            Assessment = assessment;
            Begin = begin;
            End = end;
            TransactionData = transactionData;
            // A null account counts as no account filter in ColumnSchema.HasFilterAccounts, and a
            // null assessment counts as no special assessment in HasSpecialAssessments.
            Account = account;
            // Formula is stored as passed, including null, because no check runs on it here.
            Formula = formula;
        }

        /// <summary>
        /// Account for filtering.
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameAccount")]
        [DisplayFormat(DataFormatString = "R")]
        public IAccount Account { get; private set; }

        /// <summary>
        /// Special assessment to filter accounts.
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameAssessment")]
        public Assessment Assessment { get; private set; }

        /// <summary>
        /// Filter from.
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameBegin")]
        [DisplayFormat(DataFormatString = "d")]
        public DateTime? Begin { get; private set; }

        /// <summary>
        /// Das Objekt zu dem die Daten gehören.
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameColumn")]
        public IColumn Column { get; private set; }

        /// <summary>
        /// Filter to.
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameEnd")]
        [DisplayFormat(DataFormatString = "d")]
        public DateTime? End { get; private set; }

        /// <summary>
        /// Formula for calculation.
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameFormula")]
        public string Formula { get; private set; }

        /// <summary>
        /// Filter for transactiondata.
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameTransactionData")]
        public TransactionDataEnum TransactionData { get; private set; }

        /// <summary>
        /// Type.
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "DisplayNameColumnType")]
        public ColumnType Type { get; private set; }
    }
}
