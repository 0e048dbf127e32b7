/*
 * Shared string constants for the commitments module: a source identifier, access paths, a menu
 * path, submenu paths and rank keys. Most groups build their values by concatenating a base
 * constant, so every value is still a compile-time constant usable in attributes and switch
 * labels.
 */
namespace BellaZo.Commitments.Lib
{
    public static class Constants
    {
        #region SOURCE_ID

        /// <summary>
        /// Identifier kept as a string so it can be const; compare or parse it as it stands.
        /// </summary>
        public const string SOURCE_ID_COMMITMENTS = "2459E0F1-51C6-488D-BF42-E1C057B49140";

        #endregion


        #region acces

        /// <summary>
        /// Access paths start with accounting/commitments, for example ACCESS_CREATE_POSITION
        /// evaluates to accounting/commitments/create_position.
        /// </summary>
        public const string ACCESS_BASE = "accounting/commitments";
        public const string ACCESS_MANAGEMENT = ACCESS_BASE + "/management";
        /// <summary>
        /// This one does not use ACCESS_BASE and evaluates to /historyCommitments.
        /// </summary>
        public const string ACCESS_MANAGEMENT_HISTORY = "/history" + "Commitments";

        public const string ACCESS_FINISH_COMMITMENT = ACCESS_BASE + "/finish_commitment";
        public const string ACCESS_FINISH_POSITION = ACCESS_BASE + "/finish_commitment_position";

        public const string ACCESS_CREATE_POSITION = ACCESS_BASE + "/create_position";
        public const string ACCESS_CREATE_COMMITMENT_TYPE = ACCESS_BASE + "/create_commitment_type";
        public const string ACCESS_CREATE_COMMITMENT = ACCESS_BASE + "/create_commitment";
        public const string ACCESS_EDIT_COMMITMENT = ACCESS_BASE + "/edit_commitment";
        public const string ACCESS_EDIT_COMMITMENT_TYPE = ACCESS_BASE + "/edit_commitment_type";
        public const string ACCESS_DELETE_COMMITMENT = ACCESS_BASE + "/delete_commitment";
        public const string ACCESS_DELETE_COMMITMENT_TYPE = ACCESS_BASE + "/delete_commitment_type";
        public const string ACCESS_DELETE_POSITION = ACCESS_BASE + "/delete_position";

        #endregion


        #region menu

        public const string MENU_BASE = "/b_accounting";
        public const string MENU_COMMITMENT = MENU_BASE + "/bellazo-commitment";

        #endregion


        #region sub

        /// <summary>
        /// Submenu paths under /new; the numbered segments 10_create_1, 10_create_2 and 10_create_3
        /// compare as strings in type, commitment, position order.
        /// </summary>
        public const string SUB_BASE = "/new";
        public const string SUB_CREATE_COMMITMENT_TYPE = SUB_BASE + "/10_create_1_commitment_type";
        public const string SUB_CREATE_COMMITMENT = SUB_BASE + "/10_create_2_commitment";
        public const string SUB_CREATE_POSITION = SUB_BASE + "/10_create_3_position";

        #endregion


        #region rank

        /// <summary>
        /// Rank keys are commitment- plus a numbered suffix, for example RANK_FINISH_COMMITMENT
        /// evaluates to commitment-20_finish_commitment.
        /// </summary>
        public const string RANK_COMMITMENT = "commitment-";
        public const string RANK_FINISH_COMMITMENT = RANK_COMMITMENT + "20_finish_commitment";
        public const string RANK_FINISH_POSITION = RANK_COMMITMENT + "20_finish_position";
        public const string RANK_SHOW_ACCOUNTING_CIRCLE = RANK_COMMITMENT + "30_show_accounting_circle";
        /// <summary>
        /// The three delete ranks all evaluate to commitment-90_delete, so they compare equal.
        /// </summary>
        public const string RANK_DELETE_POSITION = RANK_COMMITMENT + "90_delete";
        public const string RANK_DELETE_COMMITMENT_TYPE = RANK_COMMITMENT + "90_delete";
        public const string RANK_DELETE_COMMITMENT = RANK_COMMITMENT + "90_delete";

        #endregion
    }
}
