namespace BellaZo.GARVALIA.Lib {
    using Base.Lib;
    using MelnoFen.Lib;

    /// <summary>
    /// Classifies instances of <see cref="IAssessmentItemBase">assessment items</see>.
    /// </summary>
    public enum ContainerClass {
        /// <summary>
        /// No class given: the configuration applies to main and subordinate items alike (the
        /// extension methods below count zero as both).
        /// </summary>
        All = 0,

        /// <summary>
        /// Main and Subordinate are the only classes that the two extension methods test for.
        /// </summary>
        Main = 1,
        Subordinate = 2,

        /// <summary>
        /// These aliases share the values of Main and Subordinate, so they cannot be told apart at
        /// runtime.
        /// </summary>
        AssessmentItemProvided = Main,      //--- Bewertungselement vorhanden 
        AssessmentItemSubordinateProvided = Subordinate, //--- Wertermittlungszeitraum vorhanden

        /// <summary>
        /// The class of the configurations that apply to assessment items resp. their supplements
        /// (same values as Main and Subordinate).
        /// </summary>
        AssessmentItem = Main,
        AssessmentItemSubordinate = Subordinate,

        /// <summary>
        /// Values from 10 upwards mark data that is present, not the kind of item.
        /// </summary>
        ChangeInValueBaseProvided = 10, 
        DegreeInternalAccountProvided = 11,

        //IAssessmentItemSubordinate.InitialTicketNo
        InitialTicketNoProvided = 12,

        //IAssessmentItemSubordinate.FinalTicketNo
        FinalTicketNoProvided = 13,
    }

    /// <summary>
    /// Collection of extension methods for <see cref="ContainerClass"/>.
    /// </summary>
    public static class ContainerClassExtension {
        /// <summary>
        /// A zero (unset) class counts as provided, so an uninitialised value matches both checks.
        /// </summary>
        public static bool IsAssessmentItemProvided(this ContainerClass containerClass) {
            return containerClass == 0 || containerClass == ContainerClass.Main;
        }

        public static bool IsAssessmentItemSubordinateProvided(this ContainerClass containerClass) {
            return containerClass == 0 || containerClass == ContainerClass.Subordinate;
        }
    }
}
