/*
 * Declares read-only contracts for account classes, versioned account data and account numbers;
 * each property declared here has only a getter.
 */
using System;
using System.ComponentModel.DataAnnotations;

using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.IO.Datev.Lib.Properties;

namespace BellaZo.IO.Datev.Lib
{
    public interface IDatevAccountClass : IUserDeletableObject, INumberNameDescriptionObject
    {
        string                  Number
        {
            get;
        }

        string                  Name
        {
            get;
        }

        DatevAccountType        AccountType
        {
            get;
        }
    }

    /// <summary>
    /// Holds the data of one account version and points back to its owner through DatevAccount.
    /// </summary>
    public interface IDatevAccountData : IUserCreatedObject, ITagHolderObject,
    INumberNameDescriptionObject, IPackageExecutionObject
    {
        IDatevAccount           DatevAccount
        {
            get;
        }

        /// <summary>
        /// Display names a resource key through nameof, so the label comes from Resources and
        /// renaming the key breaks the build.
        /// </summary>
        [Display(Name = nameof(Resources.DisplayNameKeyTaxRatePercentage),
            ResourceType = typeof(Resources))]
        KeyTaxRatePercentage    KeyTaxRatePercentage
        {
            get;
        }

        [Display(Name = nameof(Resources.DisplayNameAutomaticAccount),
            ResourceType = typeof(Resources))]
        bool IsAutomatic
        {
            get;
        }
    }

    public interface IDatevAccountNumber : IComparable
    {
        int                     Value
        {
            get;
        }

        /// <summary>
        /// Kept beside Value because an int cannot record leading zeros; for example, Value 42 does
        /// not say whether the number had 2 or 4 digits.
        /// </summary>
        int                     Length
        {
            get;
        }

        string                  ToString();
    }
}
