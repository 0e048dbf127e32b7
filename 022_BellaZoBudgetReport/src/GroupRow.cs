/*
 * Wraps a row for display, optionally paired with a group. The key combines the group and row
 * numbers so one row shown under several groups stays distinct, and the name folds in the row
 * description.
 */
namespace BellaZo.Budget.Report {
    using System;
    using System.ComponentModel;

    using BellaZo.Budget.Lib;
    using BellaZo.MelnoFen.Lib;

        public sealed class GroupRow : INumberNameDescriptionObject {
        #region Constructor
        public GroupRow(Group group, IRow row) {
            Group = group;
            Row = row;
        }

        public GroupRow(IRow row) {
            Row = row;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Group number 3 and row number 12 give "G3R12"; the one-argument constructor leaves Group
        /// null, which gives "R12".
        /// </summary>
        public string Key => (Group == null ? string.Empty : "G" + Group.Number) +
                   "R" + Row.Number;
        public string Number => Row.Number;

        public string Name {
            get {
                if (!Row.Description.IsNullOrWhiteSpace()) {
                    return Row.Name + Environment.NewLine + Row.Description;
                }
                return Row.Name;
            }
        }

        public string Description => Row.Description;

        public Group Group;
        public IRow Row;
        #endregion
    }
}
