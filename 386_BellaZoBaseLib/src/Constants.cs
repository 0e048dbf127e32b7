/*
 * Provides the shared fixed values of the accounting library in one static class: menu paths,
 * permission keys, ribbon ordering keys, history path segments, grid column names, display colors,
 * length and batch limits, source ids, tag words and one token. Callers read members directly,
 * without an instance. Every member except the ten Color fields is const, so its value is copied
 * into each compiled caller and a change reaches that caller only after it is rebuilt. The Color
 * fields are ordinary static fields read at run time. Many groups encode nesting and order in the
 * text itself, through slash-separated parent paths and numeric prefixes.
 */
using System.Drawing;

namespace BellaZo.Base.Lib
{
	public static class Constants
	{
		#region Application

		#region Navigation

		/// <summary>
		/// Menu paths start with a slash and nest by segment: this entry extends MENU_MASTERDATA,
		/// and every report entry below extends MENU_REPORTS. Under ordinal text order, the letter
		/// prefixes a_, b_ and c_ on the top segments put masterdata before accounting before
		/// reports. Inside accounting, a_enter sorts before b_clear.
		/// </summary>
		public const string MENU_ACCOUNT_MANAGEMENT = "/a_masterdata/a_accountmanagement"; // Kontenverwaltung
		public const string MENU_BOOK = "/b_accounting"; // Buchungsjournal
		public const string MENU_BOOK_CLEAR_OPEN_ITEM = "/b_accounting/b_clear"; // Posten ausgleichen
		public const string MENU_BOOK_ENTER = "/b_accounting/a_enter"; // Standardbuchung
		public const string MENU_MASTERDATA = "/a_masterdata"; // Stammdaten
		public const string MENU_READ_BARCODE = "/c_reports/bellazo-readbarcode"; // Journal/Operationenliste auslesen
		public const string MENU_REPORTS = "/c_reports"; // Berichte
		public const string MENU_REPORT_ACCOUNT = "/c_reports/bellazo-2account"; // Einzelkontenblatt
		public const string MENU_REPORT_BALANCE_LIST = "/c_reports/bellazo-balance"; // Saldenliste
		public const string MENU_REPORT_CROSS_LIST = "/c_reports/bellazo-crosslist"; // Betreffliste
		/// <summary>
		/// The final segment crosstable2 is the same text used by ACCESS_REPORT_CROSS_TABLE, so a
		/// rename here and there has to be done together to keep the two in step.
		/// </summary>
		public const string MENU_REPORT_CROSS_TABLE = "/c_reports/bellazo-crosstable2"; // Kreuztabelle(n)
		public const string MENU_REPORT_DRAFTS = "/c_reports/report-drafts"; // Vorerfassungen
		public const string MENU_REPORT_EXPENDITURE = "/c_reports/bellazo-groupedaccount"; // Kostenliste
		public const string MENU_REPORT_JOURNAL = "/c_reports/bellazo-1journal"; // Journal
		public const string MENU_REPORT_OPLIST = "/c_reports/bellazo-oplist"; // Operationenliste
		public const string MENU_REPORT_RECONCILIATION = "/c_reports/bellazo-offsetting"; // Verrechnungsliste
		public const string MENU_REPORT_PROTOCOL = "/c_reports/bellazo-protocol"; // Protokoll
		public const string MENU_REPORT_SPLIT_VALIDATION = "/c_reports/bellazo-splitvalidation"; // Splitprüfung
		public const string MENU_SEARCH_ACCOUNTING_CIRCLES = "/c_reports/bellazo-searchaccountingcircles"; // Buchungskreise nach Stikwörtern suchen

		#endregion

		#region Access



		/// <summary>
		/// Permission keys have no leading slash, unlike the menu paths. A child key is its parent
		/// key plus a slash and a further segment. For example, ACCESS_REPORT_ACCOUNT_EXECUTE is
		/// "report/account/1execute", which begins with ACCESS_REPORT_ACCOUNT ("report/account"),
		/// which in turn begins with ACCESS_REPORT ("report").
		/// </summary>
		public const string ACCESS_ACCOUNTING = "accounting";
		public const string ACCESS_BOCK_CANCEL = "accounting/cancelation";
		/// <summary>
		/// The last segment joins with a hyphen, not a slash. That makes "accounting/book-clear" a
		/// direct child of ACCESS_ACCOUNTING and not a child of any "accounting/book" key.
		/// ACCESS_EDIT_OPEN_ITEM follows the same form.
		/// </summary>
		public const string ACCESS_BOOK_CLEAR_OPEN_ITEM = "accounting/book-clear";
		/// <summary>
		/// These keys sit below ACCESS_ENTER ("accounting/accounting") and carry digit prefixes
		/// 1book, 2export, 3print, 4edit and 5book_completion. Under ordinal order, digits (codes
		/// 49 to 53) come before letters, so book-draft and manage-rules sort after
		/// 5book_completion.
		/// </summary>
		public const string ACCESS_BOOK_EDIT = "accounting/accounting/4edit";
		public const string ACCESS_BOOK_EDIT_ROW_ACCOUNT_TEXT = "accounting/accounting/4edit_row_account_text";
		public const string ACCESS_BOOK_COMPLETION = "accounting/accounting/5book_completion";
		public const string ACCESS_BOOK_LOCKED = "accounting/book_locked";
		public const string ACCESS_CREATE_ACCOUNT = "accounting/management/create_account"; // Konto(en) anlegen
		public const string ACCESS_CREATE_ACCOUNTING_UNIT = "preferences/accounting_unit/create"; // Mengenbezeichnung(en) anlegen
		public const string ACCESS_CREATE_ACCOUNT_CLASS = "accounting/management/create_account_class"; // Kontensegmente anlegen
		public const string ACCESS_CREATE_ACCOUNT_TYPE = "accounting/management/create_account_type"; // Kontenklasse(n) anlegen
		public const string ACCESS_CREATE_ASSESSMENT = "preferences/assessment/create"; // Belegbewertung(en) anlegen
		public const string ACCESS_CREATE_BALANCE_DATE = "accounting/management/create_balance_date"; // Bilanzdatum anlegen
		public const string ACCESS_CREATE_DOCUMENT_TYPE = "preferences/document_type/create"; // Belegart(en) anlegen
		public const string ACCESS_CREATE_MANDATORY_CLIENT = "accounting/management/create_mandatory_client"; // Mandant(en) anlegen
		public const string ACCESS_DELETE_ACCOUNT = "accounting/management/delete_account"; // Konto(en) löschen
		public const string ACCESS_DELETE_ACCOUNTING_UNIT = "preferences/accounting_unit/delete"; // Mengenbezeichnung(en) löschen
		public const string ACCESS_DELETE_ACCOUNT_CLASS = "accounting/management/delete_account_class"; // Kontensegmente löschen
		public const string ACCESS_DELETE_ACCOUNT_TYPE = "accounting/management/delete_account_type"; // Kontenklasse(n) löschen
		public const string ACCESS_DELETE_ASSESSMENT = "preferences/assessment/delete"; // Belegbewertung(en) löschen
		public const string ACCESS_DELETE_DOCUMENT_TYPE = "preferences/document_type/delete"; // Belegart(en) löschen
		public const string ACCESS_DELETE_MANDATORY_CLIENT = "accounting/management/delete_mandatory_client"; // Mandant(en) löschen
		public const string ACCESS_EDIT_ACCOUNT = "accounting/management/edit_account"; // Konto bearbeiten
		public const string ACCESS_EDIT_ACCOUNTING_UNIT = "preferences/accounting_unit/edit"; // Mengenbezeichnung(en) bearbeiten
		public const string ACCESS_EDIT_ACCOUNT_CLASS = "accounting/management/edit_account_class"; // Segmentdaten bearbeiten
		public const string ACCESS_EDIT_ACCOUNT_RULES_BRANCH = "accounting/management/edit_rules_set"; // Segmentregeln bearbeiten
		public const string ACCESS_EDIT_ACCOUNT_RULES_CONTRA = "accounting/management/edit_rules_contra"; // Abweichende Gegenkonten bearbeiten (Konto)
		public const string ACCESS_EDIT_ACCOUNT_RULES_SPLIT = "accounting/management/edit_rules_split"; // Buchungssplittregeln bearbeiten
		public const string ACCESS_EDIT_ACCOUNT_TYPE = "accounting/management/edit_account_type"; // Kontenklasse bearbeiten
		public const string ACCESS_EDIT_ACCOUNT_TYPE_RULES = "accounting/management/edit_accounttype_rules"; // Segmentvorgaben bearbeiten
		public const string ACCESS_EDIT_ASSESSMENT = "preferences/assessment/edit"; // Belegbewertung(en) bearbeiten
		public const string ACCESS_EDIT_DOCUMENT_TYPE = "preferences/document_type/edit"; // Belegart(en) bearbeiten
		public const string ACCESS_EDIT_MANDATORY_CLIENT = "accounting/management/edit_mandatory_client"; // Mandant bearbeiten
		public const string ACCESS_EDIT_MANDATORY_CLIENT_FINISH = "accounting/management/finish_mandatory_client"; // Mandant abschließen
		public const string ACCESS_EDIT_MANDATORY_CLIENT_LOCK = "accounting/management/lock_mandatory_client"; // Mandant buchhalterisch sperren
		public const string ACCESS_EDIT_OPEN_ITEM = "accounting/book-edit_open_item";
		public const string ACCESS_ENTER = "accounting/accounting";
		public const string ACCESS_ENTER_BOOK = "accounting/accounting/1book";
		public const string ACCESS_ENTER_DRAFT = "accounting/accounting/book-draft";
		public const string ACCESS_ENTER_EXPORT = "accounting/accounting/2export";
		public const string ACCESS_ENTER_MANAGE_RULES = "accounting/accounting/manage-rules";
		public const string ACCESS_ENTER_PRINT = "accounting/accounting/3print";
		public const string ACCESS_IO_IMPORT_GARRIVIA = "io/execute_io_form/garrivia";
		public const string ACCESS_MANAGEMENT = "accounting/management"; // Konten- und Mandantenverwaltung
		public const string ACCESS_MANAGEMENT_ACCOUNTING_TEXT_TEMPLATES = "preferences/accounting_text_templates";
		public const string ACCESS_MANAGEMENT_ACCOUNTING_UNIT = "preferences/accounting_unit";
		public const string ACCESS_MANAGEMENT_ASSESSMENT = "preferences/assessment";
		public const string ACCESS_MANAGEMENT_DOCUMENT_TYPE = "preferences/document_type";
		public const string ACCESS_READ_BARCODE = "report/read_barcode"; // Journal auslesen
		/// <summary>
		/// The two children below extend this value with a slash and a digit-led segment, 1 and 2.
		/// Matching goes by the text as written here, which is spelled differently from the
		/// constant name.
		/// </summary>
		public const string ACCESS_CONTROLLING = "controling"; // Controlling
		public const string ACCESS_CONTROLLING_ACCOUNTING_CIRCLE_SUCCESSFULLY_CHECKED = "controling/1accounting_circle_successfully_checked"; // Buchungskreise als geprueft erfolgreich markieren
		public const string ACCESS_CONTROLLING_ACCOUNTING_CIRCLE_NOT_SUCCESSFULLY_CHECKED = "controling/2accounting_circle_not_successfully_checked"; // Buchungskreise als geprueft nicht erfolgreich markieren
		public const string ACCESS_REPORT = "report"; // Berichte
		/// <summary>
		/// Each report key with actions gets children 1execute, 2export and 3print. Only the
		/// account report adds 4consolidate, so ordinal order lists execute, export, print and
		/// consolidate in that sequence.
		/// </summary>
		public const string ACCESS_REPORT_ACCOUNT = "report/account"; // Einzelkontenblatt
		public const string ACCESS_REPORT_ACCOUNT_CONSOLIDATE = "report/account/4consolidate"; // Verdichten
		public const string ACCESS_REPORT_ACCOUNT_EXECUTE = "report/account/1execute"; // Berichte ausführen
		public const string ACCESS_REPORT_ACCOUNT_EXPORT = "report/account/2export"; // Berichte exportieren
		public const string ACCESS_REPORT_ACCOUNT_PRINT = "report/account/3print"; // Berichte drucken
		public const string ACCESS_REPORT_BALANCE_LIST = "report/balance"; // Saldenliste
		public const string ACCESS_REPORT_BALANCE_LIST_EXECUTE = "report/balance/1execute"; // Berichte ausführen
		public const string ACCESS_REPORT_BALANCE_LIST_EXPORT = "report/balance/2export"; // Berichte exportieren
		public const string ACCESS_REPORT_BALANCE_LIST_PRINT = "report/balance/3print"; // Berichte drucken
		public const string ACCESS_REPORT_CROSS_LIST = "report/crosslist"; // Betreffliste
		public const string ACCESS_REPORT_CROSS_LIST_EXECUTE = "report/crosslist/1execute"; // Berichte ausführen
		public const string ACCESS_REPORT_CROSS_LIST_EXPORT = "report/crosslist/2export"; // Berichte exportieren
		public const string ACCESS_REPORT_CROSS_LIST_PRINT = "report/crosslist/3print"; // Berichte drucken
		public const string ACCESS_REPORT_CROSS_TABLE = "report/crosstable2"; // Kreuztabelle(n)
		public const string ACCESS_REPORT_CROSS_TABLE_EXECUTE = "report/crosstable2/1execute"; // Berichte ausführen
		public const string ACCESS_REPORT_CROSS_TABLE_EXPORT = "report/crosstable2/2export"; // Berichte exportieren
		public const string ACCESS_REPORT_CROSS_TABLE_PRINT = "report/crosstable2/3print"; // Berichte drucken
		public const string ACCESS_REPORT_DRAFTS = "report/drafts";
		public const string ACCESS_REPORT_EXPENDITURE = "report/groupedaccount"; // Kostenliste
		public const string ACCESS_REPORT_EXPENDITURE_EXECUTE = "report/groupedaccount/1execute"; // Berichte ausführen
		public const string ACCESS_REPORT_EXPENDITURE_EXPORT = "report/groupedaccount/2export"; // Berichte exportieren
		public const string ACCESS_REPORT_EXPENDITURE_PRINT = "report/groupedaccount/3print"; // Berichte drucken
		public const string ACCESS_REPORT_JOURNAL = "report/journal";
		public const string ACCESS_REPORT_JOURNAL_EXECUTE = "report/journal/1execute"; // Berichte ausführen
		public const string ACCESS_REPORT_JOURNAL_EXPORT = "report/journal/2export"; // Berichte exportieren
		public const string ACCESS_REPORT_JOURNAL_PRINT = "report/journal/3print"; // Berichte drucken
		public const string ACCESS_REPORT_RECONCILIATION = "report/offsetting"; // Verrechnungsliste (Ausgleich offener Posten)
		public const string ACCESS_REPORT_OPLIST = "report/oplist"; // Operationenliste
		public const string ACCESS_REPORT_OPLIST_EXECUTE = "report/oplist/1execute"; // Berichte ausführen
		public const string ACCESS_REPORT_OPLIST_EXPORT = "report/oplist/2export"; // Berichte exportieren
		public const string ACCESS_REPORT_OPLIST_PRINT = "report/oplist/3print"; // Berichte drucken
		public const string ACCESS_REPORT_PROTOCOL = "report/protocol"; // Protokoll (Journal)
		public const string ACCESS_REPORT_PROTOCOL_EXECUTE = "report/protocol/1execute"; // Berichte ausführen
		public const string ACCESS_REPORT_PROTOCOL_EXPORT = "report/protocol/2export"; // Berichte exportieren
		public const string ACCESS_REPORT_PROTOCOL_PRINT = "report/protocol/3print"; // Berichte drucken
		public const string ACCESS_REPORT_SPLIT_VALIDATION = "report/splitvalidation";
		public const string ACCESS_REPORT_SPLIT_VALIDATION_EXECUTE = "report/splitvalidation/1execute"; // Berichte ausführen
		public const string ACCESS_REPORT_SPLIT_VALIDATION_EXPORT = "report/splitvalidation/2export"; // Berichte exportieren
		public const string ACCESS_REPORT_SPLIT_VALIDATION_PRINT = "report/splitvalidation/3print"; // Berichte drucken
		public const string ACCESS_REPORT_WCF = "report/WCF";
		public const string ACCESS_SEARCH_ACCOUNTING_CIRCLES = "report/search_accounting_circles"; // Buchungskreise nach Stikwörtern suchen

		#endregion

		#region Base Ribbon - Ranking

		/// <summary>
		/// Every RANK_ string built with this prefix is joined at compile time, because
		/// concatenating const strings yields a const. For example, RANK_BOOK_RECALL becomes
		/// "base-40_book_10_recall". Changing the prefix changes all of those strings at once.
		/// </summary>
		public const string RANK_CONTEXT_BASE = "base-";
		/// <summary>
		/// Within the 40_book group, ordinal order gives 10_recall, 12_completions,
		/// 20_clear_open_items, 30_split_open_items, 40_create_open_items, 40_transfer,
		/// 40_transfer_balance and then 41_transfer. Create comes first among the 40s because 'c'
		/// is less than 't'. Transfer precedes transfer_balance because it is a shorter prefix of
		/// it.
		/// </summary>
		public const string RANK_BOOK_BALANCE = RANK_CONTEXT_BASE + "40_book_40_transfer_balance";
		public const string RANK_BOOK_CLEAR_OPEN_ITEMS = RANK_CONTEXT_BASE + "40_book_20_clear_open_items";
		public const string RANK_BOOK_CREATE_OPEN_ITEMS = RANK_CONTEXT_BASE + "40_book_40_create_open_items";
		public const string RANK_BOOK_RECALL = RANK_CONTEXT_BASE + "40_book_10_recall";
		public const string RANK_BOOK_COMPLETIONS = RANK_CONTEXT_BASE + "40_book_12_completions";
		public const string RANK_BOOK_TRANSFER_COMMON = RANK_CONTEXT_BASE + "40_book_40_transfer";
		public const string RANK_BOOK_TRANSFER_PARTIAL_AMOUNT = RANK_CONTEXT_BASE + "40_book_41_transfer";
		public const string RANK_BOOK_SPLIT_OPEN_ITEMS = RANK_CONTEXT_BASE + "40_book_30_split_open_items";
		public const string RANK_CANCEL_ACCOUNTING_CIRCLE = RANK_CONTEXT_BASE + "60_delete_10_cancel_accounting_circle";
		public const string RANK_CANCEL_ACCOUNTING_CIRCLE_DETAILS = RANK_CONTEXT_BASE + "61_show_10_cancelation_details";
		public const string RANK_TAG_AS_SUCCESSFULLY_CHECKED = RANK_CONTEXT_BASE + "65_tag_10_successfully_checked_accounting_circle";
		public const string RANK_TAG_AS_NOT_SUCCESSFULLY_CHECKED = RANK_CONTEXT_BASE + "65_tag_11_not_successfully_checked_accounting_circle";
		public const string RANK_CREATE_ACCOUNT = RANK_CONTEXT_BASE + "50_create_40_account";
		public const string RANK_CREATE_ACCOUNT_CLASS = RANK_CONTEXT_BASE + "50_create_30_account_class";
		public const string RANK_CREATE_ACCOUNT_TYPE = RANK_CONTEXT_BASE + "50_create_20_account_type";
		public const string RANK_CREATE_BALANCE_DATE = RANK_CONTEXT_BASE + "50_create_50_balance_date";
		public const string RANK_CREATE_MANDATORY_CLIENT = RANK_CONTEXT_BASE + "50_create_10_mandatory_client";
		public const string RANK_DRAFT_EDIT = RANK_CONTEXT_BASE + "45_draft_10_book";
		public const string RANK_DRAFT_BOOK = RANK_CONTEXT_BASE + "45_draft_30_book";
		public const string RANK_DRAFT_DELETE = RANK_CONTEXT_BASE + "45_draft_20_delete";
		/// <summary>
		/// The int ranks form a separate numeric scale from the string ranks, and values repeat
		/// across different groups. RANK_EDIT_ACCOUNT, RANK_EDIT_ACCOUNT_CLASS,
		/// RANK_EDIT_ACCOUNT_TYPE and RANK_EDIT_MANDATORY_CLIENT all hold 1.
		/// </summary>
		public const int RANK_EDIT_ACCOUNT = 1;
		public const string RANK_EDIT_ACCOUNTING_CIRCLE = RANK_CONTEXT_BASE + "20_edit_10_accounting_circle";
		public const int RANK_EDIT_ACCOUNTING_SCOPE = 3;
		public const string RANK_EDIT_ACCOUNTING_TEXT = RANK_CONTEXT_BASE + "20_edit_20_accounting_text";
		public const int RANK_EDIT_ACCOUNT_CLASS = 1;
		public const int RANK_EDIT_ACCOUNT_RULES_CONTRA = 2;
		public const int RANK_EDIT_ACCOUNT_RULES_SPLIT = 3;
		public const int RANK_EDIT_ACCOUNT_TYPE = 1;
		public const int RANK_EDIT_ACCOUNT_TYPE_RULES = 3;
		public const int RANK_EDIT_ACCOUNT_TYPE_ACCOUNT_RULES_CONTRA = 4;
		public const int RANK_ACCONT_TYPE_REPORT_LOCKED_ACCOUNTS = 10;
		public const int RANK_EDIT_BALANCE_DATES = 2;
		public const int RANK_EDIT_MANDATORY_CLIENT = 1;
		public const int RANK_MANDATORY_CLIENT_REPORT_LOCKED_ACCOUNTS = 10;
		public const string RANK_EDIT_OPEN_ITEM = RANK_CONTEXT_BASE + "20_edit_30_open_item";
		/// <summary>
		/// This key and RANK_REPORT_LOCKED_ACCOUNTS_ACCOUNTING_CIRCLE both begin with 70_. Ordinal
		/// order puts this one first because 'e' is less than 'r'.
		/// </summary>
		public const string RANK_EXPORT_RPML = RANK_CONTEXT_BASE + "70_export_10_rpml";
		public const string RANK_HISTORY_ACCOUNTING_CIRCLE = RANK_CONTEXT_BASE + "10_report_80_history_accounting_circle";
		public const string RANK_MANAGE_ACCOUNTS = RANK_CONTEXT_BASE + "30_manage_10_account_management";
		public const string RANK_REPORT_ACCOUNT = RANK_CONTEXT_BASE + "10_report_10_account";
		public const string RANK_REPORT_ACCOUNTING_CIRCLE = RANK_CONTEXT_BASE + "10_report_40_accounting_circle";
		public const string RANK_REPORT_ACCOUNTING_CIRCLES_FOR_BALANCE = RANK_CONTEXT_BASE + "10_report_50_accounting_circles";
		public const string RANK_REPORT_BALANCES = RANK_CONTEXT_BASE + "10_report_20_balances";
		public const string RANK_REPORT_DETAILS = RANK_CONTEXT_BASE + "10_report_30_details";
		/// <summary>
		/// Text comparison is by character, not by number. Here "10_report_100_..." meets
		/// "10_report_10_..." at the character '0' (code 48) against '_' (code 95), so this key
		/// sorts before RANK_REPORT_ACCOUNT. Every one of 30 through 90 sorts after it, even though
		/// 100 is larger as a number.
		/// </summary>
		public const string RANK_REPORT_DETAILS_CLEAN = RANK_CONTEXT_BASE + "10_report_100_details_clean";
		public const string RANK_REPORT_DETAILS_DEMAND = RANK_CONTEXT_BASE + "10_report_90_details_demand";
		public const string RANK_REPORT_TRACKING = RANK_CONTEXT_BASE + "10_report_70_track_accounting_circle";
		public const string RANK_REPORT_T_ACCOUNTS = RANK_CONTEXT_BASE + "10_report_60_t_accounts";
		/// <summary>
		/// Unlike the neighbouring keys, this one and the next have no second numeric segment after
		/// the group word. Their position depends only on the leading 64 or 70 and the words that
		/// follow.
		/// </summary>
		public const string RANK_REPORT_TAGS_ACCOUNTING_CIRCLE = RANK_CONTEXT_BASE + "64_report_tags_accounting_circle";
		public const string RANK_REPORT_LOCKED_ACCOUNTS_ACCOUNTING_CIRCLE = RANK_CONTEXT_BASE + "70_report_locked_accounts";
		public const string RANK_REPORT_OPEN_ITEM_LIST = RANK_CONTEXT_BASE + "40_report_45_open_item_list";
		/// <summary>
		/// These three pipe ranks carry no "base-" prefix. By first letter,
		/// b_edit_payment_instruction sorts before c_report_payout_instruction, and both sort
		/// before z_unspecific.
		/// </summary>
		public const string RANK_BOOK_PIPE_UNSPECIFIC = "z_unspecific";
		public const string RANK_BOOK_PIPE_EDIT_PAYMENT_INSTRUCTION = "b_edit_payment_instruction";
		public const string RANK_BOOK_PIPE_REPORT_PAYMENT_RECEIPT = "c_report_payout_instruction";

		#endregion

		#region History

		/// <summary>
		/// History segments are single slash-led path parts, one per kind of master record, so they
		/// can be appended to a longer path without adding a separator.
		/// </summary>
		public const string HISTORY_ACCOUNT = "/account";
		public const string HISTORY_ACCOUNT_CLASS = "/account_class";
		public const string HISTORY_ACCOUNT_TYPE = "/account_type";
		public const string HISTORY_ACCOUNT_TYPE_RULE = "/account_type_rule";
		public const string HISTORY_ASSESSMENT = "/assessment";
		public const string HISTORY_BALANCE_DATE = "/balance_date";
		public const string HISTORY_DOCUMENT_TYPE = "/document_type";
		public const string HISTORY_MANDATORY_CLIENT = "/mandatory_client";
		public const string HISTORY_TERM_OF_PAYMENT = "/term_of_payment";

		#endregion	

		#region Access – Menu

		/// <summary>
		/// The digits in each child segment equal the middle number of the matching RANK_CREATE_
		/// key. For example, /create/40_account pairs with "50_create_40_account", and
		/// 10_mandatory_client pairs with 10. Changing one side alone breaks that match.
		/// </summary>
		public const string SUB_BASE = "/create";
		public const string SUB_CREATE_ACCOUNT = "/create/40_account";
		public const string SUB_CREATE_ACCOUNT_CLASS = "/create/30_account_class";
		public const string SUB_CREATE_ACCOUNT_TYPE = "/create/20_account_type";
		public const string SUB_CREATE_MANDATORY_CLIENT = "/create/10_mandatory_client";

		#endregion

		#endregion

		#region Kernel

		#region Columns

		/// <summary>
		/// Column names are the text keys of grid columns, built as "Column" plus a descriptive
		/// part. Matching goes by the value, and a few values differ from the wording of their
		/// constant names.
		/// </summary>
		public const string COLUMN_ACCOUNTING_DATE = "ColumnAccountingDate";
		/// <summary>
		/// The constant name and its text differ here. COLUMN_ACCOUNTING_REMARK holds
		/// "ColumnAccountingText", while COLUMN_ACCOUNTING_TEXT holds "ColumnAccountingCircleText".
		/// Code that looks up a column must use the constant whose value matches, not the one whose
		/// name sounds right.
		/// </summary>
		public const string COLUMN_ACCOUNTING_REMARK = "ColumnAccountingText";
		public const string COLUMN_ACCOUNTING_TEXT = "ColumnAccountingCircleText";
		public const string COLUMN_ACCOUNTING_UNIT_FACTOR = "ColumnAccountingUnitFactor";
		public const string COLUMN_ACCOUNTING_UNIT_NAME = "ColumnAccountingUnitName";
		public const string COLUMN_ACCOUNTING_UNIT_NUMBER = "ColumnAccountingUnitNumber";
		public const string COLUMN_ACCOUNTING_UNIT_QUANTITY = "ColumnAccountingUnitQuantity";
		public const string COLUMN_ACCOUNT_DEGREE = "ColumnAccountDegree";
		public const string COLUMN_ACCOUNT_NAME = "ColumnAccountName";
		public const string COLUMN_ACCOUNT_NUMBER = "ColumnAccountNumber";
		public const string COLUMN_ACCOUNT_TYPE_NAME = "ColumnAccountTypeName";
		public const string COLUMN_ACCOUNT_TYPE_NUMBER = "ColumnAccountTypeNumber";
		public const string COLUMN_AMOUNT = "ColumnAmount";
		public const string COLUMN_ASSESSMENT_NAME = "ColumnAssessmentName";
		public const string COLUMN_ASSESSMENT_NUMBER = "ColumnAssessmentNumber";
		public const string COLUMN_BALANCE = "ColumnBalance";
		public const string COLUMN_CLEARING_DATE = "ColumnClearingDate";
		public const string COLUMN_CONTRA_ACCOUNT_NAME = "ColumnContraAccountName";
		public const string COLUMN_CONTRA_ACCOUNT_NUMBER = "ColumnContraAccountNumber";
		public const string COLUMN_CONTRA_ACCOUNT_TYPE_NAME = "ColumnContraAccountTypeName";
		public const string COLUMN_CONTRA_ACCOUNT_TYPE_NUMBER = "ColumnContraAccountTypeNumber";
		public const string COLUMN_CREDIT = "ColumnCredit";
		public const string COLUMN_DEBIT = "ColumnDebit";
		public const string COLUMN_DESCRIPTION = "ColumnDescription";
		public const string COLUMN_DOCUMENT_DATE = "ColumnDocumentDate";
		public const string COLUMN_DOCUMENT_NUMBER = "ColumnDocumentNumber";
		public const string COLUMN_DOCUMENT_TYPE_NAME = "ColumnDocumentTypeName";
		public const string COLUMN_DOCUMENT_TYPE_NUMBER = "ColumnDocumentTypeNumber";
		public const string COLUMN_JOURNAL = "ColumnJournal";
		public const string COLUMN_MAIN_ACCOUNT_NAME = "ColumnMainAccountName";
		public const string COLUMN_MAIN_ACCOUNT_NUMBER = "ColumnMainAccountNumber";
		public const string COLUMN_MAIN_ACCOUNT_TYPE_NAME = "ColumnMainAccountTypeName";
		public const string COLUMN_MAIN_ACCOUNT_TYPE_NUMBER = "ColumnMainAccountTypeNumber";
		public const string COLUMN_MANDATORY_CLIENT_NAME = "ColumnMandatoryClientName";
		public const string COLUMN_MANDATORY_CLIENT_NUMBER = "ColumnMandatoryClientNumber";
		public const string COLUMN_MEMO = "ColumnMemo";
		public const string COLUMN_NAME = "ColumnName";
		public const string COLUMN_NUMBER = "ColumnNumber";
		/// <summary>
		/// The stored text is "ColumnCount", not "ColumnQuantity". COLUMN_TIME_CREATION likewise
		/// holds "ColumnCreationTime".
		/// </summary>
		public const string COLUMN_QUANTITY = "ColumnCount";
		public const string COLUMN_REMARKS = "ColumnRemarks";
		public const string COLUMN_SOURCE = "ColumnSource";
		/// <summary>
		/// Two groups of four share one naming pattern, Clear and Demand, each with Amount,
		/// Calculated, Difference and Source. Adding a field to one group without the other leaves
		/// the groups uneven.
		/// </summary>
		public const string COLUMN_SPLIT_VALIDATION_CLEAR_AMOUNT = "ColumnSplitValidationClearAmount";
		public const string COLUMN_SPLIT_VALIDATION_CLEAR_CALCULATED = "ColumnSplitValidationClearCalculated";
		public const string COLUMN_SPLIT_VALIDATION_CLEAR_DIFFERENCE = "ColumnSplitValidationClearDifference";
		public const string COLUMN_SPLIT_VALIDATION_CLEAR_SOURCE = "ColumnSplitValidationClearSource";
		public const string COLUMN_SPLIT_VALIDATION_DEMAND_AMOUNT = "ColumnSplitValidationDemandAmount";
		public const string COLUMN_SPLIT_VALIDATION_DEMAND_CALCULATED = "ColumnSplitValidationDemandCalculated";
		public const string COLUMN_SPLIT_VALIDATION_DEMAND_DIFFERENCE = "ColumnSplitValidationDemandDifference";
		public const string COLUMN_SPLIT_VALIDATION_DEMAND_SOURCE = "ColumnSplitValidationDemandSource";
		public const string COLUMN_TERMS = "ColumnTerms";
		public const string COLUMN_TERMS_START = "ColumnTermsStart";
		public const string COLUMN_TIME_CREATION = "ColumnCreationTime";
		public const string COLUMN_USER_CREATION_LOGIN = "ColumnCreationUserLogin";
		public const string COLUMN_USER_CREATION_NAME = "ColumnCreationUserName";
		public const string COLUMN_LAST_CHANGE_DEBIT = "ColumnLastChangeDebit";
		public const string COLUMN_LAST_CHANGE_CREDIT = "ColumnLastChangeCredit";

		#endregion

		#region Colors

		/// <summary>
		/// Color is a struct and cannot be const, so these are static fields set when the class is
		/// first used. Color.FromArgb with three arguments sets alpha to 255, so every RGB color
		/// here is fully opaque. Because the fields are not readonly, an assignment anywhere
		/// changes the value for all later readers.
		/// </summary>
		public static Color ColorDynamicDiff = Color.FromArgb(0, 20, 20);
		public static Color ColorToCorrectDiff = Color.FromArgb(20, 20, 0);
		public static Color ColorIncomplete = Color.FromArgb(235, 255, 235);
		/// <summary>
		/// Static field initializers run in text order, so ColorIncomplete is already set when this
		/// line copies it. Color is a value type, so this field keeps (235, 255, 235) even if
		/// ColorIncomplete is reassigned later.
		/// </summary>
		public static Color ColorInCompleteOptional = ColorIncomplete;
		public static Color ColorInCompleteRequired = Color.FromArgb(245, 235, 255);
		public static Color ColorToCorrect = Color.FromArgb(255, 255, 215);
		public static Color ColorSelected = Color.FromArgb(235, 235, 255);
		public static Color ColorInternal = Color.DarkBlue;
		public static Color ColorMain = Color.Black;
		public static Color ColorOpenItem = Color.DarkGreen;

		#endregion

		#region Interface

		public const string IO_GROUP_BELLAZO = "BellaZo";

		public const int MAX_FORECAST_YEARS = 5;

		#endregion

		#region Limits

		#region Length (Precision)

		/// <summary>
		/// Upper bounds for text lengths. The unit is whatever the caller measures. Document and
		/// account numbers share the limit of 32, and MAX_LENGTH_NUMBER_DEFAULT is lower at 22.
		/// </summary>
		public const int MAX_LENGTH_ACCOUNTING_ROW_ACCOUNT_TEXT = 600;
		public const int MAX_LENGTH_BOOKING_MEMO = 600;
		public const int MAX_LENGTH_BOOKING_TEXT = 100;
		public const int MAX_LENGTH_DOCUMENT_NUMBER = 32;
		public const int MAX_LENGTH_ACCOUNT_NUMBER = 32;
		public const int MAX_LENGTH_NUMBER_DEFAULT = 22;
		public const int MAX_LENGTH_NAME = 100;
		public const int MAX_LENGTH_DESCRIPTION = 200;
		/// <summary>
		/// The sum 200 plus 300 gives 500, so this limit equals MAX_LENGTH_DESCRIPTION plus
		/// MAX_TAG_LENGTH_TAGGING_ACCOUNTING_CIRCLE.
		/// </summary>
		public const int MAX_LENGTH_DESCRIPTION_AND_TAGS = 500;
		public const int MAX_TAG_LENGTH_TAGGING_ACCOUNTING_CIRCLE = 300;

		#endregion

		#region Save

		/// <summary>
		/// Each value is a count of items per package. As a worked case, 2,350 items split by 1000
		/// give packages of 1000, 1000 and 350. Split by the accounting-circle limit of 100, they
		/// give 24 packages, the last holding 50.
		/// </summary>
		public const int MAX_SAVE_PACKAGE_SIZE = 1000;
		public const int MAX_SAVE_PACKAGE_SIZE_ACCOUNTING_CIRCLES = 100;
		public const int MAX_SAVE_PACKAGE_SIZE_ACCOUNTING_ROW_ACCOUNTS = 500;

		#endregion

		#endregion

		#region Option Values

		#region ID

		/// <summary>
		/// The ids are kept as strings in the 8-4-4-4-12 hexadecimal form, so Guid.Parse can read
		/// them. Compared as plain ordinal strings, a lowercase copy of the same id would not be
		/// equal, while comparing parsed Guid values would treat the two as equal.
		/// </summary>
		public const string SOURCE_ID_DRAFT = "8A13CC12-307A-4935-BAB0-5AE676B97DE3";
		public const string SOURCE_ID_REALDATA = "8515856B-5F83-436B-980C-D63FE9B15AE6";

		#endregion

		#endregion

		#region Tags

		/// <summary>
		/// The separator is a single "#". TOKEN_EXPECTED contains it twice, so splitting "#&amp;#"
		/// on this separator gives three parts: an empty string, "&amp;" and another empty string.
		/// </summary>
		public const string TAG_SEPARATOR = "#";

		/// <summary>
		/// These tag keys are dotted identifiers. The document-type and account-type tags below are
		/// plain words instead, so code that reads both kinds has to accept both forms.
		/// </summary>
		public const string TAG_ACCOUNTING_ROW_COMPLETION = "Tag.AccountingRowAccount.Completion";
		public const string TAG_ACCOUNTING_CIRCLE_CHECKED_SUCCESSFULLY = "Tag.AccountingCircle.Checked.Successfully";
		public const string TAG_ACCOUNTING_CIRCLE_CHECKED_NOT_SUCCESSFULLY = "Tag.AccountingCircle.Checked.NotSuccessfully";
		public const string TAG_ACCOUNTING_CIRCLE_MANTIS_4534 = "Tag.AccountingCircle.Mantis.4534";
		/// <summary>
		/// The two document-type tag words and the two tag values that follow are exact texts.
		/// Under ordinal comparison, a different capitalization of the same word does not match.
		/// </summary>
		public const string TAG_DOCUMENT_TYPE_NUMBER_TO_DRAFT = "Vorerfassung";
		public const string TAG_DOCUMENT_TYPE_NUMBER_TO_REAL_DATA = "Isterfassung";
		public const string TAG_VALUE_DOCUMENT_TYPE_NUMBER_ASK_BOOKING_MODE = "fragen";
		public const string TAG_VALUE_DOCUMENT_TYPE_NUMBER_ENFORCE_BOOKING_MODE = "erzwingen";

		public const string TAG_ACCOUNT_TYPE_CREDITORS = "Kreditoren";
		public const string TAG_ACCOUNT_TYPE_DEBITORS = "Debitoren";
		public const string TAG_ACCOUNT_TYPE_COSTCENTRES = "Kostenstellen";
		public const string TAG_ACCOUNT_MONEY_ACCOUNT = "Geldkonto";
		/// <summary>
		/// This is the only tag value here that contains a space. Any code that splits tag text on
		/// whitespace would cut it into two words.
		/// </summary>
		public const string TAG_ACCOUNT_TYPE_EXPLICIT_ACCOUNTING_YEAR = "Buchungsjahr explizit";

		#endregion

		#region Token

		/// <summary>
		/// The token is three characters long and starts and ends with TAG_SEPARATOR, so text
		/// holding it also holds the separator twice.
		/// </summary>
		public const string TOKEN_EXPECTED = "#&#";

		#endregion

		#endregion
	}
}
