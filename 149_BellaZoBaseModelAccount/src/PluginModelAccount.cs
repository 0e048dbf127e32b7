/*
 * Builds account objects from table rows and turns them back into insert parameters, choosing the
 * account kind by its class's degree. After each insert or select, the account is added to its
 * class; an inserted main account that uses open items and has no open item class gets one through
 * the required service. The split flag and the two percentages are written only for Double-degree
 * accounts.
 */
using System.Linq;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Base.ModelAccount.Properties;
using BellaZo.MelnoFen.Lib;


namespace BellaZo.Base.ModelAccount
{
  /// <summary>
  /// Modell für die Sachkonten.
  /// </summary>
  public sealed class PluginModelAccount : PluginModelDeletable<IAccount>
  {
    public PluginModelAccount()
    {
      Config = Resources.Config;
      AutoLoad = false;
      // Deletion is allowed only when the object, cast to long, equals zero.
      AllowDeletePredicate = obj => (long)obj == 0;
    }

    [Requirement]
    public IPluginServiceCreateOpenItem PluginServiceCreateOpenItem { get; set; }

    protected override void AfterInsert(IAccount obj)
    {
      // The contains check keeps an account from being added to its class twice.
      if (!obj.Class.GetAccounts().Contains(obj))
        obj.Class.Add(obj);

      if (obj is MainAccount)
      {
        var mainAccount = (IMainAccount)obj;
        if (mainAccount.UseOpenItems && mainAccount.OpenItemClass == null)
          PluginServiceCreateOpenItem
            .EnsureOpenItemAccountClass(mainAccount);
      }
    }

    protected override void AfterSelect(IAccount account)
      => account.Class.Add(account);

    protected override object[] ObjectToInsertParams(IAccount account)
      => new object[]
           {
             account.Type,
             account.Class,
             IsSplit(account),
             PercentBook(account),
             PercentCalc(account)
           };

    protected override IAccount RowToObject()
    {
      var cls = Read<AccountClass>(ETable.NodeClass);
      // Double degree gives a main account, split when the flag is set; Internal gives an internal
      // account; any other degree gives an open item account.
      if (cls.Degree == AccountDegree.Double)
      {
        if (ReadBool(ETable.Split))
          return MainAccount.CreateSplitAccount
                   (cls,
                    ReadDecimal(ETable.PercentBook),
                    ReadDecimal(ETable.PercentCalc));
        return new MainAccount(cls);
      }

      if (cls.Degree ==
          AccountDegree.Internal)
        return new InternalAccount(cls);
      return new OpenItemAccount(cls);
    }

    protected override void UpdateDependedData()
    {
      Load<AccountData>();
      Load<Rule>();
      Load<TermOfPayment>();
    }

    /// <summary>
    /// The &amp;&amp; stops evaluation first, so the cast to IMainAccount happens only for
    /// Double-degree accounts.
    /// </summary>
    private bool IsSplit(IAccount account)
      => account.Degree ==
         AccountDegree.Double && ((IMainAccount)
           account).Split;

    /// <summary>
    /// Any other degree stores zero, for example for an internal account.
    /// </summary>
    private decimal PercentBook(IAccount account)
      => account.Degree ==
         AccountDegree.Double
           ? ((IMainAccount)account).PercentBook
           : decimal.Zero;

    private decimal PercentCalc(IAccount account)
      => account.Degree ==
         AccountDegree.Double
           ? ((IMainAccount)account).PercentCalc
           : decimal.Zero;
  }
}
