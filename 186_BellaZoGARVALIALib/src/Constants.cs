/*
 * Holds string constants for the module: access paths built by joining segments under two roots,
 * menu paths, rank keys, identifier strings and tag names. Most values are composed from earlier
 * constants, so editing a root or prefix changes every path built from it.
 */
namespace BellaZo.GARVALIA.Lib {
    public static class Constants {
        /// <summary>
        /// Kept as a literal; no other constant here is derived from it.
        /// </summary>
        public const string SOURCE_ID_DEPRECIATION = "9C1469F8-3175-46C8-9CB0-E9E4609B90B0";

        public const string ACCESS_ROOT = "accounting/garvalia";
        public const string ACCESS_ROOT_CONFIGURATION = "preferences/garvalia";

        /// <summary>
        /// Composed paths expand fully; for example, ACCESS_ASSESSMENT_ITEM_CREATE becomes
        /// accounting/garvalia/b-management/b-assessment_item/a-new.
        /// </summary>
        public const string ACCESS_MANAGEMENT = ACCESS_ROOT + "/b-management";
        /// <summary>
        /// ACCESS_CREATE and ACCESS_EDIT hold only a segment with a leading slash and no root, and
        /// no constant here builds on them.
        /// </summary>
        public const string ACCESS_CREATE = "/a-new";
        public const string ACCESS_EDIT = "/b-edit";

        public const string ACCESS_CONFIGURATION_PROCEEDING = ACCESS_ROOT_CONFIGURATION + "/a-proceeding";
        public const string ACCESS_CONFIGURATION_ACCOUNT_CONFIGURATION = ACCESS_ROOT_CONFIGURATION + "/b-account_configuration";
        public const string ACCESS_CONFIGURATION_FUNCTION_CONFIGURATION = ACCESS_ROOT_CONFIGURATION + "/c-function_configuration";
        /// <summary>
        /// Sits under report/ rather than either root, so changing ACCESS_ROOT does not move it.
        /// </summary>
        public const string ACCESS_ASSET_HISTORY_SHEET = "report/z-asset_history_sheet";

        public const string ACCESS_ACCOUNT_MONITORING = ACCESS_MANAGEMENT + "/b-account_monitoring";
        public const string ACCESS_ACCOUNT_MONITORING_EDIT = ACCESS_ACCOUNT_MONITORING + "/a-edit";

        public const string ACCESS_ASSESSMENT_ITEM = ACCESS_MANAGEMENT + "/b-assessment_item";
        public const string ACCESS_ASSESSMENT_ITEM_CREATE = ACCESS_ASSESSMENT_ITEM + "/a-new";

        public const string ACCESS_ASSESSMENT_ITEM_CREATE_SUBORDINATE = ACCESS_ASSESSMENT_ITEM + "/s-create_subordinate";
        public const string ACCESS_ASSESSMENT_ITEM_CREATE_CHANGE_VALUE_BASE = ACCESS_ASSESSMENT_ITEM + "/c-changeinvaluebase";
        public const string ACCESS_ASSESSMENT_ITEM_EDIT = ACCESS_ASSESSMENT_ITEM + "/b-edit";
        public const string ACCESS_ASSESSMENT_ITEM_EDIT_TEMPLATE_DEGREE_INTERNAL = ACCESS_ASSESSMENT_ITEM + "/t-template_degree_internal_edit";

        /// <summary>
        /// Spells out the assessment item segment instead of using ACCESS_ASSESSMENT_ITEM, giving
        /// accounting/garvalia/b-management/b-assessment_item/e-show_main_account; the two must
        /// change together to stay aligned.
        /// </summary>
        public const string ACCESS_ASSESSMENT_ITEM_ACCOUNT = ACCESS_MANAGEMENT + "/b-assessment_item/e-show_main_account";

        public const string ACCESS_INVENTORY_CARD = ACCESS_MANAGEMENT + "/a-inventory_card";
        public const string ACCESS_INVENTORY_CARD_CREATE = ACCESS_INVENTORY_CARD + "/a-new";

        /// <summary>
        /// Both history keys are bare segments starting with a slash and carry no root prefix.
        /// </summary>
        public const string ACCESS_CONFIGURATION_HISTORY = "/historyGarvaliaConfguration";
        public const string ACCESS_HISTORY = "/historyGarvalia";

        public const string ACCESS_PERSISTENCE_CHANGE_VALUE = ACCESS_MANAGEMENT + "/z-change_in_value";
        public const string ACCESS_PERSISTENCE_CHANGE_VALUE_EXECUTE = ACCESS_PERSISTENCE_CHANGE_VALUE + "/persistence";

        /// <summary>
        /// Menu paths are relative segments: MENU_CREATE_ASSESSMENT_ITEM resolves to
        /// /management/a-new/a1-create and MENU_CREATE_INVENTORY_CARD to
        /// /management/a-new/a2-create.
        /// </summary>
        public const string MENU_MANAGEMENT = "/management";
        public const string MENU_MANAGEMENT_NEW = "/management" + "/a-new";
        public const string MENU_CREATE_ASSESSMENT_ITEM = MENU_MANAGEMENT_NEW + "/a1-create";
        public const string MENU_CREATE_INVENTORY_CARD = MENU_MANAGEMENT_NEW + "/a2-create";

        public const string MENU_MANAGEMENT_ACCOUNT_MONITORING = "/management" + "/b-account_monitoring";

        public const string MENU_REPORT_ASSET_HISTORY_SHEET = "/c_reports/z_garvalia-asset_history_sheet";

        /// <summary>
        /// Rank keys concatenate into ordered strings, e.g. RANK_DELETE_ASSESSMENT_ITEM is
        /// "garvalia-2delete-2assessment_item".
        /// </summary>
        public const string RANK_GARVALIA = "garvalia";
        public const string RANK_GARVALIA_CREATE = RANK_GARVALIA + "-1create";
        public const string RANK_GARVALIA_DELETE = RANK_GARVALIA + "-2delete";
        /// <summary>
        /// This rank is not prefixed with RANK_GARVALIA, unlike its neighbours.
        /// </summary>
        public const string RANK_CREATE_ASSESSMENT_ITEM = "a1-create";
        /// <summary>
        /// Resolves to garvalia-1create-assessment_item_subordinate; the delete ranks below follow
        /// the same pattern with their own numbered segment.
        /// </summary>
        public const string RANK_CREATE_ASSESSMENT_ITEM_SUBORDINATE = RANK_GARVALIA_CREATE + "-assessment_item_subordinate";
        public const string RANK_DELETE_CHANGE_IN_VALUE_BASE = RANK_GARVALIA_DELETE + "-1change_in_value_base";
        public const string RANK_DELETE_ASSESSMENT_ITEM = RANK_GARVALIA_DELETE + "-2assessment_item";
        public const string RANK_MANAGEMENT = "y-management";

        public const string PLUGIN_ID_LINEAR_DEPRECIATION_ROUND_TO_INTEGER = "74a3bc53-570f-48fb-b5c6-d64eb39da76f";

        /// <summary>
        /// Unlike the members above, these are static fields rather than const, so their values are
        /// not compiled into calling code.
        /// </summary>
        public static string TagNameRetirement = "Abgang";
        public static string TagNameSpecialItemInFixedAssetComplete = "SoPo vollständige Förderung";
        public static string TagNameSpecialItemInFixedAssetPartial = "SoPo anteilige Förderung";
    }
}
