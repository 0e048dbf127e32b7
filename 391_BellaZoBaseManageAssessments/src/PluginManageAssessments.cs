/*
 * Runs the assessment list control as an editable settings page. Prepare fills the control with
 * all available assessments and hooks its four events, and UnPrepare removes them. The base
 * template relies on IsModified and IsSavable for the selected assessment, and Save writes an
 * AssessmentData built from the displayed values inside a repeatable transaction. New assessments
 * come from a creation dialog, and UpdateAccess passes the create and edit rights to the control.
 */
using BellaZo.Base.Lib;
using BellaZo.Base.ManageAssessments.Properties;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Base.ManageAssessments
{
    /// <summary>
    /// Settings page for assessments (Bewertungen) that gates creation and editing by access
    /// rights; deleting is the context function of 363 (preferences/assessment/delete).
    /// </summary>
    public sealed class PluginManageAssessments : TemplatePluginControlEditable<ControlAssessments>, IPluginControlExtensionPreference
    {
        public PluginManageAssessments()
        {
            Caption = Resources.Caption;
        }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginTagCollectorTagHolderObjects PluginTagCollectorTagHolderObjects { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        /// <summary>
        /// Delegates entirely to the control, since the page keeps no state of its own.
        /// </summary>
        public override void Reset()
        {
            BaseControl.Reset();
        }

        protected override void DefineAccess()
        {
            // The root path has no description; it is the parent of the two finer rights read in
            // UpdateAccess.
            DefineAccess("preferences/assessment", Resources.Caption, string.Empty);
            DefineAccess("preferences/assessment/create", Resources.CaptionCreate, Resources.DescriptionCreate);
            DefineAccess("preferences/assessment/edit", Resources.CaptionEdit, Resources.DescriptionEdit);
        }

        /// <summary>
        /// Compares every edited field with the selected assessment; null and empty count as equal.
        /// </summary>
        protected override bool IsModified()
        {
            var assessment = BaseControl.Selected;
            // With no selection nothing counts as modified. Tags are compared as text:
            // TagsToString of the stored assessment against the control's DisplayTags.
            return assessment != null
                   && ((assessment.Number ?? "") != (BaseControl.DisplayNumber ?? "")
                       || (assessment.Name ?? "") != (BaseControl.DisplayName ?? "")
                       || (assessment.Description ?? "") != (BaseControl.DisplayDescription ?? "")
                       || assessment.TagsToString() != BaseControl.DisplayTags);
        }

        /// <summary>
        /// Number and name must be given; the number must be valid and not held by another
        /// assessment.
        /// </summary>
        protected override bool IsSavable()
        {
            var assessment = BaseControl.Selected;
            // The uniqueness test uses ==, so numbers that differ only in case or spacing count as
            // different. The selected assessment is excluded by reference, so keeping its own
            // number still passes.
            return assessment != null
                   && Util.IsValidNumber(BaseControl.DisplayNumber)
                   && !string.IsNullOrWhiteSpace(BaseControl.DisplayName)
                   && !PluginModelFacade.GetAvailable<Assessment>().Any(a => a != assessment && a.Number == BaseControl.DisplayNumber);
        }

        protected override void Prepare()
        {
            BaseControl.Add(PluginModelFacade.GetAvailable<Assessment>());
            // Every handler added here must be removed in UnPrepare, or the control keeps calling
            // into this page after it is torn down.
            BaseControl.Changed += BaseControl_Changed;
            BaseControl.DemandNew += BaseControl_DemandNew;
            BaseControl.DemandEditTags += BaseControl_DemandEditTags;
            BaseControl.AssessmentUnSelected += BaseControl_AssessmentUnSelected;
        }

        protected override void Save()
        {
            // Passes DescriptionTagsIncluded as the description, not the DisplayDescription that
            // IsModified compares with.
            var data = new AssessmentData(BaseControl.Selected, BaseControl.DisplayNumber, BaseControl.DisplayName, BaseControl.DescriptionTagsIncluded);
            // Clone gives a repeater named after the action, and the save runs inside Start. Its
            // result is not checked here, unlike in BaseControl_DemandNew.
            PluginTransactionRepeater.Clone(Resources.ActionNameSaveAssessment).Start(() => PluginModelFacade.Save(data));
        }

        protected override void UnPrepare()
        {
            BaseControl.AssessmentUnSelected -= BaseControl_AssessmentUnSelected;
            BaseControl.Changed -= BaseControl_Changed;
            BaseControl.DemandEditTags -= BaseControl_DemandEditTags;
            BaseControl.DemandNew -= BaseControl_DemandNew;
        }

        /// <summary>
        /// The create and edit rights are checked apart, so a user may hold one without the other.
        /// </summary>
        protected override void UpdateAccess()
        {
            BaseControl.AllowCreate = Access("preferences/assessment/create");
            BaseControl.AllowEdit = Access("preferences/assessment/edit");
        }

        private void BaseControl_AssessmentUnSelected(object sender, EventArgs e)
        {
            // Asks only when the assessment being left differs from what is displayed; the message
            // names it through its string form.
            if (IsModified())
            {
                AskSaveOrDiscard(string.Format(Resources.MessagePartProcessChanges, BaseControl.Selected));
            }
        }

        private void BaseControl_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void BaseControl_DemandEditTags(object sender, EventArgs e)
        {
            var assessment = BaseControl.Selected;
            if (assessment != null)
            {
                // Hands the tags that GetProgrammaticallyTags returns for this assessment, and the
                // tags available over all assessments, to DialogSetTagsSupporter.AssignTags
                // together with the control; with no selection the request is ignored.
                DialogSetTagsSupporter.AssignTags(BaseControl, PluginTagCollectorTagHolderObjects.GetProgrammaticallyTags(assessment).ToArray(),
                    PluginModelFacade.GetAvailable<Assessment>().GetAvailableTags().ToArray());
            }
        }

        private void BaseControl_DemandNew(object sender, EventArgs e)
        {
            // The sender is the list control itself, so the new assessment lands in the control
            // that asked for it.
            var control = (ControlAssessments)sender;
            using (var form = new FormCreateAssessment())
            {
                form.Model = new ModelCreateAssessment(PluginModelFacade.GetAvailable<Assessment>());
                // The dialog is owned by the form holding the control; any result but OK leaves
                // without saving anything.
                if (form.ShowDialog(control.FindForm()) != DialogResult.OK)
                {
                    return;
                }
                var assessment = new Assessment();
                var data = new AssessmentData(assessment, form.Model.Number, form.Model.Name, form.Model.Description);
                // The assessment is saved before its data, in one transaction; it is listed and
                // selected only once both are stored.
                if (PluginTransactionRepeater.Clone(Resources.ActionNameCreateAssessment).Start(() =>
                {
                    PluginModelFacade.Save(assessment);
                    PluginModelFacade.Save(data);
                }))
                {
                    control.Add(new List<Assessment> { assessment });
                    control.Selected = assessment;
                }
            }
        }
    }
}
