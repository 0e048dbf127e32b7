
/*
 * Import state for an impersonal account row: importable once its impersonal account is assigned
 * and every account is mapped; Errors is always empty.
 */
namespace BellaZo.IO.Datev.Lib
{
	public class ImportInformationImpersonalAccount : ImportInformation
	{
		public ImportInformationImpersonalAccount( IIORowDatevImpersonalAccount ioRow ) : base( ioRow ) { }
		public override bool CanImport => ((IIORowDatevImpersonalAccount) IORow).IsImpersonalAccountAssigned && AreAccountsMapped;
		public override System.Text.StringBuilder Errors => new System.Text.StringBuilder();
	}
}
