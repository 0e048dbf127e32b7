using System;

namespace BellaZo.Base.Lib
{
	public partial class ExcelExporterBase
	{
		/// <summary>
		/// The sum formula of one column: the rows below the row whose level is outlineLevel.
		/// </summary>
		public void WriteSumIfFormulas(Int32 row, Int32 column, Int32 outlineLevel, Int32 rowCount)
		{
			WriteSumIfFormulas(row, column, outlineLevel, rowCount, 1);
		}

		/// <summary>
		/// The sum formula of one column: the rows above the row whose level is outlineLevel.
		/// </summary>
		public void WriteSumIfFormulasBottom(Int32 row, Int32 column, Int32 outlineLevel, Int32 rowCount)
		{
			WriteSumIfFormulasBottom(row, column, outlineLevel, rowCount, 1);
		}
	}
}
