#region Using

// System
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Transactions;

// Common
using MelnoFen.Kernel.Attributes;

// MelnoFen
using BellaZo.MelnoFen.Lib;

// BellaZo
using BellaZo.GARVALIA.Lib;
#endregion

// ReSharper disable once CheckNamespace
namespace BellaZo.GARVALIA.EditAssessmentItemSubordinate
{
    /// <summary>
    /// A plugin page for editing the automatic closing of a subordinate assessment item within one
    /// assessment schema. Handle admits only links whose item is subordinate. FillControl loads the
    /// item and schema into the control, and IsModified and IsSavable defer to it. Save runs in one
    /// TransactionScope: switching automatic closing on builds a new change-in-value base from the
    /// parent's configuration, switching it off deletes the item's base, and changing only the
    /// begin value appends a data entry to the existing base.
    /// </summary>
    public class PluginEditAssessmentItemSubordinate : TemplatePluginControlContext<AssessmentItemAssessmentSchemaLink, ControlAssessmentItemSubordinate>, IAssessmentItemControlExtension
    {
        #region Constructor
        public PluginEditAssessmentItemSubordinate()
        {
            // Captions
            Caption = Properties.Resources.Caption;
            
            // Ranking
            Rank = 10;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Joins the shared error caption and the current assessment item's string form with a
        /// space, giving the title of each failure message in this class.
        /// </summary>
        private string ErrorCaption
        {
            get { return Lib.Properties.Resources.CaptionError + " " + Current.AssessmentItem; }
        }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        #endregion [Properties]


        #region Implementations
        protected override void FillControl()
        {
            // The "as" cast yields null when the item does not implement
            // IAssessmentItemSubordinate, because Handle checks IsSubordinate rather than the
            // interface.
            BaseControl.Set(Current.AssessmentItem as IAssessmentItemSubordinate, Current.AssessmentSchema);
        }

        protected override bool Handle(AssessmentItemAssessmentSchemaLink assessmentItemAssessmentSchemaLink)
        {
            return assessmentItemAssessmentSchemaLink.AssessmentItem.IsSubordinate;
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
            // Hides the number, name and description fields, which this page does not edit.
            BaseControl.SetControlNumberNameDescriptionVisible(false);
        }

        /// <summary>
        /// Complete is reached only if no exception escapes the branches; otherwise disposing the
        /// scope rolls the work back. The control is cleared after the scope, even when nothing
        /// changed.
        /// </summary>
        protected override void Save()
        {
            // Transaction Scope
            using (var transactionScope = new TransactionScope())
            {
                // Automatic Closing
                if (BaseControl.IsAutomaticClosingModified)
                {
                    // A begin change made together with a flag change is covered here, since
                    // SaveChangeInValueBase already reads the begin value.
                    if (BaseControl.ValueIsAutomaticClosing)
                        SaveChangeInValueBase(); // Save
                    else
                        DeleteChangeInValueBaseAssignment(); // Delete Assignment
                }

                // Begin Automatic Closing
                else if (BaseControl.IsBeginAutomaticClosingModified)
                    SaveChangeInValueBaseData();

                // Complete
                transactionScope.Complete();
            }
            
            // Clear control
            BaseControl.Clear();
        }

        #endregion

        
        #region Methods

        private void DeleteChangeInValueBaseAssignment()
        {
            // The delete runs through a repeater clone carrying the error message and caption, and
            // removes the base the item currently holds for this schema.
            PluginTransactionRepeater.Clone(
                Properties.Resources.MessageErrorSetNoneAutomaticClosing,
                ErrorCaption).Start(() => PluginModelFacade.Delete<IChangeInValueBase>(Current.AssessmentItem.GetChangeInValueBase(Current.AssessmentSchema)));
        }
    
        /// <summary>
        /// The base is saved before its data entry, which was built with a reference to that base.
        /// </summary>
        private void Save(ChangeInValueBase changeInValueBase, ChangeInValueBaseData changeInValueBaseData)
        {
            PluginModelFacade.Save<IChangeInValueBase>(changeInValueBase);
            PluginModelFacade.Save(changeInValueBaseData);
        }

        private void SaveChangeInValueBase()
        {
            // The parent's base supplies the function configuration, so the parent must already
            // have a base for this schema.
            var changeInValueBaseParent = Current.AssessmentItem.ParentAssessmentItem.GetChangeInValueBase(Current.AssessmentSchema);
            var periodsToEnd = (short) Current.AssessmentItem.ParentAssessmentItem.GetChangeInValuePeriodsToEnd(BaseControl.ValueBegin.Value, Current.AssessmentSchema);

            // ChangeInValueBase
            var changeInValueBase = new ChangeInValueBase(new AssessmentItemAssessmentSchemaLink(Current.AssessmentItem, Current.AssessmentSchema));
            // The trailing arguments start the entry with a zero decimal, a zero and an empty
            // string.
            var changeInValueBaseData = new ChangeInValueBaseData(changeInValueBase, changeInValueBaseParent.FunctionConfiguration, BaseControl.ValueBegin.Value, periodsToEnd, decimal.Zero, 0, string.Empty);

            // The entry is attached to the base before either is saved.
            changeInValueBase.Add(changeInValueBaseData);
            
            PluginTransactionRepeater.Clone(
                Properties.Resources.MessageErrorSetAutomaticClosing,
                ErrorCaption).Start(() => Save(changeInValueBase, changeInValueBaseData));
        }

        private void SaveChangeInValueBaseData()
        {
            try
            {
                var periodsToEnd = (short) Current.AssessmentItem.ParentAssessmentItem.GetChangeInValuePeriodsToEnd(BaseControl.ValueBegin.Value, Current.AssessmentSchema);
                // Takes the base and function configuration from the latest entry of the item's
                // own base, so the new entry continues that base.
                var changeInValueBaseDataOrigin = Current.AssessmentItem.GetChangeInValueBase(Current.AssessmentSchema).GetLast();
                var changeInValueBaseData = new ChangeInValueBaseData(changeInValueBaseDataOrigin.ChangeInValueBase,
                    changeInValueBaseDataOrigin.FunctionConfiguration, BaseControl.ValueBegin.Value, periodsToEnd, decimal.Zero, 0, string.Empty);
                
                PluginModelFacade.Save(changeInValueBaseData);
            }
            catch (ArgumentException exception)
            {
                // Only ArgumentException is handled: it is traced and reported, and Save then
                // still completes the transaction. Other exceptions propagate.
                Trace.WriteLine(exception);

                MessageBox.Show(Properties.Resources.MessageErrorSetDateBegin,
                    ErrorCaption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1);
            }
        }
        #endregion
    }
}
