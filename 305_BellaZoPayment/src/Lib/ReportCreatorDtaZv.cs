/*
 * Fills the DTAZV report parameters from the assigned DtazvBuilder. Unlike the DTA report it has
 * no checksum fields, and it adds the execution date.
 */
using System.IO;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.ReportsLib;

namespace BellaZo.Payment.Lib
{
    public class ReportCreatorDtazv : BellaZo.Base.Lib.ReportCreator
    {
        public DtazvBuilder Builder { get; set; }

        protected override void RegisterData()
        {
        }

        protected override void SetParameter()
        {
            this.SetParameter( "Report.FileNameShort", Path.GetFileName( Builder.FileName ) );
            this.SetParameter( "Report.DtaType", "EU-Standardüberweisung" );
            // For a builder from the grouping constructor this stays default(DateTime) until
            // Execute has run.
            this.SetParameter( "Report.DateTransmission", Builder.DateTransmission );
            // This is the date passed to the Q record, which is the group date for builders from
            // CreateBuildersForGroups.
            this.SetParameter( "Report.MinExecutionDate", Builder.ExecutionDate );
            this.SetParameter( "Report.RecordCount", Builder.RecordCount );
            this.SetParameter( "Report.RecordAmountSum", Builder.RecordAmountSum );
            this.SetParameter( "Report.SenderSortCode", Builder.BankClient.BankCodeNumber );
            this.SetParameter( "Report.SenderAccountNumber", Builder.BankClient.AccountNumber );
            this.SetParameter( "Report.SenderName", Builder.BankClient.Owner );
        }
    }
}
