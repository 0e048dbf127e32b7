/*
 * Loads and stores the links between a position and an account and adds each link to its position.
 * A link is stored as its position and its account, passed in that order on insert and read back
 * from columns 1 and 2.
 */
namespace BellaZo.Budget.ModelPosition
{
   using Base.Lib;
   using Lib;
   using Properties;
   using MelnoFen.Lib;

   /// <summary>
   /// The links of accounts to positions, each added to its position.
   /// </summary>
   public sealed class PluginModelLink : PluginModelDeletable<ILink>
   {
      public PluginModelLink()
      {
         Config = Resources.ConfigLink;
         AutoLoad = false;
      }

      protected override void AfterInsert(ILink link)
      {
         // The insert path checks Contains first so a link the position already holds is not added
         // again; the select path adds it directly.
         if (!link.Position.Contains(link)) link.Position.Add(link);
      }

      protected override void AfterSelect(ILink link)
      {
         link.Position.Add(link);
      }

      protected override object[] ObjectToInsertParams(ILink link)
      {
         return new object[] { link.Position, link.Account };
      }

      protected override ILink RowToObject()
      {
         return new Link(Read<IPosition>(1), Read<IAccount>(2));
      }
   }
}
