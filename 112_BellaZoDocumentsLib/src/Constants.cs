/*
 * Holds the string keys and fixed values the documents library shares: access paths, rank names,
 * menu and sub paths, setting keys and values, tag texts, size limits, and folder names read from
 * resources. Most are compile-time constants built by concatenation, so each access path extends
 * its parent path.
 */
namespace BellaZo.Documents.Lib
{
	public static class Constants
	{
		public const string ADAPTER_NAME_BELLAZO = "BellaZo";
		public const string ADAPTER_NAME_DMS_STARKE = "Starke-DMS";

		public const string ACCESS_BASE = "documents";
		/// <summary>
		/// Access paths nest by concatenation; this one resolves to "documents/manage_documents",
		/// and the view entries below resolve to, for example, "documents/manage_documents/1_all".
		/// </summary>
		public const string ACCESS_MANAGE_DOCUMENTS = ACCESS_BASE + "/manage_documents";
		public const string ACCESS_MANAGE_VIEW_SHOW_ALL = ACCESS_MANAGE_DOCUMENTS + "/1_all";
		public const string ACCESS_MANAGE_VIEW_SHOW_NOT_BOOKED = ACCESS_MANAGE_DOCUMENTS + "/2_not_booked";
		public const string ACCESS_MANAGE_VIEW_SHOW_MISSING_EXPECTED_METADATA = ACCESS_MANAGE_DOCUMENTS + "/3_missing_expected_metadata";

		/// <summary>
		/// The numeric prefixes such as "1_", "2_" and "3_" in the child paths below are part of
		/// the literal keys, so a path must be matched exactly, including that prefix.
		/// </summary>
		public const string ACCESS_ADDITIONAL_DOCUMENT_ACTIONS = ACCESS_BASE + "/q_access_document_explicit";
		public const string ACCESS_LINKED_DOCUMENT_SHOW = ACCESS_ADDITIONAL_DOCUMENT_ACTIONS + "/1_show";
		public const string ACCESS_DOCUMENT_LINK_ACCOUNTING_CIRCLE = ACCESS_ADDITIONAL_DOCUMENT_ACTIONS + "/2_link";
		public const string ACCESS_DOCUMENT_UNLINK_ACCOUNTING_CIRCLE = ACCESS_ADDITIONAL_DOCUMENT_ACTIONS + "/3_unlink";

		public const int BLOB_SIZE = 65535; // Datatype: blob

		public const int MAX_SIZE = 8388607; // Datatype: mediumblob

		public const string MENU_CONTACTS = "/a_masterdata/c_documents";

		public const string MENU_MASTERDATA = "/a_masterdata";

		public const string RANK_EXPORT_DOCUMENTS = "documents-export";
		public const string RANK_LINK_DOCUMENT = "documents-link";
		public const string RANK_SHOW_DOCUMENT = "documents-show";
		public const string RANK_SHOW_DOCUMENT_ACCOUNTING_HINTS = "documents-show-accounting-hints";
		public const string RANK_UNLINK_DOCUMENT = "documents-unlink";
		public const string SUB_DOCUMENTS = "/documents";
		/// <summary>
		/// Resolves to "/documents/next", and the rejection path resolves to
		/// "/documents/next-rejection".
		/// </summary>
		public const string SUB_NEXT = SUB_DOCUMENTS + "/next";
		public const string SUB_NEXT_REJECTION = SUB_DOCUMENTS + "/next-rejection";

		/// <summary>
		/// Unlike the constants, this is a static readonly field, so its value is read from
		/// resources once, when the class is first used, and is not baked into calling assemblies
		/// at compile time.
		/// </summary>
		public static readonly string FolderToClassify = Properties.Resources.FolderToClassify;

		public static readonly string FolderRejectedFromBookNext = Properties.Resources.FolderRejectedFromBookNext;

		public const string SETTING_EXTERNAL_DMS = "BellaZo.Documents.ExternalDms";
		public const string SETTING_DMS_ADAPTER_NAME = "BellaZo.Documents.Dms.Adapter.Name";
		public const string SETTING_DMS_ADAPTER_BASE_URI = "BellaZo.Documents.Dms.Adapter.BaseUri";
		public const string SETTING_DMS_ADAPTER_BASE_URI_ACCESS_SUPPORT_BELLAZO = "BellaZo.Documents.Dms.Adapter.BaseUri.AccessSupportBellaZo";
		public const string SETTING_EXTERNAL_DMS_LOGIN = "BellaZo.Documents.Dms.Adapter.Starke.Login";
		public const string SETTING_EXTERNAL_DMS_CREDENTIALS_HASH = "BellaZo.Documents.Dms.Adapter.Starke.Credentials.Hash";
		public const string SETTING_EXTERNAL_DMS_QUALIFIED_DOCUMENT_NAME_FROM_SEARCH_RESULT = "BellaZo.Documents.Dms.Adapter.QualifiedDocumentName.FromSearchResult";
		public const string SETTING_ENABLE_CONTEXT_FUNCTION_LINK_DOCUMENTS_TO_ACCOUNTING_CIRCLES = "BellaZo.Documents.Enable.ContextFunction.LinkDocumentsToAccountingCircles";

		/// <summary>
		/// Settings compare against this text "1" rather than a parsed boolean, so any other stored
		/// text reads as not enabled.
		/// </summary>
		public const string SETTING_VALUE_BOOLEAN_YES = "1";

		/// <summary>
		/// These tag texts are literal values, so any comparison against them must match this exact
		/// spelling.
		/// </summary>
		public const string TAG_EXPORT_ACCOUNT_TO_EXTERNAL_DMS = "Bereitstellung Konto für externes DMS";
		public const string TAG_EXPORT_ACCOUNTS_TO_EXTERNAL_DMS_VALUE_KOST1 = "Kostenstellen";
		public const string TAG_EXPORT_ACCOUNT_TO_EXTERNAL_DMS_VALUE_EXPLICIT_CREDITOR = "explizit Kreditor / Lieferant";
		public const string TAG_EXPORT_ACCOUNT_TO_EXTERNAL_DMS_VALUE_EXPLICIT_KOST1 = "explizit Kost1";
		public const string TAG_EXPORT_ACCOUNT_TO_EXTERNAL_DMS_VALUE_NOT_TO_EXPORT = "nicht bereitstellen";

		/// <summary>
		/// Declared static readonly rather than const, so it cannot be used where a compile-time
		/// constant is required, such as a switch case label.
		/// </summary>
		public static readonly string TokenSkipFolderProcessForBookNext = "[-]";
	}
}
