/*
 * Renders an accounting purpose as the decimal text of its underlying integer value.
 */
namespace BellaZo.IO.Datev.Lib
{
    public static class AccountingPurposeExtension
    {
        public static string ValueToString(this AccountingPurpose accountingPurpose)
        {
            return ((int)accountingPurpose).ToString();
        }
    }
}
