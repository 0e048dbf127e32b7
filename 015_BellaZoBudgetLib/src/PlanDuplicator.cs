/*
 * Builds a new plan from a template. The plan data comes from baseData plus the template's
 * accounting unit and assessment; then periods, groups, filters, rows, positions, links and,
 * optionally, limits are recreated for the new plan. Three dictionaries map each template period,
 * row and position to its copy, and later steps look up references through them, so the call order
 * in Copy matters. Accounts are not copied: the copied groups, filters, links and limits refer to
 * the template's account objects.
 */
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Budget.Lib
{
    public class PlanDuplicator
    {
        /// <summary>
        /// These mappings fill during one Copy and are never cleared. A second Copy of the same
        /// template on this instance would add existing keys and throw, so use one instance per
        /// copy.
        /// </summary>
        private readonly Dictionary<IPeriod, IPeriod> _mappingPeriods = new Dictionary<IPeriod, IPeriod>();
        private readonly Dictionary<IPosition, IPosition> _mappingPositions = new Dictionary<IPosition, IPosition>();
        private readonly Dictionary<IRow, IRow> _mappingRows = new Dictionary<IRow, IRow>();

        public IPlan Copy(IPlan template, INumberNameDescriptionObject baseData, bool copyLimits = true)
        {
            var newPlan = CreatePlanAddPlanData(template, baseData);

            // Periods must be copied before limits, rows before positions, and positions before
            // links and limits, because each later step reads the mappings filled by earlier ones.
            CopyPeriods(newPlan, template);
            CopyGroups(newPlan, template);
            CopyFilters(newPlan, template);
            CopyRows(newPlan, template);
            CopyPositions(newPlan, template);
            CopyLinks(template);
            // With copyLimits false, the copy has the full structure but no limits.
            if(copyLimits) CopyLimits(template);

            return newPlan;
        }

        private static void CopyFilters(IPlan newPlan, IPlan template)
        {
            foreach(var filter in GetFilterToCreate(newPlan, template))
                newPlan.Add(filter);
        }

        private static void CopyGroups(IPlan newPlan, IPlan template)
        {
            foreach(var newGroup in GetGroupsToCreate(newPlan, template))
                newPlan.Add(newGroup);
        }

        private void CopyLimits(IPlan template)
        {
            // ToList takes a snapshot of the template's limits first. Each limit is then rebuilt
            // on the mapped position and period with the same account and amount, and added to its
            // new position.
            var newLimits = template.GetCurrentLimits()
                .ToList()
                .Select(limit => new Limit(_mappingPositions[limit.Position], _mappingPeriods[limit.Period], limit.Account, limit.Amount));

            foreach(var limit in newLimits)
                limit.Position.Add(limit);
        }

        private void CopyLinks(IPlan template)
        {
            // Links from every template position are gathered into a list, and each is recreated
            // on the mapped position with the same account.
            var links = template.GetAvailablePositions().SelectMany(p => p.GetAvailableLinks())
                .ToList();

            foreach(var link in links)
            {
                var newLink = new Link(_mappingPositions[link.Position], link.Account);
                newLink.Position.Add(newLink);
            }
        }

        private void CopyPeriods(IPlan newPlan, IPlan template)
        {
            // Each template period is copied with the same begin and end and recorded in
            // _mappingPeriods for CopyLimits.
            foreach(var period in template.GetAvailablePeriods())
                {
                    var newPeriod = CreatePeriod(newPlan, period);

                    newPlan.Add(newPeriod);

                    _mappingPeriods.Add(period, newPeriod);
                }
        }

        private void CopyPositions(IPlan newPlan, IPlan template)
        {
            foreach(var position in template.GetAvailablePositions())
                {
                    var newPosition = new Position(newPlan);
                    // A position without a row stays without one; otherwise its row must already
                    // be in _mappingRows, which CopyRows fills.
                    var newRow = position.Row == null ? null : _mappingRows[position.Row];
                    var positionData = new PositionData(newPosition, newRow, position.Number, position.Name, position.Description, position.Limitation);
                    newPosition.Add(positionData);

                    newPlan.Add(newPosition);

                    _mappingPositions.Add(position, newPosition);
                }
        }

        private void CopyRows(IPlan newPlan, IPlan template)
        {
            foreach(var newRow in GetNewRows(newPlan, template))
                newPlan.Add(newRow);
        }

        private static Filter CreateFilter(IPlan newPlan, Filter template)
        {
            return new Filter(newPlan, template.Account);
        }

        private static Group CreateNewGroup(IPlan newPlan, Group template)
        {
            return new Group(newPlan, template.Account);
        }

        private IRow CreateNewRow(IPlan newPlan, IRow template)
        {
            var newRow = new Row(newPlan);
            // The parent row must already be mapped or the indexer throws, so
            // GetAvailableRowsInTreeOrder has to list each parent before its children. Because
            // GetNewRows is lazy, each row is mapped as CopyRows enumerates it.
            var newRowParent = template.ParentRow == null ? null : _mappingRows[template.ParentRow];
            var rowData = new RowData(newRow, newRowParent, template.Number, template.Name, template.Description);
            newRow.Add(rowData);
            _mappingRows.Add(template, newRow);
            
            return newRow;
        }

        private static IPeriod CreatePeriod(IPlan newPlan, IPeriod template)
        {
            return new Period(newPlan, template.Begin, template.End);
        }

        /// <summary>
        /// The new plan takes its number, name and description from baseData, but its accounting
        /// unit and assessment from the template.
        /// </summary>
        private static IPlan CreatePlanAddPlanData(IPlan template, INumberNameDescriptionObject baseData)
        {
            var newPlan = new Plan();
            IPlanData planData = new PlanData(newPlan, baseData.Number, baseData.Name, baseData.Description, template.AccountingUnit, template.Assessment);
            newPlan.Add(planData);
            return newPlan;
        }

        private static IEnumerable<Filter> GetFilterToCreate(IPlan newPlan, IPlan template)
        {
            return template.GetAvailableFilters()
                .Select(f => CreateFilter(newPlan, f));
        }

        private static IEnumerable<Group> GetGroupsToCreate(IPlan newPlan, IPlan template)
        {
            return template.GetAvailableGroups()
                .Select(g => CreateNewGroup(newPlan, g));
        }

        private IEnumerable<IRow> GetNewRows(IPlan newPlan, IPlan template)
        {
            return template.GetAvailableRowsInTreeOrder().Select(r => CreateNewRow(newPlan, r));
        }
    }
}
