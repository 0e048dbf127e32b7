using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Subsembly.Sepa;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// Builds one domestic DTA (DTAUS) file for a source account: an A record (the sender and the
    /// kind: credit transfers or direct debits), one C record per instruction and the E record
    /// with the control sums; the file is written in Execute. A DTA file holds one kind and one
    /// execution date, so the instructions are grouped by both.
    /// </summary>
    public sealed class DtaBuilder : IDtaBuilder
    {
        private readonly string _directory;
        private readonly List<Instruction> _instructions;

        public DtaBuilder(BankingAccount bankingAccount, IEnumerable<Instruction> instructions, string directory, DateTime executionDate, bool isDirectDebit)
        {
            BankingAccount = bankingAccount;
            _instructions = instructions.ToList();
            _directory = directory;
            ExecutionDate = executionDate;
            IsDirectDebit = isDirectDebit;
            Result = new ExportResult();
            foreach (var instruction in _instructions)
            {
                // The numbers are taken now, so an instruction without German bank details fails
                // before any file is written.
                GetTargetNumbers(instruction);
                Result.Add(new ExportInfo(instruction, executionDate) { State = ExportState.Success });
            }
        }

        public BankingAccount BankingAccount { get; }

        public DateTime DateTransmission { get; private set; }

        public string Description => IsDirectDebit ? "Lastschriften" : "Gutschriften (Überweisungen)";

        public DateTime ExecutionDate { get; }

        public string FileName { get; private set; }

        public bool IsDirectDebit { get; }

        public decimal RecordAmountSum => _instructions.Sum(i => i.PayingAmount);

        public int RecordCount => _instructions.Count;

        public ExportResult Result { get; }

        /// <summary>
        /// The sum of the payees' account numbers, a control sum of the E record.
        /// </summary>
        public long SumAccountNumbers => _instructions.Sum(i => long.Parse(GetTargetNumbers(i).Item2, CultureInfo.InvariantCulture));

        /// <summary>
        /// The sum of the payees' bank codes, a control sum of the E record.
        /// </summary>
        public long SumSortCodes => _instructions.Sum(i => long.Parse(GetTargetNumbers(i).Item1, CultureInfo.InvariantCulture));

        /// <summary>
        /// One builder per kind (credit transfer or direct debit) and execution date (today at the
        /// earliest). An instruction without German bank details fails on its own and is left out.
        /// </summary>
        public static IEnumerable<DtaBuilder> CreateBuildersForGroups(BankingAccount bankingAccount, IEnumerable<Instruction> instructions, string directory)
        {
            var failed = new ExportResult();
            var valid = new List<Instruction>();
            foreach (var instruction in instructions)
            {
                try
                {
                    GetTargetNumbers(instruction);
                    valid.Add(instruction);
                }
                catch (ArgumentException exception)
                {
                    failed.AddFailure(instruction, exception.Message);
                }
            }

            var builders = valid
                .GroupBy(i => new { DirectDebit = i.IsCorrespondentDebit, Date = UtilSubsembly.GetRequestedCollectionDate(i) })
                .OrderBy(g => g.Key.Date)
                .Select(g => new DtaBuilder(bankingAccount, g, directory, g.Key.Date, g.Key.DirectDebit))
                .ToList();
            if (failed.GetFailed().Any())
            {
                if (builders.Any())
                {
                    builders[0].Result.Merge(failed);
                }
                else
                {
                    var empty = new DtaBuilder(bankingAccount, new Instruction[0], directory, DateTime.Today, false);
                    empty.Result.Merge(failed);
                    return new[] { empty };
                }
            }
            return builders;
        }

        /// <summary>
        /// Writes the file (never over another: a second file of the same name gets "(1)", ...).
        /// </summary>
        public void Execute()
        {
            if (_instructions.Any())
            {
                var name = "DTAUS-" + ExecutionDate.ToString("yyyyMMdd") + "-" + (IsDirectDebit ? "LK" : "GK") + "-" + BankingAccount.Iban;
                var dest = Path.Combine(_directory, name);
                var fileName = dest;
                var i = 1;
                while (File.Exists(fileName))
                {
                    fileName = dest + "(" + i++ + ")";
                }
                File.WriteAllBytes(fileName, Encoding.ASCII.GetBytes(CreateRecordA() + string.Concat(_instructions.Select(CreateRecordC)) + CreateRecordE()));
                FileName = fileName;
            }
            DateTransmission = DateTime.Now;
            foreach (var exportInfo in Result.GetPrepared())
            {
                exportInfo.State = ExportState.Transmitted;
                exportInfo.Group = FileName;
            }
        }

        private string CreateRecordA()
        {
            var numbers = GetNumbers(BankingAccount.BankCodeNumber, BankingAccount.AccountNumber, BankingAccount.Iban);
            return "0128"
                   + "A"
                   + (IsDirectDebit ? "LK" : "GK")
                   + Number(numbers.Item1, 8)
                   + Number("0", 8)
                   + Text(BankingAccount.Owner, 27)
                   + DateTime.Today.ToString("ddMMyy")
                   + Text(string.Empty, 4)
                   + Number(numbers.Item2, 10)
                   + Number("0", 10)
                   + Text(string.Empty, 15)
                   + ExecutionDate.ToString("ddMMyyyy")
                   + Text(string.Empty, 24)
                   + "1";
        }

        private string CreateRecordC(Instruction instruction)
        {
            var sender = GetNumbers(BankingAccount.BankCodeNumber, BankingAccount.AccountNumber, BankingAccount.Iban);
            var target = GetTargetNumbers(instruction);
            return "0187"
                   + "C"
                   + Number(sender.Item1, 8)
                   + Number(target.Item1, 8)
                   + Number(target.Item2, 10)
                   + Number("0", 13)
                   + (IsDirectDebit ? "05000" : "51000")
                   + " "
                   + Number("0", 11)
                   + Number(sender.Item1, 8)
                   + Number(sender.Item2, 10)
                   + Number(Cents(instruction.PayingAmount), 11)
                   + Text(string.Empty, 3)
                   + Text(UtilSubsembly.GetTargetName(instruction), 27)
                   + Text(string.Empty, 8)
                   + Text(BankingAccount.Owner, 27)
                   + Text(instruction.Purpose, 27)
                   + "1"
                   + Text(string.Empty, 2)
                   + "00";
        }

        private string CreateRecordE()
        {
            return "0128"
                   + "E"
                   + Text(string.Empty, 5)
                   + Number(RecordCount.ToString(CultureInfo.InvariantCulture), 7)
                   + Number("0", 13)
                   + Number(SumAccountNumbers.ToString(CultureInfo.InvariantCulture), 17)
                   + Number(SumSortCodes.ToString(CultureInfo.InvariantCulture), 17)
                   + Number(Cents(RecordAmountSum), 13)
                   + Text(string.Empty, 51);
        }

        private static string Cents(decimal amount)
        {
            return decimal.Round(amount * 100m).ToString("0", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Bank code and account number, given or taken from a German IBAN.
        /// </summary>
        private static Tuple<string, string> GetNumbers(string bankCode, string accountNumber, string iban)
        {
            bankCode = string.IsNullOrWhiteSpace(bankCode) ? SepaIBAN.GetGermanBankCode(iban) : bankCode.Trim();
            accountNumber = string.IsNullOrWhiteSpace(accountNumber) ? SepaIBAN.GetGermanAcctNo(iban) : accountNumber.Trim();
            if (string.IsNullOrEmpty(bankCode) || bankCode.Length > 8 || !bankCode.All(char.IsDigit)
                || string.IsNullOrEmpty(accountNumber) || accountNumber.Length > 10 || !accountNumber.All(char.IsDigit))
            {
                throw new ArgumentException("Für " + iban + " sind keine deutsche Bankleitzahl und Kontonummer bekannt.");
            }
            return Tuple.Create(bankCode, accountNumber);
        }

        private static Tuple<string, string> GetTargetNumbers(Instruction instruction)
        {
            return GetNumbers(instruction.TargetBankCodeNumber, instruction.TargetAccountNumber, instruction.TargetIban);
        }

        private static string Number(string value, int length)
        {
            return value.PadLeft(length, '0');
        }

        /// <summary>
        /// A text field: upper case in the DTA character set, umlauts written out, cut or filled
        /// with blanks to its length.
        /// </summary>
        private static string Text(string value, int length)
        {
            var text = new StringBuilder();
            foreach (var c in (value ?? string.Empty).ToUpperInvariant())
            {
                if (c == 'Ä') text.Append("AE");
                else if (c == 'Ö') text.Append("OE");
                else if (c == 'Ü') text.Append("UE");
                else if (c == 'ß') text.Append("SS");
                else text.Append((c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || " .,&-+*%/$".IndexOf(c) >= 0 ? c : ' ');
            }
            var result = text.ToString();
            return result.Length > length ? result.Substring(0, length) : result.PadRight(length);
        }
    }
}
