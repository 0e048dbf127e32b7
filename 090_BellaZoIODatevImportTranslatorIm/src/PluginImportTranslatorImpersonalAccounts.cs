/*
 * Translates one buffered DATEV import row of the impersonal-accounts format into an account row
 * carrying an account number, a name and the mandatory client. TranslateCurrentRow walks the
 * format's field mappings, reads each mapped IO field, truncates over-long values and keeps only
 * the account number and account name. The row is filled and given its account class mappings only
 * when an account number was parsed. Otherwise the row is returned with just its row number.
 */
using MelnoFen.Kernel.Interfaces;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.ImportTranslatorImpersonalAccounts
{
    // ---------------------------------------------------------------
    // Public class : PluginImportTranslatorImpersonalAccounts
    // ---------------------------------------------------------------
    /// <summary>
    /// Translator for import lines with a datev impersonal account information into interface.
    /// </summary>
    public sealed class PluginImportTranslatorImpersonalAccounts : PluginImportTranslator<IIORowDatevImpersonalAccount>, IPluginImportTranslatorImpersonalAccounts
    {
       // ---------------------------------------------------------------
        #region InitializeFormatTypeSpecific() : void
        // ---------------------------------------------------------------
        protected override void InitializeFormatTypeSpecific() 
                { }
        #endregion InitializeFormatTypeSpecific() : void
        // ---------------------------------------------------------------


        // ---------------------------------------------------------------
        #region TranslateCurrentRow() : IIORowDatevImpersonalAccount
        // ---------------------------------------------------------------
        /// <summary>
        /// Translates the current row from the buffer (table) in one account number information.
        /// </summary>
        /// <returns>Interface to import account number information.</returns>
        protected override IIORowDatevImpersonalAccount TranslateCurrentRow()
        {
            // Any format other than impersonal accounts is rejected with a DatevIOException before
            // any field is read.
            if (this.Format.DatevFormatSpecification.FormatType != FormatType.ImpersonalAccounts)
            {
                throw new DatevIOException();
            }

            // The result is built first so that every early return still yields a row object, just
            // without account data.
            IORowDatevImpersonalAccount result = new IORowDatevImpersonalAccount((uint)RowNumber);

            int accountNumber = -1;
            

            bool accountNumberFound = false;

            string accountName = string.Empty;
            

            // Mapping positions are one-based, so a mapping at position 1 reads IO field index 0.
            foreach (IDatevFormatFieldMapping mapping in this.Format.GetAvailableFieldMappings())
            {
                // IO-Field position and import-string value.
                var valueString = GetIOFieldString((byte)(mapping.Position - 1)); 

                if (string.IsNullOrEmpty(valueString)) /* Check if required */
                {
                    if (mapping.DatevFieldSpecification.IsRequired)
                    {
                        // A missing required field stops the loop at once, so fields already read
                        // are discarded and the row stays unset.
                        return result;
                    }

                    // An empty optional field keeps its default: the name stays empty and the
                    // account number stays unparsed.
                    continue;
                }

                if (valueString.Length > mapping.DatevFieldSpecification.MaxLength) /* Check length */
                {
                    // Over-long values are cut, not rejected; for example, a 50-character name
                    // with MaxLength 40 keeps its first 40 characters.
                    valueString = valueString.LeftMax((int)mapping.DatevFieldSpecification.MaxLength);
                }

                switch (mapping.DatevFieldSpecification.DatevField)
                {
                    case DatevField.AccountNumber:
                        // The flag reflects the last AccountNumber mapping read, so a later failed
                        // parse clears an earlier success.
                        accountNumberFound = TryGetRawAccountNumber(valueString, out accountNumber);
                        break;
                    case DatevField.ImpersonalAccountName:
                        accountName = valueString;
                        break;
                    default:
                        break;
                }
            }

            // Without a parsed account number, the name is ignored and no account class mappings
            // are assigned.
            if (accountNumberFound)
            {
                result.Set(new DatevAccountNumber(accountNumber), accountName, MandatoryClient);
                AssignAccountClassAccountMappings(result);
            }

            return result;
        }
        #endregion TranslateCurrentRow() : IIORowDatevImpersonalAccount
        // ---------------------------------------------------------------
    }
}
