/*
 * Keeps open detail listings in step with bookings and prints them on request. Show opens a
 * FormDetails window as an MDI child and listens for its print request. Start subscribes to the
 * Booked event. Each booking is checked against every open FormDetails for its transaction kind,
 * assessment, date range and overlapping accounts. A match hands the form's Details to
 * UpdateDetails. On a print request, the form's settings are copied into a ReportCreatorDetails,
 * which either opens the report designer or prepares and previews the report.
 */
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.Base.ReportDetails
{
    public sealed partial class PluginReportDetails : global::MelnoFen.Kernel.Classes.Plugin, IPluginDetails
    {
        [global::MelnoFen.Kernel.Attributes.Requirement]
        public IPluginDefaultAccountingUnitResolver PluginDefaultAccountingUnitResolver { get; set; }

        [global::MelnoFen.Kernel.Attributes.Requirement]
        public IPluginMdi PluginMdi { get; set; }

        [global::MelnoFen.Kernel.Attributes.Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }
               
        public void Show(Details details)
        {            
            // The form becomes a child of the shared MDI parent, which is where GetFormsDetails
            // later looks for open listings.
            FormDetails form = new FormDetails
            {
                MdiParent = PluginMdi.MdiParent
            };

            form.DemandPrint += this.form_DemandPrint;
            form.Show();
            // Details is assigned only after the form is shown and the print handler is attached.
            form.Details = details;
        }
        
        /// <summary> Wenn ein Buchungskreis gebucht wird, dann sollen alle Listen aktualisiert werden. </summary>
        public override void Start()
        {
            PluginTransactionDataFacade.Booked += this.PluginTransactionDataFacade_Booked; 
        }

        private IEnumerable<IAccount> GetAccounts(AccountingCircle accountingCircle, Details details)
        {
            // An unset accounting unit on the listing falls back to the circle's default unit, so
            // the comparison is made in the unit the listing shows.
            IAccountingUnit accountingUnit = details.AccountingUnit ?? accountingCircle.DefaultAccountingUnit;
            return accountingCircle.GetAccountingRows().Where(r => r.AccountingUnit == accountingUnit).SelectMany(r => r.GetAccountingRowAccounts().Select(ra => ra.Account));
        }

        private Detail GetFirstMatchingDetail(IEnumerable<Detail> details, IEnumerable<IAccount> circleAccounts)
        {
            // Returns the first detail whose balance holds any of the circle's accounts, or the
            // default value when none does.
            return details.FirstOrDefault(detail => circleAccounts.Any(a => detail.Balance.Accounts.Contains(a)));
        }

        private IEnumerable<FormDetails> GetFormsDetails()
        {
            return this.PluginMdi.MdiParent.MdiChildren.OfType<FormDetails>();
        }

        private bool Match(AccountingCircle accountingCircle, Details details)
        {
            // Every condition must hold, and both date bounds are inclusive. For example, a
            // listing from 1 to 31 January accepts a circle dated 31 January but not one dated 1
            // February.
            return Match(accountingCircle, details.TransactionData)
                && Match(accountingCircle, details.Assessment)
                && accountingCircle.AccountingDate >= details.Begin
                && accountingCircle.AccountingDate <= details.End;
        }

        private bool Match(AccountingCircle accountingCircle, Assessment assessment)
        {
            // A circle without an assessment matches every listing, while one with an assessment
            // matches only a listing with the same assessment.
            return accountingCircle.Assessment.IsNull() || accountingCircle.Assessment == assessment;
        }

        private bool Match(AccountingCircle accountingCircle, TransactionDataEnum transactionData)
        {
            // Listings of both kinds take every circle, dynamic ones only dynamic circles, and every other
            // value only persisted circles.
            if (transactionData == TransactionDataEnum.Both)
            {
                return true;
            }
            else if (transactionData == TransactionDataEnum.Dynamic)
            {
                return accountingCircle.IsDynamic;
            }
            else
            {
                return accountingCircle.IsPersisted;
            }
        }

        private void PluginTransactionDataFacade_Booked(object sender, TypedEventArgs<IEnumerable<AccountingCircle>> e)
        {
            // The booked circles are copied to an array once, because they are walked again for
            // every open form.
            this.Process(e.Argument.ToArray());
        }

        private void Process(AccountingCircle[] accountingCircles)
        {
            foreach (FormDetails form in GetFormsDetails())
            {
                this.Process(form, accountingCircles);
            }
        }

        private void Process(FormDetails form, IEnumerable<AccountingCircle> accountingCircles)
        {
            foreach (AccountingCircle accountingCircle in accountingCircles)
            {
                this.Process(form, accountingCircle);
            }
        }

        private void Process(FormDetails form, AccountingCircle accountingCircle)
        {
            Details details = form.Details;
            // Collects all accounts appearing in any of the listing's balances, to test against
            // the booked circle's accounts.
            List<IAccount> detailAccounts = details.SelectMany(d => d.Balance.Accounts).ToList();
            List<IAccount> circleAccounts = GetAccounts(accountingCircle, details).ToList();

            // Each circle is tested on its own, so one booking with several matching circles calls
            // UpdateDetails once per match for the same form.
            if (Match(accountingCircle, details) && circleAccounts.Any(detailAccounts.Contains))
            {
                this.UpdateDetails(details, form);
            }
        }

        private void SetDetails(FormDetails form, Details details)
        {
            // A form that reports it can't be accessed is left untouched.
            if (form.CanAccess == false)
            {
                return;
            }

            if (form.InvokeRequired)
            {
                // When called off the UI thread, the call is re-run on the form's thread through
                // Invoke, and that second call takes the direct path.
                form.Invoke(new MethodInvoker(() => this.SetDetails(form, details)));
                return;
            }
                        
            form.Details = details;
        }

        private void form_DemandPrint(object sender, EventArgs e)
        {
            FormDetails form = (FormDetails)sender;
            Details details = form.Details;
                        
            try
            {
                // The report always starts from the resolver's current default accounting unit,
                // while the remaining settings come from the form and its listing.
                ReportCreatorDetails reportCreator = new ReportCreatorDetails(this.PluginDefaultAccountingUnitResolver.AccountingUnit)
                {
                    Begin = details.Begin,
                    End = details.End,
                    TransactionData = details.TransactionData,
                    Text = details.Text,
                    ShowCancelation = form.ShowCancelation,
                    AccountOptionRow = details.AccountOptionRow,
                    AccountOptionColumn = details.AccountOptionColumn
                };
                
                reportCreator.InitReport(Properties.Resources.Details);
                reportCreator.Set(details);

                // Only Ctrl held alone opens the designer. Ctrl with another modifier fails the
                // equality test and goes to the preview.
                if (Control.ModifierKeys == Keys.Control) 
                {
                    reportCreator.ShowDesigner();
                }
                else 
                {
                    reportCreator.Prepare();
                    reportCreator.ShowPreview();
                }
            }            
            catch (Exception x)
            {
                // Any failure while building or showing the report ends up as a message box with
                // the exception text and is not rethrown.
                MessageBox.Show(x.Message);
            }
        }
    }
}
