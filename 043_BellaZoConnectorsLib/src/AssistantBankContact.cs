/*
 * Keeps a bank contact's IBAN, bank code, account number, bank name, BIC and owner consistent
 * during editing. An IBAN edit derives the bank code and account number from it. A bank code edit
 * looks up the bank name and BIC and rebuilds the IBAN, and a number edit rebuilds the IBAN.
 * Setters that raise PropertyChanged come back into Complete through the base class, so
 * _derivingFromIban keeps the bank code and number taken from an IBAN from rebuilding that same
 * IBAN. Lookups use the GermanBank table and Subsembly.Sepa.
 */
using BellaZo.MelnoFen.Lib;
using BellaZo.Connectors.Lib.Classes.Validators;
using Subsembly.Sepa;

namespace BellaZo.Connectors.Lib
{

    public sealed class AssistantBankContact : Assistant<ViewModelBankContact>
    {
        /// <summary>
        /// True only while the bank code and number are being taken from the IBAN.
        /// </summary>
        private bool _derivingFromIban;
        protected override void Complete(ViewModelBankContact viewModel, string changedPropertyName)
        {
            switch (changedPropertyName)
            {
                case nameof(ViewModelBankContact.Iban):
                    TrimIban(viewModel);
                    _derivingFromIban = true;
                    // The finally block resets the flag even if a derivation throws, so later
                    // edits of the bank code or number can still rebuild the IBAN.
                    try
                    {
                        TrySetBankCodeNumberFromIban(viewModel);
                        TrySetNumberFromIban(viewModel);
                    }
                    finally
                    {
                        _derivingFromIban = false;
                    }
                    break;
                case nameof(ViewModelBankContact.BankCodeNumber):
                    TrimBankCodeNumber(viewModel);
                    TrySetNameFromBankCodeNumber(viewModel);
                    TrySetBicFromBankCodeNumber(viewModel);
                    if (!_derivingFromIban) TrySetIban(viewModel);
                    break;
                case nameof(ViewModelBankContact.Number):
                    TrimNumber(viewModel);
                    if (!_derivingFromIban) TrySetIban(viewModel);
                    break;
            }

            // The owner is filled in after any change except an edit of the owner itself, so a
            // user who blanks the owner is not overridden at once.
            if (changedPropertyName != nameof(ViewModelBankContact.Owner))
            {
                TrySetOwner(viewModel);
            }
        }

        /// <summary>
        /// The full pass fills only blank fields, so values the user entered are never replaced
        /// here.
        /// </summary>
        public override void Complete(ViewModelBankContact viewModel)
        {
            if (string.IsNullOrWhiteSpace(viewModel.Iban))
                TrySetIban(viewModel);

            if (string.IsNullOrWhiteSpace(viewModel.Bank) && !string.IsNullOrWhiteSpace(viewModel.BankCodeNumber))
                TrySetNameFromBankCodeNumber(viewModel);

            if (string.IsNullOrWhiteSpace(viewModel.Bic) && !string.IsNullOrWhiteSpace(viewModel.BankCodeNumber))
                TrySetBicFromBankCodeNumber(viewModel);
        }

        private static void TrimIban(ViewModelBankContact viewModel)
        {
            // Strips surrounding and inner spaces, turning "AB12 3456" into "AB123456".
            viewModel.Iban = viewModel.Iban.Trim().Replace(" ", "");
        }
        
        private static void TrimBankCodeNumber(ViewModelBankContact viewModel)
        {
            viewModel.BankCodeNumber = viewModel.BankCodeNumber.Trim().Replace(" ", "");
        }

        private static void TrimNumber(ViewModelBankContact viewModel)
        {
            viewModel.Number = viewModel.Number.Trim().Replace(" ", "");
        }

        private static void TrySetBankCodeNumberFromIban(ViewModelBankContact viewModel)
        {
            // An invalid IBAN leaves the bank code alone, unless the IBAN is blank, in which case
            // the bank code is cleared as well.
            if (!new ValidatorIban().IsValid(viewModel.Iban))
            {
                if (string.IsNullOrWhiteSpace(viewModel.Iban))
                {
                    viewModel.BankCodeNumber = string.Empty;
                }
                return;
            }

            var bankCode = SepaIBAN.GetGermanBankCode(viewModel.Iban);
            if (!bankCode.IsNull())
            {
                viewModel.BankCodeNumber = bankCode;
            }
        }

        private static void TrySetNumberFromIban(ViewModelBankContact viewModel)
        {
            if (!new ValidatorIban().IsValid(viewModel.Iban))
            {
                if (string.IsNullOrWhiteSpace(viewModel.Iban))
                {
                    viewModel.Number = string.Empty;
                }
                return;
            }

            // A German IBAN has 22 characters; a shorter one that starts with DE is not used to
            // set the account number.
            if (SepaIBAN.GetCountryCode(viewModel.Iban) == "DE" && viewModel.Iban.Length < 22)
            {
                return;
            }

            var number = SepaIBAN.GetGermanAcctNo(viewModel.Iban);
            if (!number.IsNull())
            {
                viewModel.Number = number;
            }
        }

        private static void TrySetBicFromBankCodeNumber(ViewModelBankContact viewModel)
        {
            var bic = GermanBank.GetBicByBankCodeNumber(viewModel.BankCodeNumber);
            // The BIC is replaced only when the lookup finds a non-blank value, so unknown codes
            // keep whatever BIC was entered.
            if (!string.IsNullOrWhiteSpace(bic))
            {
                viewModel.Bic = bic;
            }
        }

        private static void TrySetIban(ViewModelBankContact viewModel)
        {
            // An IBAN is built only when both parts are present, the number passes
            // ValidatorAccountNumber and the bank code appears in the GermanBank table.
            if (viewModel.BankCodeNumber.IsNullOrWhiteSpace() || viewModel.Number.IsNullOrWhiteSpace()) return;
            if (!new ValidatorAccountNumber().IsValid(viewModel.Number))
            {
                return;
            }

            if (!GermanBank.IsKnownBankCodeNumber(viewModel.BankCodeNumber))
            {
                return;
            }

            viewModel.Iban = Iban.CreateIban(viewModel.BankCodeNumber, viewModel.Number);
        }

        private static void TrySetNameFromBankCodeNumber(ViewModelBankContact viewModel)
        {
            var name = GermanBank.GetBankNameByBankCodeNumber(viewModel.BankCodeNumber);
            // Only a non-null name from the lookup replaces the current bank name.
            if (name != null)
            {
                viewModel.Bank = name;
            }
        }

        private static void TrySetOwner(ViewModelBankContact viewModel)
        {
            // The owner candidate is the view model two Parent steps up, used only if it is a
            // ViewModelContact and the owner is still blank.
            var contact = viewModel.GetIfNotNull(v => v.Parent).GetIfNotNull(v => v.Parent) as ViewModelContact;
            if (string.IsNullOrWhiteSpace(viewModel.Owner) && contact != null)
            {
                viewModel.Owner = contact.DisplayName;
            }
        }
    }
}
