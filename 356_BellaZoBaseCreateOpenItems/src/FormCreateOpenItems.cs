/*
 * A dialog collects an open item's number, name, description, amount, terms start date, and debit
 * and credit terms strings. Every field change re-runs UpdateCanAccept, which allows acceptance
 * only when all checks pass. The amount is parsed through AccountingUnit only when its box
 * validates, so AccountingUnit must be assigned before the user leaves that box.
 */
using System;
using System.Windows.Forms;

using BellaZo.Base.CreateOpenItems.Properties;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;


namespace BellaZo.Base.CreateOpenItems
{
  #region Type FormCreateOpenItems

  public partial class FormCreateOpenItems: FormDialog
  {
    #region Construction

    public FormCreateOpenItems()
    {
      InitializeComponent();

      #region Event handling (Changes)

      // One shared handler lets every field's change event re-run the same acceptance check.
      EventHandler updateCanAccept = delegate
      {
        UpdateCanAccept();
      };

      _controlNumberNameDescription.Changed += updateCanAccept;

      // Typing here does not change _amount, so the check sees the last validated amount until the
      // box validates again.
      _textBoxAmount.TextChanged           += updateCanAccept;
      _dateTimePickerTermsStart.ValueChanged += updateCanAccept;
      _textBoxTermsDebit.TextChanged       += updateCanAccept;
      _textBoxTermsCredit.TextChanged      += updateCanAccept;

      #endregion
    }

    #endregion


    #region Dispose control

    // overridden:

    protected override void Dispose(
      bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();

      base.Dispose(disposing);
    }

    #endregion


    #region Task status

    protected override void UpdateCanAccept()
    {
      // The checks run in order and report only the first failure. Example: with a name entered
      // and no amount validated yet, Amount is 0 and the status asks for the amount.
      if (!_controlNumberNameDescription.IsSufficient())
        CanNotAccept(Resources.StatusEnterNumberAndName);
      else if (Amount == 0.0M)
        CanNotAccept(Resources.StatusEnterAmount);
      else if (!TermOfPaymentParser.IsValidTermString(_textBoxTermsDebit.Text))
        CanNotAccept(Resources.StatusEnterDebitTerms);
      else if (!TermOfPaymentParser.IsValidTermString(_textBoxTermsCredit.Text))
        CanNotAccept(Resources.StatusEnterCreditTerms);
      else
        CanAccept(Resources.StatusReady);
    }

    #endregion


    #region Entry fields

    /// <summary>
    /// Starts at 0 and is written only by TryParse in the amount box's Validating handler,
    /// including when the parse fails.
    /// </summary>
    private decimal _amount;


    public IAccountingUnit AccountingUnit { get; set; }

    public decimal Amount { get => _amount; }

    public string OpenItemDescription
    {
      get => _controlNumberNameDescription.DisplayDescription;

      set => _controlNumberNameDescription.DisplayDescription = value;
    }

    public string OpenItemName
    {
      get => _controlNumberNameDescription.DisplayName;

      set => _controlNumberNameDescription.DisplayName = value;
    }

    public string OpenItemNumber
    {
      get => _controlNumberNameDescription.DisplayNumber;

      set => _controlNumberNameDescription.DisplayNumber = value;
    }

    public string TermsCredit
    {
      get => _textBoxTermsCredit.Text;

      set => _textBoxTermsCredit.Text = value;
    }

    public string TermsDebit
    {
      get => _textBoxTermsDebit.Text;

      set => _textBoxTermsDebit.Text = value;
    }

    public DateTime TermsStart
    {
      // The time of day is dropped, so only the calendar date is returned.
      get => _dateTimePickerTermsStart.Value.Date;

      set => _dateTimePickerTermsStart.Value = value;
    }

    #endregion


    #region Entry field (amount)

    private void _textBoxAmount_Validating(
      object                   sender,
      System.ComponentModel.CancelEventArgs e)
    {
      // Cancelling keeps focus in the amount box until the text parses.
      e.Cancel = !AccountingUnit.TryParse(_textBoxAmount.Text, true, out _amount);

      // Writing the formatted text raises TextChanged only when it differs, so UpdateCanAccept is
      // also called directly with the new _amount.
      if (!e.Cancel)
      {
        _textBoxAmount.Text = AccountingUnit.ToString(_amount);
        UpdateCanAccept();
      }
    }

    #endregion
  }

  #endregion
}
