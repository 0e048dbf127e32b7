/*
 * Imports payrolls from a file chosen in the control into the payroll model, using a background
 * job. When the control raises its execute event, its payrolls are cloned and passed to a single
 * static job. The job's work handler compares each imported payroll with the existing non-deleted
 * ones and gathers new payrolls, surplus duplicates, replacement causations and changed average
 * rates. It then writes them all inside one transaction scope. The completion handler reports the
 * outcome and clears the static job so another import can start.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Transactions;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.Payroll.ImportAllokist.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.ImportAllokist
{
    using BellaZo.Payroll.Lib;

    public class PluginImportAllokist : TemplatePluginControl<ControlAllokist>, IPluginControlImportExport
    {
        /// <summary>
        /// Static, so it is shared by every instance of the plugin; non-null means an import is
        /// running. SavePayrolls sets it and _job_RunWorkerCompleted clears it.
        /// </summary>
        private static BackgroundJob _job;
        private readonly string _access;

        public PluginImportAllokist()
        {
            Group = Resources.Group;
            Caption = Resources.Caption;
            _access = "io/import_payroll_allokist";
        }

        [Requirement]
        public IPluginPayrollAccountSystem AccountSystem { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginProgress PluginProgress { get; set; }

        public bool Available => AccountSystem.Configured;

        protected override void DefineAccess()
        {
            DefineAccess(_access, Resources.AccessCaption, Resources.AccessDescription);
        }

        protected override void Prepare()
        {
            // Without a configured account system the control is emptied and no Execute handler is
            // attached, so no import can be started.
            if (!AccountSystem.Configured)
            {
                BaseControl.Controls.Clear();
            }
            else
            {
                BaseControl.Execute += BaseControl_Execute;
                BaseControl.Employees = AccountSystem.GetAvailableEmployees();
                BaseControl.Projects = AccountSystem.GetAvailableCausationAccounts();
            }
        }

        protected override void UnPrepare()
        {
            // Removing a handler that was never attached, as after the unconfigured branch of
            // Prepare, has no effect in C#.
            BaseControl.Execute -= BaseControl_Execute;
        }

        protected override void UpdateAccess()
        {
            BaseControl.Enabled = Access(_access);
        }

        private void BaseControl_Execute(object sender, TypedEventArgs<System.IO.FileInfo> e)
        {
            // Only one import may run at a time across all instances, because _job is static.
            if (_job != null)
            {
                MessageBox.Show("Speichern derzeit nicht möglich, es läuft noch ein anderer Import");
                return;
            }

            SavePayrolls();
        }

        private void _job_DoWork(object sender, DoWorkEventArgs e)
        {
            var job = (BackgroundJob)sender;
            // The argument is the list that SavePayrolls passed to RunWorkerAsync.
            var payrolls = (System.Collections.Generic.IEnumerable<Payroll>)e.Argument;

            var payrollsToDelete = new System.Collections.Generic.List<Payroll>();
            var newPayrolls = new System.Collections.Generic.List<Payroll>();
            var causationsToDelete = new System.Collections.Generic.List<Causation>();
            var newCausations = new System.Collections.Generic.List<Causation>();
            var datas = new System.Collections.Generic.List<PayrollData>();

            var count = payrolls.Count();
            var current = 0;

            // Nothing is committed unless Complete is reached; disposing the scope without it
            // rolls back every delete and save made below. A TimeSpan.Zero timeout means the scope
            // sets no timeout of its own.
            using (var scope = new TransactionScope(TransactionScopeOption.RequiresNew, TimeSpan.Zero))
            {
                // Loads the four entity types into the facade before the loop queries existing
                // payrolls through it.
                FacadeLoad();

                foreach (var payroll in payrolls)
                {
                    ReportProgress(payrolls, ++current, count, job);

                    // After a break, the lists collected so far still go to Save, but Save skips
                    // each step once cancellation is pending and the scope is then not completed.
                    if (job.CancellationPending) break;

                    // Besides returning the payroll to keep, this appends older competing
                    // duplicates to payrollsToDelete.
                    var old = FindCompetingPayroll(payroll, payrollsToDelete);

                    if (old == null)
                    {
                        newPayrolls.Add(payroll);
                    }
                    else
                    {
                        // When a competitor exists, the imported payroll itself is not saved; only
                        // its causations and rate are carried over to the existing one.
                        if (!payroll.CausationEquals(old))
                        {
                            OverwriteCausations(old, payroll, newCausations, causationsToDelete);
                        }

                        if (payroll.AverageCausationRate != old.AverageCausationRate)
                        {
                            // The changed rate is recorded against the existing payroll and keeps
                            // that payroll's own personnel group.
                            datas.Add(new PayrollData(old, old.PersonnelGroup, payroll.AverageCausationRate));
                        }
                    }
                }

                Save(job, payrollsToDelete, causationsToDelete, newPayrolls, newCausations, datas);

                // Re-read here because cancellation may also arrive while Save is running.
                e.Cancel = job.CancellationPending;

                if (!e.Cancel)
                {
                    job.ReportProgress(95, "Abschluss der Arbeiten");
                    scope.Complete();
                }

                job.ReportProgress(100, e.Cancel ? "Speichern abgebrochen" : "Speichern erfolgreich");
            }

            if (!e.Cancel)
            {
                // Built after the scope has been disposed, and only for a committed import.
                e.Result = BuildSuccessMessage(payrolls, payrollsToDelete, newCausations, newPayrolls, datas);
            }
        }

        private void _job_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An error is reported ahead of cancellation; in both cases no summary is shown.
            if (_job.Error != null)
            {
                MessageBox.Show("Speichern fehlgeschlagen: " + _job.Error);
            }
            else if (e.Cancelled)
            {
                MessageBox.Show("Import abgebrochen");
            }
            else
            {
                MessageBox.Show(e.Result as string);
            }

            // Detaching and clearing the static job is what allows BaseControl_Execute to start
            // the next import.
            _job.DoWork -= _job_DoWork;
            _job.RunWorkerCompleted -= _job_RunWorkerCompleted;
            _job = null;
        }

        private static string BuildSuccessMessage(System.Collections.Generic.IEnumerable<Payroll> payrolls,
            System.Collections.Generic.IEnumerable<Payroll> toDelete,
            System.Collections.Generic.IEnumerable<Causation> newCausations,
            System.Collections.Generic.IEnumerable<Payroll> newPayrolls,
            System.Collections.Generic.IEnumerable<PayrollData> datas)
        {
            var createdCount = newPayrolls.Count();
            // A payroll counts as overwritten if it owns a new causation or has rate data, and it
            // counts only once. For example, a payroll with 3 new causations and a changed rate
            // adds 1. A payroll whose causations were only deleted is not counted.
            var overwrittenCount = newCausations.Select(c => c.Payroll).Concat(datas.Select(d => d.Payroll)).Distinct().Count();
            var deletedCount = toDelete.Count();
            return string.Format("{0} Lohnzettel wurden gefunden - {1} neu angelegt, {2} überschrieben, {3} gelöscht",
                payrolls.Count(), createdCount, overwrittenCount, deletedCount);
        }

        private void FacadeLoad()
        {
            PluginModelFacade.Load<WageElement>();
            PluginModelFacade.Load<Payroll>();
            PluginModelFacade.Load<WageEntry>();
            PluginModelFacade.Load<Causation>();
        }

        private Payroll FindCompetingPayroll(Payroll payroll, System.Collections.Generic.List<Payroll> toDelete)
        {
            // Existing payrolls are matched with the imported payroll's Competes predicate and
            // ordered by Id. The one with the highest Id is kept. For example, with Ids 4, 7 and
            // 9, payroll 9 is returned and 4 and 7 are marked for deletion.
            var competing = OldPayrolls().Where(payroll.Competes).OrderBy(p => p.Id).ToList();
            var last = competing.LastOrDefault();

            if (last != null)
            {
                // wenn es da überhaupt mehr als einer gibt haben wir mehrere Vorhanden, die wollen wir nicht
                competing.Remove(last);
                toDelete.AddRange(competing);
            }

            return last;
        }

        private System.Collections.Generic.IEnumerable<Payroll> OldPayrolls()
        {
            // Runs a fresh query on each call, so payrolls only marked for deletion in this run
            // are still returned.
            return PluginModelFacade.Select<Payroll>(p => !p.IsDeleted);
        }

        private static void OverwriteCausations(Payroll oldPayrollToKeep, Payroll template,
            System.Collections.Generic.List<Causation> newCausations,
            System.Collections.Generic.List<Causation> causationsToDelete)
        {
            // Every current causation of the kept payroll is replaced. The template's causations
            // are rebuilt on the kept payroll with the same project and amount.
            causationsToDelete.AddRange(oldPayrollToKeep.GetAvailableCausations());
            newCausations.AddRange(template.GetAvailableCausations()
                .Select(causation => new Causation(oldPayrollToKeep, causation.Project, causation.Amount)));
        }

        private static void ReportProgress(System.Collections.Generic.IEnumerable<Payroll> payrolls, int current,
            int count, BackgroundJob job)
        {
            // The analysis phase fills 0 to 50 percent, with integer division after the
            // multiplication. For example, item 3 of 10 gives 50*3/10 = 15. Math.Max keeps the bar
            // from moving backwards. An empty list never reaches this method, so count is never
            // zero here.
            var percent = Math.Max(50 * current / count, job.ProgressPercentage);
            var caption = $"Analysiere Lohnzettel {current}/{payrolls.Count()}";
            job.ReportProgress(percent, caption);

            // Mini-Sleep damit der User schonmal Zeit hat den Abbrechen-Knopf zu drücken
            // Ohne diesen Sleep wird die Schleife immer komplett durchgelaufen bevor der UI-Thread die Klicks auf
            // "Abbrechen" überhaupt empfangen kann
            System.Threading.Thread.Sleep(10);
        }

        private void Save(BackgroundJob job, System.Collections.Generic.List<Payroll> payrollsToDelete,
            System.Collections.Generic.List<Causation> causationsToDelete,
            System.Collections.Generic.IEnumerable<Payroll> newPayrolls,
            System.Collections.Generic.List<Causation> newCausations, System.Collections.Generic.List<PayrollData> datas)
        {
            // Each phase reports a fixed percentage (60, 70, 80, 90) and is skipped when it has
            // nothing to do or cancellation is pending. Duplicates are deleted before new payrolls
            // are written.
            if (payrollsToDelete.Any() && !job.CancellationPending)
            {
                job.ReportProgress(60, "Lösche veraltete Lohnzettel");
                PluginModelFacade.Delete(payrollsToDelete.ToArray());
            }

            if (newPayrolls.Any() && !job.CancellationPending)
            {
                job.ReportProgress(70, "Speichere neue Lohnzettel");
                Save(job, newPayrolls);
            }

            if ((newCausations.Any() || causationsToDelete.Any()) && !job.CancellationPending)
            {
                job.ReportProgress(80, "Speichere Änderungen an vorhandenen Lohnzetteln");

                // Old causations are deleted before their replacements are saved.
                if (causationsToDelete.Any())
                {
                    PluginModelFacade.Delete(causationsToDelete.ToArray());
                }

                if (newCausations.Any())
                {
                    PluginModelFacade.Save(newCausations.ToArray());
                }
            }

            if (datas.Any() && !job.CancellationPending)
            {
                job.ReportProgress(90, "Speichere geänderte Stundensätze");
                PluginModelFacade.Save(datas.ToArray());
            }
        }

        private void Save(BackgroundJob job, System.Collections.Generic.IEnumerable<Payroll> payrolls)
        {
            var current = 0;
            var count = payrolls.Count();

            foreach (var payroll in payrolls)
            {
                // Keeps the current percentage and only updates the caption with the running
                // count.
                job.ReportProgress(job.ProgressPercentage, $"Speichere neue Lohnzettel {++current}/{count}");
                SaveNew(payroll);
            }
        }

        private void SaveNew(Payroll payroll)
        {
            // The payroll is written first, then its wage entries, accountings, billings and
            // causations, each only when non-empty.
            PluginModelFacade.Save(new[] { payroll });

            if (payroll.WageEntries.Any())
            {
                PluginModelFacade.Save(payroll.WageEntries.ToArray());
            }

            if (payroll.WageAccountings.Any())
            {
                PluginModelFacade.Save(payroll.WageAccountings.ToArray());
            }

            if (payroll.GetAvailableBillings().Any())
            {
                PluginModelFacade.Save(payroll.GetAvailableBillings().ToArray());
            }

            if (payroll.GetAvailableCausations().Any())
            {
                PluginModelFacade.Save(payroll.GetAvailableCausations().ToArray());
            }

            // Each new payroll always gets a PayrollData entry, using the personnel group the
            // account system returns for its employee.
            PluginModelFacade.Save(new[]
            {
                new PayrollData(payroll, AccountSystem.GetPersonnelGroup(payroll.Employee), payroll.AverageCausationRate)
            });
        }

        private void SavePayrolls()
        {
            // Clone is called on each payroll, and ToList fixes the list before the job starts on
            // another thread.
            var payrolls = BaseControl.GetPayrolls().Select(p => p.Clone()).ToList();
            _job = new BackgroundJob($"[{Caption}] {BaseControl.FileName}");
            _job.DoWork += _job_DoWork;
            _job.RunWorkerCompleted += _job_RunWorkerCompleted;
            // The job is registered with the progress plugin before it is started, so the progress
            // plugin knows of it from the first report onwards.
            PluginProgress.Add(_job);
            _job.RunWorkerAsync(payrolls);
        }
    }
}
