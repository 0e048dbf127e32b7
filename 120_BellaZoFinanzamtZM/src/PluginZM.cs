/*
 * Implements the ZM plugin for the finanzamt menu. Its form maintains which percent accounts are
 * linked to each ZM kind for a mandatory client, builds subtotals and exports them as XML. Prepare
 * subscribes to the form's three demand events, so everything after that is driven by the form.
 * DemandPercentAccounts either loads the linked accounts or saves the form's selection as a diff
 * of ZMLink rows. DemandSubtotals feeds links, non-cancelled accounting circles and
 * account-contact mappings into a ZmGenerator. DemandExport writes the form's subtotals and the
 * client's contact data through a ZMXmlWriter.
 */
using BellaZo.Base.Lib;
using BellaZo.Connectors.Lib;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Attributes;
using BellaZo.Finanzamt.Lib;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Finanzamt.ZM
{
    public sealed class PluginZM : PluginFunctionForm<FormZM>
    {
        [Requirement]
        public IPluginContactFacade PluginContactFacade { get; set; }

        [Requirement]
        public IPluginDatePeriods PluginDatePeriods { get; set; }

        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        public PluginZM()
        {
            MultipleForms = true;

            Caption = Properties.Resources.Caption;

            AccessPath = "finanzamt/zm";
            AccessCaption = Properties.Resources.AccessCaption;
            AccessDescription = Properties.Resources.Description;

            AccessPathBase = "finanzamt";
            AccessCaptionBase = Properties.Resources.AccessCaptionBase;
            AccessDescriptionBase = Properties.Resources.DescriptionBase;

            MenuCaptionBase = Properties.Resources.CaptionBase;
            MenuPathBase = "/f_finanzamt";

            MenuPath = "/f_finanzamt/zm";

            HelpTopic = "295.html";
        }

        protected override void Prepare(FormZM form)
        {
            form.AddDatePeriods(PluginDatePeriods.GetDatePeriods().ToArray());
            // Single throws unless exactly one accounting unit is flagged as default, so the form
            // cannot be prepared without one.
            form.AccountingUnit = PluginModelFacade.Select<IAccountingUnit>(u => u.IsDefault).Single();
            form.DemandPercentAccounts += form_DemandPercentAccounts;
            form.DemandSubtotals += form_DemandSubtotals;
            form.DemandExport += form_DemandExport;
        }

        /// <summary>
        /// Copies the client's contact data into the writer's Unternehmer fields. Nothing is set
        /// without a contact, and the street, zip code and city are set only when a post address
        /// exists. Missing fields keep the writer's existing values.
        /// </summary>
        private void AssignReMaData(ZMXmlWriter zmXmlWriter, IMandatoryClient mandatoryClient)
        {
            Contact contact = PluginContactFacade.GetContact(mandatoryClient);
            if (contact != null)
            {
                zmXmlWriter.UnternehmerName = contact.Name;
                zmXmlWriter.Knri2 = contact.TaxIdNumber;
                Address postAddress = contact.PostAddress;
                if (postAddress != null)
                {
                    zmXmlWriter.UnternehmerStrasse = postAddress.Street;
                    zmXmlWriter.UnternehmerPlz = postAddress.ZipCode;
                    zmXmlWriter.UnternehmerOrt = postAddress.City;
                }
            }
        }

        private IEnumerable<ZMLink> GetLinks(IMandatoryClient mandatoryClient)
        {
            // Links are matched through the mandatory client of their percent account, not through
            // a field on the link itself.
            return PluginModelFacade.GetAvailable<ZMLink>().Where((ZMLink l) => l.PercentAccount.MandatoryClient == mandatoryClient);
        }

        private IEnumerable<ZMLink> GetLinks(IMandatoryClient mandatoryClient, ZMArt art)
        {
            return GetLinks(mandatoryClient).Where((ZMLink l) => l.Art == art);
        }

        private void Load(FormZM form, FormZM.PercentAccountsEventArgs e)
        {
            // Several links of the same kind can point to one account, so Distinct makes the form
            // receive each account once.
            e.PercentAccounts = GetLinks(form.MandatoryClient, e.Art).ToList().Select((ZMLink l) => l.PercentAccount).Distinct();
        }

        /// <summary>
        /// All deletions run before any creation, inside the caller's TransactionRepeater delegate.
        /// </summary>
        private void Save(IEnumerable<ZMLink> delete, IEnumerable<ZMLink> create)
        {
            foreach (ZMLink item in delete)
            {
                PluginModelFacade.Delete(item);
            }
            foreach (ZMLink item in create)
            {
                PluginModelFacade.Save(item);
            }
        }

        private void TrySave(FormZM form, FormZM.PercentAccountsEventArgs e)
        {
            // Turns the form's selection into a diff against the stored links of this kind. For
            // example, stored links for accounts A and B and a selection of B and C delete A's
            // link and create one for C, while B stays untouched. Both arrays are built before the
            // transaction, so a repeated run reuses the same diff.
            List<ZMLink> links = GetLinks(form.MandatoryClient, e.Art).ToList();
            ZMLink[] delete = links.Where((ZMLink l) => !e.PercentAccounts.Contains(l.PercentAccount)).ToArray();
            ZMLink[] create = e.PercentAccounts.Where((IMainAccount a) => links.All((ZMLink l) => l.PercentAccount != a)).Select((IMainAccount a) => new ZMLink(a, e.Art)).ToArray();
            new TransactionRepeater().Start(delegate
            {
                Save(delete, create);
            });
        }

        private void form_DemandExport(object sender, FormZM.FileNameEventArgs e)
        {
            FormZM formZM = (FormZM)sender;
            ZMXmlWriter writer = new ZMXmlWriter();
            // A missing Begin falls back to default(DateTime), which gives year 1.
            writer.Jahr = formZM.Begin.GetValueOrDefault().Year;
            writer.Quart = Lib.Util.GetQuartal(formZM.Begin.GetValueOrDefault(), formZM.End.GetValueOrDefault());
            // The quarter number becomes display text, so quarter 2 yields "2. Quartal".
            writer.Quartal = writer.Quart + ". Quartal";
            writer.AddRange(formZM.GetSubtotals());
            // Contact data is added after the subtotals. Its fields stay unset if the client has
            // no contact.
            AssignReMaData(writer, formZM.MandatoryClient);
            writer.ToXml().Save(e.FileName);
        }

        private void form_DemandPercentAccounts(object sender, FormZM.PercentAccountsEventArgs e)
        {
            FormZM form = (FormZM)sender;
            // Any action other than Load is treated as a save request.
            if (e.Action == FormZM.ZmAction.Load)
            {
                Load(form, e);
            }
            else
            {
                TrySave(form, e);
            }
        }

        private void form_DemandSubtotals(object sender, System.EventArgs e)
        {
            FormZM form = (FormZM)sender;
            ZmGenerator zmGenerator = new ZmGenerator
            {
                Begin = form.Begin.GetValueOrDefault(),
                End = form.End.GetValueOrDefault()
            };
            IMandatoryClient mandatoryClient = form.MandatoryClient;
            zmGenerator.AddRange(GetLinks(mandatoryClient));
            // Circles are queried by creation date, from Begin up to DateTime.MaxValue rather than
            // up to End. The generator receives End separately through its own property.
            QueryByDateFieldParameter q = new QueryByDateFieldParameter(mandatoryClient, (Assessment)null, TransactionDataEnum.RealData, form.Begin.GetValueOrDefault(), System.DateTime.MaxValue)
            {
                DateField = AccountingCircle.DateEnum.CreationDate
            };
            // Cancellation circles are skipped and never reach the generator.
            foreach (AccountingCircle item in PluginTransactionDataFacade.GetAccountingCircles(q).Where((AccountingCircle c) => !c.IsCancelation))
            {
                zmGenerator.Add(item);
            }
            // The generator also receives the available account-to-contact mappings before it
            // computes the subtotals.
            zmGenerator.AddRange((IEnumerable<KeyValuePair<IAccount, Contact>>)PluginContactFacade.GetAvailableAccountContactMappings());
            IEnumerable<ZMSubtotal> subtotals = zmGenerator.GetSubtotals();
            // The computed subtotals go back to the form, and a later export reads them through
            // GetSubtotals.
            form.Set(subtotals);
        }
    }
}
