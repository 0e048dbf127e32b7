/*
 * Registers a single management window for assessment items under the accounting menu and connects
 * the window's requests to tag editing, balance loading and saving. Prepare preselects a
 * proceeding and subscribes the form's demand events, and UnPrepare removes the save and balance
 * handlers. Balances come from the required balances supplier, are fetched once per request and
 * are shared out to an item and its sub-items by main account. Saving builds item data and account
 * data from the form's current values and runs both saves through a transaction cloned from the
 * required transaction repeater.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;

using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Lib;


namespace BellaZo.GARVALIA.Management
{
    public sealed class PluginGeneralizedAssetsAccountingManagement : PluginFunctionForm<FormGeneralizedAssetsAccountingManagement>, Lib.IPluginManagement
    {
        public PluginGeneralizedAssetsAccountingManagement()
        {
            MultipleForms = false;
            Caption = Properties.Resources.Caption;
            AccessPathBase = Properties.Resources.AccessPath1;
            AccessCaptionBase = Properties.Resources.AccessCaption1;
            AccessPath = Properties.Resources.AccessPath2;
            AccessCaption = Properties.Resources.AccessCaption2;
            AccessDescription = Properties.Resources.AccessDescritpion2;
            MenuPathBase = "/b_accounting";
            MenuCaptionBase = "Buchhaltung";
            MenuPath = "/b_accounting/zgaa-management";
            // The root of the window's menu, defined before the functions that fill it define it
            // again (the first definition gives the caption).
            Define(Lib.Constants.MENU_MANAGEMENT, Lib.Properties.Resources.MenuCaptionManagement);
        }

        /// <summary>
        /// Gives the full balances and the last change-in-value date that Form_DemandBalances
        /// attaches to the selected item.
        /// </summary>
        [Requirement]
        public IPluginBalancesSupplier PluginBalancesSupplier { get; set; }

        /// <summary>
        /// Gives the transaction that TrySave runs both saves in.
        /// </summary>
        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        public void Show(IAssessmentItemBase assessmentItem, Assessment assessmentSchema)
        {
            // A null item does nothing and the window is not shown; otherwise the shown form
            // selects the item under the given schema.
            if (assessmentItem != null)
                Show().Select(assessmentItem, assessmentSchema);
        }

        protected override void AddExtensions(FormGeneralizedAssetsAccountingManagement form)
        {
            // Extension contexts from every IAssessmentItemControlExtension plugin are flattened
            // into one sequence and added to the form one by one.
            foreach (IExtensionContext context in Kernel.GetPlugins<IAssessmentItemControlExtension>().SelectMany(p => p.GetExtensions()))
                form.Add(context);
        }

        protected override void Prepare(FormGeneralizedAssetsAccountingManagement form)
        {
            // The first proceeding in number order is preselected; when none is available, the
            // form is left without a selected proceeding.
            IProceeding proceeding = PluginModelFacade.GetAvailable<IProceeding>().OrderByNumber().FirstOrDefault();
            if (proceeding != null)
                ((FormStandard) form).Select(proceeding);
            form.DemandBalances += Form_DemandBalances;
            form.DemandSaveCommonData += Form_DemandSave;
            form.DemandEditTags += Form_DemandEditTags;
        }

        private void Form_DemandEditTags(object sender, System.EventArgs e)
        {
            var form = (FormGeneralizedAssetsAccountingManagement) sender;
            // Nothing opens unless an assessment item is selected.
            if (!form.IsAssessmentItemSelected) return;

            var tagsFixed = AssessmentItemBase.GetFixedTags().ToArray();
            var tagsAvailable = PluginModelFacade.GetAvailable<IAssessmentItemBase>().OfType<AssessmentItemBase>().GetAvailableTags().ToArray();
            var tagsCurrent = NumberNameDescriptionData.CreateTags(form.ValueTags).ToArray();

            // The dialog offers the item's current tags plus the fixed tags, without duplicates,
            // sorted by name and then value.
            var tagsPossible = tagsCurrent.Concat(tagsFixed).Distinct().OrderBy(t => t.Name).ThenBy(t=>t.Value).ToArray();

            var dialogSelectTags = new DialogSelectTags();

            // The retirement checkbox and the partial special-item note are listed first. The loop
            // below adds an available tag only when no listed tag has the same name, so these two
            // keep their requested formats. Example: an available tag named like the retirement
            // tag is skipped.
            var requestedTags = new List<Tag>()
            {
                new Tag(Lib.Constants.TagNameRetirement, null) 
                { 
                    RequestedFormat = TagFormat.Checkbox 
                },
                new Tag(Lib.Constants.TagNameSpecialItemInFixedAssetPartial, null)
                {
                    RequestedFormat = TagFormat.Note 
                },
            };
            
            foreach (var tag in tagsAvailable)
            {
                if (requestedTags.All(t => t.Name != tag.Name))
                    requestedTags.Add(tag);
            }
            
            dialogSelectTags.Add(tagsPossible, requestedTags.ToArray());

            // The item's current tags start checked.
            dialogSelectTags.SetChecked(tagsCurrent);

            // Any result other than OK leaves the form's tags unchanged.
            if (dialogSelectTags.ShowDialog() == DialogResult.OK)
            {
                var newTags = dialogSelectTags.GetCheckedTags().ToArray();
                UpdateDisplayedRawTags(newTags, form);
            }
        }

        private void UpdateDisplayedRawTags(Tag[] newTags, FormGeneralizedAssetsAccountingManagement form)
        {
            // ValueTags is assigned only when the serialized string differs, so an unchanged
            // selection does not reassign it.
            if (NumberNameDescriptionData.TagsToString(newTags) != form.ValueTags)
                form.ValueTags = NumberNameDescriptionData.TagsToString(newTags);
        }

        protected override void UnPrepare(FormGeneralizedAssetsAccountingManagement form)
        {
            form.DemandSaveCommonData -= Form_DemandSave;
            form.DemandBalances -= Form_DemandBalances;
        }

        private void Form_DemandBalances(object sender, TypedEventArgs<IAssessmentItemBase> e)
        {
            // A sub-item is resolved to its parent, so selecting any sub-item reloads the parent
            // and all of its sub-items together. An argument that is neither a sub-item nor an
            // IAssessmentItem gives null and nothing is loaded; nor for an inventory card, which has
            // no account of its own.
            IAssessmentItem assessmentItem = e.Argument.IsSubordinate ? e.Argument.ParentAssessmentItem : e.Argument as IAssessmentItem;
            // Balances are loaded only when the sender is this form, a schema is selected and the
            // resolved item has a main account.
            if (sender is FormGeneralizedAssetsAccountingManagement form && form.SelectedAssessmentSchema != null && assessmentItem?.MainAccount != null)
            {
                var fullBalances = PluginBalancesSupplier.GetFullBalances(assessmentItem, form.SelectedAssessmentSchema).ToList();
                // Only balances whose accounts include the item's own main account are attached to
                // it.
                assessmentItem.Add(fullBalances.Where(b => b.Accounts.Contains(assessmentItem.MainAccount)).ToArray());
                PluginBalancesSupplier.SetChangeInValueLastDate(assessmentItem, form.SelectedAssessmentSchema);
                if (assessmentItem.HasAssessmentItemSubordinate)
                {
                    foreach (var assessmentItemSubordinate in assessmentItem.GetAssessmentItemsSubordinate())
                    {
                        var assessmentItemSub = assessmentItemSubordinate;
                        // Each sub-item takes from the same fetched list only the balances that
                        // contain its own main account. No second supplier call is made.
                        assessmentItemSub.Add(fullBalances.Where(b => b.Accounts.Contains(assessmentItemSub.MainAccount)).ToArray());
                    }
                }
            }
        }

        private void Form_DemandSave(object sender, TypedEventArgs<IAssessmentItemBase> e)
        {
            IAssessmentItemBase assessmentItem = e.Argument;
            var form = (FormGeneralizedAssetsAccountingManagement) sender;
            // The item data takes the form's number, name and the description that includes the
            // tags.
            var assessmentItemData = new AssessmentItemData(assessmentItem,form.ValueNumber, form.ValueName, form.ValueDescriptionTagsIncluded, null, true, false);

            // The latest entry of the main account gives the account, term start, category and
            // split side. The saved account keeps those values, takes the item's number and name,
            // and gets the description without tags.
            var accountLast = assessmentItem.MainAccount.GetLast();
            var accountData = new AccountData(accountLast.Account, assessmentItemData.Number, assessmentItemData.Name,
                form.ValueDescription, accountLast.TermStart, accountLast.Category, accountLast.SplitSide, false, true, true);

            TrySave(assessmentItemData, accountData);
        }

        private void Save(AssessmentItemData assessmentItemData, AccountData accountData)
        {
            //AssessmentItemData changes may not be necessary for the subordinate but are in order to keep the values with the subordinate also updated.
            PluginModelFacade.Save(assessmentItemData);
            // The item data is saved before the account data.
            PluginModelFacade.Save(accountData);
        }

        private void TrySave(AssessmentItemData assessmentItemData, AccountData accountData)
        {
            // The transaction is cloned with the save-error retry question text. Both saves run
            // inside the single Start call.
            var transaction = PluginTransactionRepeater.Clone(Properties.Resources.QuestionTextSaveErrorRetry, string.Empty);

            transaction.Start(() => Save(assessmentItemData, accountData));
        }
    }
}
