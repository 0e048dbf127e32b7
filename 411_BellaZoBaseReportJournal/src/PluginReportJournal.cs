/*
 * Registers the journal report as a menu function that may open several forms at once, defines its
 * access rights, and feeds each form the accounting circles for its journal range. When a form
 * asks for data, the query runs on a thread-pool thread through the delegate's BeginInvoke, and
 * SetCircles then marshals the result back to the form's thread. A booking raised by the
 * transaction facade makes every open form refresh its last journal number and reload. The form's
 * BeginUpdate in the load request is closed by EndUpdate in SetCircles, so the two always run as a
 * pair.
 */
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Interfaces;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportJournal.Properties;
using BellaZo.Base.ReportsLib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
namespace BellaZo.Base.ReportJournal
{
    public sealed class PluginReportJournal : PluginFunctionForm<FormJournal>
    {
        public PluginReportJournal()
        {
            // Several journal forms may be open together, which is why the Booked handler walks
            // every form returned by GetForms instead of a single instance.
            MultipleForms = true;

            Caption = Resources.MenuCaption;
            // The three rights defined in DefineAccess sit under this path, and this path sits
            // under the "report" base.
            AccessPath = "report/journal";
            AccessCaption = Resources.AccessCaption;
            AccessDescription = Resources.AccessDescription;
            AccessPathBase = "report";
            AccessCaptionBase = Resources.MenuCaptionBase;
            AccessDescriptionBase = Resources.AccessDescriptionBase;

            MenuCaptionBase = Resources.MenuCaptionBase;
            MenuPathBase = "/c_reports";
            MenuPath = "/c_reports/bellazo-1journal";
            HelpTopic = "276.html";
        }

        [global::MelnoFen.Kernel.Attributes.RequirementAttribute]
        public IPluginFilterAccountingCircles PluginFilterAccountingCircles { get; set; }

        [global::MelnoFen.Kernel.Attributes.RequirementAttribute]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        [global::MelnoFen.Kernel.Attributes.RequirementAttribute]
        public IPluginReportException ReportException { get; set; }

        public override void Start()
        {
            // After Start, every booking refreshes the open forms. The facade is a required
            // member, so it is in place by the time Start runs.
            PluginTransactionDataFacade.Booked += PluginTransactionDataFacade_Booked;
        }

        protected override void DefineAccess()
        {
            // Each lambda copies the granted right into the matching flag on the form. Execute,
            // export and print are switched separately.
            DefineAccess("report/journal/1execute", Resources.AccessCaptionExecute, Resources.AccessDescriptionExecute, (form, access) => form.AllowExecute = access);
            DefineAccess("report/journal/2export", Resources.AccessCaptionExport, Resources.AccessDescriptionExport, (form, access) => form.AllowExport = access);
            DefineAccess("report/journal/3print", Resources.AccessCaptionPrint, Resources.AccessDescriptionPrint, (form, access) => form.AllowPrint = access);
        }

        protected override void Prepare(FormJournal form)
        {
            form.DemandAccountingCircles += Form_DemandAccountingCircles;
            form.DemandLastJournal += Form_DemandLastJournal;

            form.DemandFilter += Form_DemandFilter;
        }

        private QueryByJournalParameter CreateQueryParameter(FormJournal form)
        {
            QueryByJournalParameter result = new QueryByJournalParameter(form.MandatoryClient);
            // The query covers the journal numbers from the form's Begin to its End, both cast to
            // uint.
            result.SetRange((uint)form.Begin, (uint)form.End);
            return result;
        }

        private void Form_DemandAccountingCircles(object sender, EventArgs e)
        {
            FormJournal form = (FormJournal)sender;

            // This BeginUpdate is closed only by the finally block in SetCircles, which runs after
            // the background query ends, whether it succeeded or failed.
            form.BeginUpdate();
            form.Status = ReportsLib.Properties.Resources.StatusLoadingAccountingData;

            QueryByJournalParameter query = CreateQueryParameter(form);
            // Starts as an empty list, so if the query throws, SetCircles still runs with no
            // circles and the form leaves its update state.
            IEnumerable<AccountingCircle> accountingCircles = new List<AccountingCircle>();

            MethodInvoker caller = new MethodInvoker(() =>
            {
                accountingCircles = PluginTransactionDataFacade.GetAccountingCircles(query);
            });
            // The callback runs on the worker thread as well. For that reason the error prompt is
            // sent to the form with Invoke, and SetCircles switches threads itself.
            caller.BeginInvoke(ar =>
            {
                try
                {
                    caller.EndInvoke(ar);
                }
                catch (Exception ex)
                {
                    form.Invoke(new MethodInvoker(() => ReportException.AskThenReport(ex, form)));
                }
                SetCircles(form, accountingCircles);
            }, caller);
        }

        private void Form_DemandFilter(object sender, TypedEventArgs<IEnumerable<AccountingCircle>> e)
        {
            // The circles arrive as an enumerable and are copied to an array before the filter
            // plugin gets them.
            PluginFilterAccountingCircles.Filter(e.Argument.ToArray());
        }

        private void Form_DemandLastJournal(object sender, EventArgs e)
        {
            FormJournal form = (FormJournal)sender;

            UpdateLastJournalNumberIfPossible(form);
        }

        private void PluginTransactionDataFacade_Booked(object sender, EventArgs e)
        {
            foreach (FormJournal form in GetForms())
            {
                // The last journal number is set before the reload, so the range read by
                // CreateQueryParameter already respects the new maximum.
                UpdateLastJournalNumberIfPossible(form);
                UpdateIfPossible(form);
            }
        }

        private void SetCircles(FormJournal form, IEnumerable<AccountingCircle> accountingCircles)
        {
            // Called from the worker thread, the method re-enters itself on the form's thread,
            // because the form may only be changed there.
            if (form.InvokeRequired)
                form.Invoke(new MethodInvoker(() =>
                {
                    SetCircles(form, accountingCircles);
                }));
            else
                try
                {
                    form.Progress = 20;
                    form.Status = ReportsLib.Properties.Resources.StatusCreatingReport;
                    form.Set(
                        PluginModelFacade.Default<IAccountingUnit>(),
                        accountingCircles
                            .OrderBy(c => c.GetAccountingRows().First().Journal)
                            .ToList()
                    );
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex);
                }
                finally
                {
                    // Runs whether or not Set succeeded, so the form always closes the update
                    // opened in Form_DemandAccountingCircles.
                    form.UpdateStatus();
                    form.EndUpdate();
                }
        }

        private void UpdateIfPossible(FormJournal form)
        {
            if (form.InvokeRequired)
                form.Invoke(new MethodInvoker(() =>
                {
                    UpdateIfPossible(form);
                }));
            else
                if (form.CanDemandAccountingCircles)
                Form_DemandAccountingCircles(form, EventArgs.Empty);
        }

        private void UpdateLastJournalNumberIfPossible(FormJournal form)
        {
            // Booked is raised on a worker thread: the new number changes the range, the grid and
            // the items of its context menu, so it is set on the form's thread, as the reload is.
            if (form.InvokeRequired)
                form.Invoke(new MethodInvoker(() =>
                {
                    UpdateLastJournalNumberIfPossible(form);
                }));
            else if (form.MandatoryClient != null)
            {
                int last = PluginTransactionDataFacade.GetLastJournal(form.MandatoryClient);
                form.Max = last;
            }
        }
    }
}
