/*
 * Exposes assessment-item lookups over WCF, each checked against the "report/WCF" permission
 * before it reads data from the model facade. Public methods call AssurePermission first, then
 * resolve a proceeding by number and fall back to all available items when none is found. The
 * service behavior makes one instance serve all calls concurrently, so members must tolerate
 * parallel use. Start connects the shared transaction-data cache to this instance's balance query.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Security;
using System.ServiceModel;
using System.Threading;

using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;

using BellaZo.Base.Lib;
using BellaZo.GARVALIA.Contract;
using BellaZo.GARVALIA.Lib;
using BellaZo.GARVALIA.ServiceWcf.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.GARVALIA.ServiceWcf
{
   /// <summary>
   /// This class implements the funcionality of GARVALIA for WCF.
   /// </summary>
	[ServiceBehavior(
      InstanceContextMode   = InstanceContextMode.Single, 
      UseSynchronizationContext = false, 
      ConcurrencyMode       = ConcurrencyMode.Multiple)]
   public sealed class PluginServiceWcf : Plugin, IPluginWcfService, IGarvaliaServiceWcf
   {
      /// <summary>
      /// Passed to the TransactionDataCache constructor below.
      /// </summary>
      private const Int32 _MAX_SECONDS = 60;

      /// <summary>
      /// The permission-requirement to this plugin.
      /// </summary>
      [Requirement]
      public IPluginAuth PluginAuth { get; set; }

      /// <summary>
      /// The requirement of the plugin PluginModelFacade.
      /// </summary>
      [Requirement]
      public IPluginModelFacade PluginModelFacade { get; set; }

      /// <summary>
      /// The requirement of the plugin PluginTransactionDataFacade.
      /// </summary>
      [Requirement]
      public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

      /// <inheritdoc />
      public String GetAssessmentItemDescription(String proceedingNumber, String assessmentItemNumber)
      {
         AssurePermission();
         // Returns an empty string instead of null when no item is resolved.
         return GetAssessmentItem(proceedingNumber, assessmentItemNumber)
               .GetIfNotNull(ai => ai.Description, String.Empty);
      }

      /// <inheritdoc />
      public String GetAssessmentItemTagsAsString(String proceedingNumber, String assessmentItemNumber)
      {
         AssurePermission();
         return GetAssessmentItem(proceedingNumber, assessmentItemNumber)
               .GetIfNotNull(ai => ai.Tags.ToArray().TagsToString(), String.Empty);
      }

      /// <inheritdoc />
      public Tuple<String,String,String>[] GetAssessmentItems(String proceedingNumber, String prefixNumber, DateTime inventoryOn)
      {
         AssurePermission();
         var proceeding = GetProceeding(proceedingNumber);
         // With no matching proceeding, every available item is used except those marked
         // IsExclusiveInventoryCard.
         var assessmentItems = 
            proceeding?.GetAvailableAssessmentItems().ToArray()
            ?? PluginModelFacade.GetAvailable<IAssessmentItem>().WhereNot(ai => ai.IsExclusiveInventoryCard).ToArray();
         // The prefix check is case- and culture-sensitive, because StartsWith is called without a
         // comparison argument.
         if (!String.IsNullOrWhiteSpace(prefixNumber)) 
            assessmentItems = assessmentItems.Where(ai => ai.Number.StartsWith(prefixNumber)).ToArray();
         // The inventory filter is skipped only when inventoryOn equals the sentinel date in this
         // condition.
         if (inventoryOn != new DateTime(1899, 12, 30)) 
            assessmentItems = assessmentItems.WhereInInventory(inventoryOn).ToArray();

         var result = assessmentItems.Select(AssessmentItemToTupleNumberNameTagsAsString).ToArray();
         // If the number, name and tag lengths together exceed 32768 characters, the whole result
         // is replaced by one tuple. That tuple carries a message in its first item and empty
         // strings in the other two.
         if (result.Sum(tuple => tuple.Item1.Length + tuple.Item2.Length + tuple.Item3.Length) > 32768)
            result = new [] {
               new Tuple<String,String,String>("Die Datenmenge muss durch die Wahl eines geeigneten Präfixes eingegrenzt werden.", "", "")};

         return result;
      }

      private static Boolean IsAssessmentItemInventoryOn(IAssessmentItemBase assessmentItem, DateTime inventoryOn)
      {
         // True when the item has no retirement tag, or when its retirement date is strictly after
         // inventoryOn; an item retiring exactly on inventoryOn counts as out of inventory.
         return !assessmentItem.HasTag(Lib.Constants.TagNameRetirement) 
               || assessmentItem.GetTag(Lib.Constants.TagNameRetirement).GetValueAsDateTime() > inventoryOn;
      }

      private Tuple<String,String,String> AssessmentItemToTupleNumberNameTagsAsString(IAssessmentItemBase assessmentItem)
      {
         return new Tuple<String,String,String>(
            assessmentItem.Number,
            assessmentItem.Name,
            assessmentItem.Tags.ToArray().TagsToString());
      }

      /// <inheritdoc />
      public Boolean IsAllowed()
      {
         return PluginAuth.Access("report/WCF");
      }

      /// <inheritdoc />
      public override void Start()
      {
         // The cache is static, so every instance's Start replaces the same delegate, and the last
         // caller's facade serves all refreshes.
         _Cache.ReceiveCurrentSimpleBalances = TraceReceiveCurrentSimpleBalances;
      }

      // The cache can be shared.
      private static readonly TransactionDataCache _Cache = 
         new TransactionDataCache(_MAX_SECONDS) {GeneralizeToAccountType = true};

      private void AssurePermission()
      {
         // Throws before any data access, so unauthorized callers see no model state.
         if (!IsAllowed()) throw new SecurityException(Resources.ExceptionMessage);
      }

      private IProceeding GetProceeding(String proceedingNumber)
      {
         return PluginModelFacade.GetAvailable<IProceeding>().ByNumber(proceedingNumber);
      }

      private IAssessmentItemBase GetAssessmentItem(String proceedingNumber, String assessmentItemNumber)
      {
         var proceeding = GetProceeding(proceedingNumber);
         // A found proceeding with a nonblank number is searched only within its own items, and a
         // miss there returns null without a global fallback.
         if (proceeding != null && !String.IsNullOrWhiteSpace(assessmentItemNumber)) 
            return proceeding.GetAvailableAssessmentItems().ByNumber(assessmentItemNumber);
         // With a blank number, the proceeding is ignored and the first available item by number
         // is returned, or null if none exist.
         return !String.IsNullOrWhiteSpace(assessmentItemNumber)
            ? PluginModelFacade.GetAvailable<IAssessmentItemBase>().ByNumber(assessmentItemNumber)
            : PluginModelFacade.GetAvailable<IAssessmentItemBase>().OrderByNumber().FirstOrDefault();
      }

      private SimpleBalanceResult TraceReceiveCurrentSimpleBalances(QueryByDateParameter[] queries)
      {
         // Calling First throws on an empty queries array before the facade is reached.
         Trace.WriteLine("Thread: " + Thread.CurrentThread.ManagedThreadId + " " + queries.First());
         return PluginTransactionDataFacade.GetSimpleBalances(queries);
      }

      /// <summary>
      /// The contract implemented by this plugin.
      /// </summary>
      public Type Contract => typeof(IGarvaliaServiceWcf);
	}
} 
