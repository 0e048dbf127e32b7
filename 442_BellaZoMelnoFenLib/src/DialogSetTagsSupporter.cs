using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Lets the user choose the tags of the object that a control shows: the dialog offers the
    /// tags that programs set (first) and the tags in use, with the control's tags checked; the
    /// checked tags go back into the control.
    /// </summary>
    public static class DialogSetTagsSupporter
    {
        public static void AssignTags(IControlDisplayTags control, Tag[] programmaticallyTags, Tag[] availableTags)
        {
            Condition.ArgumentIsNotNull(control, nameof(control));

            var current = NumberNameDescriptionData.CreateTags(control.DisplayTags).ToArray();
            using (var dialog = new DialogSelectTags())
            {
                dialog.Add(current.Concat(availableTags ?? new Tag[0]).Distinct().ToArray(), programmaticallyTags);
                dialog.SetChecked(current);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    control.DisplayTags = NumberNameDescriptionData.TagsToString(dialog.GetCheckedTags());
                }
            }
        }
    }
}
