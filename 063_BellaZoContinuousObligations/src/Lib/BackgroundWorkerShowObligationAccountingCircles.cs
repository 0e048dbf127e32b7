/*
 * Loads the accounting circles of a set of continuous obligations on a BackgroundWorker and shows
 * them in a FormAccountingCircle. The constructor copies the obligations, opens the form and wires
 * the worker events. FetchCirclesInBackground then marks the form busy and starts the worker.
 * DoWork joins circles fetched by linked id with circles built from the obligations, and
 * RunWorkerCompleted hands that list to the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using MelnoFen.Kernel.Attributes;

using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.ContinuousObligations.Lib
{
    internal class BackgroundWorkerShowObligationAccountingCircles
    {
        private readonly IPluginTransactionDataSourceRealData _dataSource;
        private readonly BackgroundWorker _backgroundWorker = new BackgroundWorker()
        {
            WorkerReportsProgress = true,
            WorkerSupportsCancellation = true
        };
        private readonly FormAccountingCircle _form = new FormAccountingCircle();
        private readonly List<ContinuousObligation> _obligations = new List<ContinuousObligation>();

        internal BackgroundWorkerShowObligationAccountingCircles(IPluginTransactionDataSourceRealData dataSource, IEnumerable<ContinuousObligation> obligations)
        {
            Condition.ArgumentIsNotNull(dataSource, nameof(dataSource));
            Condition.ArgumentIsNotNull(obligations, nameof(obligations));

            _dataSource = dataSource;
            _obligations.AddRange(obligations);
            // The form opens here, still empty, before any data is fetched.
            _form.Show();
            _backgroundWorker.DoWork += BackgroundWorker_DoWork;
            _backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
            _backgroundWorker.ProgressChanged += BackgroundWorker_ProgressChanged;
        }

        public bool SelectFirstDynamicCircle { get; set; }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var accountingCircles = new List<AccountingCircle>();

            // Ids are flattened without removing duplicates, so obligations linked to {1, 2} and
            // {2} give the array {1, 2, 2}. An empty list skips the data source call.
            var circleIds = _obligations.SelectMany(o => o.LinkedCircleIds).ToList();
            if (circleIds.Any())
            {
                accountingCircles.AddRange(_dataSource.GetAccountingCircles(circleIds.ToArray()));
            }

            // Built circles are appended after the fetched ones, so the result lists the linked
            // circles first.
            var builder = new AccountingCircleBuilder(_obligations.Available().ToList());
            builder.Create();
            accountingCircles.AddRange(builder.GetAccountingCircles());

            e.Result = accountingCircles;
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e) => _form.Progress = e.ProgressPercentage;

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // If the user closed the form while the worker ran, the result is dropped and
            // EndUpdate is not called.
            if (_form.IsHandleCreated && _form.Visible)
            {
                // A failed DoWork shows up as an empty list instead of raising the error here.
                var circles = e.Error == null ? (List<AccountingCircle>)e.Result : new List<AccountingCircle>();
                if (circles.Any())
                {
                    _form.Add(null, circles,
                        AccountingCircleOrdering.ValidUntilDescending
                    );

                    if (SelectFirstDynamicCircle)
                    {
                        var dynamicCircle = circles.FirstOrDefault(c => c.IsDynamic);
                        // Picks the first dynamic circle in list order. With none, it picks the
                        // last circle of the combined list, so for static A and static C it
                        // selects C.
                        _form.Select(dynamicCircle.IsNull() ? circles.Last() : dynamicCircle);
                    }
                }
                _form.Progress = 0;
                _form.EndUpdate();
            }
        }

        internal void FetchCirclesInBackground()
        {
            _form.BeginUpdate();
            _form.Progress = 1;
            _form.Status = Properties.Resources.StatusLoadingAccountingCircles;

            _form.Closed += (c, e) => _backgroundWorker.CancelAsync();

            // RunWorkerAsync throws InvalidOperationException while the worker is still busy, so a
            // second call has to wait for completion. Each call also adds another Closed handler.
            _backgroundWorker.RunWorkerAsync();
        }
    }
}
