namespace BellaZo.GARVALIA.Lib {
    using Base.Lib;
    using MelnoFen.Lib;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Describes the (main) accounting connected requirements.
    /// </summary>
    /// <remarks>
    /// Based on the configuration enum the connection between <see cref="IMainAccount">IMainAccount</see> 
    /// and <see cref="IGarvaliaFunction">FunctionConfiguration</see> is realized on runtime. <br />
    /// <br />
    /// · <see cref="Acquisition" /> strucuture of sending accounts (account debiting) and receiving accounts (account crediting) + account types
    /// see <see cref="IFunctionConfigurationBase.GetSendingMainAccounts" /> and <see cref="IFunctionConfigurationBase.GetReceivingMainAccounts" /><br />
    /// <br />
    /// · <see cref="Retirement" />  strucuture of sending accounts (account debiting) and receiving accounts (account crediting) + account types
    /// see <see cref="IFunctionConfigurationBase.GetSendingMainAccounts" /> and <see cref="IFunctionConfigurationBase.GetReceivingMainAccounts" /><br />
    /// <br />
    /// · <see cref="Transfer" /> strucuture of sending accounts (account debiting) and receiving accounts (account crediting) + account types
    /// see <see cref="IFunctionConfigurationBase.GetSendingMainAccounts" /> and <see cref="IFunctionConfigurationBase.GetReceivingMainAccounts" /><br />
    /// <br />
    /// · <see cref="Appreciation" /> strucuture of sending accounts (account debiting) and receiving accounts (account crediting) + account types
    /// see <see cref="IFunctionConfigurationBase.GetSendingMainAccounts" /> and <see cref="IFunctionConfigurationBase.GetReceivingMainAccounts" /><br />
    /// <br />
    /// · <see cref="Depreciation" /> strucuture of sending accounts (account debiting) and receiving accounts (account crediting) + account types
    /// see <see cref="IFunctionConfigurationBase.GetSendingMainAccounts" />, <see cref="IFunctionConfigurationBase.GetReceivingMainAccounts" />  and 
    /// <see cref="IFunctionConfigurationBase.GetReceivingInternalAccounts" />
    /// </remarks>
    public enum AccountConfigurationType {
        /// <summary>
        /// No kind chosen yet (a configuration created in the preferences).
        /// </summary>
        UnSpecific = 0,

        /// <summary>
        /// If the property received in the course of assessment sending asset funding, the value is 
        /// <c>AccountConfiguration.ACQUISITION.</c>
        /// </summary>
        [Display(Name = "CaptionAccountAcquisitions", ResourceType = typeof(BellaZo.GARVALIA.Lib.Properties.Resources))]
        Acquisition = 1,

        /// <summary>
        /// If how the property received in the course of assessment retirement / 
        /// Disposal fixed assets, the value is <c> AccountConfiguration.RETIREMENT .</c>
        /// </summary>
        [Display(Name = "CaptionAccountRetirements", ResourceType = typeof(BellaZo.GARVALIA.Lib.Properties.Resources))]
        Retirement = 2,

        /// <summary>
        /// If the property received in the course of assessment transfer of assets, the value is 
        /// <c>AccountConfiguration.Transfer.</c>
        /// </summary>
        [Display(Name = "CaptionAccountTransfers", ResourceType = typeof(BellaZo.GARVALIA.Lib.Properties.Resources))]
        Transfer = 4,

        /// <summary>
        /// If the property received in the course of assessment exercise, the value is 
        /// <c>AccountConfiguration.Appreciation.</c>
        /// </summary>
        [Display(Name = "CaptionAccountAppreciations", ResourceType = typeof(BellaZo.GARVALIA.Lib.Properties.Resources))]
        Appreciation = 8,

        /// <summary>
        /// If the property received in the course of assessment depreciation (depreciation), the value is 
        /// <c>AccountConfiguration.Depreciation.</c>
        /// </summary>
        [Display(Name = "CaptionAccountDepreciations", ResourceType = typeof(BellaZo.GARVALIA.Lib.Properties.Resources))]
        Depreciation = 16
    }

    /// <summary>
    /// Maps each configuration type to its display caption.
    /// </summary>
    public static class AccountConfigurationTypeExtension {
        /// <summary>
        /// The values are single bits (1, 2, 4, 8, 16), but only exact single values map to a
        /// caption.
        /// </summary>
        public static string ToAccountName(this AccountConfigurationType @enum) {
            switch (@enum) {
                case AccountConfigurationType.Acquisition:
                    return Properties.Resources.CaptionAccountAcquisitions;
                case AccountConfigurationType.Retirement:
                    return Properties.Resources.CaptionAccountRetirements;
                case AccountConfigurationType.Transfer:
                    return Properties.Resources.CaptionAccountTransfers;
                case AccountConfigurationType.Appreciation:
                    return Properties.Resources.CaptionAccountAppreciations;
                case AccountConfigurationType.Depreciation:
                    return Properties.Resources.CaptionAccountDepreciations;
                // Combined flags, zero or undefined values give an empty string rather than an
                // exception.
                default:
                    return string.Empty;
            }
        }
    }
}
