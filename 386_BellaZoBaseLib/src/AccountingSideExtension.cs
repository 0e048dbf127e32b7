using BellaZo.Base.Lib.Properties;

namespace BellaZo.Base.Lib
{
    public static class AccountingSideExtension
    {
        /// <summary>
        /// Soll oder Haben; Undefined ist nicht zugewiesen.
        /// </summary>
        public static bool IsAssigned(this AccountingSide side)
        {
            return side == AccountingSide.Debit || side == AccountingSide.Credit;
        }

        /// <summary>
        /// Der Betrag mit dem Vorzeichen der Seite: Soll positiv, Haben negativ.
        /// </summary>
        public static decimal StepDown(this AccountingSide side, decimal amount)
        {
            return side == AccountingSide.Credit ? -amount : amount;
        }

        /// <summary>
        /// Die Gegenseite; Undefined bleibt Undefined.
        /// </summary>
        public static AccountingSide Switch(this AccountingSide side)
        {
            switch (side)
            {
                case AccountingSide.Debit:
                    return AccountingSide.Credit;
                case AccountingSide.Credit:
                    return AccountingSide.Debit;
            }

            return side;
        }

        public static string ToStringShort(this AccountingSide side)
        {
            switch (side)
            {
                case AccountingSide.Debit:
                    return Resources.DisplayNameAccountingSideDebitShort;
                case AccountingSide.Credit:
                    return Resources.DisplayNameAccountingSideCreditShort;
            }

            return string.Empty;
        }
    }
}
