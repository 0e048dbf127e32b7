/*
 * Access keys and menu paths for the base, UStVA 2011 and ZM areas, each sharing one prefix, plus
 * the fixed year 2011.
 */
namespace BellaZo.Finanzamt.Lib {
	public static class Constants {
		public const string ACCESS_BASE = "finanzamt";
		public const string ACCESS_USTVA2011 = "finanzamt/ustva2011";
		public const string ACCESS_ZM = "finanzamt/zm";
		public const string MENU_BASE = "/f_finanzamt";
		public const string MENU_USTVA2011 = "/f_finanzamt/ustva2011";
		public const string MENU_ZM = "/f_finanzamt/zm";
		public const int YEAR = 2011;
	}
}
