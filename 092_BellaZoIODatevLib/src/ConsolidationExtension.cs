namespace BellaZo.IO.Datev.Lib
{
    /// <summary>
    /// What a consolidation of bookings rows does: the salary consolidations group the rows of a
    /// document by their cost centre (KOST1) or cost object (KOST2) in addition.
    /// </summary>
    public static class ConsolidationExtension
    {
        public static bool IsAdditionalCost1(this Consolidation consolidation) => consolidation == Consolidation.SalaryCost1;

        public static bool IsAdditionalCost1OrCost2(this Consolidation consolidation) =>
            consolidation == Consolidation.SalaryCost1 || consolidation == Consolidation.SalaryCost2;

        public static string GetDesciption(this Consolidation consolidation)
        {
            switch (consolidation)
            {
                case Consolidation.Standard:
                    return "Zeilen mit gleichem Belegfeld 1 und Belegdatum werden ein Buchungskreis.";
                case Consolidation.SalaryCost1:
                    return "Wie Standard, zusätzlich getrennt nach KOST1 (Kostenstelle).";
                case Consolidation.SalaryCost2:
                    return "Wie Standard, zusätzlich getrennt nach KOST2 (Kostenträger).";
                default:
                    return "Jede Zeile wird ein eigener Buchungskreis.";
            }
        }
    }
}
