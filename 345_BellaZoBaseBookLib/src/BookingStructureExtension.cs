/*
 * Exposes the static steps of BookingStructureManipulator as extension methods on Root, Branch,
 * Leaf and lists of roots. Each passes its arguments through unchanged, so callers can invoke a
 * step directly on the tree object.
 */
using System.Collections.Generic;
using BellaZo.Base.Lib;

namespace BellaZo.Base.BookLib
{
    /// <summary>
    /// The steps of the <see cref="BookingStructureManipulator"/> on roots, branches and leaves,
    /// called on the tree objects themselves (as the <see cref="Translator"/> calls them).
    /// </summary>
    internal static class BookingStructureExtension
    {
        public static Branch CreateDiff(this Root root, AccountingSide side, decimal diffAmount, IAccountingUnit diffAccountingUnit, decimal diffFactor, decimal diffQuantity, bool ignoreOpenItems) =>
            BookingStructureManipulator.CreateDiff(root, side, diffAmount, diffAccountingUnit, diffFactor, diffQuantity, ignoreOpenItems);

        public static AccountingSide? GetDivisionSide(this Root root) => BookingStructureManipulator.GetDivisionSide(root);

        /// <summary>
        /// Validates the whole list of roots in one call rather than root by root.
        /// </summary>
        public static bool IsValid(this List<Root> roots) => BookingStructureManipulator.IsValid(roots);

        public static void SetAccountingUnitNull(this Branch branch) => BookingStructureManipulator.SetAccountingUnitNull(branch);

        public static BookingStructureManipulationResult SetAccountingUnitNullNotDivided(this Leaf leaf) => BookingStructureManipulator.SetAccountingUnitNullNotDivided(leaf);

        /// <summary>
        /// A branch takes both a raw and a rounded value, while the leaf overload below takes a
        /// single amount; the manipulator decides how each is applied.
        /// </summary>
        public static BookingStructureManipulationResult SetAmountQuantityAndFactor(this Branch branch, decimal raw, decimal round) =>
            BookingStructureManipulator.SetAmountQuantityAndFactor(branch, raw, round);

        public static BookingStructureManipulationResult SetAmountQuantityAndFactor(this Leaf leaf, decimal amount) =>
            BookingStructureManipulator.SetAmountQuantityAndFactor(leaf, amount);
    }
}
