/*
 * Turns a chosen text field of an accounting link and a comparison operator into a predicate and a
 * display string for AccountingCircleDataFilterData.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;

namespace BellaZo.Base.ReportsLib
{
    public static class AccountingCircleDataStringPropertyExtension
    {
        /// <summary>
        /// The predicate captures the operator, and the value is supplied on each call. Tag
        /// compares against the link's combined tag text rather than a field of the circle. A
        /// property with no case throws NotImplementedException when the filter is created, not
        /// when it runs.
        /// </summary>
        public static Func<AccountingCircleTags, string, bool> CreateFilter(this AccountingCircleDataStringProperty property, OperatorTextComparison operatorTextComparison)
        {
            switch (property)
            {
                case AccountingCircleDataStringProperty.DocumentNumber:
                    return (link, value) => operatorTextComparison.GetFilter(link.AccountingCircle.DocumentNumber, value);

                case AccountingCircleDataStringProperty.AccountingText:
                    return (link, value) => operatorTextComparison.GetFilter(link.AccountingCircle.Text, value);

                case AccountingCircleDataStringProperty.Memo:
                    return (link, value) => operatorTextComparison.GetFilter(link.AccountingCircle.Memo, value);

                case AccountingCircleDataStringProperty.Tag:
                    return (link, value) => operatorTextComparison.GetFilter(link.TaggedKindsToString, value);

                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Joins the property and operator display names and the raw value with single spaces.
        /// </summary>
        public static string FilterToString(this AccountingCircleDataStringProperty property, OperatorTextComparison operatorTextComparison, string value) => $"{property.ToDisplayName()} {operatorTextComparison.ToDisplayName()} {value}";
    }
}
