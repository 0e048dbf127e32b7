/*
 * Provides a command that creates a budget position under a plan, optionally within a row. Prepare
 * fills the child form from the first available position, row or plan in the context, and Process
 * builds a position, its data and account links from the form's values. All three are saved
 * through a cloned transaction repeater, and OnDemand gets the new position only when Start
 * reports success.
 */
using System;
using System.Collections;
using System.Linq;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Budget.CreatePosition.Properties;
using BellaZo.Budget.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;

namespace BellaZo.Budget.CreatePosition
{
    [ContextFunction(typeof(IPlan), Category = ContextFunctionCategory.Modification, Rank = "/create/3position")]
    [ContextFunction(typeof(IRow), Category = ContextFunctionCategory.Modification, Rank = "/create/3position")]
    public sealed class PluginCreatePosition : PluginFunctionChildForm<BellaZo.Budget.Lib.IPluginManagement, FormCreatePosition>
    {
        #region construction

        public PluginCreatePosition()
        {
            Caption = Resources.MenuCaption;
            AccessPathBase = "accounting/budget";
            AccessPath = "accounting/budget/create_position";
            AccessCaption = Resources.AccessCaption;
            AccessDescription = Resources.AccessDescription;

            MenuPathBase = "/create";
            MenuCaptionBase = Resources.MenuCaptionBase;
            MenuPath = "/create/3position";
            ShortcutKeys = Resources.ShortcutKeys.Parse<System.Windows.Forms.Keys>();

            HelpTopic = "332.html#c1278";
        }

        #endregion

        #region properties

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        #endregion

        #region methods

        /// <summary>
        /// Checks the context in a fixed order: a position wins over a row, and a row wins over a
        /// plan. If none is available, the form keeps its own values.
        /// </summary>
        protected override void Prepare(FormCreatePosition form, ArrayList context)
        {
            if (context.OfType<IPosition>().Available().Any())
            {
                var position = context.OfType<IPosition>().Available().First();
                form.PositionPlan = position.Plan;
                form.PositionRow = position.Row;
                // FirstOrDefault gives null when the position uses no accounts, so the type is
                // read through GetIfNotNull rather than by direct member access.
                form.PositionAccountType = position.GetCurrentlyUsedAccounts().FirstOrDefault().GetIfNotNull(a => a.Type);
            }
            else if (context.OfType<IRow>().Available().Any())
            {
                var row = context.OfType<IRow>().Available().First();
                form.PositionPlan = row.Plan;
                form.PositionRow = row;
                // The account type comes from the first used account found across all of the row's
                // available positions.
                form.PositionAccountType = row.GetAvailablePositions().SelectMany(p => p.GetCurrentlyUsedAccounts()).FirstOrDefault().GetIfNotNull(a => a.Type);
            }
            else if (context.OfType<IPlan>().Available().Any())
            {
                form.PositionPlan = context.OfType<IPlan>().Available().First();
            }
        }

        protected override void Process(FormCreatePosition form)
        {
            var position = new Position(form.PositionPlan);
            // The row may be null when only a plan was in the context, and the limitation is
            // always Greater.
            var data = new PositionData(position, form.PositionRow, form.PositionNumber, form.PositionName, form.PositionDescription, LimitationEnum.Greater);
            position.Add(data);

            var links = form.GetPositionAccounts().Select(account => new Link(position, account)).ToList<ILink>();

            // links.ToArray runs each time Start invokes the lambda. A false result skips
            // OnDemand.
            if (PluginTransactionRepeater.Clone(Resources.SaveActioName).Start(() => Save(position, data, links.ToArray())))
                OnDemand(position);
        }

        public bool CanExecute(IPlan plan)
        {
            return !plan.IsDeleted;
        }

        public bool CanExecute(IRow row)
        {
            return !row.IsDeleted;
        }

        public void Execute(IPlan plan)
        {
            // Wraps the item in an ArrayList, the context shape that Prepare searches by type.
            Call(new ArrayList { plan });
        }

        public void Execute(IRow row)
        {
            Call(new ArrayList { row });
        }

        /// <summary>
        /// Saves the position before its data and links, which both refer to it. The link save is
        /// skipped when the form supplied no accounts.
        /// </summary>
        private void Save(IPosition position, IPositionData data, ILink[] links)
        {
            PluginModelFacade.Save<IPosition>(position);
            PluginModelFacade.Save<IPositionData>(data);
            if (links.Any())
            {
                PluginModelFacade.Save<ILink>(links);
            }
        }
        #endregion
    }
}
