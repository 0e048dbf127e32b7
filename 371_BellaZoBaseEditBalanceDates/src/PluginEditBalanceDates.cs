/*
 * Shows the balance dates of the current client in a control that fills the page, and handles the
 * control's Delete request. A deletion runs only after the access check and a yes/no question,
 * through a cloned transaction repeater, and the control is reloaded from the current client when
 * it succeeds. The page also reloads when the current client reports an added balance date.
 * PrepareControl and UnPrepareControl pair the control's Delete handler, and Register and
 * Unregister pair the client's event, so each subscription is removed by its counterpart.
 */
using System;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.EditBalanceDates.Properties;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.EditBalanceDates
{
    /// <summary>
    /// Page of a client in the account management: its balance dates; a date is deleted from the
    /// page's context menu after a question, at once.
    /// </summary>
    public sealed class PluginEditBalanceDates : TemplatePluginControlContext<IMandatoryClient, ControlBalanceDates>, IPluginManagementControl
    {
        /// <summary>
        /// Access key checked before every deletion; DefineAccess registers it with its caption and
        /// description.
        /// </summary>
        private const string _ACCESS_DELETE = "accounting/management/delete_balance_date";

        public PluginEditBalanceDates()
        {
            Caption = Resources.Caption;
            Rank = Constants.RANK_EDIT_BALANCE_DATES;
        }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        protected override void ClearControl()
        {
            // A null client empties the control while no client is current.
            BaseControl.Client = null;
        }

        protected override void DefineAccess()
        {
            DefineAccess(_ACCESS_DELETE, Resources.AccessCaption, Resources.AccessDescription);
        }

        protected override void FillControl()
        {
            BaseControl.Client = Current;
        }

        /// <summary>
        /// Deletions are stored at once, so the page holds no edits.
        /// </summary>
        protected override bool IsModified() => false;

        protected override void PrepareControl()
        {
            BaseControl.Dock = DockStyle.Fill;
            BaseControl.Delete += BaseControl_Delete;
        }

        protected override void Register()
        {
            Current.AddedBalanceDate += Current_AddedBalanceDate;
        }

        /// <summary>
        /// Nothing to store, since a deletion is committed inside BaseControl_Delete.
        /// </summary>
        protected override void Save()
        {
        }

        protected override void UnPrepareControl()
        {
            BaseControl.Delete -= BaseControl_Delete;
        }

        protected override void Unregister()
        {
            Current.AddedBalanceDate -= Current_AddedBalanceDate;
        }

        private void BaseControl_Delete(object sender, TypedEventArgs<BalanceDate> e)
        {
            var balanceDate = e.Argument;
            // Returns silently for a null date or when the user lacks the delete right, so no
            // question is shown then.
            if (balanceDate == null || !Access(_ACCESS_DELETE))
            {
                return;
            }

            // The balance date is the format argument of the question text; any answer but Yes,
            // including closing the box, cancels.
            if (MessageBox.Show(string.Format(Resources.QuestionText, balanceDate), Resources.QuestionCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            // Start runs the deletion under a fresh repeater named by the action and returns
            // whether it succeeded; only then is the list reloaded, so a failed delete leaves the
            // shown dates as they were.
            if (PluginTransactionRepeater.Clone(Resources.ActionNameDelete).Start(() => PluginModelFacade.Delete(balanceDate)))
            {
                BaseControl.Client = Current;
            }
        }

        private void Current_AddedBalanceDate(object sender, TypedEventArgs<BalanceDate> e)
        {
            // Reloads only when the sender is the current client; events raised by any other
            // instance are ignored.
            if (sender == Current)
            {
                BaseControl.Client = Current;
            }
        }
    }
}
