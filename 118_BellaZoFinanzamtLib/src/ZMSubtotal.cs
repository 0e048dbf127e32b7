/*
 * One ZM output row per credit and debit account pair, filled by ZmGenerator.GetSubtotals.
 */
namespace BellaZo.Finanzamt.Lib
{
    public class ZMSubtotal
    {
        public string AccountName;

        public string AccountNumber;

        public int Art;

        public decimal Bemessungsgrundlage;

        public string LaenderKennzeichen;

        public int Row;

        public string UStIdNr;
    }
}
