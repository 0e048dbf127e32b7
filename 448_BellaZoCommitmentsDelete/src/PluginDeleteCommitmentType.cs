using BellaZo.Commitments.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.Delete
{
    /// <summary>
    /// Deletes a commitment type (Zweckbestimmung) with its commitments, which count as deleted with it (context command, Entf), after the question.
    /// </summary>
    public sealed class PluginDeleteCommitmentType : TemplatePluginContextFunctionDelete<ICommitmentType>
    {
        public PluginDeleteCommitmentType()
        {
            AccessPath = Constants.ACCESS_DELETE_COMMITMENT_TYPE;
            AccessCaption = Properties.Resources.AccessCaptionCommitmentType;
            AccessDescription = Properties.Resources.AccessDescriptionCommitmentType;
            CaptionSingular = Properties.Resources.CaptionCommitmentType;
            Rank = Constants.RANK_DELETE_COMMITMENT_TYPE;
            QuestionCaption = Properties.Resources.QuestionCaption;
            QuestionText = Properties.Resources.QuestionTextCommitmentType;
            ErrorCaption = Properties.Resources.ErrorCaption;
            ErrorText = Properties.Resources.ErrorText;
        }
    }
}
