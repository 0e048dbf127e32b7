/*
 * Adds lock and unlock commands to the context menu of account classes and account types, offered
 * only to admins. Each command collects the available accounts whose lock state would change and
 * asks a yes/no question worded for one or several accounts. On Yes, it writes a new data version
 * for each of those accounts with only the lock flag changed. All new versions go to the model
 * facade in a single save call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Base.LockAccounts.Properties;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;

namespace BellaZo.Base.LockAccounts
{
    /// <summary>
    /// Each registration names its CanExecute and Execute methods by nameof, so each target type
    /// needs a matching overload of CanLock/Lock or CanUnLock/UnLock that takes that type.
    /// </summary>
    [ContextFunction(
        typeof(AccountClass),
        Resources = typeof(Resources),
        Caption = nameof(Resources.CaptionLock),
        CanExecute = nameof(CanLock),
        Execute = nameof(Lock),
        Rank = "z-lock1",
        Category = ContextFunctionCategory.Manage)]
    [ContextFunction(
        typeof(IAccountType),
        Resources = typeof(Resources),
        Caption = nameof(Resources.CaptionLock),
        CanExecute = nameof(CanLock),
        Execute = nameof(Lock),
        Rank = "z-lock1",
        Category = ContextFunctionCategory.Manage)]
    [ContextFunction(
        typeof(AccountClass),
        Resources = typeof(Resources),
        Caption = nameof(Resources.CaptionUnLock),
        CanExecute = nameof(CanUnLock),
        Execute = nameof(UnLock),
        Rank = "z-lock2",
        Category = ContextFunctionCategory.Manage)]
    [ContextFunction(
        typeof(IAccountType),
        Resources = typeof(Resources),
        Caption = nameof(Resources.CaptionUnLock),
        CanExecute = nameof(CanUnLock),
        Execute = nameof(UnLock),
        Rank = "z-lock2",
        Category = ContextFunctionCategory.Manage)]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public sealed class PluginLockAccounts : Plugin
    {
        public global::System.Drawing.Image Image => global::BellaZo.MelnoFen.Lib.Properties.Resources.Developer;

        /// <summary>
        /// Both properties are dereferenced without null checks, so they must be set before any
        /// command is checked or run.
        /// </summary>
        [Requirement] public IPluginAuth PluginAuth { get; set; }
        [Requirement] public IPluginModelFacade PluginModelFacade { get; set; }

        /// <summary>
        /// A command is enabled only for an admin and only when at least one available account is
        /// in the opposite state. Lock and UnLock depend on that list not being empty, because
        /// available.Single() throws on an empty list.
        /// </summary>
        public bool CanLock(IAccountType accountType) => PluginAuth.Current.IsAdmin && accountType.GetAvailableAccounts().Any(a => !a.IsLocked);
        public bool CanLock(AccountClass @class) => PluginAuth.Current.IsAdmin && @class.GetAvailableAccounts().Any(a => !a.IsLocked);
        public bool CanUnLock(IAccountType accountType) => PluginAuth.Current.IsAdmin && accountType.GetAvailableAccounts().Any(a => a.IsLocked);
        public bool CanUnLock(AccountClass @class) => PluginAuth.Current.IsAdmin && @class.GetAvailableAccounts().Any(a => a.IsLocked);

        public void Lock(IAccountType accountType)
        {
            var available = accountType.GetAvailableAccounts().Where(a => !a.IsLocked).ToList();

            // For example, 3 unlocked accounts use the multiple text, with count 3 and the type.
            // Exactly one account uses the single text, which shows that account instead of a
            // count.
            var text = available.AreMultiple()
                ? string.Format(Resources.QuestionTextLockAccountTypeMultiple, available.Count, accountType)
                : string.Format(Resources.QuestionTextLockAccountTypeSingle, available.Single(), accountType);

            if (ConfirmLock(text))
                UpdateIsLocked(available, true);
        }
        /// <summary>
        /// Same flow as the account-type overload, but with the class-specific message texts.
        /// </summary>
        public void Lock(AccountClass @class)
        {
            var available = @class.GetAvailableAccounts().Where(a => !a.IsLocked).ToList();

            var text = available.AreMultiple()
                ? string.Format(Resources.QuestionTextLockAccountClassMultiple, available.Count, @class)
                : string.Format(Resources.QuestionTextLockAccountClassSingle, available.Single(), @class);

            if (ConfirmLock(text))
                UpdateIsLocked(available, true);
        }
        public void UnLock(IAccountType accountType)
        {
            // The filter is inverted: only accounts that are currently locked are collected for
            // unlocking.
            var available = accountType.GetAvailableAccounts().Where(a => a.IsLocked).ToList();

            var text = available.AreMultiple()
                ? string.Format(Resources.QuestionTextUnLockAccountTypeMultiple, available.Count, accountType)
                : string.Format(Resources.QuestionTextUnLockAccountTypeSingle, available.Single(), accountType);

            if (ConfirmUnlock(text))
                UpdateIsLocked(available, false);
        }
        public void UnLock(AccountClass @class)
        {
            var available = @class.GetAvailableAccounts().Where(a => a.IsLocked).ToList();

            var text = available.AreMultiple()
                ? string.Format(Resources.QuestionTextUnLockAccountClassMultiple, available.Count, @class)
                : string.Format(Resources.QuestionTextUnLockAccountClassSingle, available.Single(), @class);

            if (ConfirmUnlock(text))
                UpdateIsLocked(available, false);
        }

        private static bool ConfirmLock(string text) => ConfirmUpdate(text, Resources.QuestionCaptionLock);
        private static bool ConfirmUnlock(string text) => ConfirmUpdate(text, Resources.QuestionCaptionUnLock);

        /// <summary>
        /// Only a Yes answer counts as confirmation. Any other result returns false, and the caller
        /// then saves nothing.
        /// </summary>
        private static bool ConfirmUpdate(string text, string caption) => MessageBoxEx.Show(
                text: text,
                caption: caption,
                buttons: MessageBoxButtons.YesNo,
                icon: MessageBoxIcon.Question)
            == DialogResult.Yes;

        /// <summary>
        /// Accounts already in the requested state are skipped, so repeating a lock or unlock
        /// produces no new versions for them. The query is deferred, so GetLast is read only when
        /// ToArray runs.
        /// </summary>
        private void UpdateIsLocked(IEnumerable<IAccount> accounts, bool isLocked)
        {
            var data = accounts
                .Where(account => account.IsLocked != isLocked)
                .Select(account =>
                {
                    // The new version copies every field from the latest stored version. Only the
                    // lock state changes; the description's tags are kept.
                    var last = ((IVersionedDataObject<AccountData>)account).GetLast();
                    // Pairs each account with its latest version, so the next step can build the
                    // new data from that version's values.
                    return new
                    {
                        account,
                        last
                    };
                })
                .Select(a => new AccountData(a.account,
                    a.last.Number,
                    a.last.Name,
                    a.last.Description,
                    a.last.TermStart,
                    a.last.Category,
                    a.last.SplitSide,
                    isLocked: isLocked,
                    allowTags: true,
                    createTags: true));

            // ToArray runs the deferred query. All new versions are then handed to Save together
            // rather than one account at a time.
            PluginModelFacade.Save(data.ToArray());
        }
    }
}
