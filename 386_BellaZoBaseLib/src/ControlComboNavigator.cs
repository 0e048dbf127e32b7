using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib;

/// <summary>
/// Steuerelement zur hierarchischen Auswahl von Mandant, Kontenstufe, Kontenart, Kontenklasse und Konto.
/// </summary>
public partial class ControlComboNavigator : UserControl {
    /// <summary>
    /// While true, the Changed handlers still rebuild the dependent lists, but none of the public
    /// events is raised. Select sets it for the whole cascade, so choosing values in code raises no
    /// AccountChanged, AccountTypeChanged or similar event. Only user-driven changes reach
    /// subscribers.
    /// </summary>
    bool _locked;
    private int _offset;
    private bool _readOnly;
    private bool _readOnlyClient;
    private bool _showAccount = true;
    private bool _showClass = true;
    private bool _showClient = true;
    private bool _showDegree = true;
    private bool _showType = true;

    #region public-Ereignisse

    #region AccountChanged
    /// <summary>
    /// Wird ausgelöst, wenn das Konto geändert wird.
    /// </summary>
    public event EventHandler AccountChanged;

    /// <summary>
    /// Raised only from the Changed handlers and only while not locked, so it never fires during
    /// Select.
    /// </summary>
    private void OnAccountChanged() {
        if (AccountChanged != null) {
            AccountChanged(this, EventArgs.Empty);
        }
    }

    #endregion AccountChanged

    #region AccountClassChanged
    /// <summary>
    /// Wird ausgelöst, wenn die Kontenklasse geändert wird.
    /// </summary>
    public event EventHandler AccountClassChanged;

    private void OnAccountClassChanged() {
        if (AccountClassChanged != null) {
            AccountClassChanged(this, EventArgs.Empty);
        }
    }

    #endregion AccountClassChanged

    #region AccountDegreeChanged
    /// <summary>
    /// Wird ausgelöst, wenn die Kontostufe geändert wird.
    /// </summary>
    public event EventHandler AccountDegreeChanged;

    private void OnAccountDegreeChanged() {
        if (AccountDegreeChanged != null) {
            AccountDegreeChanged(this, EventArgs.Empty);
        }
    }

    #endregion AccountDegreeChanged

    #region AccountTypeChanged
    /// <summary>
    /// Wird ausgelöst, wenn die Kontenart geändert wird.
    /// </summary>
    public event EventHandler AccountTypeChanged;

    private void OnAccountTypeChanged() {
        if (AccountTypeChanged != null) {
            AccountTypeChanged(this, EventArgs.Empty);
        }
    }

    #endregion AccountTypeChanged

    #region MandatoryClientChanged
    /// <summary>
    /// Wird ausgelöst, wenn der Mandant geändert wird.
    /// </summary>
    public event EventHandler MandatoryClientChanged;

    private void OnMandatoryClientChanged() {
        if (MandatoryClientChanged != null) {
            MandatoryClientChanged(this, EventArgs.Empty);
        }
    }

    #endregion MandatoryClientChanged

    #endregion public-Ereignisse

    /// <summary>
    /// Konstruktor der Klasse ControlComboNavigator.
    /// </summary>
    public ControlComboNavigator() {
        InitializeComponent();
    }

    #region public-Eigenschaften

    #region Account

    /// <summary>
    /// Ruft eine Referenz auf das aktuell gewählte Konto ab oder wählt ein Konto aus.
    /// </summary>
    [Browsable(false), DefaultValue(null)]
    public IAccount Account {
        get {
            return (IAccount)comboBoxAccountExtended.Selected;
        }
        set {
            // Null is rejected here. To clear the selection, call Select(null), which clears from
            // the client downwards.
            if (value == null) {
                throw new ArgumentNullException();
            }
            Select(value);
        }
    }

    #endregion Account

    #region AccountClass

    /// <summary>
    /// Ruft eine Referenz auf die aktuell gewählte Kontenklasse ab oder wählt eine Kontenklasse aus.
    /// </summary>
    [Browsable(false), DefaultValue(null)]
    public AccountClass AccountClass {
        get {
            return (AccountClass)comboBoxAccountClassExtended.Selected;
        }
        set {
            if (value == null) {
                throw new ArgumentNullException();
            }
            Select(value);
        }
    }

    #endregion AccountClass

    #region AccountDegree

    /// <summary>
    /// Ruft die aktuell gewählte Kontenstufe ab oder wählt eine Kontenstufe aus.
    /// </summary>
    [DefaultValue(AccountDegree.Undefined)]
    public AccountDegree AccountDegree {
        get {
            return _controlAccountControlAccountDegree.Degree;
        }
        set {
            Select(value);
        }
    }

    #endregion AccountDegree

    #region AccountType

    /// <summary>
    /// Ruft eine Referenz auf die aktuell gewählte Kontenart ab oder wählt eine Kontenart aus.
    /// </summary>
    [Browsable(false), DefaultValue(null)]
    public IAccountType AccountType {
        get {
            return (IAccountType)comboBoxAccountTypeExtended.Selected;
        }
        set {
            if (value == null) {
                throw new ArgumentNullException();
            }
            Select(value);
        }
    }

    #endregion AccountType

    #region ComboNavigatorText

    /// <summary>
    /// Ruft den anzuzeigenden Text für den Navigator ab oder legt diesen fest.
    /// </summary>
    [DefaultValue("Navigation")]
    public string ComboNavigatorText {
        get {
            return groupBox.Text;
        }
        set {
            groupBox.Text = value;
        }
    }

    #endregion ComboNavigatorText

    #region MandatoryClient

    /// <summary>
    /// Ruft eine Referenz auf den aktuell gewählten Mandanten ab oder wählt einen Mandanten aus.
    /// </summary>
    [Browsable(false), DefaultValue(null)]
    public IMandatoryClient MandatoryClient {
        get {
            return (IMandatoryClient)comboBoxMandatoryClientExtended.Selected;
        }
        set {
            if (value == null) {
                throw new ArgumentNullException();
            }
            Select(value);
        }
    }

    #endregion MandatoryClient

    #region MandatoryClientReadOnly

    /// <summary>
    /// Ruft einen Wert ab, welcher bestimmt, ob Mandantendaten nur angezeigt oder auch bearbeitet werden können oder legt diesen fest.
    /// </summary>
    [Category("Appearance"), Description("Legt fest, ob Mandantendaten nur angezeigt werden"), DefaultValue(false)]
    public bool MandatoryClientReadOnly {
        get {
            return _readOnlyClient;
        }
        set {
            _readOnlyClient = value;
            UpdateVisibility();
        }
    }

    #endregion MandatoryClientReadOnly

    #region Offset

    /// <summary>
    /// Ruft einen Versatzwert ab oder legt diesen fest.
    /// </summary>
    [DefaultValue(0)]
    public int Offset {
        get {
            return _offset;
        }
        set {
            _offset = value;
            Arrange();
        }
    }

    #endregion

    #region ReadOnly

    /// <summary>
    /// Ruft einen Wert ab, welcher bestimmt, ob Daten nur angezeigt oder auch bearbeitet werden können oder legt diesen fest.
    /// </summary>
    [Category("Appearance"), Description("Legt fest, ob Daten nur angezeigt werden"), DefaultValue(false)]
    public bool ReadOnly {
        get {
            return _readOnly;
        }
        set {
            _readOnly = value;
            UpdateVisibility();
        }
    }

    #endregion ReadOnly

    #region ShowAccount

    /// <summary>
    /// Ruft einen Wert ab, welcher bestimmt, ob Konten angezeigt werden oder legt diesen fest.
    /// </summary>
    [Category("Appearance"), Description("Legt fest, ob Konten angezeigt werden."), DefaultValue(true)]
    public bool ShowAccount {
        get {
            return _showAccount;
        }
        set {
            _showAccount = value;
            UpdateVisibility();
        }
    }

    #endregion ShowAccount

    #region ShowAccountClass

    /// <summary>
    /// Ruft einen Wert ab, welcher bestimmt, ob Kontenklassen angezeigt werden oder legt diesen fest.
    /// </summary>
    [Category("Appearance"), Description("Legt fest, ob Kontenklassen angezeigt werden."), DefaultValue(true)]
    public bool ShowAccountClass {
        get {
            return _showClass;
        }
        set {
            _showClass = value;
            UpdateVisibility();
        }
    }

    #endregion ShowAccountClass

    #region ShowAccountDegree

    /// <summary>
    /// Ruft einen Wert ab, welcher bestimmt, ob Kontenstufen angezeigt werden oder legt diesen fest.
    /// </summary>
    [Category("Appearance"), Description("Legt fest, ob Kontenstufen angezeigt werden."), DefaultValue(true)]
    public bool ShowAccountDegree {
        get {
            return _showDegree;
        }
        set {
            _showDegree = value;
            UpdateVisibility();
        }
    }

    #endregion ShowAccountDegree

    #region ShowDegree3

    /// <summary>
    /// Ruft einen Wert ab, welcher bestimmt, ob die Kontostufe 3 angezeigt wird oder legt diesen fest.
    /// </summary>
    [Category("Appearance"), Description("Legt fest, ob die Kontostufe 3 angezeigt wird."), DefaultValue(true)]
    public bool ShowAccountDegree3 {
        // Degree 3 maps to the main degree, 4 to the secondary degree and 5 to the item degree of
        // the embedded degree control.
        get {
            return _controlAccountControlAccountDegree.ShowMainDegree;
        }
        set {
            _controlAccountControlAccountDegree.ShowMainDegree = value;
        }
    }

    #endregion ShowDegree3

    #region ShowDegree4

    /// <summary>
    /// Ruft einen Wert ab, welcher bestimmt, ob die Kontostufe 4 angezeigt wird oder legt diesen fest.
    /// </summary>
    [Category("Appearance"), Description("Legt fest, ob die Kontostufe 4 angezeigt wird."), DefaultValue(true)]
    public bool ShowAccountDegree4 {
        get {
            return _controlAccountControlAccountDegree.ShowSecondaryDegree;
        }
        set {
            _controlAccountControlAccountDegree.ShowSecondaryDegree = value;
        }
    }

    #endregion ShowDegree4

    #region ShowDegree5

    /// <summary>
    /// Ruft einen Wert ab, welcher bestimmt, ob die Kontostufe 5 angezeigt wird oder legt diesen fest.
    /// </summary>
    [Category("Appearance"), Description("Legt fest, ob die Kontostufe 5 angezeigt wird."), DefaultValue(true)]
    public bool ShowAccountDegree5 {
        get {
            return _controlAccountControlAccountDegree.ShowItemDegree;
        }
        set {
            _controlAccountControlAccountDegree.ShowItemDegree = value;
        }
    }

    #endregion ShowDegree5

    #region ShowAccountType

    /// <summary>
    /// Ruft einen Wert ab, welcher bestimmt, ob Kontenarten angezeigt werden oder legt diesen fest.
    /// </summary>
    [Category("Appearance"), Description("Legt fest, ob Kontenarten angezeigt werden."), DefaultValue(true)]
    public bool ShowAccountType {
        get {
            return _showType;
        }
        set {
            _showType = value;
            UpdateVisibility();
        }
    }

    #endregion ShowAccountType

    #region ShowMandatoryClient

    /// <summary>
    /// Ruft einen Wert ab, welcher bestimmt, ob Mandanten angezeigt werden oder legt diesen fest.
    /// </summary>
    [Category("Appearance"), Description("Legt fest, ob Mandanten angezeigt werden."), DefaultValue(true)]
    public bool ShowMandatoryClient {
        get {
            return _showClient;
        }
        set {
            _showClient = value;
            UpdateVisibility();
        }
    }

    #endregion ShowMandatoryClient

    #endregion public-Eigenschaften

    #region Ereignishandler

    #region _storageMandatoryClient_ToAdd

    private void _storageMandatoryClient_ToAdd(object sender, DataChainEventArgs e) {
        comboBoxMandatoryClientExtended.Add((IMandatoryClient)e.Obj);
    }

    #endregion _storageMandatoryClient_ToAdd

    #region _storageMandatoryClient_ToAddRange

    private void _storageMandatoryClient_ToAddRange(object sender, DataChainEventArgs e) {
        // OfType drops elements that are not IMandatoryClient, including null elements, so the
        // combo box receives only clients.
        comboBoxMandatoryClientExtended.Add(e.Enumerable.OfType<IMandatoryClient>().ToList());
    }

    #endregion _storageMandatoryClient_ToAddRange

    #region _storageMandatoryClient_ToClear

    /// <summary>
    /// The storage asks for a clear, so the client list is rebuilt from scratch rather than merged.
    /// </summary>
    private void _storageMandatoryClient_ToClear(object sender, EventArgs e) {
        comboBoxMandatoryClientExtended.Clear();
    }

    #endregion _storageMandatoryClient_ToClear

    /// <summary>
    /// Enter moves to the next tab stop inside this control, like Tab. The last argument is false,
    /// so it does not wrap from the last field back to the first.
    /// </summary>
    private void comboBox_KeyDown(object sender, KeyEventArgs e) {
        if (e.KeyCode == Keys.Return) {
            this.SelectNextControl((Control)sender, true, true, true, false);
        }
    }

    #region comboBoxAccountClassExtended_Changed

    /// <summary>
    /// The account list is rebuilt even while locked, because Select relies on it being filled for
    /// the chosen class.
    /// </summary>
    private void comboBoxAccountClassExtended_Changed(object sender, EventArgs e) {
        UpdateAccount();
        if (!_locked) {
            OnAccountClassChanged();
        }
    }

    #endregion comboBoxAccountClassExtended_Changed

    #region comboBoxAccountExtended_Changed

    private void comboBoxAccountExtended_Changed(object sender, EventArgs e) {
        if (!_locked) {
            OnAccountChanged();
        }
    }

    #endregion comboBoxAccountExtended_Changed

    #region _comboBoxAccountTypeExtended_Changed

    /// <summary>
    /// Changing the type empties the class list, and through the class Changed handler also the
    /// account list.
    /// </summary>
    private void _comboBoxAccountTypeExtended_Changed(object sender, EventArgs e) {
        UpdateAccountClass();
        if (!_locked) {
            OnAccountTypeChanged();
        }
    }

    #endregion _comboBoxAccountTypeExtended_Changed

    #region comboBoxMandatoryClientExtended_Changed

    private void comboBoxMandatoryClientExtended_Changed(object sender, EventArgs e) {
        UpdateAccountTypes();
        if (!_locked) {
            OnMandatoryClientChanged();
        }
    }

    #endregion comboBoxMandatoryClientExtended_Changed

    #region degreeSelect_AccountDegreeChanged

    /// <summary>
    /// The type list depends on both client and degree, so a degree change rebuilds it just as a
    /// client change does.
    /// </summary>
    private void degreeSelect_AccountDegreeChanged(object sender, EventArgs e) {
        UpdateAccountTypes();
        if (!_locked) {
            OnAccountDegreeChanged();
        }
    }

    #endregion degreeSelect_AccountDegreeChanged

    #endregion Ereignishandler

    #region public-Methoden

    #region Add(IMandatoryClient)

    /// <summary>
    /// Fügt einen Mandanten hinzu.
    /// </summary>
    /// <param name="mandatoryClient">Der hinzuzufügende Mandant</param>
    /// <exception cref="ArgumentNullException">Es wurde keine oder <b>null</b> als Parameter übergeben.</exception>
    public void Add(IMandatoryClient mandatoryClient) {
        // Clients are not put into the combo box directly. They pass through the data chain
        // (deleted-object filter, then change updater, then storage), and the storage fills the
        // combo box through ToAdd and ToAddRange.
        Condition.ArgumentIsNotNull(mandatoryClient, nameof(mandatoryClient));
        _deleterMandatoryClient.Add(mandatoryClient);
    }

    #endregion Add(IMandatoryClient)

    #region Add(IEnumerable<IMandatoryClient)

    /// <summary>
    /// Fügt Mandanten hinzu.
    /// </summary>
    /// <param name="mandatoryClients">Die hinzuzufügenden Mandanten.</param>
    /// <exception cref="ArgumentNullException">Es wurde keine oder <b>null</b> als Parameter übergeben.</exception>
    public void Add(System.Collections.Generic.IEnumerable<IMandatoryClient> mandatoryClients) {
        Condition.ArgumentIsNotNull(mandatoryClients, nameof(mandatoryClients));
        _deleterMandatoryClient.Add(mandatoryClients);
    }

    #endregion Add(IEnumerable<IMandatoryClient)

    #region Select

    /// <summary>
    /// Wählt das übergebene Objekt aus. Bei <b>null</b> wird die Mandantenauswahl aufgehoben.
    /// </summary>
    /// <param name="obj">Mandant, Kontenstufe, Kontenart, Kontenklasse oder Konto.</param>
    /// <exception cref="ArgumentException">Das übergebene Objekt hat keinen unterstützten Typ.</exception>
    public void Select(object obj) {
        // Null clears only the client selection, which in turn empties the type list through its
        // Changed handler. The checks run from the most specific level (account) down to the
        // client, and the first matching type wins.
        if (obj == null) {
            comboBoxMandatoryClientExtended.Selected = null;
            return;
        }
        IAccount acc = obj as IAccount;
        if (acc != null) {
            Select(acc);
            return;
        }
        AccountClass accCl = obj as AccountClass;
        if (accCl != null) {
            Select(accCl);
            return;
        }
        IAccountType accType = obj as IAccountType;
        if (accType != null) {
            Select(accType);
            return;
        }
        // AccountDegree is tested with a pattern rather than "as" because it is a value type.
        if (obj is AccountDegree accDegr) {
            Select(accDegr);
            return;
        }
        IMandatoryClient client = obj as IMandatoryClient;
        if (client != null) {
            Select(client);
            return;
        }
        // Any other type, including a boxed value of an unrelated enum, ends here.
        throw new ArgumentException("Es können nur Objekte vom Typ MandatoryClient, AccountDegree, AccountType, AccountClass und Account angezeigt werden.");

    }

    #endregion Select

    #region SetFocus

    /// <summary>
    /// Legt den Schreibmarkenfokus (Focus) auf das entsprechend bindende Steuerelement.
    /// </summary>
    public void SetFocus() {
        // Focus goes to the first level from the top that has no selection. If all levels are
        // filled, or the control is read-only, the focus is left unchanged.
        if (!_readOnly) {
            if (comboBoxMandatoryClientExtended.Selected == null) {
                ActiveControl = comboBoxMandatoryClientExtended;
            }
            else if (comboBoxAccountTypeExtended.Selected == null) {
                ActiveControl = comboBoxAccountTypeExtended;
            }
            else if (comboBoxAccountClassExtended.Selected == null) {
                ActiveControl = comboBoxAccountClassExtended;
            }
            else if (comboBoxAccountExtended.Selected == null) {
                ActiveControl = comboBoxAccountExtended;
            }
        }
    }

    #endregion SetFocus

    #endregion public-Methoden

    #region private-Methoden

    #region Arrange

    /// <summary>
    /// Visible rows are stacked from y = 24 in steps of 24, and hidden rows take no space. For
    /// example, with the client hidden the rows land at degree 24, type 48, class 72 and account
    /// 96.
    /// </summary>
    private void Arrange() {
        int iTop = 24;
        if (_showClient) {
            labelMandatoryClient.Top = iTop;
            comboBoxMandatoryClientExtended.Top = iTop;
            iTop += 24;
        }
        if (_showDegree) {
            labelDegree.Top = iTop;
            _controlAccountControlAccountDegree.Top = iTop;
            iTop += 24;
        }
        if (_showType) {
            labelAccountType.Top = iTop;
            comboBoxAccountTypeExtended.Top = iTop;
            iTop += 24;
        }
        if (_showClass) {
            labelAccountClass.Top = iTop;
            comboBoxAccountClassExtended.Top = iTop;
            iTop += 24;
        }
        // The account is the last row, so no step follows it.
        if (_showAccount) {
            labelAccount.Top = iTop;
            comboBoxAccountExtended.Top = iTop;
        }
    }

    #endregion Arrange

    #region Select

    /// <summary>
    /// The current degree is kept, and type, class and account are cleared.
    /// </summary>
    private void Select(IMandatoryClient client) {
        Select(client, AccountDegree, null, null, null);
    }

    /// <summary>
    /// If the current type already belongs to the requested degree, nothing happens, so type, class
    /// and account stay selected. Otherwise the client is kept and everything below the degree is
    /// reset.
    /// </summary>
    private void Select(AccountDegree degree) {
        if (AccountType == null || AccountType.ToAccountDegree() != degree) {
            Select(MandatoryClient, degree, null, null, null);
        }
    }

    private void Select(IAccountType accountType) {
        // The client and degree are taken from the type itself, so a type from a different client
        // switches the client as well.
        Select(accountType.MandatoryClient, accountType.ToAccountDegree(), accountType, null, null);
    }

    private void Select(AccountClass accountClass) {
        Select(accountClass.MandatoryClient, accountClass.Degree, accountClass.Type, accountClass, null);
    }

    private void Select(IAccount account) {
        Select(account.MandatoryClient, account.Degree, account.Type, account.Class, account);
    }

    /// <summary>
    /// The order of steps is required. Each parent's Changed handler clears the list below it:
    /// client and degree rebuild the types, type rebuilds the classes, class rebuilds the accounts.
    /// So each level must be set after its parent, and a missing item is added just before it is
    /// selected, or the selection would find an empty list. Passing null for a level leaves that
    /// level and every level below it without a selection.
    /// </summary>
    private void Select(IMandatoryClient client, AccountDegree accountDegree, IAccountType accountType, AccountClass accountClass, IAccount account) {
        _locked = true;
        if (client != null && !comboBoxMandatoryClientExtended.Contains(client)) {
            comboBoxMandatoryClientExtended.Add(client);
        }
        comboBoxMandatoryClientExtended.Selected = client;
        // Setting the degree rebuilds the type list, filtered by the new degree, after the client
        // has already rebuilt it.
        _controlAccountControlAccountDegree.Degree = accountDegree;
        if (accountType != null && !comboBoxAccountTypeExtended.Contains(accountType)) {
            comboBoxAccountTypeExtended.Add(accountType);
        }
        comboBoxAccountTypeExtended.Selected = accountType;
        if (accountClass != null && !comboBoxAccountClassExtended.Contains(accountClass)) {
            comboBoxAccountClassExtended.Add(accountClass);
        }
        comboBoxAccountClassExtended.Selected = accountClass;
        if (account != null && !comboBoxAccountExtended.Contains(account)) {
            comboBoxAccountExtended.Add(account);
        }
        comboBoxAccountExtended.Selected = account;
        _locked = false;
    }

    #endregion Select

    #region UpdateAccount

    /// <summary>
    /// The list is cleared first, so accounts of the previous class never remain selectable when no
    /// class is chosen.
    /// </summary>
    private void UpdateAccount() {
        comboBoxAccountExtended.Clear();
        if (AccountClass != null) {
            comboBoxAccountExtended.Add(AccountClass.GetAvailableAccounts());
        }
    }

    #endregion UpdateAccount

    #region UpdateAccountClass

    private void UpdateAccountClass() {
        comboBoxAccountClassExtended.Clear();
        if (AccountType != null) {
            // For the OpenItem degree the classes are added one at a time; for every other degree
            // they are added as one list.
            if (AccountType.ToAccountDegree() != AccountDegree.OpenItem) {
                comboBoxAccountClassExtended.Add(AccountType.GetAvailableAccountClasses());
            }
            else {
                foreach (AccountClass accountClass in AccountType.GetAvailableAccountClasses()) {
                    comboBoxAccountClassExtended.Add(accountClass);
                }
            }
        }
    }

    #endregion UpdateAccountClass

    #region UpdateAccountTypes

    /// <summary>
    /// With no client the list stays empty. Otherwise only types whose degree equals the current
    /// AccountDegree are offered.
    /// </summary>
    private void UpdateAccountTypes() {
        comboBoxAccountTypeExtended.Clear();
        if (MandatoryClient != null) {
            comboBoxAccountTypeExtended.Add(MandatoryClient.GetAvailableAccountTypes().Where(t => t.ToAccountDegree() == AccountDegree));
        }
    }

    #endregion UpdateAccountTypes

    #region UpdateVisibility()

    private void UpdateVisibility() {
        labelMandatoryClient.Visible = _showClient;
        comboBoxMandatoryClientExtended.Visible = _showClient;
        // The client combo box is read-only if either ReadOnly or MandatoryClientReadOnly is set.
        // The other rows follow ReadOnly only.
        comboBoxMandatoryClientExtended.ReadOnly = _readOnly || _readOnlyClient;
        labelDegree.Visible = _showDegree;
        _controlAccountControlAccountDegree.Visible = _showDegree;
        _controlAccountControlAccountDegree.ReadOnly = _readOnly;
        labelAccountType.Visible = _showType;
        comboBoxAccountTypeExtended.Visible = _showType;
        comboBoxAccountTypeExtended.ReadOnly = _readOnly;
        labelAccountClass.Visible = _showClass;
        comboBoxAccountClassExtended.Visible = _showClass;
        comboBoxAccountClassExtended.ReadOnly = _readOnly;
        labelAccount.Visible = _showAccount;
        comboBoxAccountExtended.Visible = _showAccount;
        comboBoxAccountExtended.ReadOnly = _readOnly;

        // The rows are re-stacked after every visibility change, so the remaining rows close the
        // gap left by a hidden one.
        Arrange();
    }

    #endregion UpdateVisibility()

    #endregion private-Methoden
}
