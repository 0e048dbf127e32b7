/*
 * Adds a context-menu command for rows and row schemas that opens a child form for creating links
 * between a row and chosen accounts, then saves them. Prepare fills the form from the first usable
 * row, row schema or link in the context and subscribes to the form's balance request, which
 * UnPrepare removes again. When the form asks for balances, GetBalances runs on a background
 * delegate and its result is handed back to the form on its UI thread. Process builds one link and
 * one link data per selected account and saves them in batches under a progress dialog, links
 * first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Mapping.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;

namespace BellaZo.Mapping.CreateLinks
{
    #region Menu items

    /// <summary>
    /// Both attributes place the same menu entry, at the same rank path, for single rows and for
    /// row schemas.
    /// </summary>
    [ContextFunction(typeof(IRow), Rank = "/create/4link", Category = ContextFunctionCategory.ObjectExecution5Degree)]
    [ContextFunction(typeof(IRowSchema), Rank = "/create/4link", Category = ContextFunctionCategory.ObjectExecution5Degree)]
    public sealed class PluginCreateLinks : PluginFunctionChildForm<IPluginMappingManagement, FormCreateLinks>
    {
        public PluginCreateLinks()
        {
            Caption = BellaZo.Mapping.CreateLinks.Properties.Resources.MenuCaption;
            AccessPath = "report/Mapping/CreateLink";
            AccessCaption = BellaZo.Mapping.CreateLinks.Properties.Resources.AccessCaption;
            AccessDescription = BellaZo.Mapping.CreateLinks.Properties.Resources.AccessDescription;

            MenuPathBase = "/create";
            MenuCaptionBase = BellaZo.Mapping.CreateLinks.Properties.Resources.MenuCaptionBase;
            MenuPath = "/create/4link";

            ShortcutKeys = BellaZo.Mapping.CreateLinks.Properties.Resources.ShortcutKeys.Parse<Keys>();

            HelpTopic = "307.html#c1095";
        }

        [RequirementAttribute]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        [RequirementAttribute]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        [RequirementAttribute]
        public IPluginPackageExecution PluginPackageExecution { get; set; }

        /// <summary>
        /// The entry is enabled only while the row is not marked deleted.
        /// </summary>
        public bool CanExecute(IRow row)
        {
            return (!row.IsDeleted);
        }

        public bool CanExecute(IRowSchema rowSchema)
        {
            return (!rowSchema.IsDeleted);
        }

        /// <summary>
        /// The selection is wrapped in a one-item ArrayList so that Call hands it to Prepare as the
        /// context.
        /// </summary>
        public void Execute(IRow row)
        {
            Call(new ArrayList() { row });
        }

        public void Execute(IRowSchema rowSchema)
        {
            Call(new ArrayList() { rowSchema });
        }

        /// <summary>
        /// The checks run in order, so a row wins over a row schema, which wins over a link. For a
        /// link, the link's row and that row's schema are used. If none match, the form keeps no
        /// row, but the handler below is still attached.
        /// </summary>
        protected override void Prepare(FormCreateLinks form, ArrayList context)
        {
            if (context.OfType<IRow>().Available().Any())
            {
                IRow row = context.OfType<IRow>().Available().First();
                form.RowSchema = row.Schema;
                form.Row = row;
            }
            else if (context.OfType<IRowSchema>().Available().Any())
            {
                form.RowSchema = context.OfType<IRowSchema>().Available().First();
            }
            else if (context.OfType<ILink>().Available().Any())
            {
                IRow row = context.OfType<ILink>().Available().First().Row;
                form.RowSchema = row.Schema;
                form.Row = row;
            }

            form.DemandBalances += form_DemandBalances;
        }

        /// <summary>
        /// Each selected account gets a link to the form's row and a matching link data that
        /// carries the form's switch and alternative row.
        /// </summary>
        protected override void Process(FormCreateLinks form)
        {
            List<ILink> links = new List<ILink>();
            List<ILinkData> datas = new List<ILinkData>();

            foreach (IAccount account in form.Accounts)
            {
                ILink link = new Link(form.Row, account);
                ILinkData data = new LinkData(link, form.Switch, form.AlternativeRow);

                links.Add(link);
                datas.Add(data);
            }                            

            IPluginTransactionRepeater repeater = PluginTransactionRepeater.Clone(BellaZo.Mapping.CreateLinks.Properties.Resources.ActionNameCreateLinks);
            // There is one step for each link and each data, plus one. For example, three accounts
            // give 1 + 3 + 3 = 7.
            repeater.ProgressMax = 1 + links.Count + datas.Count;
            repeater.UnlimitedTime = true;

            // OnDemand receives the last link built, and it runs only when StartWithProgressDialog
            // returns true.
            if (repeater.StartWithProgressDialog(() => { Save(repeater, links, datas); })) { OnDemand(links.Last()); }
        }

        protected override void UnPrepare(FormCreateLinks form)
        {
            form.DemandBalances -= form_DemandBalances;
        }

        private void form_DemandBalances(object sender, TypedEventArgs<AccountDegree> e)
        {
            FormCreateLinks form = (FormCreateLinks)sender;
            IMandatoryClient mandatoryClient = form.MandatoryClient;

            // The current status is kept so it can be restored once the balances reach the form.
            // This happens only on the success path, so after an error the form keeps showing the
            // lookup message.
            string currentStatus = form.Status;
            form.Status = BellaZo.Mapping.CreateLinks.Properties.Resources.StatusDetermineBookedAccounts;

            IEnumerable<SimpleBalance> balances = null;

            MethodInvoker caller = new MethodInvoker(() =>
            {
                balances = GetBalances(mandatoryClient);
            });

            // The delegate runs off the UI thread. EndInvoke rethrows any exception from
            // GetBalances, which is traced and dropped. On success, form.Invoke moves the Set call
            // and the status reset onto the form's thread.
            caller.BeginInvoke(new AsyncCallback((ar) => {
                try
                {
                    caller.EndInvoke(ar);

                    form.Invoke((MethodInvoker)new MethodInvoker(() =>
                    {
                        try
                        {
                            form.Set(balances.ToArray());
                            form.Status = currentStatus;
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.WriteLine(ex);
                        }
                    }));
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex);
                }
            }), caller);
        }

        private IEnumerable<SimpleBalance> GetBalances(IMandatoryClient mandatoryClient)
        {
            // The first query has no assessment, and one explicit-range query follows for each
            // available assessment. All of them run from DateTime.MinValue to the last day of the
            // current year, so two assessments give three queries.
            List<QueryByDateParameter> paramters = new List<QueryByDateParameter>()
            {
                new QueryByDateFieldParameter(mandatoryClient, null, TransactionDataEnum.RealData, DateTime.MinValue, DateTime.Today.LastDayOfYear())
            };

            foreach (Assessment assessment in PluginModelFacade.GetAvailable<Assessment>())
            {
                QueryByDateFieldParameter param = new QueryByDateFieldParameter(mandatoryClient, assessment, TransactionDataEnum.RealData, DateTime.MinValue, DateTime.Today.LastDayOfYear());
                param.AssessmentRange = AssessmentRange.Exlpicit;
                paramters.Add(param);
            }

            return PluginTransactionDataFacade.GetSimpleBalances(paramters.ToArray());
        }

        /// <summary>
        /// All links are saved before any link data, each in packages of up to 1000 that report to
        /// the shared repeater. For example, 2500 accounts give three packages of links and then
        /// three of data.
        /// </summary>
        private void Save(IPluginTransactionRepeater repeater, IEnumerable<ILink> links, IEnumerable<ILinkData> datas)
        {
            PluginPackageExecution.ExecuteInPackages(links, 1000, (IEnumerable<IPackageExecutionObject> objs) =>
            {
                PluginModelFacade.Save(objs.OfType<ILink>().ToArray());
            }, repeater, BellaZo.Mapping.CreateLinks.Properties.Resources.ProgressMessageLinks);

            PluginPackageExecution.ExecuteInPackages(datas, 1000, (IEnumerable<IPackageExecutionObject> objs) =>
            {
                PluginModelFacade.Save(objs.OfType<ILinkData>().ToArray());
            }, repeater, BellaZo.Mapping.CreateLinks.Properties.Resources.ProgressMessageLinkDatas);
        }
    }

    #endregion
}
