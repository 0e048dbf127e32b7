/*
 * Lets a user edit an account whose type is not managed, covering its fields, tags and payment
 * terms, through the bound control. FillControl copies the current account into the control.
 * IsModified compares the control with the account in two parts: the plain fields, and the payment
 * term template parsed against the stored terms. Save builds account data only when a field
 * differs, parses the template into terms to add and remove, and runs both saves through the
 * transaction repeater's Start. PrepareControl and UnPrepareControl attach and detach the tag
 * editing handler.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Base.EditAccount.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.EditAccount
{
    public sealed class PluginEditAccount : TemplatePluginControlContext<IAccount, ControlAccount>, IPluginManagementControl
    {
        public PluginEditAccount()
        {
            Caption = Resources.MenuCaption;
            Rank = 1;
            HelpTopic = "252.html#c930";
        }

        /// <summary>
        /// Compares each field shown in the control with the account. Tags are compared as their
        /// joined string. Split side goes through GetSplitSide, so an account that is not a main
        /// account compares as Normal.
        /// </summary>
        private bool IsModifiedData
        {
            get
            {
                return Current.Number != BaseControl.AccountNumber ||
                    Current.Name != BaseControl.AccountName ||
                    Current.Description != BaseControl.AccountDescription ||
                    Current.TagsToString() != BaseControl.DisplayTags ||
                    (GetSplitSide(Current) != BaseControl.SplitSide) ||
                    (Current.Category != BaseControl.AccountCategory) || (Current.IsLocked != BaseControl.IsLocked);
            }
        }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        [Requirement]
        public IPluginTagCollectorTagHolderObjects PluginTagCollectorTagHolderObjects { get; set; }

        protected override void ClearControl() => BaseControl.Clear();

        protected override void DefineAccess() => DefineAccess("accounting/management/dornetix",
            Resources.AccessCaption, Resources.AccessDescription);

        protected override void FillControl()
        {
            BaseControl.AccountId = Current.Id;
            BaseControl.AccountNumber = Current.Number;
            BaseControl.AccountName = Current.Name;
            BaseControl.AccountDescription = Current.Description;
            BaseControl.DisplayTags = Current.TagsToString();
            // Percent and split side are only shown for accounts of Double degree, and the percent
            // is never editable here.
            BaseControl.ShowPercent = Current.Degree == AccountDegree.Double;
            BaseControl.ShowSplitSide = Current.Degree == AccountDegree.Double;
            BaseControl.ReadOnlyPercent = true;
            BaseControl.IsPercent = GetSplit(Current);
            BaseControl.Percent = GetPercentCalc(Current);
            BaseControl.PreventPercent = GetPreventPercent(Current);
            BaseControl.SplitSide = GetSplitSide(Current);
            BaseControl.AccountCategory = Current.Category;
            BaseControl.ShowTermOfPayment = GetUseOpenItems(Current);
            BaseControl.TermOfPaymentTemplate = GetTermOfPaymentTemplate(Current);
            BaseControl.IsLocked = Current.IsLocked;
        }

        /// <summary>
        /// Accounts whose type is managed are left to other handling and never reach this control.
        /// </summary>
        protected override bool Handle(IAccount account) => !account.Type.IsManaged;

        protected override bool IsModified() => IsModifiedData || IsModifiedTerms();

        /// <summary>
        /// An unparsable term template blocks saving, while IsModifiedTerms still reports it as a
        /// pending change.
        /// </summary>
        protected override bool IsSavable() => BaseControl.IsSufficient() &&
            TermOfPaymentParser.IsValidTermString(BaseControl.TermOfPaymentTemplate);

        protected override void PrepareControl()
        {
            BaseControl.Dock = System.Windows.Forms.DockStyle.Top;
            BaseControl.DemandEditTags += BaseControl_DemandEditTags;
        }

        protected override void Save()
        {
            // The stored template is compared with the control's text. When they are equal, both
            // term lists stay empty and SaveAndDelete still runs with nothing to do.
            string storedTemplate = GetTermOfPaymentTemplate(Current);
            // A null value here tells the inner Save to skip the account data and save only the
            // terms.
            var data = IsModifiedData ? GetData() : null;
            var unsavedTerms = new List<TermOfPayment>();
            var obsoleteTerms = new List<TermOfPayment>();

            if (storedTemplate != BaseControl.TermOfPaymentTemplate)
            {
                // The parser compares the typed template with the account's available terms. It
                // yields the terms that are new and the ones no longer listed.
                var parser = new TermOfPaymentParser((ITermOfPaymentAccount)Current, BaseControl.TermOfPaymentTemplate);
                unsavedTerms = parser.GetUnsavedTerms().ToList();
                obsoleteTerms = parser.GetObsoleteTerms().ToList();
            }

            // Only after Start reports success is the template read back from the account, so the
            // control shows the stored terms as TermOfPayment.ToString formats them.
            if (PluginTransactionRepeater.Clone(Resources.ActionNameSave).Start(() => Save(data, unsavedTerms, obsoleteTerms)))
                BaseControl.TermOfPaymentTemplate = GetTermOfPaymentTemplate(Current);
        }

        protected override void UnPrepareControl() => BaseControl.DemandEditTags -= BaseControl_DemandEditTags;

        protected override void UpdateAccess() => BaseControl.ReadOnly = !PluginAuth.Access(
            "accounting/management/dornetix", true);

        private void BaseControl_DemandEditTags(object sender, EventArgs e) =>
            DialogSetTagsSupporter.AssignTags(BaseControl,
                PluginTagCollectorTagHolderObjects.GetProgrammaticallyTags(Current).ToArray(),
                Current.Type.GetAvailableAccounts().GetAvailableTags().ToArray());

        private AccountData GetData()
        {
            string number = BaseControl.AccountNumber;
            string name = BaseControl.AccountName;
            // The saved description includes the tags, while IsModifiedData compares description
            // and tags separately.
            string description = BaseControl.AccountDescriptionTagsIncluded;
            // The terms start comes from the account, not the control. Accounts that are not open
            // item accounts get today's date.
            var termsStart = GetTermsStart(Current);
            var splitSide = BaseControl.SplitSide;
            var category = BaseControl.AccountCategory;
            bool isLocked = BaseControl.IsLocked;

            return new(Current, number, name, description, termsStart, category, splitSide, isLocked, true, false);
        }

        /// <summary>
        /// Accounts that are not main accounts show a percent of zero.
        /// </summary>
        private static decimal GetPercentCalc(IAccount account) => (account as IMainAccount)?.PercentCalc ?? decimal.Zero;

        /// <summary>
        /// The cast only runs when GetSplit is true, and that requires an IMainAccount.
        /// </summary>
        private static bool GetPreventPercent(IAccount account) => GetSplit(account)
            && !((IMainAccount)account).PercentAllowBook;

        private static bool GetSplit(IAccount account) => account is IMainAccount mainAccount ? mainAccount.Split : false;

        /// <summary>
        /// Accounts that are not main accounts report Normal, so the control's Normal default does
        /// not count as a change for them.
        /// </summary>
        private static SubtotalCondition GetSplitSide(IAccount account) => (account as IMainAccount)?.SplitSide ??
            SubtotalCondition.Normal;

        private static string GetTermOfPaymentTemplate(IAccount account) => account is not ITermOfPaymentAccount termOfPaymentAccount ?
            string.Empty : TermOfPayment.ToString(termOfPaymentAccount.GetAvailableTerms());

        private static DateTime GetTermsStart(IAccount account) => (account as IOpenItemAccount)?.TermsStart ??
            DateTime.Today;

        private static bool GetUseOpenItems(IAccount account) => account is IMainAccount mainAccount ? mainAccount.UseOpenItems : false;

        /// <summary>
        /// An invalid template gives no parser and counts as modified, so the user cannot leave it
        /// silently. Accounts without payment terms never report term changes.
        /// </summary>
        private bool IsModifiedTerms()
        {
            if (Current is ITermOfPaymentAccount termOfPaymentAccount)
            {
                var parser = TermOfPaymentParser.IsValidTermString(BaseControl.TermOfPaymentTemplate) ?
                    new TermOfPaymentParser(termOfPaymentAccount, BaseControl.TermOfPaymentTemplate) : null;

                return parser is null || parser.GetObsoleteTerms().Any() || parser.GetUnsavedTerms().Any();
            }

            return false;
        }

        /// <summary>
        /// Account data is saved first, when present. New and obsolete terms then go to
        /// SaveAndDelete in one call.
        /// </summary>
        private void Save(AccountData data, List<TermOfPayment> toSave, List<TermOfPayment> toDelete)
        {
            if (data is not null)
                PluginModelFacade.Save(data);

            PluginModelFacade.SaveAndDelete(toSave, toDelete);
        }
    }
}
