/*
 * Names three kinds of change to a record; each gets its display name from the project's resources
 * through the Display attribute.
 */
using System.ComponentModel.DataAnnotations;

namespace MelnoFen.History.Classes
{
    /// <summary>
    /// With no explicit values, Create is 0, Alter 1 and Delete 2, so inserting or reordering
    /// members changes their numbers.
    /// </summary>
    public enum ModificationTypeEnum
    {
        [Display(ResourceType = typeof(Properties.Resources), Name = nameof(Properties.Resources.DisplayNameModificationTypeEnumCreate))]
        Create,

        [Display(ResourceType = typeof(Properties.Resources), Name = nameof(Properties.Resources.DisplayNameModificationTypeEnumAlter))]
        Alter,

        [Display(ResourceType = typeof(Properties.Resources), Name = nameof(Properties.Resources.DisplayNameModificationTypeEnumDelete))]
        Delete
    }
}
