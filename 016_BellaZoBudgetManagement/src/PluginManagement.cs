/*
 * Plugs the budget management form into the host as a single-instance MDI form and offers context
 * functions on plans, rows, positions, accounts and wrapped links. The ContextFunction attributes
 * refer to CanExecute and Execute methods by name, so those strings must match the method names.
 * Prepare fills the form with the available plans and subscribes to its Demand events, and
 * UnPrepare removes the same handlers. Each handler turns a drag request from the form into delete
 * and save calls on PluginModelFacade. The show and hide functions flip a plan flag and make the
 * open form rebuild its tree.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Budget.Lib;
using BellaZo.Budget.Management.Properties;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.Budget.Management
{
    // Show and hide accounts have separate captions and shortcuts but run the same toggle. For
    // plans, rows and positions their CanExecute methods are opposites over
    // ShowAccountsInManagementTreeView, so only the one that applies is offered.
    [ContextFunction(typeof(IPosition), Resources = typeof(Resources), Caption = "CaptionShowInManagementForm", Category = ContextFunctionCategory.Data)]
    [ContextFunction(typeof(IRow), Resources = typeof(Resources), Caption = "CaptionShowInManagementForm", Category = ContextFunctionCategory.Data)]
    [ContextFunction(typeof(IAccount), Resources = typeof(Resources), Caption = "CaptionShowInManagementForm", CanExecute = "CanExecuteShow", Execute = "ExecuteShow", Category = ContextFunctionCategory.Relation)]
    [ContextFunction(typeof(IRow), Resources = typeof(Resources), Caption = "CaptionShowAccounts", CanExecute = "CanExecuteShowAccounts", Execute = "ExecuteShowHideAccounts", Category = ContextFunctionCategory.Relation, Shortcut = Keys.Control | Keys.Shift | Keys.Add)]
    [ContextFunction(typeof(IPosition), Resources = typeof(Resources), Caption = "CaptionShowAccounts", CanExecute = "CanExecuteShowAccounts", Execute = "ExecuteShowHideAccounts", Category = ContextFunctionCategory.Relation, Shortcut = Keys.Control | Keys.Shift | Keys.Add)]
    [ContextFunction(typeof(IPlan), Resources = typeof(Resources), Caption = "CaptionShowAccounts", CanExecute = "CanExecuteShowAccounts", Execute = "ExecuteShowHideAccounts", Category = ContextFunctionCategory.Relation, Shortcut = Keys.Control | Keys.Shift | Keys.Add)]
    [ContextFunction(typeof(IPlan), Resources = typeof(Resources), Caption = "CaptionHideAccounts", CanExecute = "CanExecuteHideAccounts", Execute = "ExecuteShowHideAccounts", Category = ContextFunctionCategory.Relation, Shortcut = Keys.Control | Keys.Shift | Keys.Subtract)]
    [ContextFunction(typeof(IRow), Resources = typeof(Resources), Caption = "CaptionHideAccounts", CanExecute = "CanExecuteHideAccounts", Execute = "ExecuteShowHideAccounts", Category = ContextFunctionCategory.Relation, Shortcut = Keys.Control | Keys.Shift | Keys.Subtract)]
    [ContextFunction(typeof(IPosition), Resources = typeof(Resources), Caption = "CaptionHideAccounts", CanExecute = "CanExecuteHideAccounts", Execute = "ExecuteShowHideAccounts", Category = ContextFunctionCategory.Relation, Shortcut = Keys.Control | Keys.Shift | Keys.Subtract)]
    [ContextFunction(typeof(LinkWrapped), Resources = typeof(Resources), Caption = "CaptionHideAccounts", CanExecute = "CanExecuteHideAccounts", Execute = "ExecuteShowHideAccounts", Category = ContextFunctionCategory.Relation, Shortcut = Keys.Control | Keys.Shift | Keys.Subtract)]
    public sealed class PluginManagement : PluginFunctionForm<FormManagement>, BellaZo.Budget.Lib.IPluginManagement
    {
        public PluginManagement() : base()
        {
            // Only one management form is allowed. CanExecuteShow and ExecuteShow rely on this
            // when they pick the single FormManagement among the MDI children.
            this.MultipleForms = false;
            this.Caption = Properties.Resources.MenuCaption;
            // CanExecute checks this same path.
            this.AccessPath = "accounting/budget";
            this.AccessCaption = Properties.Resources.AccessCaption;
            this.AccessDescription = Properties.Resources.AccessDescription;
            this.AccessCaptionBase = Properties.Resources.AccessCaptionBase;
            this.MenuPathBase = "/d_budget";
            this.MenuCaptionBase = Properties.Resources.MenuCaptionBase;
            this.MenuPath = "/d_budget/management";
            this.HelpTopic = "328.html";
        }

        public bool CanExecuteShowAccounts(IPlan plan)
        {
            return !plan.ShowAccountsInManagementTreeView;
        }

        /// <summary>
        /// Rows and positions read the flag of their owning plan, so the choice applies to the
        /// whole plan's tree.
        /// </summary>
        public bool CanExecuteShowAccounts(IRow row)
        {
            return !row.Plan.ShowAccountsInManagementTreeView;
        }

        public bool CanExecuteShowAccounts(IPosition position)
        {
            return !position.Plan.ShowAccountsInManagementTreeView;
        }

        public bool CanExecuteHideAccounts(IPlan plan)
        {
            return plan.ShowAccountsInManagementTreeView;
        }

        public bool CanExecuteShow(IAccount account)
        {
            // Returns false when no management form is open or the open form has no selected plan.
            // SingleOrDefault would throw if two such forms were open.
            return this.PluginMdi.MdiParent.MdiChildren.OfType<FormManagement>().SingleOrDefault()?.SelectedPlan != null;
        }

        public void ExecuteShow(IAccount account)
        {
            // Single assumes that the form CanExecuteShow found is still open.
            var form = this.PluginMdi.MdiParent.MdiChildren.OfType<FormManagement>().Single();

            var plan = form.SelectedPlan;

            // All positions of the selected plan are searched, and the first link that carries the
            // account decides the position. If there is no such link, position stays null.
            // Example: an account linked only in another plan yields null here and leads to the
            // message below.
            var position = plan.GetAvailablePositions().SelectMany(p => p.GetAvailableLinks()).FirstOrDefault(l => l.Account == account)?.Position;

            if (position == null)
            {
                MessageBox.Show(string.Format(Properties.Resources.MessageTextAccountNotAssigned, account, plan), Properties.Resources.Caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                form.LocatePosition(position);

                form.Focus();
            }
        }

        public bool CanExecuteHideAccounts(IPosition position)
        {
            return position.Plan.ShowAccountsInManagementTreeView;
        }

        /// <summary>
        /// Always offered for a wrapped link; no plan flag is checked, unlike the plan, row and
        /// position overloads.
        /// </summary>
        public bool CanExecuteHideAccounts(LinkWrapped link)
        {
            return true;
        }

        public bool CanExecuteHideAccounts(IRow row)
        {
            return row.Plan.ShowAccountsInManagementTreeView;
        }

        public void ExecuteShowHideAccounts(IPlan plan)
        {
            ProcessShowHideAccounts(plan);
        }

        public void ExecuteShowHideAccounts(IRow row)
        {
            ProcessShowHideAccounts(row.Plan);
        }

        public void ExecuteShowHideAccounts(IPosition position)
        {
            ProcessShowHideAccounts(position.Plan);
        }

        public void ExecuteShowHideAccounts(LinkWrapped link)
        {
            // A wrapped link toggles the plan of the position it belongs to.
            ProcessShowHideAccounts(link.Position.Plan);
        }

        private void ProcessShowHideAccounts(IPlan plan)
        {
            // Without an open management form the flag is left unchanged, since there is no tree
            // to rebuild.
            FormManagement form = this.PluginMdi.MdiParent.MdiChildren.OfType<FormManagement>().SingleOrDefault();

            if (form != null)
            {
                // The flag lives on the plan, so toggling from any row or position of it changes
                // the whole plan. RebuildView then redraws the tree with the new setting.
                plan.ShowAccountsInManagementTreeView = !plan.ShowAccountsInManagementTreeView;

                form.RebuildView();
            }
        }

        public void Execute(IPosition position)
        {
            // The single object is wrapped in an ArrayList and handed to Call.
            this.Call(new ArrayList { position });
        }

        public void Execute(IRow row)
        {
            this.Call(new ArrayList { row });
        }

        public bool CanExecute(IPosition position)
        {
            // Access is checked against the same path as AccessPath; the object itself is not
            // inspected.
            return this.PluginAuth.Access("accounting/budget", true);
        }

        public bool CanExecute(IRow row)
        {
            return this.PluginAuth.Access("accounting/budget", true);
        }

        protected override void AddExtensions(FormManagement form)
        {
            // Extensions are gathered from every IPluginControl plugin the kernel returns and
            // added to the form one at a time.
            foreach (var context in this.Kernel.GetPlugins<BellaZo.Budget.Lib.IPluginControl>().SelectMany(p => p.GetExtensions()))
            {
                form.Add(context);
            }
        }

        protected override void Prepare(FormManagement form)
        {
            // The form receives every plan that GetAvailable returns. Each Demand event is then
            // wired to a handler that writes the dragged change through PluginModelFacade.
            form.AddRange(this.PluginModelFacade.GetAvailable<IPlan>());
            form.DemandMovePositionInPlan += form_DemandMovePositionInPlan;
            form.DemandMovePositionInRow += form_DemandMovePositionInRow;
            form.DemandMoveRowInPlan += form_DemandMoveRowInPlan;
            form.DemandMoveRowInRow += form_DemandMoveRowInRow;
            form.DemandLinkAccountToPosition += form_DemandLinkAccountToPosition;
            form.DemandLinkAccountToRow += form_DemandLinkAccountToRow;
        }

        protected override void UnPrepare(FormManagement form)
        {
            // Each subscription made in Prepare is removed here. A handler added there without a
            // matching removal here would stay attached to the form.
            form.DemandMovePositionInPlan -= form_DemandMovePositionInPlan;
            form.DemandMovePositionInRow -= form_DemandMovePositionInRow;
            form.DemandMoveRowInPlan -= form_DemandMoveRowInPlan;
            form.DemandMoveRowInRow -= form_DemandMoveRowInRow;
            form.DemandLinkAccountToPosition -= form_DemandLinkAccountToPosition;
            form.DemandLinkAccountToRow -= form_DemandLinkAccountToRow;
        }

        private void form_DemandLinkAccountToPosition(object sender, TypedEventArgs<Tuple<IAccount, IPosition>> e)
        {
            IAccount account = e.Argument.Item1;
            IPosition targetPosition = e.Argument.Item2;

            // The whole plan is searched, not just the target position, for the first link that
            // already carries the account.
            ILink existingLink = targetPosition.Plan.GetAvailablePositions().SelectMany(p => p.GetAvailableLinks()).FirstOrDefault(l => l.Account == account);

            if (existingLink != null)
            {
                // That link is deleted before the new one is saved, so the drop reassigns the
                // account within the plan instead of adding a second link.
                this.PluginModelFacade.Delete<ILink>(new ILink[] { existingLink });
            }

            ILink link = new Link(targetPosition, account);

            this.PluginModelFacade.Save<ILink>(new ILink[] { link });
        }

        private void form_DemandLinkAccountToRow(object sender, TypedEventArgs<Tuple<IAccount, IRow>> e)
        {
            IAccount account = e.Argument.Item1;
            IRow targetRow = e.Argument.Item2;

            var existingLink = targetRow.Plan.GetAvailablePositions().SelectMany(p => p.GetAvailableLinks()).FirstOrDefault(l => l.Account == account);

            if (existingLink != null)
            {
                this.PluginModelFacade.Delete<ILink>(new ILink[] { existingLink });
            }

            // Dropping an account on a row creates a new position in the row's plan. It is placed
            // under the row and takes the account's number, name and description, with limitation
            // Greater.
            IPosition position = new Position(targetRow.Plan);
            IPositionData data = new PositionData(position, targetRow, account.Number, account.Name, account.Description, LimitationEnum.Greater);
            ILink link = new Link(position, account);

            // The position is saved first, then its data and link, both of which are built from
            // it.
            this.PluginModelFacade.Save<IPosition>(new IPosition[] { position });
            this.PluginModelFacade.Save<IPositionData>(new IPositionData[] { data });
            this.PluginModelFacade.Save<ILink>(new ILink[] { link });
        }

        private void form_DemandMovePositionInPlan(object sender, TypedEventArgs<Tuple<IPosition, IPlan>> e)
        {
            IPosition position = e.Argument.Item1;

            // A move is stored as new position data. A null parent places the position at plan
            // level, and number, name, description and limitation are copied unchanged.
            IPositionData data = new PositionData(position, null, position.Number, position.Name,
                position.Description, position.Limitation);

            this.PluginModelFacade.Save<IPositionData>(new IPositionData[] { data });
        }

        private void form_DemandMovePositionInRow(object sender, TypedEventArgs<Tuple<IPosition, IRow>> e)
        {
            IPosition position = e.Argument.Item1;
            IRow row = e.Argument.Item2;

            // Same as the plan move, but the target row becomes the parent.
            IPositionData data = new PositionData(position, row, position.Number, position.Name,
                position.Description, position.Limitation);

            this.PluginModelFacade.Save<IPositionData>(new IPositionData[] { data });
        }

        private void form_DemandMoveRowInPlan(object sender, TypedEventArgs<Tuple<IRow, IPlan>> e)
        {
            IRow row = e.Argument.Item1;

            // Rows move the same way: a null parent puts the row directly in the plan, with
            // number, name and description copied.
            IRowData data = new RowData(row, null, row.Number, row.Name,
                row.Description);

            this.PluginModelFacade.Save<IRowData>(new IRowData[] { data });
        }

        private void form_DemandMoveRowInRow(object sender, TypedEventArgs<Tuple<IRow, IRow>> e)
        {
            IRow row = e.Argument.Item1;
            IRow targetRow = e.Argument.Item2;

            // The target row becomes the parent. This handler does no checks of its own and saves
            // whatever parent the event carries.
            IRowData data = new RowData(row, targetRow, row.Number, row.Name,
                row.Description);

            this.PluginModelFacade.Save<IRowData>(new IRowData[] { data });
        }
    }
}
