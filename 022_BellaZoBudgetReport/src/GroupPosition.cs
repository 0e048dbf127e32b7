namespace BellaZo.Budget.Report {
    using System.ComponentModel;

    using BellaZo.Budget.Lib;
    using BellaZo.MelnoFen.Lib;

    /// <summary>
    /// Key prefixes "G" plus the group number only when a group is set, so the same position
    /// appears once per group and once ungrouped, e.g. "G3R12P4" versus "R12P4".
    /// </summary>
    public sealed class GroupPosition : INumberNameDescriptionObject {
        #region Properties
        /// <summary>
        /// An unique identifier of the row considering the group.
        /// Differentiates between the same rows with different groups.
        /// </summary>
        public string Key => (Group == null ? string.Empty : "G" + Group.Number) +
                   "R" + Position.Row.Number +
                   "P" + Position.Number;

        public string Description => Position.Description;
        public string Name => Position.Name;
        public string Number => Position.Number;

        public Group Group;
        public IPosition Position;
        #endregion 
    }
}
