/*
 * Adds the delete command for positions of a commitment. It is built on the generic delete
 * template for IPosition, which asks a question first and reports failures with the texts given
 * here.
 */
using BellaZo.Commitments.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Commitments.Delete
{
    /// <summary>
    /// Deletes a position of a commitment (context command, Entf), after the question.
    /// </summary>
    public sealed class PluginDeletePosition : TemplatePluginContextFunctionDelete<IPosition>
    {
        public PluginDeletePosition()
        {
            // The constructor only sets up the template: the access path and rank place the
            // command, and the resource texts fill in the question and the error message.
            AccessPath = Constants.ACCESS_DELETE_POSITION;
            AccessCaption = Properties.Resources.AccessCaptionPosition;
            AccessDescription = Properties.Resources.AccessDescriptionPosition;
            CaptionSingular = Properties.Resources.CaptionPosition;
            Rank = Constants.RANK_DELETE_POSITION;
            QuestionCaption = Properties.Resources.QuestionCaption;
            QuestionText = Properties.Resources.QuestionTextPosition;
            ErrorCaption = Properties.Resources.ErrorCaption;
            ErrorText = Properties.Resources.ErrorText;
        }
    }
}
