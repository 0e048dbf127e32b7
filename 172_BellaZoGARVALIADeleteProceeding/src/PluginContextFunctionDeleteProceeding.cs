using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.DeleteProceeding
{
    /// <summary>
    /// Function to delete a proceeding.
    /// </summary>
    public sealed class PluginContextFunctionDeleteProceeding :
        TemplatePluginContextFunctionDelete<IProceeding>
    {
        #region Construction --------------------------------------------------

        /// <summary>
        /// Constructor.
        /// </summary>
        public PluginContextFunctionDeleteProceeding()
        {
            CaptionSingular = Properties.Resources.Caption;
            // Access path under which the delete right for proceedings is registered; the caption
            // and description below label that entry.
            AccessPath = "preferences/garvalia/a-proceeding";
            AccessCaption = Lib.Properties.Resources.AccessCaptionConfigurationProceeding;
            AccessDescription = Lib.Properties.Resources.AccessDescriptionConfigurationProceeding;
            // Confirmation question shown before the delete runs.
            QuestionText = Properties.Resources.Questionext;
            QuestionCaption = Properties.Resources.QuestionCaption;
        }

        #endregion

        #region Inherited Members ---------------------------------------------

        /// <summary>
        /// Handle an object or a simple enumeration of objects.
        /// </summary>
        /// <param name="proceeding">The proceeding to process.</param>
        /// <returns>true, if this was successful.</returns>
        protected override bool Handle(IProceeding proceeding)
        {
            // The reserved placeholder proceeding is never deleted; returning false here reports
            // the call as unsuccessful and skips the base delete entirely.
            if (IsDummyProceeding(proceeding))
            {
                return false;
            }
            return base.Handle(proceeding);
        }

        #endregion

        #region Utility -------------------------------------------------------

        /// <summary>
        /// Check a proceeding for being a dummy proceeding.
        /// </summary>
        /// <param name="proceeding">The proceeding to check.</param>
        /// <returns>true, only if this is a dummy proceeding.</returns>
        private bool IsDummyProceeding(IProceeding proceeding)
            => ((IIdObject)proceeding).Id == int.MaxValue;

        #endregion
    }
}
