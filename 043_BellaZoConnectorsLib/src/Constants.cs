/*
 * Holds string constants for the contacts connector: menu paths, sub-paths, access right names,
 * and setting keys with their allowed values. Several constants are built by concatenating a base
 * constant, so changing a base changes every value derived from it.
 */
namespace BellaZo.Connectors.Lib
{
    public static class Constants
    {
        // Identifier
        public const string BELLAZO_CONTACTS = "BellaZo-Kontakte";

        // MENU
        public const string MENU_MASTERDATA = "/a_masterdata";
        public const string MENU_CONTACTS   = "/a_masterdata/b_contacts";

        // RANK
        public const string SUB_BASE                    = "/new";
        /// <summary>
        /// Resolves to "/new/create".
        /// </summary>
        public const string SUB_CREATE_CONTACT          = Constants.SUB_BASE + "/create";
        public const string RANK_CREATE_CONTACT = "1";

        // ACCESS
        public const string ACCESS_BASE                     = "connector";
        /// <summary>
        /// Each access name is "connector" plus a suffix, e.g. "connector/create_contact".
        /// </summary>
        public const string ACCESS_CREATE_CONTACT           = Constants.ACCESS_BASE + "/create_contact";
        public const string ACCESS_MANAGE_CONTACTS          = Constants.ACCESS_BASE + "/manage_contacts";
        public const string ACCESS_EXPORT_ACCOUNT_CONTACTS  = Constants.ACCESS_BASE + "/export_account_contacts";

        // Export
        public const string SUB_EXPORT                  = "/export";
        /// <summary>
        /// Resolves to "/export/account_contacts".
        /// </summary>
        public const string SUB_EXPORT_ACCOUNT_CONTACTS = Constants.SUB_EXPORT + "/account_contacts";

        // SETTING
        public const string SETTING_CONTACT_TYPE_PREFERENCE                                     = "BellaZo.Contacts.PreferredContactType";
        /// <summary>
        /// Setting values are strings, so compare them as text rather than as numbers.
        /// </summary>
        public const string SETTING_VALUE_CONTACT_TYPE_PREFERENCE_ORGANISATION                  = "0";
        public const string SETTING_VALUE_CONTACT_TYPE_PREFERENCE_INDIVIDUAL                    = "1";

        public const string SETTING_INDIVIDUAL_NAME_ASSIGNMENT                                  = "BellaZo.Contacts.IndividualNameAssignemt";
        public const string SETTING_VALUE_INDIVIDUAL_NAME_ASSIGNMENT_SURNAME_COMMA_FORENAME     = "0";
        public const string SETTING_VALUE_INDIVIDUAL_NAME_ASSIGNMENT_FORENAME_SURNAME           = "1";
        public const string SETTING_VALUE_INDIVIDUAL_NAME_ASSIGNMENT_FORENAME_POUND_SURNAME     = "2";
    }
}
