/*
 * Adds an inventory-card editor to the assessment item view, shown only for exclusive assessment
 * items that already have inventory cards. The base template drives the lifecycle. PrepareControl
 * loads the proceeding's available items and exclusive cards into the control and subscribes to
 * its save and tag-edit requests, FillControl and ClearControl load or reset the current item, and
 * UnPrepareControl unsubscribes. Tag editing merges the control's typed tags with all known tags
 * in a selection dialog and writes the choice back as text. Saving builds one data record from the
 * control's fields and saves it through the model facade inside a retrying transaction.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.GARVALIA.Lib;
using BellaZo.GARVALIA.InventoryCards.Properties;
using BellaZo.MelnoFen.Lib;
using System;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.GARVALIA.InventoryCards
{
    public sealed class PluginEditInventoryCards : TemplatePluginControlContext<AssessmentItemAssessmentSchemaLink, ControlInventoryCards>, IAssessmentItemControlExtension
    {
        public PluginEditInventoryCards()
            : base()
        {
            Caption = Resources.Caption;
            Rank = 3;
        }

        public IAssessmentItem AssessmentItem { get { return Current.AssessmentItem as IAssessmentItem; } }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        protected override void ClearControl()
        {
            BaseControl.Clear();
        }

        protected override void FillControl()
        {
            BaseControl.Set(AssessmentItem);
        }

        /// <summary>
        /// Links whose item is not an IAssessmentItem are rejected first, so the exclusivity and
        /// card checks never run on null.
        /// </summary>
        protected override bool Handle(AssessmentItemAssessmentSchemaLink assessmentItemSchemaLink)
        {
            IAssessmentItem assessmentItem = assessmentItemSchemaLink.AssessmentItem as IAssessmentItem;
            if (assessmentItem == null)
            {
                return false;
            }

            return 
                assessmentItem.IsExclusiveAssessmentItem
                && assessmentItem.GetInventoryCards().Any();
        }

        protected override bool IsModified()
        {
            return BaseControl.Modified;
        }

        protected override bool IsSavable()
        {
            return BaseControl.Savable;
        }

        protected override void PrepareControl()
        {
            BaseControl.Add(AssessmentItem.Proceeding.GetAvailableAssessmentItems().Concat(AssessmentItem.Proceeding.GetAvailableExclusiveInventoryCards()));
            // These subscriptions must be undone in UnPrepareControl; otherwise a second
            // preparation would attach the handlers again and one request would run twice.
            BaseControl.DemandSave += BaseControl_DemandSave;
            BaseControl.DemandEditTags += BaseControl_DemandEditTags;
        }

        private void BaseControl_DemandEditTags(object sender, EventArgs e)
        {
            if (BaseControl.SelectedInventoryCard != null)
            {
                var tagsAvailable = PluginModelFacade.GetAvailable<IAssessmentItemBase>().OfType<AssessmentItemBase>().GetAvailableTags().ToArray();
                var tagsSelectedNew = NumberNameDescriptionData.CreateTags(BaseControl.ValueTagsAsString).ToArray();
                // Putting the typed tags first and removing duplicates lets the dialog offer tags
                // not yet stored anywhere, sorted by name and then value.
                var tagsSum = tagsSelectedNew.Concat(tagsAvailable).Distinct().OrderBy(t => t.Name).ThenBy(t => t.Value).ToArray();

                var f = new DialogSelectTags();
                f.Add(tagsSum, null);
                f.SetChecked(tagsSelectedNew);

                if (f.ShowDialog() == DialogResult.OK)
                {
                    var tagsSelected = f.GetCheckedTags().ToArray();
                    UpdateDisplayedRawTags(tagsSelected);
                }
            }
        }

        private void UpdateDisplayedRawTags(Tag[] newTags)
        {
            // The text is assigned only when it differs, so confirming the dialog without changes
            // leaves the control's value untouched.
            if (NumberNameDescriptionData.TagsToString(newTags) != BaseControl.ValueTagsAsString)
            {
                BaseControl.ValueTagsAsString = NumberNameDescriptionData.TagsToString(newTags);
            }
        }

        protected override void Save()
        {
            var data = new AssessmentItemData(BaseControl.SelectedInventoryCard, BaseControl.ValueNumber, BaseControl.ValueName, BaseControl.ValueDescriptionTagsIncluded, null, true, false);

            // The save runs through the repeater configured with a retry question, and the view
            // refresh below runs only after Start returns.
            PluginTransactionRepeater.Clone(Resources.QuestionTextSaveErrorRetry, string.Empty).Start(() =>
            {
                PluginModelFacade.Save(data);
            });

            BaseControl.UpdateViewSelectedInventoryCard();
        }

        protected override void UnPrepareControl()
        {
            BaseControl.DemandSave -= BaseControl_DemandSave;
            BaseControl.DemandEditTags -= BaseControl_DemandEditTags;
        }

        private void BaseControl_DemandSave(object sender, EventArgs e)
        {
            var msg = Resources.MessageDemandSave;
            // Save runs only when the user confirms with OK, and Cancel leaves the edits in the
            // control.
            if (MessageBox.Show(msg, string.Empty, MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                Save();
            }
        }
    }
}
