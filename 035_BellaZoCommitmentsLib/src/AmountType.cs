/*
 * Marks whether a position amount is net or gross, with display names taken from localized
 * resources.
 */
using System.ComponentModel.DataAnnotations;
using BellaZo.Commitments.Lib.Properties;

namespace BellaZo.Commitments.Lib
{
    public enum AmountType
    {
        [Display(ResourceType = typeof(Resources), Name = "DisplayNameAmountNet")]
        Net, 

        [Display(ResourceType = typeof(Resources), Name = "DisplayNameAmountGross")]
        Gross
    }
}
