/*
 * Keeps an account tab tree, a navigator and an extension context container showing the same
 * selected object, and copies each selection change from one side to the other. A change in the
 * tabs runs SyncNavigator and a change in the navigator runs SyncTabs. Both store the selection in
 * the shared _current field, pass it to the extension container and refresh Context. The _locked
 * flag is held during a sync so that change events raised by the control being updated do not
 * start the opposite sync. The save and reset buttons follow the container's Modified and Savable
 * state, and Demand requests from the container or the tabs come back through Select or
 * SelectSilent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Management
{
    //*************************************************************************

    /// <summary>
    /// AdminTool: User Interface for administrating banks, funds and other depots etc.
    /// </summary>

    public sealed partial class FormManagement : FormStandard, IFormManagement
    {
        #region Constructors

        public FormManagement()
        {
            InitializeComponent();

            // Extension Context Container

            _controlExtensionContextContainer.Demand += contextFunction_Demand;
            // The container and the tabs share one Demand handler, which chooses between a silent
            // select and a full select.
            _controlAccountTabs.Demand += contextFunction_Demand;

            // Navigator

            _controlNavigator.PredicateAccountType = t => !t.IsManaged;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The degree is read from the tabs, not the navigator. SyncTabs copies the navigator's
        /// degree into the tabs whenever the two differ.
        /// </summary>
        public AccountDegree AccountDegree => _controlAccountTabs.AccountDegree;

        public bool Modified => _controlExtensionContextContainer.Modified;

        public bool Savable => _controlExtensionContextContainer.Savable;

        #endregion Properties

        #region Events

        /// <summary>
        /// Occurs when AccountDegree changed.
        /// </summary>

        public event EventHandler? AccountDegreeChanged;

        #endregion Events

        #region Methods

        #region Methods - Public

        /// <summary>
        /// The extension always goes to the container. It is also kept in the plugin list only if
        /// it implements the mandatory-client plugin interface.
        /// </summary>
        public void Add(IExtensionContext extension)
        {
            Condition.ArgumentIsNotNull(extension, nameof(extension));

            _controlExtensionContextContainer.Add(extension);

            if (extension is IPluginManagementControlMandatoryClient extensionManagementControlMandatoryClient)
            {
                // The Contains check stops an extension that is added twice from appearing twice
                // in what GetExtensionManagementControlMandatoryClients returns.
                if (!_listIPluginsnManagementControlMandatoryClients.Contains(extensionManagementControlMandatoryClient))
                {
                    _listIPluginsnManagementControlMandatoryClients.Add(extensionManagementControlMandatoryClient);
                }
            }
        }

        [AddData(AddDataEnum.DemandRefresh)]
        public void Add(IEnumerable<IMandatoryClient> mandatoryClients)
        {
            // The clients are filtered with Available() and copied into a list before they reach
            // the navigator.
            Condition.ArgumentIsNotNull(mandatoryClients, nameof(mandatoryClients));

            // Navigator

            _controlNavigator.Add(mandatoryClients.Available().ToList());
        }

        /// <summary>
        /// AsEnumerable hands back the field's own list, so a caller enumerating later also sees
        /// extensions added after this call.
        /// </summary>
        public IEnumerable<IPluginManagementControlMandatoryClient> GetExtensionManagementControlMandatoryClients()
            => _listIPluginsnManagementControlMandatoryClients.AsEnumerable();

        /// <summary>
        /// A non-null object updates the navigator part that matches its type and is then set on
        /// the container. Null only clears the navigator's mandatory client and leaves the
        /// container as it is.
        /// </summary>
        public override void Select(object? obj)
        {
            // Navigator

            if (obj is not null)
            {
                SetOnNavigators(obj);
                _controlExtensionContextContainer.Set(obj);
            }
            else
            {
                _controlNavigator.MandatoryClient = null;
            }
        }

        /// <summary>
        /// Index 1 focuses the tabs, 2 the navigator and 3 the container. Any other index returns
        /// false, which tells the caller that no control took focus.
        /// </summary>
        protected override bool SelectControl(int index)
        {
            switch (index)
            {
                case 1:
                    _controlAccountTabs.Focus();
                    return true;

                case 2:
                    _controlNavigator.Focus();
                    return true;

                case 3:
                    _controlExtensionContextContainer.Focus();
                    return true;
            }

            return false;
        }

        #endregion Methods - Public

        #region Methods - Private

        private void FormAccountManagement_Load(object? sender, EventArgs e)
        {
            // Re-selects an object that a sync stored in _current before the form was loaded.
            if (_current is not null)
            {
                Select(_current);
            }
        }

        private void FormManagement_KeyDown(object? sender, KeyEventArgs e)
        {
            var keys = e.KeyData;

            // Shift+Escape resets even while the reset button is disabled. Alt+Enter saves only
            // when the save button is enabled, because SaveCurrent asserts Modified && Savable.
            if (keys == (Keys.Shift | Keys.Escape))
            {
                ButtonCancel_Click(this, EventArgs.Empty);
                return;
            }

            if (keys == (Keys.Alt | Keys.Enter))
            {
                if (_buttonSave.Enabled)
                {
                    ButtonSave_Click(this, EventArgs.Empty);
                }

                return;
            }
        }

        /// <summary>
        /// Determines whether is silent select required the object.
        /// </summary>
        /// <param name="object">The object.</param>
        private bool IsSielentSelectRequired(object @object)
        {
            // is account tree tab
            return _controlAccountTabs.Selected is not null && _controlAccountTabs.Selected == @object;
        }

        /// <summary>
        /// Saves the Current item.
        /// </summary>

        private void SaveCurrent()
        {
            Trace.Assert(_current is not null);
            Trace.Assert(Modified && Savable);

            // Buttons

            _buttonSave.Enabled = false;
            // Both buttons are disabled while the save runs so it cannot be started again.
            // UpdateButtons re-enables them afterwards from the container's state.
            _buttonCancel.Enabled = false;

            // Context

            string status = this.Status;

            // The previous status text is restored after Save. If Save throws, the saving message
            // stays and both buttons stay disabled.
            Status = "Änderungen werden gespeichert.";
            _controlExtensionContextContainer.Save();
            Status = status;

            UpdateButtons();
        }

        /// <summary>
        /// Selects the silent.
        /// </summary>
        /// <param name="obj">The object.</param>

        private void SelectSilent(object obj)
        {
            // Used when the demanded object is already selected in the tabs. The container gets
            // ForceSetSilent instead of the Set that Select uses.
            Condition.IsValidOperationIf(obj is not null);

            // Navigator

            SetOnNavigators(obj!);

            // Extensions

            _controlExtensionContextContainer.ForceSetSilent(obj!);
        }

        private void SetOnNavigators(object obj)
        {
            // The type checks run in order and the first match wins. For example, an object that
            // implements both IMandatoryClient and IAccount is handled only as a mandatory client.
            // Objects matching none of the checks go to the container's Select instead.
            if (obj is IMandatoryClient mandatoryClient)
            {
                _controlNavigator.MandatoryClient = mandatoryClient;
            }
            else if (obj is IAccountType iAccountType)
            {
                _controlNavigator.AccountType = iAccountType;
            }
            else if (obj is AccountClass accountClass)
            {
                _controlNavigator.AccountType = accountClass.Type;
                // An account class sets only the type on the navigator and is also selected in the
                // tabs.
                _controlAccountTabs.Select(accountClass);
            }
            else if (obj is IAccount iAccount)
            {
                _controlNavigator.Account = iAccount;
            }
            else
            {
                _controlExtensionContextContainer.Select(obj);
            }
        }

        /// <summary>
        /// Synchronizes the navigator.
        /// </summary>

        private void SyncNavigator()
        {
            // reenter?

            bool locked = _locked;
            // The previous lock value is restored rather than cleared, so a sync nested inside
            // another one leaves the flag as the outer caller had it.
            _locked = true;
            _current = _controlAccountTabs.Selected;
            // The navigator's degree follows the tabs here. SyncTabs does the reverse.
            _controlNavigator.AccountDegree = _controlAccountTabs.AccountDegree;

            if (_current is not null)
            {
                if (_current is IMandatoryClient)
                {
                    _controlNavigator.MandatoryClient = _current as IMandatoryClient;
                    // Choosing a client clears the account type, and choosing a type or class
                    // clears the account, so the navigator keeps no stale deeper selection.
                    _controlNavigator.AccountType = null;
                }
                else if (_current is IAccountType)
                {
                    _controlNavigator.AccountType = _current as IAccountType;
                    _controlNavigator.Account = null;
                }
                else if (_current is AccountClass)
                {
                    _controlNavigator.AccountType = ((AccountClass)_current).Type;
                    _controlNavigator.Account = null;
                }
                else if (_current is IAccount)
                {
                    _controlNavigator.Account = _current as IAccount;
                }
            }
            else
            {
                _controlNavigator.MandatoryClient = null;
            }

            // The container is set while the lock is still held. UpdateContext runs only after the
            // lock is released.
            _controlExtensionContextContainer.Set(_current);

            _locked = locked;

            UpdateContext();
        }

        /// <summary>
        /// Synchronizes the account tabs.
        /// </summary>

        private void SyncTabs()
        {
            // reenter?

            bool locked = _locked;
            _locked = true;

            // With no client, the tabs and _current are emptied. A client the tabs do not yet hold
            // replaces the whole tab content.
            if (_controlNavigator.MandatoryClient is null)
            {
                _controlAccountTabs.Clear();
                _current = null;
            }
            else if (!_controlAccountTabs.Contains(_controlNavigator.MandatoryClient))
            {
                _controlAccountTabs.Clear();
                _controlAccountTabs.Add(_controlNavigator.MandatoryClient);
            }

            if (_controlAccountTabs.AccountDegree != _controlNavigator.AccountDegree)
            {
                _controlAccountTabs.AccountDegree = _controlNavigator.AccountDegree;
            }

            // _current takes the deepest non-null navigator value: account, then type, then
            // client. For example, with client C and type T set and no account, _current becomes
            // T.
            if (_controlNavigator.Account is not null)
            {
                _current = _controlNavigator.Account;
            }
            else if (_controlNavigator.AccountType is not null)
            {
                _current = _controlNavigator.AccountType;
            }
            else if (_controlNavigator.MandatoryClient is not null)
            {
                _current = _controlNavigator.MandatoryClient;
            }

            // The tab selection is changed only when it differs, and this happens under the lock
            // so the tabs' Changed event does not call SyncNavigator back.
            if (_controlAccountTabs.Selected != _current)
            {
                _controlAccountTabs.Select(_current);
            }

            _locked = locked;

            // Unlike SyncNavigator, the container is set after the lock has been restored.
            _controlExtensionContextContainer.Set(_current);
            UpdateContext();
        }

        /// <summary>
        /// Updates the buttons.
        /// </summary>

        private void UpdateButtons()
        {
            Debug.Assert(_buttonCancel is not null);
            Debug.Assert(_buttonSave is not null);

            // Saving needs both Modified and Savable, while resetting needs only Modified.
            _buttonSave.Enabled = (Modified && Savable);
            _buttonCancel.Enabled = Modified;
        }

        /// <summary>
        /// Updates the context.
        /// </summary>

        private void UpdateContext()
        {
            // When nothing is selected, the context falls back to the tabs' account degree.
            Context = (object)_current ?? _controlAccountTabs.AccountDegree;
        }

        #endregion Methods - Private

        #region Methods - Event Handlers

        private void ButtonCancel_Click(object? sender, EventArgs e)
        {
            _controlExtensionContextContainer.Cancel();
        }

        private void ButtonSave_Click(object? sender, EventArgs e)
        {
            SaveCurrent();
        }

        private void ControlAccountTabs_Changed(object? sender, EventArgs e)
        {
            // The event is raised on every tab change, even while locked and even when the degree
            // itself is unchanged.
            OnAccountDegreeChanged();

            if (!_locked)
            {
                SyncNavigator();
            }
        }

        private void OnAccountDegreeChanged()
        {
            AccountDegreeChanged?.Invoke(this, EventArgs.Empty);
        }

        private void ControlExtensionContainer_Changed(object? sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void ControlNavigator_AccountChanged(object? sender, EventArgs e)
        {
            // Each of the four navigator handlers runs SyncTabs unless a sync currently holds
            // _locked.
            if (!_locked)
            {
                SyncTabs();
            }
        }

        private void ControlNavigator_AccountDegreeChanged(object? sender, EventArgs e)
        {
            if (!_locked)
            {
                SyncTabs();
            }
        }

        private void ControlNavigator_AccountTypeChanged(object? sender, EventArgs e)
        {
            if (!_locked)
            {
                SyncTabs();
            }
        }

        private void ControlNavigator_MandatoryClientChanged(object? sender, EventArgs e)
        {
            if (!_locked)
            {
                SyncTabs();
            }
        }

        private void contextFunction_Demand(object? sender, TypedEventArgs<object> e)
        {
            // An object that is already the tab selection takes the silent path. Any other object
            // goes through the full Select.
            if (IsSielentSelectRequired(e.Argument))
            {
                SelectSilent(e.Argument);
            }
            else
            {
                Select(e.Argument);
            }
        }

        #endregion Methods - Event Handlers

        #endregion Methods

        #region Fields

        /// <summary>
        /// The selection shared by both sync methods, the Load handler and SaveCurrent.
        /// </summary>
        private IUserDeletableObject? _current;
        /// <summary>
        /// True while a sync runs, so that change events raised during the sync do not re-enter it.
        /// </summary>
        private bool _locked;
        private readonly List<IPluginManagementControlMandatoryClient> _listIPluginsnManagementControlMandatoryClients = new();

        #endregion Fields
    }
}
