/*
 * Extension methods that test a ContainerType value for single kinds, plus IsSubordinate, which is
 * true for exactly the three kinds the other methods check.
 */
namespace BellaZo.GARVALIA.Lib {

    public static class ContainerTypeExtension {

        public static bool IsBreakCondition(this ContainerType containerType) => containerType == ContainerType.BreakCondition;

        public static bool IsParallelClosing(this ContainerType containerType) => containerType == ContainerType.ParallelClosing;

        public static bool IsPreliminary(this ContainerType containerType) => containerType == ContainerType.Preliminary;

        /// <summary>
        /// Every other value returns false.
        /// </summary>
        public static bool IsSubordinate(this ContainerType containerType) => (containerType == ContainerType.BreakCondition) || (containerType == ContainerType.Preliminary) || (containerType == ContainerType.ParallelClosing);
    }
}
