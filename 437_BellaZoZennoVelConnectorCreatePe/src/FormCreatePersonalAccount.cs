/*
 * Collects the data for a new personal account: mandatory client and account type from the
 * navigator, an account class, number, name, description, a term-of-payment template, and a
 * contact edited in the hosted WPF control through ViewModelContact. Every relevant input change
 * calls UpdateCanAccept, which checks the inputs in a fixed order and reports the first failure as
 * status. Choosing an account type reloads the account classes, and choosing a class proposes the
 * next free number unless the user typed a different one. The account name is split into surname
 * and forename by the name-assignment preference and copied into the contact while the contact
 * still holds the earlier copied value; leaving the name field lists existing accounts with
 * matching names as possible duplicates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Connectors.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.ZennoVel.ConnectorCreatePersonalAccount
{
public partial class FormCreatePersonalAccount : FormDialog, ICustomFormatter
  {
    /// <summary>
    /// Selects how an individual's name is split: "0", "1" and "2" pick a rule in GetSurname and
    /// GetForename; any other value, including the initial empty string, leaves the whole name as
    /// surname and an empty forename.
    /// </summary>
    private string _individualNameAssignment = string.Empty;
    /// <summary>
    /// Surname (individual) or whole name (organisation) last copied from the account name, so a
    /// contact name still equal to it counts as automatically filled and may be overwritten.
    /// </summary>
    private string _oldName;
    /// <summary>
    /// Number last proposed by SuggestNumber; while the number field still equals it, the user has
    /// not replaced it and a new class may propose another.
    /// </summary>
    private string _suggestedNumber = string.Empty;

    /// <summary>
    /// Creates a new form.
    /// </summary>
    public FormCreatePersonalAccount()
    {
      InitializeComponent();

      // The cast assumes every account type is an IMainAccountType; only open-item types that are
      // not managed are offered.
      _controlNavigator.PredicateAccountType = t => ((IMainAccountType) t).OpenItem && !t.IsManaged;
      _controlNavigator.AccountTypeChanged += ControlNavigator_AccountTypeChanged;
      _comboBoxAccountClass.SelectedChanged += ComboBoxAccountClass_SelectedChanged;
      _controlNumberNameDescription.Changed += ControlNumberNameDescription_Changed;
      _textBoxTermOfPaymentTemplate.TextChanged += TextBoxTermOfPaymentTemplate_TextChanged;
      _controlNumberNameDescription.Leave += ControlNumberNameDescription_Leave;

      ViewModelContact = new ViewModelContact
      {
        IsEditable = true,
        CanSwitchIsEditable = false,
        ComplexStyle = false
      };
      ViewModelContact.PropertyChanged += ViewModelContact_PropertyChanged;
      // Edits made in the WPF control go to this view model and come back through
      // ViewModelContact_PropertyChanged.
      _wpfControlContact.DataContext = ViewModelContact;

      // The duplicate list's ColumnFormats "fId", "fNumber", "fName" and "fDescription" are
      // resolved by Format below.
      _controlPossibleDuplicates.Formatter = this;
    }

    public AccountClass PersonalAccountAccountClass
    {
      get => (AccountClass) _comboBoxAccountClass.Selected;
      set => _comboBoxAccountClass.Selected = value;
    }

    public IMainAccountType PersonalAccountAccountType
    {
      get => (IMainAccountType) _controlNavigator.AccountType;
      set => _controlNavigator.AccountType = value;
    }

    public string PersonalAccountDescription => _controlNumberNameDescription.DisplayDescription;

    public IMandatoryClient PersonalAccountMandatoryClient
    {
      get => _controlNavigator.MandatoryClient;
      set => _controlNavigator.MandatoryClient = value;
    }

    public string PersonalAccountName => _controlNumberNameDescription.DisplayName;

    public string PersonalAccountNumber
    {
      get => _controlNumberNameDescription.DisplayNumber;
      set => _controlNumberNameDescription.DisplayNumber = value;
    }

    public string PersonalAccountTermOfPaymentTemplate => _textBoxTermOfPaymentTemplate.Text;

    public ViewModelContact ViewModelContact { get; }

    /// <summary>
    /// Adds the given contacts to the contact view model.
    /// </summary>
    /// <param name="contacts">A <see cref="IEnumerable{T}"/>
    /// of <see cref="Contact"/>.</param>
    public void Add(IEnumerable<Contact> contacts)
    {
      ViewModelContact.Add(contacts);
    }

    /// <summary>
    /// Returns the account field named by the format code; an unknown code or an argument that is
    /// not an IAccount yields an empty string.
    /// </summary>
    public string Format(string format, object arg, IFormatProvider formatProvider)
    {
      if (arg is IAccount account)
        switch (format)
        {
          case "fId":
            return account.Id.ToString();
          case "fNumber":
            return account.Number;
          case "fName":
            return account.Name;
          case "fDescription":
            return account.Description;
        }

      return string.Empty;
    }

    /// <summary>
    /// The stored assignment affects every later name split, including the surname and forename
    /// copied into the contact.
    /// </summary>
    public void SetPreferences(ContactType contactType, string individualNameAssignment)
    {
      if (contactType == ContactType.Individual)
        ViewModelContact.Main.IsIndividual = true;
      else
        ViewModelContact.Main.IsOrganisation = true;
      _individualNameAssignment = individualNameAssignment;
    }

    /// <summary>
    /// Without an account type there are no accounts to compare against; when matches exist the
    /// user is warned first, then the list is filled.
    /// </summary>
    private void CheckPossibleDuplicates()
    {
      if (PersonalAccountAccountType == null)
        return;

      var accounts = (ViewModelContact.Main.IsIndividual
        ? GetPossibleDuplicatesContactTypeIndividual()
        : GetPossibleDuplicatesContactTypeOrganisation()).ToArray();
      if (accounts.Any())
      {
        _ = MessageBox.Show(Properties.Resources.MessageTextCheckPossibleDuplicates, Properties.Resources.MessageCaption,
          MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        ShowFormPossibleDuplicates(accounts);
      }
    }

    /// <summary>
    /// Moving focus from the name to OK or Cancel skips the check so no message box interrupts
    /// accepting or closing the dialog.
    /// </summary>
    private void ControlNumberNameDescription_Leave(object sender, EventArgs e)
    {
      var activeControl = ActiveControl;
      if (activeControl != _buttonCancel && activeControl != _buttonOK)
        CheckPossibleDuplicates();
    }

    /// <summary>
    /// An account matches when its name contains both parts as case-sensitive substrings; an empty
    /// forename matches every name, so then the surname alone decides.
    /// </summary>
    private IEnumerable<IAccount> GetPossibleDuplicatesContactTypeIndividual()
    {
      var surname = GetSurname(PersonalAccountName);
      if (surname.IsNullOrWhiteSpace())
        return Enumerable.Empty<IAccount>();

      var forename = GetForename(PersonalAccountName);
      return PersonalAccountAccountType.GetAvailableAccounts().Where(a =>
        a.Name.Contains(surname) &&
        a.Name.Contains(forename));
    }

    /// <summary>
    /// An organisation matches when an existing account name contains the whole entered name.
    /// </summary>
    private IEnumerable<IAccount> GetPossibleDuplicatesContactTypeOrganisation()
    {
      return PersonalAccountName.IsNullOrWhiteSpace()
        ? Enumerable.Empty<IAccount>()
        : PersonalAccountAccountType.GetAvailableAccounts().Where(a => a.Name.Contains(PersonalAccountName));
    }

    private void ShowFormPossibleDuplicates(IEnumerable<IAccount> accounts)
    {
      _controlPossibleDuplicates.Clear();
      _controlPossibleDuplicates.AddRange(accounts);
    }

    /// <summary>
    /// Checks run cheapest first and stop at the first failure; the number-conflict message is
    /// formatted with the entered number and the account that already uses it.
    /// </summary>
    protected override void UpdateCanAccept()
    {
      if (PersonalAccountMandatoryClient == null)
      {
        CanNotAccept(Properties.Resources.StatusMissingMandatoryClient);
        return;
      }

      if (PersonalAccountAccountType == null)
      {
        CanNotAccept(Properties.Resources.StatusMissingAccountType);
        return;
      }

      if (PersonalAccountAccountClass == null)
      {
        CanNotAccept(Properties.Resources.StatusMissingAccountClass);
        return;
      }

      if (string.IsNullOrWhiteSpace(PersonalAccountNumber))
      {
        CanNotAccept(Properties.Resources.StatusMissingNumber);
        return;
      }

      if (_controlNavigator.AccountType.HasAvailableAccountWithNumber(PersonalAccountNumber))
      {
        var account = PersonalAccountAccountType.GetAvailableAccountByNumber(PersonalAccountNumber);
        CanNotAccept(string.Format(Properties.Resources.StatusNumberConflict, PersonalAccountNumber, account));
        return;
      }

      if (string.IsNullOrWhiteSpace(PersonalAccountName))
      {
        CanNotAccept(Properties.Resources.StatusMissingName);
        return;
      }

      if (
        !TermOfPaymentParser.IsValidTermString(PersonalAccountTermOfPaymentTemplate))
      {
        CanNotAccept(Properties.Resources.StatusCorruptTermOfPaymentTemplate);
        return;
      }

      if (!ViewModelContact.IsSavable)
      {
        CanNotAccept(Properties.Resources.StatusInvalidContactData);
        return;
      }

      CanAccept(Properties.Resources.StatusReadyToCreate);
    }

    private void ComboBoxAccountClass_SelectedChanged(object sender, EventArgs e)
    {
      SuggestNumber();
      UpdateCanAccept();
    }

    private void ControlNavigator_AccountTypeChanged(object sender, EventArgs e)
    {
      UpdateAccountClasses();
      UpdateCanAccept();
    }

    /// <summary>
    /// The contact must be updated before _oldName is refreshed: comparing against the new name
    /// would stop the contact from following later edits.
    /// </summary>
    private void ControlNumberNameDescription_Changed(object sender, EventArgs e)
    {
      UpdateCanAccept();
      UpdateViewModelNameWhenEmptyOrOld();
      UpdateOldName();
    }

    private void UpdateOldName()
    {
      _oldName = ViewModelContact.Main.IsIndividual
        ? GetSurname(_controlNumberNameDescription.DisplayName)
        : _controlNumberNameDescription.DisplayName;
    }

    private void TextBoxTermOfPaymentTemplate_TextChanged(object sender, EventArgs e)
    {
      UpdateCanAccept();
    }

    private void ViewModelContact_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(ViewModelContact.IsSavable))
        UpdateCanAccept();
      else if (e.PropertyName == "ContactType") ProcessContactTypeChanged();
    }

    /// <summary>
    /// Here _oldName is recomputed first, so it reflects the new contact type before the contact
    /// name is compared with it.
    /// </summary>
    private void ProcessContactTypeChanged()
    {
      UpdateOldName();
      UpdateViewModelNameWhenEmptyOrOld();
    }

    #region Data sources

    [AddData(AddDataEnum.Range)]
    public void AddRange(IEnumerable<IMandatoryClient> mandatoryClients)
    {
      _controlNavigator.Add(mandatoryClients);
    }

    #endregion

    #region Logic

    #region Suggestion

    /// <summary>
    /// Updates the number, if the current number is a <see cref="_suggestedNumber"/> or if the control field is empty.
    /// </summary>
    private void SuggestNumber()
    {
      // Example: the user picked a class and got "10001"; switching class while the field still
      // reads "10001" proposes the new class's next number, but a typed "12345" is kept.
      if (_suggestedNumber == PersonalAccountNumber || string.IsNullOrWhiteSpace(PersonalAccountNumber))
        if (PersonalAccountAccountClass != null)
        {
          _suggestedNumber = PersonalAccountAccountClass.GetAvailableAccounts().NextNumber();
          PersonalAccountNumber = _suggestedNumber;
        }
    }

    #endregion Suggestion

    private void UpdateAccountClasses()
    {
      _comboBoxAccountClass.Clear();
      if (PersonalAccountAccountType != null)
        _comboBoxAccountClass
          .Add(PersonalAccountAccountType.GetAvailableAccountClasses());
    }

    #region Name logic

    /// <summary>
    /// "0" splits at commas, "2" at '#', any other value at spaces.
    /// </summary>
    private char[] GetSplitSeparators()
    {
      if (ViewModelContact.Main.IsOrganisation)
        return new char[0];

      var splitSeparators = new[] {' '};

      if (_individualNameAssignment == "0")
        splitSeparators = new[] {','};
      else if (_individualNameAssignment == "2")
        splitSeparators = new[] {'#'};

      return splitSeparators;
    }

    private string GetSurname(string name)
    {
      if (name.IsNullOrWhiteSpace())
        return string.Empty;

      var splitSeparators = GetSplitSeparators();
      var nameParts = name.Split(splitSeparators);

      // Example with "0": "Berg, Anna" gives surname "Berg"; with "1": "Anna Maria Berg" gives
      // "Berg"; with "2": "Anna#Berg" gives "Berg".
      if (nameParts.AreMultiple())
      {
        if (_individualNameAssignment == "0")
          return nameParts[0];

        if (_individualNameAssignment == "1")
          return nameParts.Last();

        if (_individualNameAssignment == "2") return nameParts.Last();
      }

      return name;
    }

    private string GetForename(string name)
    {
      if (name.IsNullOrWhiteSpace())
        return string.Empty;

      var splitSeparators = GetSplitSeparators();
      var nameParts = name.Split(splitSeparators);

      if (nameParts.AreMultiple())
      {
        // Remaining parts are joined without separators and leading spaces trimmed, so "Berg,
        // Anna" gives "Anna".
        if (_individualNameAssignment == "0")
          return nameParts.Skip(1).Aggregate("", (result, next) => result + next).TrimStart(' ');

        if (_individualNameAssignment == "1")
        {
          var last = nameParts.Last();
          // Takes parts up to the first one equal to the last part and joins them with spaces:
          // "Anna Maria Berg" gives "Anna Maria".
          return nameParts.TakeWhile(p => p != last).Aggregate("", (result, next) => result + " " + next)
            .TrimStart(' ');
        }

        if (_individualNameAssignment == "2") return nameParts.First();
      }

      return string.Empty;
    }

    private void UpdateViewModelNameWhenEmptyOrOld()
    {
      // Surname and forename are overwritten together only while the surname is empty or still the
      // copied value; the return skips the organisation branch.
      if (ViewModelContact.Main.IsIndividual)
        if (string.IsNullOrWhiteSpace(ViewModelContact.Main.Surname) || ViewModelContact.Main.Surname == _oldName)
        {
          ViewModelContact.Main.Surname = GetSurname(PersonalAccountName);
          ViewModelContact.Main.Forename = GetForename(PersonalAccountName);
          return;
        }

      // The organisation name receives the whole account name unless the user has changed it from
      // the copied value.
      if (ViewModelContact.Main.IsOrganisation)
        if (string.IsNullOrWhiteSpace(ViewModelContact.Main.Name) || ViewModelContact.Main.Name == _oldName)
          ViewModelContact.Main.Name = PersonalAccountName;
    }

    #endregion

    #endregion
  }
}
