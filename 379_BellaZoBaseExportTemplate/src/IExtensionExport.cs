using System;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ExportTemplate
{
	/// <summary>
	/// Describes the public interface of the extension.
	/// Method CreateTemplate(&lt;type&gt;) will export all account properties which are not system themed ones:
	/// <list type="bullet">
	/// <item>MANAGED: account system themes</item>
	/// <item>USER_MANAGED: common user types for setup of common profits / losses without tax information</item>
	/// <item>USER_MANAGED_TAX: common user types for setup of tax statements</item>
	/// <item>USER: very special user types (such as used for tax systems for other countries</item>
	/// </list>
	/// User may select to export one single type, structured by class to account levels or the complete account system.
	/// </summary>
	public interface IExtensionExport : IExtension, IComparable
	{
		/// <summary>
		/// Opens the client template export dialog.
		/// </summary>
		/// <param name="client">The client.</param>
		void OpenExport(IMandatoryClient client);

		/// <summary>
		/// Opens the type template export dialog.
		/// </summary>
		/// <param name="type">The account type.</param>
		void OpenExport(IAccountType type);

        /// <summary>
        /// Opens the account template export dialog.
        /// </summary>
        /// <param name="account">The account.</param>
        void OpenExport(IAccount account);
	}
}
