/*
 * Shared string constants for the payroll library: access-point paths, a rank prefix, a booking
 * tag and a fixed source identifier.
 */
namespace BellaZo.Payroll.Lib
{
   public static class Constants
   {
      /// <summary>
      /// Zugriffspunkt für die Lohnabrechnung
      /// </summary>
      public const string ACCESS = "Payroll";

      /// <summary>
      /// Written as a literal, so this path and the delete path do not follow a change to ACCESS.
      /// </summary>
      public const string ACCESS_EDIT_PAYROLLS = "Payroll/Edit_Payrolls";

      public const string ACCESS_DELETE_PAYROLLS = "Payroll/DeletePayrolls";

      /// <summary>
      /// Built from ACCESS, so it resolves to "Payroll/Config".
      /// </summary>
      public const string ACCESS_CONFIG = ACCESS + "/Config";

      public const string ACCESS_FINISH_PAYROLLS = ACCESS + "/FinishPayrolls";

      public const string ACCESS_IMPORT_DATEV_WAGE = "io/import_payroll_datev_csv";

      public const string ACCESS_IMPORT_ALLOKIST = "io/import_payroll_allokist";

      public const string RANK_PAYROLL = "pr-";

      public const string TAG_PAYROLL_BOOKING = "Payroll.Booking";

      public const string SOURCE_ID = "6A0BC459-10FA-4237-BF81-254712B77B46";
   }
}
