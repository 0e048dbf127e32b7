/*
 * Decides, for drag-and-drop in the budget management tree, whether a dragged account may be
 * linked to a position or row, and whether a dragged position or row may be moved under a row or
 * plan. The IDataObject overloads unwrap the dragged object and pass it, by target type, to the
 * typed overloads, which hold the actual rules. Every combination not handled returns false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Budget.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.Management
{
    public static class DragAndDropHelper
    {
        /// <summary>
        /// The link is refused once any available link of the position already carries this
        /// account. A null on either side also refuses.
        /// </summary>
        public static bool CanLink(IAccount source, IPosition target)
        {
            if (source == null || target == null)
                return false;

            return target.GetAvailableLinks().None(l => l.Account == source);
        }

        /// <summary>
        /// Only the row's own available positions are searched. If one of them already links the
        /// account the drop is refused, but links in other rows of the plan do not block it.
        /// </summary>
        public static bool CanLink(IAccount source, IRow target)
        {
            if (source == null || target == null)
                return false;

            return target.GetAvailablePositions().None(p => p.GetAvailableLinks().Any(l => l.Account == source));
        }

        public static bool CanLink(IDataObject data, IUserCreatedObject target)
        {
            // Only main or internal accounts qualify. The payload is then read as the common
            // IAccount, and targets other than a position or row fall through to false.
            if (data.GetDataPresent<IMainAccount>() || data.GetDataPresent<IInternalAccount>())
            {
                IAccount account = data.GetData<IAccount>();

                if (target is IPosition)
                {
                    IPosition targetPosition = target as IPosition;

                    return CanLink(account, targetPosition);
                }
                else if (target is IRow)
                {
                    IRow targetRow = target as IRow;

                    return CanLink(account, targetRow);
                }
            }

            return false;
        }

        public static bool CanMove(IRow source, IRow target)
        {
            if (source == null || target == null)
                return false;

            // Refused when the target is already the row's parent, lies in another plan, is the
            // row itself, or lists the row among its predecessors.
            return target != source.Parent && target.Plan == source.Plan && source != target && !target.GetPredecessors().Contains<IRow>(source);
        }

        public static bool CanMove(IRow source, IPlan target)
        {
            if (source == null)
                return false;

            // A row may only go to its own plan, and not when that plan is already its parent.
            return target != source.Parent && target == source.Plan;
        }

        public static bool CanMove(IPosition source, IRow target)
        {
            if (source == null)
                return false;

            return target != source.Parent && target.Plan == source.Plan;
        }

        public static bool CanMove(IPosition source, IPlan target)
        {
            if (source == null)
                return false;

            return target != source.Parent && target == source.Plan;
        }

        public static bool CanMove(IDataObject data, IUserCreatedObject target)
        {
            // Positions are tested before rows, so a payload that offers both is judged as a
            // position drag.
            if (data.GetDataPresent<IPosition>())
            {
                IPosition position = data.GetData<IPosition>();

                if (target is IRow)
                {
                    return CanMove(position, (IRow)target);
                }
                else if (target is IPlan)
                {
                    return CanMove(position, (IPlan)target);
                }
            }
            else if (data.GetDataPresent<IRow>())
            {
                IRow row = data.GetData<IRow>();

                if (target is IRow)
                {
                    return CanMove(row, (IRow)target);
                }
                else if (target is IPlan)
                {
                    return CanMove(row, (IPlan)target);
                }
            }
            return false;
        }

        public static bool CanLinkAccounts(IDataObject data, IUserDeletableObject target)
        {
            // Several accounts can only be dropped onto the concrete Position class. The payload
            // must also be an enumerable that AreMultiple accepts after only its IAccount items
            // are kept.
            return target is Position
                && data.GetDataPresent<IEnumerable>()
                && data.GetData<IEnumerable>().OfType<IAccount>().AreMultiple<IAccount>();
        }
    }
}
