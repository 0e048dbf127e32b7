/*
 * Maps bank movements to database parameters and back, on top of the generic plugin model for
 * BankMovement. ObjectToInsertParams flattens a movement into 17 positional values, and
 * RowToObject rebuilds it from columns 1 to 17 in the same field order. The list of purpose lines
 * is stored in one column: it is folded into a single separated string on write and split back on
 * read.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

using BellaZo.Base.Lib;
using BellaZo.Payment.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.ModelBankMovement.Properties;

namespace BellaZo.Payment.ModelBankMovement
{
  public class PluginModelBankMovement : PluginModel <BankMovement>
  {
    /// <summary>
    /// Cap on the folded purpose string. It is applied both inside FoldPurposeLines and again when
    /// the insert parameters are built.
    /// </summary>
    private const int   _MAX_PURPOSE_LENGTH_SUPPORTED_BY_DB = 404;
    /// <summary>
    /// Line feed followed by carriage return. Folding and unfolding must use this same
    /// two-character sequence for the lines to round-trip.
    /// </summary>
    private const string _PURPOSE_LINE_SEPARATOR            = "\n\r";

    #region Constructor
    /// <summary>
    /// Default constructor
    /// </summary>
    public PluginModelBankMovement()
    {
      Config   = Resources.Config;
      AutoLoad = true;
    }
    #endregion

    #region OverridedMethods
    protected override object[] ObjectToInsertParams(BankMovement bankMovement)
    {
      var purposeLines = FoldPurposeLines(bankMovement);
      // The position of each value matters: RowToObject reads the columns back in this same order,
      // starting at index 1 for Account and ending at 17 for Balance.
      return new object[] {bankMovement.Account,
                           bankMovement.EntryDate,
                           bankMovement.ValueDate,
                           bankMovement.SortCode,
                           bankMovement.BankAccountNumber,
                           bankMovement.CorrespondentSortCode,
                           bankMovement.CorrespondentBankAccountNumber,
                           bankMovement.CorrespondentName.LeftMax (255),
                           bankMovement.PrimaNotaNumber,
                           bankMovement.TransactionType,
                           bankMovement.Amount,
                           bankMovement.Currency,
                           purposeLines.LeftMax(_MAX_PURPOSE_LENGTH_SUPPORTED_BY_DB),
                           bankMovement.EndToEndId,
                           bankMovement.Mandate,
                           bankMovement.Creditor,
                           bankMovement.Balance};
    }

    protected override BankMovement RowToObject()
    {
      var  bankMovementAccount           = Read <IMainAccount>  ( 1);
      var  entryDate                     = ReadDateTime         ( 2);
      var  valueDate                     = ReadDateTime         ( 3);
      var  sortCode                      = ReadString           ( 4);
      var  bankAccountNumber             = ReadString           ( 5);
      var  correspondentSortCode         = ReadString           ( 6);
      var  correspondentBankAccountNumber= ReadString           ( 7);
      var  correspondentName             = ReadString           ( 8);
      var  primaNotaNumber               = ReadString           ( 9);
      var  transactionType               = ReadString           (10);
      var  amount                        = ReadDecimal          (11);
      var  currency                      = ReadString           (12);
      // Column 13 holds the folded purpose text, which is split back into separate lines here.
      var  purposeLines                  = UnfoldPurposeLines   (ReadString(13));
      var  endToEndId                    = ReadString           (14);
      var  mandate                       = ReadString           (15);
      var  creditor                      = ReadString           (16);
      var  balance                       = ReadDecimal          (17);

      // The constructor takes its arguments in a different order from the columns (dates come
      // after currency), so match them by name. Balance is set through the initializer rather than
      // the constructor.
      return new BankMovement (bankMovementAccount, sortCode, bankAccountNumber, correspondentSortCode, correspondentBankAccountNumber, correspondentName, primaNotaNumber, transactionType, amount, currency,
                               entryDate, valueDate, endToEndId, mandate, creditor, purposeLines) {Balance = balance};
    }
    #endregion

    #region Helpers
    /// <summary>
    /// Joins all purpose lines into a single string, separated by the purpose line separator,
    /// and cuts it to the length supported by the database.
    /// </summary>
    private static string FoldPurposeLines (BankMovement bankMovement)
    {
      // Because the seed is empty, the result always starts with a separator. For example,
      // ["A","B"] gives "\n\rA\n\rB".
      var purposeLines = bankMovement.PurposeLines.Aggregate (string.Empty, (s1, s2) => s1 + _PURPOSE_LINE_SEPARATOR + s2);
      // Strips that leading separator, giving "A\n\rB". Because it trims characters rather than
      // the whole sequence, any leading empty lines or line breaks at the start of the first line
      // are removed too.
      purposeLines = purposeLines.TrimStart (_PURPOSE_LINE_SEPARATOR.ToCharArray());
      if (purposeLines.Length > _MAX_PURPOSE_LENGTH_SUPPORTED_BY_DB)
        purposeLines = purposeLines.Substring (0, _MAX_PURPOSE_LENGTH_SUPPORTED_BY_DB);
      return       purposeLines;
    }

    /// <summary>
    /// Creates a purpose lines array out of the folded purpose column.
    /// </summary>
    private static string[] UnfoldPurposeLines (string foldedPurposeLines)
    {
      // With StringSplitOptions.None, empty lines are kept, and an empty column yields a
      // one-element array holding "".
      return  foldedPurposeLines.Split (new []{_PURPOSE_LINE_SEPARATOR}, StringSplitOptions.None);
    }
    #endregion
  }
}
