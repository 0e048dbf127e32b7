/*
 * Lets the user link main accounts of the form's mandatory client to Kennziffer numbers and
 * computes subtotals from those links. Links are UStVALink records, read only when not deleted and
 * when their Year equals Lib.Constants.YEAR. Prepare wires the form's events. Selecting accounts
 * opens a dialog, deletes links for deselected accounts and saves links for new ones. Demanding
 * subtotals feeds each Kennziffer's kind, the links and the accounting circles in the form's
 * period into a UStVAGenerator. After links or form settings change, the list of configured
 * Kennziffern is rebuilt.
 */
using BellaZo.Base.Lib;
using BellaZo.Finanzamt.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Finanzamt.UStVA2011
{
  public sealed class PluginUStVA2011 : PluginFunctionForm<FormUStVA2011>
  {
    /// <summary>
    /// Prepare and form_DemandSubtotals use these properties without a null check, so both must be
    /// set before a form is prepared.
    /// </summary>
    [global::MelnoFen.Kernel.Attributes.Requirement]
    public IPluginDatePeriods PluginDatePeriods { get; set; }

    [global::MelnoFen.Kernel.Attributes.Requirement]
    public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

    public PluginUStVA2011()
    {
      // Several forms may be open, so each handler takes its form from the sender instead of
      // keeping one in a field.
      MultipleForms = true;
      Caption = Properties.Resources.Caption;
      AccessPath = "finanzamt/ustva2011";
      AccessCaption = Properties.Resources.AccessCaption;
      AccessDescription = Properties.Resources.Description;
      AccessPathBase = "finanzamt";
      AccessCaptionBase = Properties.Resources.AccessCaptionBase;
      AccessDescriptionBase = Properties.Resources.DescriptionBase;
      MenuCaptionBase = Properties.Resources.CaptionBase;
      MenuPathBase = "/f_finanzamt";
      MenuPath = "/f_finanzamt/ustva2011";
      HelpTopic = "294.html";
    }
    #region Overrides

    protected override void Prepare(FormUStVA2011 form)
    {
      form.AddDatePeriods(PluginDatePeriods.GetDatePeriods().ToArray());
      form.AccountingUnit = PluginModelFacade.GetAvailable<IAccountingUnit>().Default();
      form.SelectKennzifferAccounts += new EventHandler<FormUStVA2011.KennzifferEventArgs>(form_SelectKennzifferAccounts);
      form.DemandSubtotals += new EventHandler(form_DemandSubtotals);
      form.Changed += new EventHandler(form_Changed);
      // Runs after the handlers are attached so the form starts out showing which Kennziffern
      // already have links.
      this.UpdateConfigured(form);
    }

    #endregion

    #region Helpers

    private IEnumerable<IMainAccount> GetAccounts(IMandatoryClient mandatoryClient)
    {
      // Distinct ensures an account linked to several Kennziffern appears once, so
      // form_DemandSubtotals filters on it only once.
      return GetUStVALinks(mandatoryClient).Select((UStVALink l) => l.Account).Distinct();
    }

    private DialogSelectAccounts GetDialog(FormUStVA2011 form, FormUStVA2011.KennzifferEventArgs e, IEnumerable<UStVALink> links, UStVAKennzifferArt art)
    {
        // The dialog is centred on the form and works on the form's mandatory client.
        DialogSelectAccounts dialog = new DialogSelectAccounts()
        {
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent,
            Owner = form,
            MandatoryClient = form.MandatoryClient
        };
        dialog.Text = dialog.Text + " " + e.Kennziffer.ToString();
        // The dialog starts with the accounts already linked to this Kennziffer.
        dialog.SetAccounts(links.Select((UStVALink l) => l.Account).Distinct());
        // Kennziffern that take only a base accept unsplit accounts, and combined base-and-tax
        // Kennziffern accept split accounts. The three remaining kinds set no predicate.
        switch (art)
        {
            case UStVAKennzifferArt.NurBemessungsgrundlage:
            dialog.SetPredicate((IMainAccount a) => !a.Split);
            break;
            case UStVAKennzifferArt.KombinationBemessungsgrundlageUndSteuer:
            dialog.SetPredicate((IMainAccount a) => a.Split);
            break;
            case UStVAKennzifferArt.BemessungsgrundlageBeiDoppelKennzeichen:
            break;
            case UStVAKennzifferArt.SteuerBeiDoppelkennzeichen:
            break;
            case UStVAKennzifferArt.NurSteuer:
            break;
        }
        return dialog;
    }

    private IEnumerable<UStVALink> GetUStVALinks(IMandatoryClient mandatoryClient)
    {
      // Narrows the year-filtered links to accounts whose mandatory client equals the given one.
      return GetUStVALinks().Where((UStVALink l) => l.Account.MandatoryClient == mandatoryClient);
    }

    private IEnumerable<UStVALink> GetUStVALinks(IMandatoryClient mandatoryClient, int kennziffer)
    {
      return GetUStVALinks(mandatoryClient).Where((UStVALink l) => l.Kennziffer == kennziffer);
    }

    private IEnumerable<UStVALink> GetUStVALinks()
    {
      return PluginModelFacade.Select<UStVALink>((UStVALink l) => !l.IsDeleted && l.Year == Lib.Constants.YEAR);
    }

    private void TrySave(FormUStVA2011.KennzifferEventArgs e, IMainAccount[] newAccounts)
    {
      TransactionRepeater tr = new TransactionRepeater();
      // Builds one new link per added account for the current year constant. Accounts that stay
      // selected are not passed here and keep their existing links.
      UStVALink[] links = (from a in newAccounts select new UStVALink(a, e.Kennziffer, Lib.Constants.YEAR)).ToArray();
      tr.Start(()=>PluginModelFacade.Save<UStVALink>(links));
    }

    private void UpdateConfigured(FormUStVA2011 form)
    {
      // Without a mandatory client the list is empty, so no Kennziffer shows as configured. A
      // Kennziffer with several linked accounts appears once per link.
      form.SetConfigured(form.MandatoryClient != null ? this.GetUStVALinks(form.MandatoryClient).Select((UStVALink l) => l.Kennziffer).ToList<int>() : new List<int>());
    }

    #endregion

    #region Event-handling

    private void form_Changed(object sender, EventArgs e)
    {
      FormUStVA2011 form = (FormUStVA2011)sender;
      // Clearing first removes values computed for the previous settings before the configured
      // marks are rebuilt.
      form.Clear();
      this.UpdateConfigured(form);
    }

    private void form_DemandSubtotals(object sender, EventArgs e)
    {
      FormUStVA2011 form = (FormUStVA2011) sender;
      form.BeginUpdate();
      UStVAGenerator generator = new UStVAGenerator();
      // Every Kennziffer is registered with its kind before any link or accounting circle is added
      // to the generator.
      foreach (int kennziffer in form.GetKennziffern())
      {
        UStVAKennzifferArt kennzifferArt = form.GetKennzifferArt(kennziffer);
        generator.Add(kennziffer, kennzifferArt);
      }
      using (IEnumerator<UStVALink> enumerator = this.GetUStVALinks(form.MandatoryClient).GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          UStVALink link = enumerator.Current;
          generator.Add(link);
        }
      }
      List<IMainAccount> list = this.GetAccounts(form.MandatoryClient).ToList<IMainAccount>();
      // Runs one query per distinct account type, each limited to accounts of that type. For
      // example, three linked accounts spread over two types give two queries.
      using (IEnumerator<IAccountType> enumerator = list.Select((IMainAccount a) => a.Type).Distinct<IAccountType>().GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          IAccountType type = enumerator.Current;
          // A missing Begin or End becomes the default DateTime value.
          QueryByDateFieldParameter param = new QueryByDateFieldParameter(form.MandatoryClient, null, TransactionDataEnum.RealData, form.Begin.GetValueOrDefault(), form.End.GetValueOrDefault());
          param.Add(new AccountFilter(list.Where<IMainAccount>((IMainAccount a) => a.Type == type)));
          generator.AddRange(PluginTransactionDataFacade.GetAccountingCircles(param));
        }
      }
      IEnumerable<UStVASubtotal> result = generator.GetSubtotals();
      form.Set(result);
      form.EndUpdate();
    }

    private void form_SelectKennzifferAccounts(object sender, FormUStVA2011.KennzifferEventArgs e)
    {
      FormUStVA2011 form = (FormUStVA2011)sender;
      UStVAKennzifferArt art = form.GetKennzifferArt(e.Kennziffer);
      List<UStVALink> links = this.GetUStVALinks(form.MandatoryClient, e.Kennziffer).ToList<UStVALink>();
      DialogSelectAccounts dialog = GetDialog(form,e,links,art);
      // Links change only when the dialog closes with OK. Any other result leaves them as they
      // were.
      if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        IMainAccount[] newAccounts = dialog.GetAccounts().ToArray();
        // Links whose account was deselected are removed. For example, with links for A and B and
        // a new selection of B and C, A's link is deleted.
        List<UStVALink> removedLinks = (from l in links
                                        where !newAccounts.Contains<IMainAccount>(l.Account)
                                        select l).ToList<UStVALink>();
        if (removedLinks.Any<UStVALink>())
        {
            PluginModelFacade.Delete<UStVALink>(removedLinks.ToArray());
        }
        // Continuing the example, only C has no link yet, so only C is saved. B's link is kept as
        // it is.
        IMainAccount[] addedAccounts = newAccounts.Where((IMainAccount a) => links.None((UStVALink l) => l.Account == a)).ToArray();
        if (addedAccounts.Any<IMainAccount>())
        {
            this.TrySave(e, addedAccounts);
        }
        // Rebuilds the configured marks so the form reflects the deletions and additions just
        // made.
        this.UpdateConfigured(form);
      }
    }
    #endregion
  }
}
