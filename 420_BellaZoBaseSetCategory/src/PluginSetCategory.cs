/*
 * Adds context-menu commands to account classes and account types that move their accounts into
 * the asset or nominal category. Each CanExecute method requires an admin user and at least one
 * available account outside the target category. Each Execute method collects those accounts and
 * picks a single or multiple confirmation text. On a Yes answer, UpdateCategory rebuilds every
 * account from its latest record with the new category and saves all of them in one call to the
 * model facade.
 */
using System.Drawing;
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Attributes;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
using BellaZo.Base.SetCategory.Properties;
using BellaZo.MelnoFen.Lib.Attributes;

namespace BellaZo.Base.SetCategory
{
  /// <summary>
  /// The CanExecute and Execute strings match method names below, and each name is overloaded so
  /// the same command works for both target types.
  /// </summary>
  [ContextFunction(typeof(AccountClass), Resources = typeof(global::BellaZo.Base.SetCategory.Properties.Resources), Caption = "CaptionSetAsset", CanExecute = "CanSetAsset", Execute = "SetAsset", Rank = "z-setcategory1", Category = ContextFunctionCategory.Tools)]
  [ContextFunction(typeof(IAccountType), Resources = typeof(global::BellaZo.Base.SetCategory.Properties.Resources), Caption = "CaptionSetAsset", CanExecute = "CanSetAsset", Execute = "SetAsset", Rank = "z-setcategory1", Category = ContextFunctionCategory.Tools)]
  [ContextFunction(typeof(AccountClass), Resources = typeof(global::BellaZo.Base.SetCategory.Properties.Resources), Caption = "CaptionSetNominal", CanExecute = "CanSetNominal", Execute = "SetNominal", Rank = "z-setcategory2", Category = ContextFunctionCategory.Tools)]
  [ContextFunction(typeof(IAccountType), Resources = typeof(global::BellaZo.Base.SetCategory.Properties.Resources), Caption = "CaptionSetNominal", CanExecute = "CanSetNominal", Execute = "SetNominal", Rank = "z-setcategory2", Category = ContextFunctionCategory.Tools)]
  public sealed class PluginSetCategory : Plugin
  {
    public Image Image => global::BellaZo.MelnoFen.Lib.Properties.Resources.Developer;

    /// <summary>
    /// Both requirements are read without a null check, so they must be assigned before any command
    /// is shown or run.
    /// </summary>
    [Requirement]
    public IPluginAuth PluginAuth { get; set; }

    [Requirement]
    public IPluginModelFacade PluginModelFacade { get; set; }

    /// <summary>
    /// Returns false when the class has no available accounts, because Any finds no match, so the
    /// command is offered only when SetAsset would have work to do.
    /// </summary>
    public bool CanSetAsset(AccountClass @class)
    {
      return this.PluginAuth.Current.IsAdmin && @class.GetAvailableAccounts().Any(a => a.Category != AccountCategory.Asset);
    }

    public bool CanSetAsset(IAccountType accountType)
    {
      return this.PluginAuth.Current.IsAdmin && accountType.GetAvailableAccounts().Any(a => a.Category != AccountCategory.Asset);
    }

    public bool CanSetNominal(AccountClass @class)
    {
      return this.PluginAuth.Current.IsAdmin && @class.GetAvailableAccounts().Any(a => a.Category != AccountCategory.Nominal);
    }

    public bool CanSetNominal(IAccountType accountType)
    {
      return this.PluginAuth.Current.IsAdmin && accountType.GetAvailableAccounts().Any(a => a.Category != AccountCategory.Nominal);
    }

    public void SetAsset(AccountClass @class)
    {
      // ToList runs the filter once, so the count, the Single call and the update all use the same
      // set of accounts.
      var accounts = @class.GetAvailableAccounts().Where(a => a.Category != AccountCategory.Asset).ToList();

      string text;

      // With three matching accounts the text reports the count 3; with one account it names that
      // account instead.
      if (accounts.AreMultiple())
      {
        text = string.Format(global::BellaZo.Base.SetCategory.Properties.Resources.QuestionTextSetAssetAccountClassMultiple, accounts.Count, @class);
      }
      else
      {
        // Single throws unless the list holds exactly one element, so an empty list fails here;
        // the CanSetAsset check rules that case out when it runs first.
        text = string.Format(global::BellaZo.Base.SetCategory.Properties.Resources.QuestionTextSetAssetAccountClassSingle, accounts.Single(), @class);
      }

      if (PluginSetCategory.ConfirmSetAsset(text))
      {
        this.UpdateCategory(accounts, AccountCategory.Asset);
      }
    }

    /// <summary>
    /// Same flow as the AccountClass overload, but it uses the account-type wording in the
    /// confirmation text.
    /// </summary>
    public void SetAsset(IAccountType accountType)
    {
      var accounts = accountType.GetAvailableAccounts().Where(a => a.Category != AccountCategory.Asset).ToList();

      string text;

      if (accounts.AreMultiple())
      {
        text = string.Format(global::BellaZo.Base.SetCategory.Properties.Resources.QuestionTextSetAssetAccountTypeMultiple, accounts.Count, accountType);
      }
      else
      {
        text = string.Format(global::BellaZo.Base.SetCategory.Properties.Resources.QuestionTextSetAssetAccountTypeSingle, accounts.Single(), accountType);
      }

      if (PluginSetCategory.ConfirmSetAsset(text))
      {
        this.UpdateCategory(accounts, AccountCategory.Asset);
      }
    }

    /// <summary>
    /// Mirrors SetAsset with Nominal as the target, its own resource strings and its own dialog
    /// caption.
    /// </summary>
    public void SetNominal(AccountClass @class)
    {
      var accounts = @class.GetAvailableAccounts().Where(a => a.Category != AccountCategory.Nominal).ToList();

      string text;

      if (accounts.AreMultiple())
      {
        text = string.Format(global::BellaZo.Base.SetCategory.Properties.Resources.QuestionTextSetNominalAccountClassMultiple, accounts.Count, @class);
      }
      else
      {
        text = string.Format(global::BellaZo.Base.SetCategory.Properties.Resources.QuestionTextSetNominalAccountClassSingle, accounts.Single(), @class);
      }

      if (PluginSetCategory.ConfirmSetNominal(text))
      {
        this.UpdateCategory(accounts, AccountCategory.Nominal);
      }
    }

    public void SetNominal(IAccountType accountType)
    {
      var accounts = accountType.GetAvailableAccounts().Where(a => a.Category != AccountCategory.Nominal).ToList();

      string text;

      if (accounts.AreMultiple())
      {
        text = string.Format(global::BellaZo.Base.SetCategory.Properties.Resources.QuestionTextSetNominalAccountTypeMultiple, accounts.Count, accountType);
      }
      else
      {
        text = string.Format(global::BellaZo.Base.SetCategory.Properties.Resources.QuestionTextSetNominalAccountTypeSingle, accounts.Single(), accountType);
      }

      if (PluginSetCategory.ConfirmSetNominal(text))
      {
        this.UpdateCategory(accounts, AccountCategory.Nominal);
      }
    }

    /// <summary>
    /// Only the dialog caption differs between the two confirmations; the question text comes from
    /// the caller.
    /// </summary>
    private static bool ConfirmSetAsset(string text)
    {
      return PluginSetCategory.ConfirmUpdate(text, global::BellaZo.Base.SetCategory.Properties.Resources.QuestionCaptionSetAsset);
    }

    private static bool ConfirmSetNominal(string text)
    {
      return PluginSetCategory.ConfirmUpdate(text, global::BellaZo.Base.SetCategory.Properties.Resources.QuestionCaptionSetNominal);
    }

    private static bool ConfirmUpdate(string text, string caption)
    {
      // Only an explicit Yes returns true; No or any other result leaves the accounts unchanged.
      return MessageBoxEx.Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
    }

    private void UpdateCategory(IEnumerable<IAccount> accounts, AccountCategory category)
    {
      // The query filters on the target category again, so accounts already in that category are
      // never rewritten. Each new AccountData copies the fields of the latest record from GetLast
      // and replaces only the category. The query is deferred, so GetLast runs once per account
      // when ToArray executes it.
      var objects = accounts.Where(account => account.Category != category).Select(account => new { account, last = account.GetLast() }).Select(a => new AccountData(a.account, a.last.Number, a.last.Name, a.last.Description, a.last.TermStart, category, a.last.SplitSide, a.last.IsLocked, true, true));

      // All changed accounts go to the facade together in one Save call rather than one call per
      // account.
      this.PluginModelFacade.Save(objects.ToArray());
    }
  }
}
