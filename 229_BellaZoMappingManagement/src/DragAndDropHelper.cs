/*
 * Decides what dropping dragged data onto a mapping row may do, and asks the user to confirm it.
 * GetEffects tests the dragged IDataObject for a row or link move first, then for an account link,
 * and returns the matching DragDropEffects. The Perform methods unpack the dragged object, ask a
 * yes/no question through the Ask methods and return true only when the user answers Yes. They
 * only compute and return that answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
using BellaZo.Mapping.Lib;
using System.Windows.Forms;
using Resources = BellaZo.Mapping.Management.Properties.Resources;

namespace BellaZo.Mapping.Management
{
    public static class DragAndDropHelper
    {
        #region " Ask "
        public static Boolean AskForLink(ILink source, IRow target)
        {
            return MessageBoxEx.Show(String.Format(Resources.QuestionMoveLinkText, source.Account, target), Resources.QuestionMoveLinkCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes;
        }

        public static Boolean AskForLink(IAccount source, IRow target, ILink delete)
        {
            String message = String.Format(Resources.QuestionLinkAccountText, source, target);
            // delete is an existing link of this account found in the target's schema. When it is
            // present, the question gets an extra line built from that link's schema and account.
            if (delete != null)
                message += Environment.NewLine + String.Format(Resources.QuestionLinkAccountTextRemoveOld, delete.Schema, delete.Account);
            return MessageBoxEx.Show(message, Resources.QuestionLinkAccountCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes;
        }

        public static Boolean AskForMove(IRow source, IRow target)
        {
            return MessageBoxEx.Show(String.Format(Resources.QuestionMoveRowText, source, target), Resources.QuestionMoveRowCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes;
        }

        #endregion

        #region " CanDrop "
        /// <summary>
        /// Linking needs a row as target, an account in the data, and no existing link between that
        /// account and that row.
        /// </summary>
        public static Boolean CanLink(IDataObject data, IUserDeletableObject target)
        {
            return
                 target is IRow &&
                 data.GetDataPresent<IAccount>() &&
               CanLink(data.GetData<IAccount>(), target as IRow);
        }

        public static Boolean CanLink(IAccount account, IRow row)
        {
            // All returns true for a row without links, so an unlinked row accepts any non-null
            // account.
            return row != null && account != null &&
                        row.GetAvailableLinks().All(l => l.Account != account);
        }

        public static Boolean CanMove(IDataObject data, IUserDeletableObject target)
        {
            // A dragged row is checked before a dragged link, so if the data carries both, only
            // the row rule decides.
            if (target is IRow && data.GetDataPresent<IRow>())
            {
                return CanMove(data.GetData<IRow>(), target as IRow);
            }
            else if (target is IRow && data.GetDataPresent<ILink>())
            {
                return CanMove(data.GetData<ILink>(), target as IRow);
            }
            return false;
        }
        public static Boolean CanMove(IRow source, IRow target)
        {
            // Rejects dropping a row on itself, moving a row without a ParentRow, dropping on its
            // current parent, crossing sides, and dropping onto its own descendant. For example,
            // with child B under A, dragging A onto B fails because A is among B's predecessors.
            return target != null && source != null && target != source && source.ParentRow != null && source.ParentRow != target
                          && source.Side == target.Side
                          && !target.GetPredecessors().Contains(source);
        }
        public static Boolean CanMove(ILink source, IRow target)
        {
            // A link may move to any row except the one it already belongs to.
            return target != null && source != null && target != source.Row;
        }
        #endregion

        #region " GetEffects "
        public static DragDropEffects GetEffects(IDataObject data, IUserDeletableObject target)
        {
            // Move is tested before Link, so data holding both a row and an account yields Move.
            if (CanMove(data, target))
            {
                return DragDropEffects.Move;
            }
            else
                if (CanLink(data, target))
            {
                return DragDropEffects.Link;
            }
            return DragDropEffects.None;
        }
        #endregion

        #region " Perform "
        public static Boolean PerformLinkAccount(IDataObject data, IUserDeletableObject target)
        {
            if (target is IRow && data.GetDataPresent<IAccount>())
            {
                IRow row = (IRow)target;
                IAccount account = data.GetData<IAccount>();

                // The search spans every available row of the schema, not just the target.
                // FirstOrDefault gives null when the account has no link there, and then no
                // removal line is added to the question.
                IEnumerable<ILink> links = row.Schema.GetAvailableRows().SelectMany(p => p.GetAvailableLinks());
                ILink delete = links.FirstOrDefault(l => l.Account == account);
                if (AskForLink(account, row, delete))
                {
                    return true;
                }
            }
            return false;
        }

        public static Boolean PerformMoveLink(IDataObject data, IUserDeletableObject target)
        {
            if (target is IRow && data.GetDataPresent<ILink>())
            {
                // Uses the link overload of AskForLink, whose question names the link's account
                // and the target row.
                if (AskForLink(data.GetData<ILink>(), (IRow)target))
                {
                    return true;
                }
            }
            return false;
        }

        public static Boolean PerformMoveRow(IDataObject data, IUserDeletableObject target)
        {
            if (target is IRow && data.GetDataPresent<IRow>())
            {
                if (AskForMove(data.GetData<IRow>(), (IRow)target))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
