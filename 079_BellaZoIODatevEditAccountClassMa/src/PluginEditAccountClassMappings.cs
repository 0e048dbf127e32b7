/*
 * Lets a user link IDatevAccountClass entries to AccountClass nodes of the selected mandatory
 * client by drag and drop, storing each link as an IDatevAccountClassMapping through
 * PluginModelFacade. Prepare subscribes to the control's drag and assignment events and UnPrepare
 * removes them, while ApplySelection refills the control from the stored mappings according to the
 * selected mapping mode. A PerformAccountClassAssignment event turns account numbers into
 * candidate classes that no stored mapping covers yet. Drag enter caches the stored mappings, drag
 * over uses that cache to offer a Link effect, and drop either creates new mappings or moves an
 * existing one; each save runs inside a clone of the transaction repeater, and the control
 * receives the new mappings only when Start returns true.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.IO.Datev.Lib.Controls;
using BellaZo.IO.Datev.Module;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BellaZo.IO.Datev.EditAccountClassMapping
{
    public sealed class PluginEditAccountClassMappings
        : PluginAccountAccountClassMappingBase<ControlMapping>
    {
        #region  Constructors 
        public PluginEditAccountClassMappings()
        {
            // Starts as an empty list so the drag-over check has a sequence to query even before
            // the first drag enter.
            _accountClassMappings = new List<IDatevAccountClassMapping>();

            base.Caption = Properties.Resources.Caption;
            base.Rank = 2;
        }
        #endregion  Constructors 


        #region  Auto-Properties 
        /// <summary>
        /// Snapshot of the stored mappings, refreshed on each drag enter and read on every
        /// drag-over event, so drag over does not query the facade each time.
        /// </summary>
        private IEnumerable<IDatevAccountClassMapping> _accountClassMappings;
        #endregion  Auto-Properties 


        #region  Adhoc Properties 
        /// <summary>
        /// The plugin managing the transaction repeater
        /// </summary>
        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }
        #endregion  Adhoc Properties 


        #region  Methods 
        protected override void ApplySelection()
        {
            BaseControl.Clear();

            // In ShowNotMapped mode the control receives an empty mapping list, so no mapping
            // entries are shown, but the full list is still used to filter the classes.
            List<IDatevAccountClassMapping> accountClassMappings = PluginModelFacade.GetAvailable<IDatevAccountClassMapping>();
            // Materialized because the classes are enumerated twice: once for their distinct types
            // and once as the class list.
            AccountClass[] accountClassesBellaZo = GetRelevantAccountClasses(accountClassMappings).ToArray();
            BaseControl.Set(
                accountClassesBellaZo.Select(ac => ac.Type).Distinct(),
                accountClassesBellaZo,
                (BaseControl.SelectedMapping == SelectionMapping.ShowNotMapped) ? new List<IDatevAccountClassMapping>() : accountClassMappings);

            BaseControl.ExpandAllNodesInTreeViewMandatoryClient();
        }
        protected override void DefineAccess()
        {
            DefineAccess(
                "io/execute_io_form/datev",
                Lib.Properties.Resources.AccessCaptionDatevBase,
                string.Empty);

            DefineAccess(
                "io/execute_io_form/datev/a-settings",
                Lib.Properties.Resources.AccessCaptionSettings,
                string.Empty);
            DefineAccess(
                "io/execute_io_form/datev/a-settings/c-edit_account_class_mappings",
                Lib.Properties.Resources.AccessCaptionEditAccountClassMappings,
                Lib.Properties.Resources.AccessDescriptionEditAccountClassMappings);
        }
        protected override void Prepare()
        {
            base.Prepare();

            BaseControl.PerformAccountClassAssignment += BaseControl_PerformAccountClassAssignment;
            BaseControl.IsModeAccountClassMapping = true;
            BaseControl.DragOverTreeViewMandatoryClient += BaseControl_DragOverTreeViewMandatoryClient;
            BaseControl.DragDropTreeViewMandatoryClient += BaseControl_DragDropTreeViewMandatoryClient;
            BaseControl.DragEnterTreeViewMandatoryClient += BaseControl_DragEnterTreeViewMandatoryClient;
            BaseControl.ExpandAllNodesInTreeViewMandatoryClient();
        }
        /// <summary>
        /// Removes exactly the four handlers Prepare added, so preparing again does not subscribe
        /// them twice.
        /// </summary>
        protected override void UnPrepare()
        {
            BaseControl.DragOverTreeViewMandatoryClient -= BaseControl_DragOverTreeViewMandatoryClient;
            BaseControl.DragDropTreeViewMandatoryClient -= BaseControl_DragDropTreeViewMandatoryClient;
            BaseControl.DragEnterTreeViewMandatoryClient -= BaseControl_DragEnterTreeViewMandatoryClient;
            BaseControl.PerformAccountClassAssignment -= BaseControl_PerformAccountClassAssignment;

            base.UnPrepare();
        }
        /// <summary>
        /// Derives candidate classes from the accounts of the given length. Example: with
        /// accountClassLength 2 and accountLength 4, account "4400" yields class number "44" and
        /// prefix 44. It is added once per number and type, and only if no stored mapping is valid
        /// for prefix 44, the control's current AccountLength and that type. Substring throws when
        /// the class length exceeds the account number length, and Convert.ToUInt16 throws for
        /// non-digit text or values above 65535.
        /// </summary>
        private IEnumerable<IDatevAccountClass> AssignAccountClasses(
            byte accountClassLength,
            byte accountLength,
            IDatevAccount[] accounts)
        {
            List<IDatevAccountClassMapping> mappings = PluginModelFacade.GetAvailable<IDatevAccountClassMapping>();
            List<IDatevAccountClass> resultAccountClasses = new List<IDatevAccountClass>();
            // Iterating the enum in the outer loop groups the result by account type in enum
            // order.
            foreach (DatevAccountType accountType in Enum.GetValues(typeof(DatevAccountType)))
            {
                foreach (IDatevAccount account in accounts.Where(
                    a => (a.AccountType == accountType) && (a.AccountNumber.Length == accountLength)))
                {
                    string accountClassNumber = account.AccountNumber.ToString().Substring(0, accountClassLength);
                    ushort accountPrefixDatev = Convert.ToUInt16(accountClassNumber);

                    if (!resultAccountClasses.Any(
                        ac => (ac.Number == accountClassNumber) && (ac.AccountType == accountType))
                        && !mappings.Any(
                            m => DatevAccountClassMapping.IsValidMapping(m, accountPrefixDatev, BaseControl.ValueAccountClassAssignment.AccountLength, accountType)))
                    {
                        resultAccountClasses.Add(
                            new DatevAccountClass(
                                accountClassNumber,
                                 string.Format(Properties.Resources.DescriptionDatevAccountClass, accountType.ToCaption(), accountClassNumber),
                                accountType));
                    }
                }
            }
            return resultAccountClasses;
        }
        private void BaseControl_DragDropTreeViewMandatoryClient(object sender, DragEventArgs e)
        {
            // Only a Link effect, which drag over sets, leads to a drop; a successful drop reports
            // Move, anything else None.
            if (e.Effect == DragDropEffects.Link)
            {
                IUserDeletableObject value = BaseControl.GetValueAtTreeViewMandatoryClient(e.X, e.Y);
                if (!(value is AccountClass))
                {
                    e.Effect = DragDropEffects.None;
                    return; // ==>
                }

                // A payload of account classes is checked before a mapping payload, so it wins if
                // both are present.
                if (IsDragSourceDataDatevAccountClasses(e))
                {
                    // The cast cannot fail because the check above returned early for any
                    // non-AccountClass target.
                    PerformDropDatevAccountClasses((AccountClass)value, GetDatevAccountClassesToDrop(e).ToArray());
                    e.Effect = DragDropEffects.Move;
                }
                else if (IsDragSourceDataDatevAccountClassMapping(e))
                {
                    PerformDropDatevAccountClassMapping((AccountClass)value, e);
                    e.Effect = DragDropEffects.Move;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
        }
        private void BaseControl_DragEnterTreeViewMandatoryClient(object sender, DragEventArgs e)
        {
            _accountClassMappings = PluginModelFacade.GetAvailable<IDatevAccountClassMapping>();
        }
        private void BaseControl_DragOverTreeViewMandatoryClient(object sender, DragEventArgs e)
        {
            e.Effect = (GetIsDropPossible(e)) ? DragDropEffects.Link : DragDropEffects.None;
        }
        private void BaseControl_PerformAccountClassAssignment(object sender, TypedEventArgs<DataAccountClassAssignment> e)
        {
            IEnumerable<IDatevAccountClass> accountClasses = AssignAccountClasses(
                e.Argument.AccountClassLength,
                e.Argument.AccountLength,
                e.Argument.DatevAccounts.ToArray());
            BaseControl.Set(accountClasses);
        }
        /// <summary>
        /// Reads the dragged items from an ArrayList payload, skipping items that are not
        /// IDatevAccountClass; any other payload yields an empty list.
        /// </summary>
        private static IEnumerable<IDatevAccountClass> GetDatevAccountClassesToDrop(DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(ArrayList)))
            {
                ArrayList arrayLinesToDrop = e.Data.GetData(typeof(ArrayList)) as ArrayList;
                if (arrayLinesToDrop != null)
                {
                    return arrayLinesToDrop.OfType<IDatevAccountClass>(); // ==>
                }
            }
            return new List<IDatevAccountClass>();
        }
        /// <summary>
        /// A dragged mapping is checked first; otherwise at least one dragged class is required,
        /// since All below would pass for an empty payload.
        /// </summary>
        private bool GetIsDropPossible(DragEventArgs e)
        {
            if (IsDragSourceDataDatevAccountClassMapping(e))
            {
                return GetIsDropPossibleForDatevAccountClassesMapping(e); // ==>
            }
            else
            {
                return IsDragSourceDataDatevAccountClasses(e)
                    && GetIsDropPossibleForDatevAccountClassess(e); // ==>
            }
        }
        private bool GetIsDropPossibleForDatevAccountClassesMapping(DragEventArgs e)
        {
            return BaseControl.GetValueAtTreeViewMandatoryClient(e.X, e.Y) is AccountClass;
        }
        private bool GetIsDropPossibleForDatevAccountClassess(DragEventArgs e)
        {
            // Allowed only over an AccountClass node and when no dragged class number equals the
            // prefix of a cached mapping, e.g. class "44" is blocked by any mapping with prefix
            // 44, whatever its type or length.
            return (BaseControl.GetValueAtTreeViewMandatoryClient(e.X, e.Y) is AccountClass)
                && GetDatevAccountClassesToDrop(e).All(
                    c => _accountClassMappings.None(
                        m => m.AccountPrefixDatev == Convert.ToUInt16(c.Number)));
        }
        private IEnumerable<AccountClass> GetRelevantAccountClasses(IEnumerable<IDatevAccountClassMapping> mappings)
        {
            // Stays empty when no mandatory client is selected.
            IEnumerable<AccountClass> result = new List<AccountClass>().AsEnumerable<AccountClass>();
            if (BaseControl.SelectedMandatoryClient != null)
            {
                result = BaseControl.SelectedMandatoryClient
                    .GetAvailableAccountTypesByDegree(BaseControl.AccountDegree).SelectMany(at => at.GetAvailableAccountClasses());
                if (BaseControl.SelectedMapping == SelectionMapping.ShowMapped)
                {
                    // Lazy filter: mappings are searched once per class when the result is
                    // enumerated; modes other than ShowMapped and ShowNotMapped keep every class.
                    result = result.Where(c => mappings.Any(m => m.AccountClassBellaZo.Equals(c)));
                }
                else if (BaseControl.SelectedMapping == SelectionMapping.ShowNotMapped)
                {
                    result = result.Where(c => !mappings.Any(m => m.AccountClassBellaZo.Equals(c)));
                }
            }
            return result;
        }
        private static bool IsDragSourceDataDatevAccountClasses(DragEventArgs e)
        {
            return GetDatevAccountClassesToDrop(e).Any();
        }
        private static bool IsDragSourceDataDatevAccountClassMapping(DragEventArgs e)
        {
            return e.Data.GetDataPresent(typeof(DatevAccountClassMapping));
        }
        private void PerformDropDatevAccountClasses(
            AccountClass accountClassBellaZo,
            IDatevAccountClass[] accountClassesDatev)
        {
            // Each dragged class becomes one mapping to the drop target, using the control's
            // current AccountLength rather than a length stored with the class.
            List<IDatevAccountClassMapping> mappingsToAdd
                = accountClassesDatev.Select(accountClassDatev =>
                    new DatevAccountClassMapping(
                        accountClassBellaZo,
                        Convert.ToUInt16(accountClassDatev.Number),
                        BaseControl.ValueAccountClassAssignment.AccountLength,
                        accountClassDatev.AccountType))
                    .Cast<IDatevAccountClassMapping>().ToList();

            if (PluginTransactionRepeater.Clone(
                Properties.Resources.ActionNameCreateAccountClassMapping)
                .Start(() => Save(mappingsToAdd)))
            {
                BaseControl.Add(mappingsToAdd.ToArray());
                BaseControl.ExpandNodeInTreeVievMandatoryClient(accountClassBellaZo);
            }
            // The dragged classes leave the control even when Start returns false and no mapping
            // was added.
            foreach (IDatevAccountClass accountClassDatev in accountClassesDatev)
            {
                this.BaseControl.Remove(accountClassDatev);
            }
        }
        private void PerformDropDatevAccountClassMapping(AccountClass accountClassBellaZo, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(DatevAccountClassMapping)))
            {
                IDatevAccountClassMapping oldMapping
                    = (IDatevAccountClassMapping)e.Data.GetData(typeof(DatevAccountClassMapping));

                // Only the target class changes; prefix, length and type are copied from the
                // dragged mapping.
                DatevAccountClassMapping newMapping
                    = new DatevAccountClassMapping(
                        accountClassBellaZo,
                        Convert.ToUInt16(oldMapping.AccountPrefixDatev),
                        oldMapping.AccountLength,
                        oldMapping.AccountType);

                if (PluginTransactionRepeater.Clone(
                    Properties.Resources.ActionNameMoveAcountClassMapping)
                    .Start(() => Save(newMapping, oldMapping)))
                {
                    // In ShowMapped mode the node of the mapping's former class is removed instead
                    // of the mapping itself.
                    if (this.BaseControl.SelectedMapping == SelectionMapping.ShowMapped)
                    {
                        this.BaseControl.Remove(oldMapping.AccountClassBellaZo);
                    }
                    else
                    {
                        this.BaseControl.Remove(oldMapping);
                    }
                    BaseControl.Add(new IDatevAccountClassMapping[] { newMapping });
                    BaseControl.ExpandNodeInTreeVievMandatoryClient(accountClassBellaZo);
                }
            }
        }
        /// <summary>
        /// The new mapping is saved before the old one is deleted, both within the single Start
        /// call of the move.
        /// </summary>
        private void Save(IDatevAccountClassMapping newMapping, IDatevAccountClassMapping oldMapping)
        {
            PluginModelFacade.Save(new IDatevAccountClassMapping[] { newMapping });
            PluginModelFacade.Delete(new IDatevAccountClassMapping[] { oldMapping });
        }
        private void Save(IEnumerable<IDatevAccountClassMapping> mappings)
        {
            PluginModelFacade.Save(mappings.ToArray());
        }
        #endregion  Methods 
    }
}
