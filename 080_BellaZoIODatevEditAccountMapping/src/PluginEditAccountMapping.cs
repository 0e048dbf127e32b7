/*
 * Lets the user link DATEV accounts to bellaZo accounts of the selected mandatory client by drag
 * and drop onto the mandatory-client tree view, and shows the existing mappings. Prepare loads the
 * mapping, accounting-key and link models and subscribes to the control's drag and demand events,
 * and UnPrepare removes those subscriptions. ApplySelection refills the control from the loaded
 * mappings, filtered by mandatory client, account degree and the chosen view. During a drag,
 * DragEnter refreshes a cached mapping list, DragOver sets Link or None through GetIsDropPossible,
 * and DragDrop chooses the action. Dropping DATEV accounts on an account maps them to it, dropping
 * them on a class first creates new bellaZo accounts, and dropping a dragged mapping on an account
 * moves that mapping; all saving goes through a transaction repeater before the control is
 * updated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.IO.Datev.Lib.Controls;
using BellaZo.IO.Datev.Module;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.EditAccountMapping
{
    /// <summary>
    /// Plugin that provides the feature to manage account mappings between
    /// datev accounts and bellaZo accounts.
    /// </summary>
    public sealed class PluginEditAccountMapping
        : PluginAccountAccountClassMappingBase<ControlMapping>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PluginEditAccountMapping"/> class.
        /// </summary>
        public PluginEditAccountMapping()
        {
            // Starts as an empty list, so the field is never null even before the first DragEnter
            // replaces it.
            _accountMappings = new List<IDatevAccountMapping>();

            this.Caption = Properties.Resources.Caption;
            this.Rank = 1;
            this.HelpTopic = @"255.html#c924";
        }

        /// <summary>
        /// Snapshot of all available mappings, refreshed on each DragEnter;
        /// GetIsDropPossibleForDatevAccounts reads it while DragOver fires repeatedly instead of
        /// querying the facade on every mouse move.
        /// </summary>
        private IEnumerable<IDatevAccountMapping> _accountMappings;

        /// <inheritdoc cref="BellaZo.Base.Lib.IPluginServiceCreateOpenItem"/>
        [Requirement]
        public IPluginServiceCreateOpenItem PluginServiceCreateOpenItem { get; set; }

        /// <inheritdoc cref="BellaZo.MelnoFen.Lib.IPluginPackageExecution"/>
        [Requirement]
        public IPluginPackageExecution PluginPackageExecution { get; set; }

        /// <inheritdoc cref="BellaZo.MelnoFen.Lib.IPluginTransactionRepeater"/>
        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        /// <summary>
        /// Applys some data upon selecting Mandatory Client.
        /// </summary>
        protected override void ApplySelection()
        {
            // The control is cleared first, so it stays empty when no mandatory client is
            // selected; the loading text is replaced again at the end of the method.
            this.BaseControl.Clear();
            this.Status = Properties.Resources.StatusLoadingData;

            if( this.IsMandatoryClientSelected == true )
            {
                ////* Mappings for selected mandatory client.
                List<IDatevAccountMapping> mappings = PluginModelFacade.GetAvailable<IDatevAccountMapping>()
                                                                       .Where( m => m.AccountBellaZo.MandatoryClient == this.SelectedMandatoryClient )
                                                                       .ToList();

                // GetRelevantAccounts applies the degree and the Assigned/Not assigned view; types
                // and classes are taken from those accounts, so the tree only gets branches that
                // hold a relevant account. For example, four accounts spread over two classes of
                // one type give one type and two classes.
                IAccount[] relevantBellaZoAccounts = GetRelevantAccounts( mappings ).ToArray();

                ////* Add mapping(s) and account(s) to control depending on the selected mapping view.
                this.BaseControl.Set( accountTypes: relevantBellaZoAccounts.Select( a => a.Type ).Distinct().ToArray(),
                                      accountClasseses: relevantBellaZoAccounts.Select( a => a.Class ).Distinct().ToArray(),
                                      accounts: relevantBellaZoAccounts,
                                      accountMappings: this.BaseControl.SelectedMapping == SelectionMapping.ShowNotMapped
                                                    ? new IDatevAccountMapping[] {}
                                                    : mappings.Where( m => m.AccountBellaZo.Degree == this.BaseControl.AccountDegree ).ToArray() );
            }

            // The control's own status is shown only once a file name is assigned; otherwise the
            // status is cleared.
            this.Status = this.BaseControl.IsFileNameAssigned == true ? this.BaseControl.Status
                                                                      : string.Empty;
        }

        /// <summary>
        /// Defines the access directories.
        /// </summary>
        protected override void DefineAccess()
        {
            // The three access paths are nested, parent first; only the innermost edit-mappings
            // entry carries a description.
            this.DefineAccess( "io/execute_io_form/datev", Lib.Properties.Resources.AccessCaptionDatevBase, string.Empty);
            this.DefineAccess( "io/execute_io_form/datev/a-settings", Lib.Properties.Resources.AccessCaptionSettings, string.Empty );
            this.DefineAccess( "io/execute_io_form/datev/a-settings/b-edit_account_mappings", Lib.Properties.Resources.AccessCaptionEditAccountMappings, Lib.Properties.Resources.AccessDescriptionEditAccountMappings );
        }

        /// <summary>
        /// Called when preparing.
        /// </summary>
        protected override void Prepare()
        {
            // Mapping mode and the All view are set on the control before base.Prepare runs.
            this.BaseControl.IsModeAccountClassMapping = false;
            this.BaseControl.SelectedMapping = SelectionMapping.ShowAll;

            base.Prepare();

            // The three models are loaded into the facade here; the later GetAvailable calls in
            // this class read from what is loaded.
            this.PluginModelFacade.Load<IDatevAccountMapping>();
            this.PluginModelFacade.Load<IAccountingKey>();
            this.PluginModelFacade.Load<IDatevAccountMappingAccountingKeyLink>();

            ////* Subscribe events.
            this.BaseControl.DragOverTreeViewMandatoryClient += this.BaseControl_DragOverTreeViewMandatoryClient;
            // Each handler added here has a matching removal in UnPrepare; adding it again without
            // that removal would make it run twice per event.
            this.BaseControl.DragDropTreeViewMandatoryClient += this.BaseControl_DragDropTreeViewMandatoryClient;
            this.BaseControl.DragEnterTreeViewMandatoryClient += this.BaseControl_DragEnterTreeViewMandatoryClient;
            this.BaseControl.DemandAccountMapping += this.BaseControl_DemandAccountMapping;
            this.BaseControl.DemandAccountingKeyLinks += this.BaseControl_DemandAccountingKeyLinks;

            ////* Expand all nodes.
            this.BaseControl.ExpandAllNodesInTreeViewMandatoryClient();
        }

        /// <summary>
        /// Called when unpreparing.
        /// </summary>
        protected override void UnPrepare()
        {
            ////* Unsubscribe events.
            this.BaseControl.DemandAccountingKeyLinks -= this.BaseControl_DemandAccountingKeyLinks;
            // Unsubscription mirrors Prepare and happens before base.UnPrepare, the reverse of the
            // order in Prepare.
            this.BaseControl.DemandAccountMapping -= this.BaseControl_DemandAccountMapping;
            this.BaseControl.DragOverTreeViewMandatoryClient -= this.BaseControl_DragOverTreeViewMandatoryClient;
            this.BaseControl.DragDropTreeViewMandatoryClient -= this.BaseControl_DragDropTreeViewMandatoryClient;
            this.BaseControl.DragEnterTreeViewMandatoryClient -= this.BaseControl_DragEnterTreeViewMandatoryClient;

            base.UnPrepare();
        }

        /// <summary>
        /// Mappings made here are undirected, whether or not either account already takes part in
        /// another mapping of the same mandatory client (the mapping that is being moved left out);
        /// an import finds a DATEV account mapped more than once ambiguous.
        /// </summary>
        private MappingDirection AssignMappingDirection( IAccount accountBellaZo, IDatevAccount accountDatev, IDatevAccountMapping accountMappingToExclude = null )
        {
            MappingDirection mappingDirection;

            if( ExistAnyMapping( accountBellaZo, accountDatev, accountMappingToExclude ) == true )
            {
                mappingDirection = MappingDirection.Undirected;
            }
            else
            {
                mappingDirection = MappingDirection.Undirected;
            }

            return mappingDirection;
        }

        /// <summary>
        /// Hands the requested accounting-key links from the event straight to the control.
        /// </summary>
        private void BaseControl_DemandAccountingKeyLinks( object                                                    sender,
                                                           TypedEventArgs<IDatevAccountMappingAccountingKeyLink[]> e )
        {
            this.BaseControl.Add( e.Argument );
        }

        /// <summary>
        /// The control's Add takes an array, so the single requested mapping is wrapped in a
        /// one-element array.
        /// </summary>
        private void BaseControl_DemandAccountMapping( object                                 sender,
                                                       TypedEventArgs<IDatevAccountMapping> e )
        {
            this.BaseControl.Add( new IDatevAccountMapping[] { e.Argument } );
        }

        /// <summary>
        /// Acts only when DragOver set Link; afterwards the effect becomes Move for a completed
        /// drop or None for a refused one.
        /// </summary>
        private void BaseControl_DragDropTreeViewMandatoryClient( Object        sender,
                                                                  DragEventArgs e )
        {
            if( e.Effect == DragDropEffects.Link )
            {
                // The node under the drop point is found from the event's screen coordinates.
                IUserDeletableObject node = this.BaseControl.GetValueAtTreeViewMandatoryClient( e.X, e.Y );

                // Drops on anything other than a bellaZo account or an account class are refused.
                if( node is not IAccount &&
                    node is not AccountClass )
                {
                    e.Effect = DragDropEffects.None;
                }
                else if( node is IAccount &&
                         IsDragSourceDataDatevAccounts( e ) == true )
                {
                    // A one-entry dictionary maps the target account to every dropped DATEV
                    // account; dropping three DATEV accounts on one account yields three mappings
                    // to it.
                    PerformDropDatevAccounts( new Dictionary<IAccount, IDatevAccount[]>
                                              {
                                                  { ( IAccount )node, GetDatevAccountsToDrop( e ).ToArray() }
                                              } );

                    e.Effect = DragDropEffects.Move;

                    // The target account's node is expanded so the new mappings are visible.
                    this.BaseControl.ExpandNodeInTreeVievMandatoryClient( node );
                }
                else if( node is AccountClass &&
                         IsDragSourceDataDatevAccounts( e ) == true )
                {
                    // The class node is collapsed before new accounts are added to it; each
                    // dropped DATEV account becomes a new bellaZo account in this class.
                    this.BaseControl.CollapseNode( node );
                    PerformDropDatevAccounts( ( AccountClass )node, GetDatevAccountsToDrop(e).ToArray() );
                    e.Effect = DragDropEffects.Move;
                }
                else if( IsDragSourceDataDatevAccountMapping( e ) )
                {
                    // A dragged mapping is moved onto the account under the drop point.
                    PerformDropDatevAccountMapping( ( IAccount )node, e );
                    e.Effect = DragDropEffects.Move;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
        }

        /// <summary>
        /// Runs once as a drag enters the tree, so each drag checks against the mappings available
        /// at that moment.
        /// </summary>
        private void BaseControl_DragEnterTreeViewMandatoryClient( object        sender,
                                                                  DragEventArgs e )
        {
            _accountMappings = this.PluginModelFacade.GetAvailable<IDatevAccountMapping>();
        }

        private void BaseControl_DragOverTreeViewMandatoryClient( Object        sender,
                                                                 DragEventArgs e )
        {
            // Link marks an acceptable target; DragDrop acts only on that effect.
            e.Effect = this.GetIsDropPossible(e) == true ? DragDropEffects.Link
                                                         : DragDropEffects.None;
        }

        /// <summary>
        /// Returns null unless the class type is a main or an internal type; a main type yields a
        /// MainAccount, an internal type an InternalAccount.
        /// </summary>
        private IAccount CreateBellaZoAccount( IDatevAccount datevAccount,
                                               AccountClass  accountClass )
        {
            IAccount result = null;

            if( accountClass.Type.IsMainType() == true || accountClass.Type.IsInternalType() == true )
            {
                ////* Account type.
                IAccount accountBellaZo = accountClass.Type.IsMainType() == false
                                              ? ( IAccount )new InternalAccount( accountClass )
                                              : new MainAccount( accountClass );

                result = accountBellaZo;

                ////* Account category.
                AccountCategory accountCategory = datevAccount.IsImpersonalAccount == true ? AccountCategory.Nominal
                                                                                           : AccountCategory.Asset;

                ////* Creating account data.
                AccountData accountDataBellaZo = new AccountData( account: accountBellaZo,
                                                                  number: datevAccount.Number,
                                                                  name: datevAccount.Name,
                                                                  description: string.Empty,
                                                                  termStart: DateTime.Now,
                                                                  category: accountCategory,
                                                                  splitSide: SubtotalCondition.Normal );

                accountBellaZo.Add( accountDataBellaZo );
            }

            return result;
        }

        /// <summary>
        /// Check, if there is already an exisiting mapping for one of the passed accounts.
        /// </summary>
        /// <param name="accountBellaZo">bellaZo account to check.</param>
        /// <param name="accountDatev">Datev account to check.</param>
        /// <param name="accountMappingToExclude">Existing account mapping to leave out of the check.</param>
        /// <returns>True, if exists any mapping for one of the passed accounts; otherwise false.</returns>
        private bool ExistAnyMapping( IAccount       accountBellaZo,
                                      IDatevAccount  accountDatev,
                                      IDatevAccountMapping accountMappingToExclude = null)
        {
            // A match on either side is enough: the same datev account, or the same bellaZo
            // account.
            return this.GetAccountMappings( accountBellaZo.MandatoryClient, accountMappingToExclude )
                       .Any( m => m.AccountDatev == accountDatev || m.AccountBellaZo == accountBellaZo );
        }

        /// <summary>
        /// Returns the mandatory client's mappings as a list; a null exclusion keeps them all,
        /// otherwise the given mapping is left out by reference comparison.
        /// </summary>
        private IEnumerable<IDatevAccountMapping> GetAccountMappings( IMandatoryClient   mandatoryClient,
                                                                      IDatevAccountMapping accountMappingToExclude = null )
        {
            return this.PluginModelFacade.GetAvailable<IDatevAccountMapping>()
                       .Where( m => m.BellaZoMandatoryClient == mandatoryClient &&
                                   ( accountMappingToExclude == null ||
                                     m != accountMappingToExclude ) )
                       .ToList();
        }

        /// <summary>
        /// Gives the type of the account or class under the drop point, or null for any other node,
        /// which ValidateDatevAccountType treats as not droppable.
        /// </summary>
        private IAccountType GetAccountTypeFromTreeView( DragEventArgs e )
        {
            IUserDeletableObject node = this.BaseControl.GetValueAtTreeViewMandatoryClient( e.X, e.Y );
            IAccountType         result = null;

            if( node is IAccount )
            {
                result = ( ( IAccount )node ).Type;
            }
            else if( node is AccountClass )
            {
                result = ( ( AccountClass )node ).Type;
            }

            return result;
        }

        /// <summary>
        /// Reads the drag payload as an ArrayList and keeps only its DATEV accounts; without such a
        /// payload the result is an empty list, so callers can test it with Any.
        /// </summary>
        private static IEnumerable<IDatevAccount> GetDatevAccountsToDrop( DragEventArgs e )
        {
            List<IDatevAccount> result = new ();

            if( e.Data.GetDataPresent( typeof( ArrayList ) ) )
            {
                var accountsToDrop = e.Data.GetData( typeof( ArrayList ) ) as ArrayList;

                if( accountsToDrop != null )
                {
                    result = accountsToDrop.OfType<IDatevAccount>().ToList();
                }
            }

            return result;
        }
        
        /// <summary>
        /// A dragged mapping is checked first; otherwise only a payload with at least one DATEV
        /// account can be dropped, and anything else is refused.
        /// </summary>
        private bool GetIsDropPossible( DragEventArgs e )
        {
            bool result;

            if( IsDragSourceDataDatevAccountMapping( e ) == true )
            {
                result = this.GetIsDropPossibleForDatevAccountMapping( e );
            }
            else
            {
                result = IsDragSourceDataDatevAccounts( e ) == true
                             ? this.GetIsDropPossibleForDatevAccounts( e )
                             : false;
            }
            
            return result;
        }

        /// <summary>
        /// A mapping may only be dropped on a node of the concrete Account type and only when a
        /// DatevAccountMapping is being dragged.
        /// </summary>
        private bool GetIsDropPossibleForDatevAccountMapping( DragEventArgs e )
        {
            bool result;

            ////* Get account at position or abort if impossible.
            if( this.BaseControl.GetValueAtTreeViewMandatoryClient( e.X, e.Y ) is not Account account )
            {
                return false;
            }

            ////* Account mapping?
            if( e.Data.GetDataPresent( typeof( DatevAccountMapping ) ) == false )
            {
                return false;
            }

            // Note that the mappings checked here are all available ones, not only those of the
            // selected mandatory client.
            if( account.Type.IsInternalType() == true )
            {
                ////* Only mappings of accounts with same type may be mapped to account with an internal transfer account type.
                IEnumerable<IDatevAccountMapping> mappings = this.PluginModelFacade.GetAvailable<IDatevAccountMapping>()
                                                                 .Where( m => m.AccountBellaZo.Type == account.Type );

                // The mapping being dragged, whose DATEV account type is compared below.
                IDatevAccountMapping mappingToDrop = ( IDatevAccountMapping )e.Data.GetData( typeof( DatevAccountMapping ) );

                // True when no mapping to this internal type uses another DATEV account type. If
                // the type is already mapped to DATEV accounts of one type, only a mapping with
                // that same DATEV type is accepted; with no mappings yet, any is accepted.
                result = mappings.None( m => m.AccountDatev.AccountType != mappingToDrop.AccountDatev.AccountType );
            }
            else
            {
                // Targets that are not of an internal type accept any dragged mapping.
                result = true;
            }

            return result;
        }

        private bool GetIsDropPossibleForDatevAccounts( DragEventArgs e )
        {
            // Without a selected mandatory client there is nothing to map to.
            if( this.IsMandatoryClientSelected == false )
            {
                return false;
            }

            IDatevAccount[] accounts = GetDatevAccountsToDrop( e ).ToList().ToArray();
            // The dropped accounts must first pass the degree-specific type check before the
            // target node is looked at.
            bool            hasSameDatevAccountType = ValidateDatevAccountType( accounts, e );

            if( hasSameDatevAccountType == false )
            {
                return false;
            }
            else
            {
                IUserDeletableObject node = this.BaseControl.GetValueAtTreeViewMandatoryClient( e.X, e.Y );

                // Accepted only when none of the dropped DATEV accounts already has a valid
                // mapping, by number and type, for the selected mandatory client in the cached
                // snapshot.
                if( node is IAccount )
                {
                    ////* Destination node is a bellaZo account.
                    return accounts.All( da => _accountMappings.Any( m => DatevAccountMapping.IsValidMapping( m, da.AccountNumber, da.AccountType,
                                                                                                              this.SelectedMandatoryClient ) ) == false );
                }
                else if( node is AccountClass )
                {
                    ////* Destination node is a bellaZo account class.
                    AccountClass accountClass = ( AccountClass )node;

                    // When dropping on a class, the class must be of a main or internal type (no
                    // other account is created in it), and each datev number must not already
                    // exist as an account number in that class.
                    return ( accountClass.Type.IsMainType() == true || accountClass.Type.IsInternalType() == true ) &&
                           accounts.All( da => accountClass.GetAvailableAccounts().None( a => a.Number == da.Number ) );
                }
            }

            // Any other node under the pointer refuses the drop.
            return false;
        }
        
        /// <summary>
        /// The queries built here are deferred; they run when ApplySelection calls ToArray, so the
        /// filters see the current degree and view at that point.
        /// </summary>
        private IEnumerable<IAccount> GetRelevantAccounts( IEnumerable<IDatevAccountMapping> mappings )
        {
            // Empty when no mandatory client is selected.
            IEnumerable<IAccount> relevantBellaZoAccounts = new List<IAccount>().AsEnumerable();

            if( this.IsMandatoryClientSelected == true )
            {
                ////* Fetch all mandatory client (including all children) accounts depending of max. degree.
                relevantBellaZoAccounts = this.SelectedMandatoryClient.GetAvailableAccountTypesByDegree( this.BaseControl.AccountDegree )
                                              .SelectMany( at => at.GetAvailableAccounts() );

                ////* Fetch all assigned or unassigned accounts depending on current selected mapping type.
                if( this.BaseControl.SelectedMapping.Equals( SelectionMapping.ShowMapped ) == true )
                {
                    ////* Display only assigned accoounts.
                    relevantBellaZoAccounts = relevantBellaZoAccounts.Where( a => mappings.Any( m => m.AccountBellaZo.Equals( a ) ) );
                }
                else if( this.BaseControl.SelectedMapping.Equals( SelectionMapping.ShowNotMapped ) == true )
                {
                    ////* Display only unassigned accounts.
                    relevantBellaZoAccounts = relevantBellaZoAccounts.Where( a => mappings.Any( m => m.AccountBellaZo.Equals( a ) ) == false );
                }
            }

            return relevantBellaZoAccounts;
        }

        /// <summary>
        /// True when the drag carries a DatevAccountMapping, whatever the target.
        /// </summary>
        private static bool IsDragSourceDataDatevAccountMapping( DragEventArgs e )
        {
            return e.Data.GetDataPresent( typeof( DatevAccountMapping ) );
        }

        /// <summary>
        /// Builds the whole DATEV account list just to test whether it has at least one entry.
        /// </summary>
        private static bool IsDragSourceDataDatevAccounts( DragEventArgs e )
        {
            return GetDatevAccountsToDrop( e ).Any();
        }

        /// <summary>
        /// The new mapping keeps the dragged DATEV account and points it at the target bellaZo
        /// account; the old mapping is excluded when its direction is worked out.
        /// </summary>
        private void PerformDropDatevAccountMapping( IAccount     accountBellaZo,
                                                     DragEventArgs e )
        {
            if( e.Data.GetDataPresent( typeof( DatevAccountMapping ) ) == true )
            {
                IDatevAccountMapping oldMapping = ( IDatevAccountMapping )e.Data.GetData( typeof( DatevAccountMapping ) );
                DatevAccountMapping  newMapping = new DatevAccountMapping( accountBellaZo: accountBellaZo,
                                                                           accountDatev: oldMapping.AccountDatev,
                                                                           mappingDirection: AssignMappingDirection( accountBellaZo,
                                                                                                                    oldMapping.AccountDatev,
                                                                                                                    oldMapping ) );

                // Retry captions are set on a clone, not on the injected repeater.
                IPluginTransactionRepeater repeater = this.PluginTransactionRepeater.Clone();

                    repeater.QuestionRetryCaption = Properties.Resources.QuestionRetryCaption;
                    repeater.QuestionRetryText = Properties.Resources.QuestionRetryText;

                // Start runs the delete-then-save step; the control is updated only when it
                // reports success.
                if( repeater.Start( () =>
                                    {
                                        this.Save( newMapping, oldMapping );
                                    } ) == true )
                {
                    // In the Assigned view the old bellaZo account node is removed, because it
                    // may no longer have any mapping. Other views remove only the mapping.
                    if( this.BaseControl.SelectedMapping == SelectionMapping.ShowMapped )
                    {
                        this.BaseControl.Remove( oldMapping.AccountBellaZo );
                    }
                    else
                    {
                        this.BaseControl.Remove( oldMapping );
                    }

                    // The new mapping is added and the target node expanded, whichever view is
                    // active.
                    this.BaseControl.Add( new IDatevAccountMapping[] { newMapping } );
                    this.BaseControl.ExpandNodeInTreeVievMandatoryClient( accountBellaZo );
                }
            }
        }

        private void PerformDropDatevAccounts( AccountClass accountClass, IEnumerable<IDatevAccount> datevAccounts )
        {
            // One new bellaZo account is created for each dropped datev account.
            // CreateBellaZoAccount returns null for class types that are neither main nor
            // internal; DragOver refuses a drop on such a class, so no null key reaches
            // ToDictionary.
            Dictionary<IAccount, IDatevAccount[]> mappingsToCreate = datevAccounts.ToDictionary( datevAccount => CreateBellaZoAccount( datevAccount, accountClass ),
                                                                                                 datevAccount => new[] { datevAccount } );

            // Hands the new accounts and their DATEV accounts to the common drop path.
            this.PerformDropDatevAccounts( mappingsToCreate );
        }

        /// <summary>
        /// Gathers everything one drop needs (mappings, new DATEV accounts, DATEV data entries,
        /// processed sources), then saves it all in one progress-dialog run and updates the control
        /// afterwards.
        /// </summary>
        private void PerformDropDatevAccounts( Dictionary<IAccount, IDatevAccount[]> mappingsToCreate )
        {
            List<IDatevAccountMapping>    mappingsToAdd = new ();
            List<IDatevAccount>           datevAccountsToAdd = new ();
            List<IDatevAccountData>       datevAccountsDataToAdd = new ();
            List<IDatevAccount>           processed = new ();

            foreach( KeyValuePair<IAccount, IDatevAccount[]> datevAccountsToDroppedByParentForNodeClass in mappingsToCreate )
            {
                ////* Adding all datev accounts to map with bellaZo account.
                foreach( IDatevAccount account in datevAccountsToDroppedByParentForNodeClass.Value )
                {
                    // Looks up a stored DATEV account matching the dropped one; when found, that
                    // stored instance is used for the mapping, otherwise the dropped one is used.
                    IDatevAccount datevAccount = this.PluginModelDatevAccount.LookupAvailable( account );

                    ////* Add mapping.
                    mappingsToAdd.Add( new DatevAccountMapping( accountBellaZo: datevAccountsToDroppedByParentForNodeClass.Key,
                                                                accountDatev: datevAccount ?? account,
                                                                mappingDirection: AssignMappingDirection( accountBellaZo: datevAccountsToDroppedByParentForNodeClass.Key,
                                                                                                          accountDatev: datevAccount ?? account ) ) );

                    // A DATEV account still carrying the default caption gets a name derived from
                    // the bellaZo account before it is saved.
                    ReplaceDatevAccountNameIfEmpty( datevAccount ?? account, datevAccountsToDroppedByParentForNodeClass.Key );

                    ////* Add datev account and datev account data, if they do not exist yet.
                    if( datevAccount == null )
                    {
                        // A DATEV account not yet stored is queued together with its latest data
                        // entry.
                        datevAccountsToAdd.Add( account );
                        datevAccountsDataToAdd.Add( account.GetLast() );
                    }
                    else if( datevAccount.Name != account.Name )
                    {
                        // For a stored DATEV account whose name differs from the dropped one, its
                        // latest data entry is queued; this may be the entry
                        // ReplaceDatevAccountNameIfEmpty has just added.
                        datevAccountsDataToAdd.Add( datevAccount.GetLast() );
                    }

                    // Processed sources are removed from the control after the save.
                    processed.Add( account );
                }
            }

            ////* Open item processing.
            IOpenItemAccount[] dynamicOpenItems = new IOpenItemAccount[] {};
            // Only dynamic bellaZo accounts are handed to Save; both arrays stay empty when no
            // mapping targets one.
            IAccount[]         dynamicBellaZoAccounts = new IAccount[] {};

            // Accounts created by CreateBellaZoAccount for a class drop are among those checked
            // here.
            if( mappingsToAdd.Any( m => m.AccountBellaZo.IsDynamic ) == true )
            {
                dynamicBellaZoAccounts
                    = mappingsToAdd.Where( m => m.AccountBellaZo.IsDynamic )
                                   .Select( m => m.AccountBellaZo )
                                   .ToArray();

                // Open items are created only for main accounts that use open items and have no
                // open-item class yet.
                dynamicOpenItems
                    = this.PluginServiceCreateOpenItem.CreateDynamicOpenItems( dynamicBellaZoAccounts.OfType<IMainAccount>()
                                                                                                     .Where( a => a.UseOpenItems &&
                                                                                                                  a.OpenItemClass == null )
                                                                                                     .ToArray() )
                                                      .ToArray();
            }

            ////* Start changings in database.
            IPluginTransactionRepeater repeater = PluginTransactionRepeater.Clone( Properties.Resources.QuestionRetryText,
                                                                                   Properties.Resources.QuestionRetryCaption );
            // No time limit, since a large drop can run for a long time.
            repeater.UnlimitedTime = true;
            // Each dynamic account counts two steps (account and data) and each open item four
            // (the four open-item steps); the data count appears twice. Example: 2 dynamic
            // accounts, 1 open item, 3 data entries and 3 mappings give 4 + 4 + 3 + 3 + 3 = 17.
            repeater.ProgressMax = ( dynamicBellaZoAccounts.Length * 2 ) +
                                   ( dynamicOpenItems.Length * 4 ) +
                                   datevAccountsDataToAdd.Count +
                                   datevAccountsDataToAdd.Count +
                                   mappingsToAdd.Count;

            // The progress dialog is shown over the control's form; the result is null if that
            // form is not a FormStandard.
            FormStandard form = this.BaseControl.FindForm() as FormStandard;

            // The first delegate performs all saves with the same repeater for progress; the last
            // delegate updates the control once the run completes, with the given completion text.
            repeater.StartWithProgressDialog(() =>
                                              {
                                                  this.Save( datevAccountsToAdd.ToArray(),
                                                             datevAccountsDataToAdd.ToArray(),
                                                             mappingsToAdd,
                                                             dynamicBellaZoAccounts,
                                                             dynamicOpenItems,
                                                             repeater );},
                                              form,
                                              "Die Kontenzuordnungen wurden angelegt",
                                              () =>
                                               {
                                                   ////* Update control.
                                                   this.BaseControl.Add( mappingsToAdd.ToArray() );

                                                   // The class node is expanded only when the mappings
                                                   // target more than one bellaZo account.
                                                   if( mappingsToAdd.Select( m => m.AccountBellaZo ).AreMultiple() == true )
                                                   {
                                                       ////* Expand on node, whose children were changed.
                                                       this.BaseControl.ExpandNodeInTreeVievMandatoryClient( mappingsToAdd.First().AccountBellaZo.Class );
                                                   }

                                                   ////* Remove processed datev accounts.
                                                   this.BaseControl.Remove( processed.ToArray() );
                                               } );
        }

        /// <summary>
        /// A datev account that still has the default personal or impersonal caption as its name
        /// gets a new data entry. The new name is the bellaZo account name plus " (RN)", cut to 50
        /// characters, and the tax key and automatic flag are copied from its latest data.
        /// </summary>
        private static void ReplaceDatevAccountNameIfEmpty( IDatevAccount datevAccount, IAccount accountBellaZo)
        {
            // Only a name equal to the default impersonal or personal caption triggers the update;
            // any other name is kept.
            bool update = false;

            if( datevAccount.IsImpersonalAccount &&
                datevAccount.Name == Lib.Properties.Resources.CaptionImpersonalAccount )
            {
                update = true;
            }
            else if( datevAccount.IsPersonalAccount && 
                     datevAccount.Name == Lib.Properties.Resources.CaptionPersonalAccount)
            {
                update = true;
            }

            if( update == true)
            {
                // The latest entry supplies the tax key and automatic flag carried over into the
                // new entry.
                IDatevAccountData accountDataDatev = datevAccount.GetLast();

                // For example, a bellaZo account named "Cash" gives "Cash (RN)".
                datevAccount.Add( new DatevAccountData( datevAccount: datevAccount,
                                                        name: $"{accountBellaZo.Name} (RN)".LeftMax( 50 ),
                                                        keyTaxRatePercentage: accountDataDatev.KeyTaxRatePercentage,
                                                        isAutomatic: accountDataDatev.IsAutomatic ) );
            }
        }

        private void Save( IDatevAccount[]                    datevAccounts,
                             IDatevAccountData[]              datevAccountsData,
                             List<IDatevAccountMapping>       mappings,
                             IAccount[]                       bellazoAccounts,
                             IOpenItemAccount[]               openItems,
                             IPluginTransactionRepeater       repeater )
        {
            // The save order follows the dependencies. Bellazo accounts come first, then their
            // data, then the open-item classes, accounts and rules. After that come the datev
            // accounts, their data, and last the mappings, which refer to both sides. Each step is
            // sent in packages of at most 1000 items through the shared repeater.
            if( bellazoAccounts.Any() )
            {
                // New bellaZo accounts are saved before their data, since the data belongs to
                // those accounts.
                PluginPackageExecution.ExecuteInPackages( bellazoAccounts,
                                                          packageSize: 1000,
                                                          executePart: p => this.PluginModelFacade.Save( p.OfType<IAccount>()
                                                                                                     .ToArray() ),
                                                          repeater: repeater,
                                                          message: "Die BellaZo-Konten werden angelegt. {0}" );

                // Each account's latest data entry is saved; for accounts built by
                // CreateBellaZoAccount that is the single entry created there.
                PluginPackageExecution.ExecuteInPackages( bellazoAccounts.Select( a => a.GetLast() ),
                                                          packageSize: 1000,
                                                          executePart: p => this.PluginModelFacade.Save( p.OfType<AccountData>()
                                                                                                   .ToArray() ),
                                                          repeater: repeater,
                                                          message: "Die veränderlichen Daten für BellaZo-Konten werden angelegt. {0}" );

                ////* Open item processing.
                if( openItems.Any() )
                {
                    ////* Save rules.
                    AccountClass[] openItemAccountClasses = openItems.Select( a => a.Class ).ToArray();
                    // Each open item contributes its first branch rule; First throws if an open
                    // item has none.
                    Rule[]         openItemRules = openItems.Select( oi => oi.GetAvailableBranchRules().First() ).ToArray();

                    PluginPackageExecution.ExecuteInPackages( openItemAccountClasses,
                                                              packageSize: 1000,
                                                              executePart: p => this.PluginModelFacade.Save( p.OfType<AccountClass>()
                                                                                                         .ToArray() ),
                                                              repeater: repeater,
                                                              message: "Die Daten für OP-Verarbeitung werden angelegt (Schritt 1 von 4) {0}" );

                    PluginPackageExecution.ExecuteInPackages( openItems,
                                                              packageSize: 1000,
                                                              executePart: p => this.PluginModelFacade.Save( p.OfType<IOpenItemAccount>()
                                                                                                         .ToArray() ),
                                                              repeater: repeater,
                                                              message: "Die Daten für OP-Verarbeitung werden angelegt (Schritt 2 von 4) {0}" );

                    PluginPackageExecution.ExecuteInPackages( openItemRules,
                                                              packageSize: 1000,
                                                              executePart: p => this.PluginModelFacade.Save( p.OfType<Rule>()
                                                                                                         .ToArray() ),
                                                              repeater: repeater,
                                                              message: "Die Daten für OP-Verarbeitung werden angelegt (Schritt 3 von 4) {0}" );

                    PluginPackageExecution.ExecuteInPackages( openItems,
                                                              packageSize: 1000,
                                                              executePart: p => this.PluginModelFacade.Delete( p.OfType<IAccount>()
                                                                                                           .ToArray() ),
                                                              repeater: repeater,
                                                              message: "Die Daten für OP-Verarbeitung werden angelegt (Schritt 4 von 4) {0}" );
                }
            }

            // New DATEV accounts are saved before their data and before the mappings that refer to
            // them.
            if( datevAccounts.Any() == true )
            {
                PluginPackageExecution.ExecuteInPackages( datevAccounts,
                                                          packageSize: 1000,
                                                          executePart: p => this.PluginModelFacade.Save( p.OfType<IDatevAccount>()
                                                                                                     .ToArray() ),
                                                          repeater: repeater,
                                                          message: "Die DATEV-Konten werden angelegt. {0}" );
            }

            // Data entries are saved for new and for renamed DATEV accounts alike.
            if( datevAccountsData.Any() == true )
            {
                PluginPackageExecution.ExecuteInPackages( datevAccountsData,
                                                          packageSize: 1000,
                                                          executePart: p => this.PluginModelFacade.Save( p.OfType<IDatevAccountData>()
                                                                                                     .ToArray() ),
                                                          repeater: repeater,
                                                          message: "Die veränderlichen Daten für DATEV-Konten werden angelegt. {0}" );
            }

            // The mappings step always runs, even with an empty list.
            PluginPackageExecution.ExecuteInPackages( mappings,
                                                      packageSize: 1000,
                                                      executePart: p => this.PluginModelFacade.Save( p.OfType<IDatevAccountMapping>()
                                                                                                .ToArray() ),
                                                      repeater: repeater,
                                                      message: "Die Kontenzuordnungen werden angelegt. {0}" );
        }

        /// <summary>
        /// The old mapping is deleted before the new one is saved, both inside one repeater call,
        /// so a retry repeats both steps.
        /// </summary>
        private void Save( IDatevAccountMapping newMapping, IDatevAccountMapping oldMapping )
        {
            this.PluginModelFacade.Delete( oldMapping );
            this.PluginModelFacade.Save( newMapping );
        }

        /// <summary>
        /// Double degree: every dropped account must be impersonal or personal. Open-item degree:
        /// the target must have a type, all dropped accounts must share the first one's DATEV type,
        /// and no existing mapping to that bellaZo type may use another DATEV type. Any other
        /// degree refuses the drop.
        /// </summary>
        private bool ValidateDatevAccountType( IDatevAccount[] accounts, DragEventArgs e)
        {
            bool result;

            if( this.BaseControl.AccountDegree == AccountDegree.Double )
            {
                result = accounts.All( a => a.IsImpersonalAccount == true ||
                                            a.IsPersonalAccount == true );
            }
            else if( this.BaseControl.AccountDegree == AccountDegree.OpenItem )
            {
                IAccountType accountType = this.GetAccountTypeFromTreeView( e );

                // No account or class under the pointer means no type to check against.
                if(accountType == null)
                {
                    return false;
                }

                // The array is not empty here, because GetIsDropPossible only gets this far after
                // IsDragSourceDataDatevAccounts found at least one account.
                IDatevAccount first = accounts.First();

                bool hasSameDatevAccountType = accounts.All( a => a.AccountType == first.AccountType );

                // Like the mapping-drop check, this looks at all available mappings of the
                // target's bellaZo type, not only those of the selected client.
                IEnumerable<IDatevAccountMapping> mappings
                    = this.PluginModelFacade.GetAvailable<IDatevAccountMapping>()
                                            .Where( m => m.AccountBellaZo.Type == accountType );

                result = hasSameDatevAccountType == true &&
                         mappings.None( m => m.AccountDatev.AccountType != first.AccountType );
            }
            else
            {
                result = false;
            }

            return result;
        }
    }
}
