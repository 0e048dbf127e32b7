/*
 * Versioned data of an IPosition: amount, net or gross type, quantities and text, each labelled
 * from Resources, with Position as the back link.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BellaZo.Commitments.Lib.Properties;
using BellaZo.MelnoFen.Lib;


namespace BellaZo.Commitments.Lib
{
    public interface IPositionData : IUserCreatedObject, IIdObject, IComparable, IPackageExecutionObject, IChangeableObject, IHistoryObject
    {
        #region properties

        /// <summary>
        /// C2 shows the amount as currency with two decimals in the current culture.
        /// </summary>
        [Display(ResourceType = typeof(Resources), Name = "DisplayNamePositionAmount")]
        [DisplayFormat(DataFormatString = "C2")]
        decimal Amount { get; }

        [Display(ResourceType = typeof(Resources), Name = "DisplayNamePositionAmountType")]
        AmountType AmountType { get; }

        IPosition Position { get; }

        [Display(ResourceType = typeof(Resources), Name = "DisplayNamePositionQuantity")]
        int Quantity { get; }

        [Display(ResourceType = typeof(Resources), Name = "DisplayNamePositionResolvedQuantity")]
        int ResolvedQuantity { get; }

        [Display(ResourceType = typeof(Resources), Name = "DisplayNamePositionText")]
        string Text { get; }

        #endregion
    }
}
