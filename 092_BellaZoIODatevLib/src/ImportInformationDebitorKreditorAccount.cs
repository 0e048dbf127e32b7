
/*
 * Import state for a debtor or creditor account row. The row is importable when its personal
 * account, contact and name are assigned, gender is known if the row is an individual, and all its
 * accounts are mapped. Errors is always empty.
 */
namespace BellaZo.IO.Datev.Lib
{
	public class ImportInformationDebitorKreditorAccount : ImportInformation, IImportInformationDebitorKreditorAccount
	{
		/// <summary>
		/// IsGenderKnown starts false, so an individual can't be imported until other code sets it.
		/// </summary>
		public ImportInformationDebitorKreditorAccount( IIORowDatevDebitorKreditorAccount ioRow ) : base( ioRow )
			=> IsGenderKnown = false;

		public override bool CanImport
		{
			get
			{
				var areOk = ImportData.IsPersonalAccountAssigned && ImportData.IsContactAssigned && ImportData.IsNameAssigned;
				if ( ImportData.IsIndividual )
					areOk = areOk && IsGenderKnown;
				areOk = areOk && AreAccountsMapped;
				return areOk;
			}
		}
		private IIORowDatevDebitorKreditorAccount ImportData => (IIORowDatevDebitorKreditorAccount) IORow;
		public override System.Text.StringBuilder Errors => new System.Text.StringBuilder();
		public bool IsGenderKnown { get; set; }
	}
}
