/*
 * Fills the parameters of the report that goes with a DTA file, reading every value from the
 * assigned DtaBuilder. Builder must be set before the parameters are filled, or the first property
 * access throws NullReferenceException. No data sources are registered, so the report relies on
 * these parameters alone.
 */
using System.IO;
using BellaZo.Base.ReportsLib;

namespace BellaZo.Payment.Lib
{
    public class ReportCreatorDta : BellaZo.Base.Lib.ReportCreator
    {
        public DtaBuilder Builder { get; set; }

        protected override void RegisterData()
        {
        }

        protected override void SetParameter()
        {
            this.SetParameter( "Report.FileNameShort", Path.GetFileName( Builder.FileName ) );
            // Picks the label from IsDirectDebit: direct debits or credit transfers.
            this.SetParameter( "Report.DtaType", Builder.IsDirectDebit ? "Lastschriften" : "Gutschriften (Überweisungen)" );
            this.SetParameter( "Report.DateTransmission", Builder.DateTransmission );
            this.SetParameter( "Report.RecordCount", Builder.RecordCount );
            this.SetParameter( "Report.RecordAmountSum", Builder.RecordAmountSum );
            // Both checksums are left-padded with zeros to 17 characters, so 12345 becomes
            // 00000000000012345.
            this.SetParameter( "Report.SumAccountNumbers", Builder.SumAccountNumbers.ToString().PadLeft(17, '0') );
            this.SetParameter( "Report.SumSortCodes", Builder.SumSortCodes.ToString().PadLeft(17, '0') );
            this.SetParameter( "Report.SenderSortCode", Builder.BankingAccount.BankCodeNumber );
            this.SetParameter( "Report.SenderAccountNumber", Builder.BankingAccount.AccountNumber );
            this.SetParameter( "Report.SenderName", Builder.BankingAccount.Owner );
        }
    }
}
