using BellaZo.Budget.Lib.Properties;
using BellaZo.MelnoFen.Lib;
using System;
using System.ComponentModel.DataAnnotations;

namespace BellaZo.Budget.Lib
{
    /// <summary>
    /// Interface of the row data
    /// </summary>
    public interface IRowData :  IUserCreatedObject, IIdObject, IComparable, IPackageExecutionObject, IChangeableObject, IHistoryObject, INumberNameDescriptionObject, ITagHolderObject
    {
        /// <summary>
        /// Gets the row
        /// </summary>
        [Display(ResourceType = typeof(Resources), Name = "DisplayNameRow")]
        IRow Row { get; }

        /// <summary>
        /// Gets the parent row
        /// </summary>
        [Display(ResourceType = typeof(Resources), Name = "DisplayNameParentRow")]
        IRow Parent { get; }
    }
}
