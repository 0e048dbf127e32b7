/*
 * Opens a single account-monitoring MDI child form from the management menu or from an assessment
 * item's context. The form is filled with the selected account's open items that have a non-zero
 * balance. When the form raises DemandData, balances for every available assessment scheme are
 * fetched on a thread-pool thread and then passed back to the form on its UI thread. Init defines
 * the access rights and the menu entry. Start subscribes to bookings so that a booking touching
 * the selected account triggers the same reload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;

namespace BellaZo.GARVALIA.ManagementAccountMonitoring
{
 [ContextFunction(typeof(IAssessmentItemBase), Category = ContextFunctionCategory.ReportSpecific,
  Rank = "garvalia")]
 public sealed class PluginAccountMonitoring : PluginFunction
 {
  /// <summary>
  /// Assigned only when Show creates a new form; the data loader reads the selected account from
  /// this field.
  /// </summary>
  private FormAccountMonitoring _form;

  public PluginAccountMonitoring()
  {
   Caption = Properties.Resources.Caption;
  }

  /// <summary>
  /// Init registers OnEnabledChanged on this right, so a change to the edit right re-evaluates
  /// Enabled.
  /// </summary>
  public override bool Enabled => PluginAuth.Access("accounting/garvalia/b-management/b-account_monitoring/a-edit");

  [Requirement]
  public IPluginAuth PluginAuth { get; set; }

  [Requirement]
  public Lib.IPluginManagement PluginManagement { get; set; }

  [Requirement]
  public IPluginMdi PluginMdi { get; set; }

  [Requirement]
  public IPluginModelFacade PluginModelFacade { get; set; }

  [Requirement]
  public Base.Lib.IPluginTransactionDataFacade RpPluginTransactionDataFacade { get; set; }

  public override void Call(ArrayList context)
  {
   Show();
  }

  public bool CanExecute(IAssessmentItemBase assessmentItem)
  {
   // The context function applies to assessment items and their subordinates alike.
   return assessmentItem.IsAssessmentItem || assessmentItem.IsSubordinate;
  }

  public void Execute(IAssessmentItemBase assessmentItem)
  {
   Show(assessmentItem.Proceeding);
  }

  public override void Init()
  {
   // The parent right node is defined before its edit child.
   PluginAuth.Define("accounting/garvalia/b-management/b-account_monitoring", Properties.Resources.AccessCaptionBase, "");
   PluginAuth.Define("accounting/garvalia/b-management/b-account_monitoring/a-edit", Properties.Resources.AccessCaption,
    Properties.Resources.AccessDescription, (b, c) => OnEnabledChanged());
   var menuManagementPath = "/management";
   ((IPluginFunctionExtensible) PluginManagement).Define(menuManagementPath,
    Properties.Resources.MenuCaptionLevel0);
   ((IPluginFunctionExtensible) PluginManagement).Register("/management/b-account_monitoring", this);
  }

  public override void Start()
  {
   RpPluginTransactionDataFacade.Booked += RpPluginTransactionDataFacade_Booked;
  }

  /// <summary>
  /// An item is kept if any scheme's balance for its id is non-zero. For example, balances of 0 in
  /// scheme 1 and 5 in scheme 2 keep the item. Single throws if a balance covers anything other
  /// than exactly one account.
  /// </summary>
  private static IEnumerable<IOpenItemAccount> ConsolidateOpenItems(
   IEnumerable<IOpenItemAccount> openItems, IEnumerable<FullBalance> balances)
  {
   // Show: open items with balances not equal zero
   return openItems.Where(oi => balances.Any(b => b.Accounts.Single().Id == oi.Id && b.Aggregate != 0M));
  }

  private void Form_DemandData(object sender, EventArgs e)
  {
   List<IOpenItemAccount> consolidatedOpenItems = new List<IOpenItemAccount>();
   List<FullBalance> balances = new List<FullBalance>();
   var form = (FormAccountMonitoring) sender;
   form.BeginUpdate();
   form.Progress = 20;
   form.Status = Properties.Resources.StatusReceivingData;
   // Runs off the UI thread. An exception is only traced, so the form then receives whatever the
   // lists held at that point, possibly nothing.
   MethodInvoker caller = () =>
   {
    try
    {
     var mainAccount = _form.SelectedAccount;
     List<IOpenItemAccount> openItems = mainAccount.GetAvailableOpenItems().ToList();
     foreach (var assessment in Lib.Util.GetAvailableAssessmentSchemes(PluginModelFacade))
     {
      var queryByDateParameter = new QueryByDateParameter(mainAccount.MandatoryClient)
      {
       Assessment = assessment, TransactionData = TransactionDataEnum.RealData
      };
      queryByDateParameter.Add(new AccountFilter(openItems));
      balances.AddRange(RpPluginTransactionDataFacade.GetFullBalances(queryByDateParameter));
     }

     consolidatedOpenItems.AddRange(ConsolidateOpenItems(openItems, balances));
    }
    catch (Exception ex)
    {
     Trace.WriteLine(ex);
    }
   };
   // The completion callback marshals onto the form's thread to update it.
   caller.BeginInvoke(delegate(IAsyncResult ar)
   {
    caller.EndInvoke(ar);
    try
    {
     form.Invoke(new MethodInvoker(() =>
     {
      try
      {
       form.Progress = 50;
       form.Status = Properties.Resources.StatusCreatingReport;
       form.Set(consolidatedOpenItems, balances);
       form.Status = string.Empty;
      }
      catch (Exception ex)
      {
       Trace.WriteLine(ex);
      }
      finally
      {
       // Progress is reset and EndUpdate is called only while the form still exists, matching the
       // BeginUpdate above.
       if (!form.IsDisposed)
       {
        form.Progress = 100;
        form.EndUpdate();
       }
      }
     }));
    }
    catch (Exception ex)
    {
     Trace.WriteLine(ex);
    }
   }, caller);
  }

  private FormAccountMonitoring GetForm()
  {
   // At most one monitoring form is expected among the MDI children; the first one found is used.
   return PluginMdi.MdiParent.MdiChildren.OfType<FormAccountMonitoring>().FirstOrDefault();
  }

  private static bool IsAvailable(FormAccountMonitoring form)
  {
   // Invoke needs a created handle, so a form without one is not updated.
   return form != null && !form.IsDisposed && form.IsHandleCreated;
  }

  private void RegisterEvents(bool register)
  {
   if (register)
   {
    _form.DemandData += Form_DemandData;
   }
   else
   {
    _form.DemandData -= Form_DemandData;
   }
  }

  private void RpPluginTransactionDataFacade_Booked(object sender, TypedEventArgs<IEnumerable<AccountingCircle>> e)
  {
   UpdateIfPossibleAndAppropriate(e.Argument);
  }

  private void Show(IProceeding proceeding = null)
  {
   var areas = PluginModelFacade.GetAvailable<IProceeding>();
   // Schemes are ordered by number before being handed to the form.
   var assessments =
    Lib.Util.GetAvailableAssessmentSchemes(PluginModelFacade).OrderBy(@as => @as.Number).ToList();
   var form = PluginMdi.MdiParent.MdiChildren.OfType<FormAccountMonitoring>().FirstOrDefault();
   if (form == null)
   {
    _form = new FormAccountMonitoring {MdiParent = PluginMdi.MdiParent};
    _form.Set(assessments);
    // Handlers are attached before the areas and proceeding are set, so a DemandData raised while
    // applying them is already handled.
    RegisterEvents(true);
    _form.Set(areas, proceeding);
    _form.Show();
   }
   else
   {
    // An existing form is only activated; the proceeding argument is not applied to it.
    form.Activate();
   }
  }

  private void UpdateIfPossibleAndAppropriate(FormAccountMonitoring form,
   IEnumerable<AccountingCircle> accountingCircles)
  {
   // Booked may arrive on another thread, so the call re-enters itself on the form's UI thread.
   if (form.InvokeRequired)
   {
    form.Invoke(new MethodInvoker(() => { UpdateIfPossibleAndAppropriate(form, accountingCircles); }));
   }
   else
   {
    var account = form.SelectedAccount;
    // A reload happens only when some booked circle books the currently selected account.
    if (account != null && accountingCircles.Any(c => c.Books(account)))
    {
     Form_DemandData(form, EventArgs.Empty);
    }
   }
  }

  private void UpdateIfPossibleAndAppropriate(IEnumerable<AccountingCircle> accountingCircles)
  {
   FormAccountMonitoring form = GetForm();
   if (IsAvailable(form))
   {
    UpdateIfPossibleAndAppropriate(form, accountingCircles);
   }
  }
 }
}
