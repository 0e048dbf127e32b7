/*
 * Tells whether an IOType value allows importing: true for Import and ImportExport, false for any
 * other value.
 */
namespace BellaZo.IO.Datev.Lib
{
	public static class IOTypeExtension
	{
		public static bool CanUseForImport(this IOType ioType)
		{
			return ioType == IOType.ImportExport || ioType == IOType.Import;
		}
	}
}
