/*
 * Builds the list of report rows for an asset history report, either from the configured row
 * schema or as one flat row. GenerateRows empties the shared list, then creates a report row for
 * each schema root that leads to a requested account and recurses depth-first into evaluable
 * children. Each new row is attached to the parent report row found in that list. Without a
 * schema, a synthetic root row collects the main accounts of the assessment items chosen by the
 * current form view.
 */
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Lib;
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.GARVALIA.AssetHistorySheet
{
    public class RowGenerator
    {
        #region Private Fields

        /// <summary>
        /// Holds every report row created in the current run, in creation order; GetParentReportRow
        /// searches it, so a parent must be added before its children are created.
        /// </summary>
        private readonly List<IReportRow> _rows = new List<IReportRow>();

        #endregion Private Fields

        #region Public Constructors

        public RowGenerator(ReportGenerator reportGenerator)
        {
            Condition.ArgumentIsNotNull(reportGenerator, nameof(reportGenerator));
            ReportGenerator = reportGenerator;
        }

        #endregion Public Constructors

        #region Public Properties

        public bool HasRowSchema => ReportGenerator.HasRowSchema;
        public ReportGenerator ReportGenerator { get; }

        #endregion Public Properties

        #region Private Properties

        /// <summary>
        /// A schema row is only reported if it or one of its descendants links to one of these
        /// accounts; with none requested, no schema row qualifies.
        /// </summary>
        private IEnumerable<IAccount> RequestedReportAccounts => ReportGenerator.ReportParameter.AccountsAssigned;
        private IRowSchema RowSchema => ReportGenerator.ReportParameter.RowSchema;

        #endregion Private Properties

        #region Public Methods

        /// <summary>
        /// Returns the same list instance on every call, and Initialize empties it first, so rows
        /// from an earlier call do not accumulate.
        /// </summary>
        public IEnumerable<IReportRow> GenerateRows()
        {
            Initialize();
            CreateRows();
            return _rows;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// The view decides whether subordinate or ordinary assessment items are loaded and which
        /// filter is applied; a view with no matching branch keeps the unfiltered set. A missing
        /// end date falls back to today for the inventory filters, while the retirement filter uses
        /// default DateTime values for missing bounds.
        /// </summary>
        private void AddAccounts(IRow row)
        {
            var assessmentItems = Enumerable.Empty<IAssessmentItem>();
            var assessmentItemsSubordinate = Enumerable.Empty<IAssessmentItemSubordinate>();

            var view = ReportGenerator.Form.CurrentView;
            if (view.ShowAssessmentItemsSubordinate())
            {
                assessmentItemsSubordinate = ReportGenerator.ReportParameter.Proceeding.GetAvailableAssessmentItemsSubordinate();
            }
            else
            {
                assessmentItems = ReportGenerator.ReportParameter.Proceeding.GetAvailableAssessmentItems();
            }

            if (view == AssessmentItemView.AllInInventory)
            {
                assessmentItems = assessmentItems.WhereInInventory(ReportGenerator.Form.End.GetValueOrDefault(DateTime.Today));
            }
            else if (view == AssessmentItemView.WithAssetValueOnPeriodEnd)
            {
                assessmentItems = assessmentItems.Where(HasAssetValueOnPeriodEnd);
            }
            else if (view == AssessmentItemView.WithSpecialItemsInInventory)
            {
                assessmentItems = assessmentItems.WhereHasSpecialItemOnInventory(ReportGenerator.Form.End.GetValueOrDefault(DateTime.Today));
            }
            else if (view == AssessmentItemView.SpecialItemsWithAssetValueOnPeriodBegin)
            {
                assessmentItemsSubordinate = assessmentItemsSubordinate.Where(HasAssetValueOnPeriodBegin);
            }
            else if (view == AssessmentItemView.RetirementsInPeriod)
            {
                assessmentItems = assessmentItems.WhereRetirementInPeriod(ReportGenerator.Form.Begin.GetValueOrDefault(), ReportGenerator.Form.End.GetValueOrDefault());
            }

            // Only one of the two sequences was loaded above, so the same view test picks the one
            // that supplies the accounts.
            var accounts = view.ShowAssessmentItemsSubordinate() ? assessmentItemsSubordinate.Select(ai => ai.MainAccount) : assessmentItems.Select(ai => ai.MainAccount);
            foreach (var a in accounts)
            {
                row.Add(new Link(row, a));
            }
        }

        /// <summary>
        /// A main account whose booked balance up to the period begin is exactly zero drops the
        /// item.
        /// </summary>
        private bool HasAssetValueOnPeriodBegin(IAssessmentItemBase assessmentItem)
        {
            return ReportGenerator.GetBalanceBookingValueUntilBegin(assessmentItem.MainAccount) != 0;
        }

        private bool HasAssetValueOnPeriodEnd(IAssessmentItem assessmentItem)
        {
            return ReportGenerator.GetBalanceBookingValueCumulativeUpToEnd(assessmentItem.MainAccount) != 0;
        }

        /// <summary>
        /// Works depth-first: each evaluable child is created and added to _rows before its own
        /// children, so GetParentReportRow can find it when the grandchildren are created.
        /// </summary>
        private void CreateChildRows(IReportRow parentRow)
        {
            if (!HasRowAnyChildRow(parentRow.BaseRow))
            {
                return;
            }

            var evaluableBaseRows = parentRow.BaseRow.GetAvailableRows().Where(IsEvaluableRow);
            foreach (var b in evaluableBaseRows)
            {
                var row = CreateRow(b);
                if (HasRowAnyChildRow(b))
                {
                    CreateChildRows(row);
                }
            }
        }

        /// <summary>
        /// Creates a synthetic one-entry row on a new empty schema to carry the flat presentation;
        /// it has no parent row.
        /// </summary>
        private static IRow CreateRootRow()
        {
            var baseRow = new Row(new RowSchema(), AccountingSide.Credit);
            baseRow.Add(
                new RowData(
                    baseRow,
                    null,
                    "01",
                    BellaZo.GARVALIA.Lib.Properties.Resources.CaptionAssessmentItem,
                    string.Empty,
                    Switch.Never,
                    null,
                    string.Empty,
                    string.Empty
                )
            );
            return baseRow;
        }

        private IReportRow CreateRow(IRow baseRow)
        {
            // A root base row yields a null parent. Otherwise the parent report row must already
            // be in _rows, or the lookup returns null and the row stays unattached.
            var parentReportRow = GetParentReportRow(baseRow.ParentRow);
            // Only links to requested accounts become row accounts; the base row's other links are
            // ignored.
            var row = new ReportRow(baseRow, parentReportRow, GetRequestedRowAccounts(baseRow));
            _rows.Add(row);
            if (parentReportRow.IsNotNull())
            {
                parentReportRow.Add(row);
            }

            return row;
        }

        private void CreateRowForFlatPresentation()
        {
            var baseRow = CreateRootRow();
            AddAccounts(baseRow);

            // Every link was just added by AddAccounts, so each link's account becomes a row
            // account without the requested-account filter.
            var row = new ReportRow(baseRow, null, baseRow.GetAvailableLinks().Select(link => link.Account));
            _rows.Add(row);
        }

        private void CreateRows()
        {
            if (HasRowSchema)
            {
                CreateRowsByRowSchema();
            }
            else
            {
                CreateRowForFlatPresentation();
            }
        }

        private void CreateRowsByRowSchema()
        {
            var baseRows = GetEvaluableBaseRows();
            // Lazy: rows are created as the loop below enumerates. Where pulls every element, so
            // roots without child rows are still created and added to _rows, but they are not
            // descended into.
            var rootRows = baseRows.Select(CreateRow).Where(row => HasRowAnyChildRow(row.BaseRow));

            foreach (var row in rootRows)
            {
                CreateChildRows(row);
            }
        }

        private IEnumerable<IRow> GetBaseRootRows()
        {
            // Schema roots are the rows with no standard parent.
            return RowSchema.GetAvailableRows().Where(r => r.StandardParent.IsNull());
        }

        private IEnumerable<IRow> GetEvaluableBaseRows()
        {
            // Materialized so the recursive IsEvaluableRow check runs only once per root.
            return GetBaseRootRows().Where(IsEvaluableRow).ToList();
        }

        private IReportRow GetParentReportRow(IRow parentRow)
        {
            if (parentRow.IsNull())
            {
                return null;
            }

            // The == test compares interface references, and the first match wins.
            return _rows.FirstOrDefault(rp => rp.BaseRow == parentRow);
        }

        private IEnumerable<IAccount> GetRequestedRowAccounts(IRow baseRow)
        {
            var rowAccounts = baseRow.GetAvailableLinks().Where(link => RequestedReportAccounts.Contains(link.Account)).Select(link => link.Account);
            // Materialized so the row's account list is fixed when the row is created.
            return rowAccounts.ToList();
        }

        private static bool HasRowAnyChildRow(IRow baseRow)
        {
            return baseRow.GetAvailableRows().Any();
        }

        private bool HasRowAnyRequestedAccount(IRow baseRow)
        {
            return baseRow.GetAvailableLinks().Any(link => RequestedReportAccounts.Contains(link.Account));
        }

        private void Initialize()
        {
            _rows.Clear();
        }

        /// <summary>
        /// A row counts if it or any descendant, searched depth-first, links to a requested
        /// account. For example, a root with no links whose grandchild links to a requested account
        /// is evaluable, while a subtree with no such links returns false.
        /// </summary>
        private bool IsEvaluableRow(IRow row)
        {
            if (HasRowAnyRequestedAccount(row))
            {
                return true;
            }

            foreach (var childRow in row.GetAvailableRows())
            {
                if (HasRowAnyRequestedAccount(childRow))
                {
                    return true;
                }

                if (HasRowAnyChildRow(childRow))
                {
                    if (IsEvaluableRow(childRow))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion Private Methods
    }
}
