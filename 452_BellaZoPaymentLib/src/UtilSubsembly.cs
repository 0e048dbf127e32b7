using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BellaZo.Payment.Lib.Extensions;
using Subsembly.FinTS;
using Subsembly.FinTS.Forms;
using Subsembly.Sepa;
using Subsembly.Swift;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// The program's own use of the Subsembly libraries: bank accounts, SEPA documents and FinTS
    /// orders made from banking accounts and instructions, statements downloaded by FinTS.
    /// </summary>
    public static class UtilSubsembly
    {
        /// <summary>
        /// The pain versions FinTS orders are written in.
        /// </summary>
        private const SepaWellKnownMessageInfos _FINTS_DIRECT_DEBIT_FORMAT = SepaWellKnownMessageInfos.Pain0082_002_08;

        private const SepaWellKnownMessageInfos _FINTS_REMITTANCE_FORMAT = SepaWellKnownMessageInfos.Pain0012_003_08;

        /// <summary>
        /// Days back from today whose statement a FinTS update downloads.
        /// </summary>
        private const int _STATEMENT_DAYS = 90;

        /// <summary>
        /// A new unique id of an instruction (its SEPA end-to-end reference): 32 characters.
        /// </summary>
        public static string CreateDtaUid()
        {
            return Guid.NewGuid().ToString("N").ToUpperInvariant();
        }

        /// <summary>
        /// The bank's account of a banking account.
        /// </summary>
        public static FinAcct CreateFinAccount(this BankingAccount bankingAccount)
        {
            if (bankingAccount is BankingAccountFinTs finTs)
            {
                return finTs.FinAccount;
            }
            return new FinAcct
            {
                BankCode = bankingAccount.BankCodeNumber,
                AcctNo = bankingAccount.AccountNumber,
                IBAN = bankingAccount.Iban,
                BIC = string.IsNullOrWhiteSpace(bankingAccount.Bic) ? null : bankingAccount.Bic,
                HolderName = bankingAccount.Owner
            };
        }

        /// <summary>
        /// The foreign (DTAZV) credit transfer of an instruction.
        /// </summary>
        public static FinIntRemitt CreateInternationalRemitt(BankingAccount bankingAccount, Instruction instruction)
        {
            return new FinIntRemitt(new SwiftTextLines(instruction.TargetOwner), instruction.TargetIban, instruction.TargetBic, instruction.PayingAmount, "EUR", new SwiftTextLines(instruction.Purpose));
        }

        public static FinOrder CreateSepaDebitOrder(FinSepaOrderBuilder builder, BankingAccountFinTs bankingAccount, Instruction instruction, string creditorId)
        {
            var account = bankingAccount.FinAccount;
            return builder.CreateOrder(account, account.CreateSepaDocumentDirDebit(_FINTS_DIRECT_DEBIT_FORMAT, creditorId, false, instruction));
        }

        /// <summary>
        /// A SEPA credit transfer document (pain.001) for the instructions from the account, one
        /// payment block per requested execution date.
        /// </summary>
        public static SepaDocument CreateSepaDocumentRemitt(SepaWellKnownMessageInfos format, FinAcct account, bool batchBooking, params Instruction[] instructions)
        {
            var document = new SepaDocument(SepaMessageInfo.Create(format));
            foreach (var group in instructions.GroupBy(GetRequestedCollectionDate).OrderBy(g => g.Key))
            {
                var paymentInfo = document.AddPaymentInfo(account.HolderName, account.IBAN, account.BIC, group.Key, batchBooking);
                foreach (var instruction in group)
                {
                    paymentInfo.AddTransaction(new SepaTransaction(instruction.PayingAmount, GetTargetName(instruction), instruction.TargetIban, instruction.TargetBic, instruction.Purpose) { EndToEndId = instruction.Uid });
                }
            }
            return document;
        }

        public static FinOrder CreateSepaRemittOrder(FinSepaOrderBuilder builder, BankingAccountFinTs bankingAccount, Instruction instruction)
        {
            var account = bankingAccount.FinAccount;
            return builder.CreateOrder(account, CreateSepaDocumentRemitt(_FINTS_REMITTANCE_FORMAT, account, false, instruction));
        }

        /// <summary>
        /// Downloads the account's statement of the last days by FinTS and reads its movements.
        /// </summary>
        public static BankMovementsTransferResult GetBankMovements(BankingAccountFinTs bankingAccount)
        {
            var contact = (BankingContactFinTs)bankingAccount.Contact;
            string statement;
            try
            {
                using (var dialog = FinDialog.Open(contact.FinContact))
                {
                    statement = dialog.DownloadStatement(bankingAccount.FinAccount, DateTime.Today.AddDays(-_STATEMENT_DAYS));
                }
            }
            catch (InvalidOperationException exception)
            {
                return new BankMovementsTransferResult(new BankMovement[0], null) { MessageTextError = exception.Message, MessageCaptionError = bankingAccount.ToString() };
            }

            var movements = new List<BankMovement>();
            var reader = new SwiftStatementReader(new SwiftReader(statement, SwiftOptions.None), 940);
            while (reader.State != SwiftStatementReaderState.EOF)
            {
                reader.ReadField();
                if (reader.State == SwiftStatementReaderState.ReadStructuredMessage)
                {
                    var movement = reader.StatementLine.ConvertToBankMovement(bankingAccount);
                    movement.Balance = reader.RunningBalance.DecValue;
                    movements.Add(movement);
                }
            }
            return new BankMovementsTransferResult(movements.ToArray(), new TransferProtocol(statement, bankingAccount, contact));
        }

        /// <summary>
        /// The bank directory file of the FinTS administration.
        /// </summary>
        public static string GetBanksFile()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Banks.xml");
        }

        /// <summary>
        /// The date an instruction is to be executed or collected on: its date, today at the earliest.
        /// </summary>
        public static DateTime GetRequestedCollectionDate(Instruction instruction)
        {
            return instruction.Date.Date < DateTime.Today ? DateTime.Today : instruction.Date.Date;
        }

        /// <summary>
        /// The latest requested date of the instructions.
        /// </summary>
        public static DateTime GetRequestedCollectionDate(Instruction[] instructions)
        {
            return instructions.Select(GetRequestedCollectionDate).DefaultIfEmpty(DateTime.Today).Max();
        }

        /// <summary>
        /// What a FinTS dialog sending orders did, for the transfer protocol.
        /// </summary>
        public static string GetTransferInformation(FinScriptSendOrder script)
        {
            return script.Time.ToString("yyyy-MM-dd HH:mm:ss") + " " + script.Contact + Environment.NewLine + script;
        }

        /// <summary>
        /// Prepares FinTS dialogs. The stand-in bank of this machine needs no set-up; its store file
        /// is found on its own.
        /// </summary>
        public static void InitializeFinDialog()
        {
            FinStandInBank.LoadAll();
        }

        /// <summary>
        /// Whether the instruction can be collected as a SEPA direct debit: a valid target IBAN (and
        /// BIC, where given), a mandate and the client's creditor id.
        /// </summary>
        public static bool UseSepa(Instruction instruction, PaymentSetting paymentSetting)
        {
            return IsSepaTarget(instruction)
                && instruction.Mandate != null
                && paymentSetting != null
                && SepaPaymentInfo.IsValidCreditorSchemeId(paymentSetting.CreditorId);
        }

        /// <summary>
        /// Whether the instruction can be sent as a SEPA credit transfer through the builder: the
        /// bank offers it and the target's IBAN (and BIC, where given) is valid.
        /// </summary>
        public static bool UseSepa(FinSepaSingRemittBuilder builder, Instruction instruction, PaymentSetting paymentSetting)
        {
            return builder.IsSupported && IsSepaTarget(instruction);
        }

        internal static string GetTargetName(Instruction instruction)
        {
            return string.IsNullOrWhiteSpace(instruction.TargetOwner) ? instruction.TargetName : instruction.TargetOwner;
        }

        private static bool IsSepaTarget(Instruction instruction)
        {
            return SepaIBAN.IsValid(instruction.TargetIban)
                && (string.IsNullOrEmpty(instruction.TargetBic) || SepaBIC.IsValid(instruction.TargetBic));
        }
    }
}
