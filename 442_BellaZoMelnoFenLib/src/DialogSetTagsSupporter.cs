using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib.Interfaces;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Lets the user choose the tags of a control's object in <see cref="DialogSelectTags"/>: the
    /// tags it shows are ticked, offered beside the tags in use elsewhere and those the program
    /// sets; the choice goes back to the control when it differs.
    /// </summary>
    public static class DialogSetTagsSupporter
    {
        public static void AssignTags(IControlDisplayTags control, Tag[] programmaticallyTags, Tag[] availableTags)
        {
            Condition.ArgumentIsNotNull(control, nameof(control));
            var current = NumberNameDescriptionData.CreateTags(control.DisplayTags).ToArray();
            using (var dialog = new DialogSelectTags())
            {
                dialog.Add(current.Concat(availableTags ?? new Tag[0]).Distinct().OrderBy(t => t.Name).ThenBy(t => t.Value).ToArray(), programmaticallyTags);
                dialog.SetChecked(current);
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                var chosen = dialog.GetCheckedTags().ToArray();
                if (!current.SequenceEqual(chosen))
                {
                    control.DisplayTags = NumberNameDescriptionData.TagsToString(chosen);
                }
            }
        }
    }
}
