using BellaZo.Commitments.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.Delete
{
    /// <summary>
    /// Deletes a commitment with its positions, which count as deleted with it (context command, Entf), after the question.
    /// </summary>
    public sealed class PluginDeleteCommitment : TemplatePluginContextFunctionDelete<ICommitment>
    {
        public PluginDeleteCommitment()
        {
            AccessPath = Constants.ACCESS_DELETE_COMMITMENT;
            AccessCaption = Properties.Resources.AccessCaptionCommitment;
            AccessDescription = Properties.Resources.AccessDescriptionCommitment;
            CaptionSingular = Properties.Resources.CaptionCommitment;
            Rank = Constants.RANK_DELETE_COMMITMENT;
            QuestionCaption = Properties.Resources.QuestionCaption;
            QuestionText = Properties.Resources.QuestionTextCommitment;
            ErrorCaption = Properties.Resources.ErrorCaption;
            ErrorText = Properties.Resources.ErrorText;
        }
    }
}
