namespace BellaZo.Payment.Management
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Base.BookLib;
    using Base.Lib;
    using Connectors.Lib;
    using Payment.Lib;
    using MelnoFen.Lib;

    /// <summary>
    /// Beschreibt eine Gruppe von Zahlungsanweisungen ("Jedem Mandanten sein Konto")
    /// </summary>
    public sealed class InstructionGroup
    {
        // Objekterzeugung

        public InstructionGroup(IMainAccount mainAccount, IMainAccount source, BankContact target)
        {
            // existieren
            Condition.ArgumentIsNotNull(mainAccount, nameof(mainAccount));
            // Offsetting requires open item management on the common main account.
            Condition.ArgumentIs(mainAccount, a => a.UseOpenItems, "mainAccounts", string.Empty);
            Condition.ArgumentIsNotNull(source, nameof(source));
            Condition.ArgumentIsNotNull(target, nameof(target));

            MainAccount = mainAccount;
            Source = source;
            Target = target;
        }

        // Properties

        /// <summary>
        /// die eingerechneten ClearingRows
        /// </summary>
        private readonly List<RowArgsBalance> _rowArgs = new List<RowArgsBalance>();


        /// <summary>
        /// gibt an, ob diese Gruppe einen Lastschrift-Zahlauftrag enthält
        /// </summary>
        public bool ContainsDirectDebit => _rowArgs.Any(r => (r.Paying > 0 && r.Mandate != null));

        /// <summary>
        /// Die einbezogenen Zahlungsanweisungen
        /// </summary>
        public IEnumerable<Instruction> Instructions => _rowArgs.Select(r => r.Instruction);

        /// <summary>
        /// gibt an, ob alle Paddings in den ClearingRows akzeptiert werden können;
        /// </summary>
        public bool IsAcceptable => !this.JoiningIsNescessary || this.JoiningIsPossible;

        /// <summary>
        /// gibt an, ob zum Ausgleich eine gesonderte Verkettung der ZahlAufträge zum Ausgleich erforderlich ist.
        /// </summary>
        private bool JoiningIsNescessary => _rowArgs.Any(r => (r.Paying > 0 && r.Mandate == null));

        /// <summary>
        /// gibt an, ob die Verkettung beim Ausgleich erforderlich ist UND möglich!.
        /// </summary>
        public bool JoiningIsNescessaryAndPossible => this.JoiningIsNescessary && this.JoiningIsPossible;

        /// <summary>
        /// gibt an, ob der Ausgleich möglich ist.
        /// </summary>
        private bool JoiningIsPossible => _rowArgs.Sum(i => i.Paying) < 0;

        /// <summary>
        /// Das gemeinsame Konto auf das verrechnet/umgebucht wird
        /// </summary>
        public IMainAccount MainAccount { get; }

        /// <summary>
        /// Summe der Zahlbeträge
        /// </summary>
        public decimal Paying => _rowArgs.Sum(r => r.Paying);

        /// <summary>
        /// das Verwendungszweck-Memo für den Ausgleich.
        /// Es werden alle Verwendungszwecke der beteiligten Anweisungen zusammengemischt.
        /// </summary>
        public string Purpose => Instructions.Select(i => i.Purpose ?? i.ToString()).Distinct().Concat(" ");

        /// <summary>
        /// Ein Text, der beschreibt, warum das Datenpaket NICHT verbucht werden kann,
        /// wenn IsAcceptable==false.
        /// </summary>
        public string ReasonInacceptable => IsAcceptable ? string.Empty : string.Format(Properties.Resources.ReasonMissingMandateAndJoiningImpossible, this.MainAccount);

        /// <summary>
        /// Das Hauptkonto des Mandanten
        /// </summary>
        public IMainAccount Source { get; }

        /// <summary>
        /// informiert über das Bankkonto des Empfängers
        /// </summary>
        public BankContact Target { get; }

        /// <summary>
        /// Zeilendaten einrechnen
        /// </summary>
        /// <param name="args">die ClearingArgs</param>
        public void Add(RowArgsBalance args)
        {
            // existieren
            Condition.ArgumentIsNotNull(args, nameof(args));
            // The main account and source are compared by reference, while the target is compared
            // with Equals, so equal bank contacts from different objects are still accepted.
            Condition.ArgumentIs(args, r => r.MainAccount == this.MainAccount, nameof(args), "Falsches Hauptkonto");
            Condition.ArgumentIs(args, r => r.Target.Equals(this.Target), nameof(args), "Falsche Korrespondenzbankverbindung");
            Condition.ArgumentIs(args, r => r.Source == this.Source, nameof(args), "Falsche Mandantenbankverbindung");
            // The duplicate check uses List.Contains and therefore the row's equality, so each row
            // is counted in the sums at most once.
            Condition.ArgumentIs(args, r => !this._rowArgs.Contains(r), nameof(args), "Objekt wurde bereits hinzugefügt");

            _rowArgs.Add(args);
        }

        /// <summary>
        /// mehrere Zeilendaten einrechnen
        /// </summary>
        /// <param name="args">die ClearingArgs</param>
        public void AddRange(IEnumerable<RowArgsBalance> args)
        {
            // existieren
            Condition.ArgumentIsNotNull(args, nameof(args));
            // Duplicates inside the sequence are rejected before any row is added. A row that is
            // already in the group still fails in Add, but only after the earlier rows have been
            // added.
            Condition.ArgumentIs(args, r => r.Distinct().Count() == r.Count(), nameof(args), "Auflistung enthält Duplikate.");

            foreach (RowArgsBalance b in args)
            {
                this.Add(b);
            }
        }
    }

    /// <summary>
    /// Beschreibt die Verkettung von Zahlungsanweisungen
    /// </summary>
    public class InstructionJoin
    {
        // Felder

        /// <summary>
        /// die verketteten Zahlungsanweisungen
        /// </summary>
        private readonly List<Instruction> _instructions = new List<Instruction>();

        // Objekterzeugung

        /// <summary>
        /// Initialisiert ein neues Objekt InstructionJoin.
        /// </summary>
        /// <param name="accountingUnit">die Buchungseinheit</param>
        /// <param name="documentNumberType">die Nummernart für die Belege</param>
        /// <param name="userCreation">der Anlegende</param>
        /// <param name="group">die Gruppe der Zahlungsanweisungen</param>
        public InstructionJoin(IAccountingUnit accountingUnit, IDocumentType documentNumberType, User userCreation, InstructionGroup group)
        {
            // existieren
            Condition.ArgumentIsNotNull(accountingUnit, nameof(accountingUnit));
            Condition.ArgumentIsNotNull(documentNumberType, nameof(documentNumberType));
            Condition.ArgumentIsNotNull(userCreation, nameof(userCreation));
            Condition.ArgumentIsNotNull(group, nameof(group));
            Condition.ArgumentIs(group, g => g.Instructions.Any(), nameof(group), "Keine Zahlungsanweisungen");

            // The clearing circle must be built first, because CreateJoiningInstruction reads
            // OpenItem and the instruction list that CreateJoiningCircle fills.
            this.CreateJoiningCircle(accountingUnit, documentNumberType, userCreation, group);
            CreateJoiningInstruction(group.Purpose);
        }

        // Properties

        /// <summary>
        /// die verketteten Zahlungsanweisungen
        /// </summary>
        public IEnumerable<Instruction> JoinedInstructions => this._instructions.AsReadOnly();

        /// <summary>
        /// der Beleg, der den Ausgleich bzw. die Verkettung vornimmt
        /// </summary>
        public AccountingCircle JoiningCircle { get; private set; }

        /// <summary>
        /// die neue Zahlungsanweisung aus der Verkettung
        /// </summary>
        public Instruction JoiningInstruction { get; private set; }

        /// <summary>
        /// der delegierende Merkposten
        /// </summary>
        public IOpenItemAccount OpenItem { get; private set; }

        // Methoden

        /// <summary>
        /// erstellt den nichtbuchenden Ausgleichbeleg
        /// </summary>
        /// <param name="accountingUnit">die Buchungseinheit</param>
        /// <param name="documentNumberType">die Nummernart für die Belege</param>
        /// <param name="userCreation">der Anlegende</param>
        /// <param name="instructionGroup">die Konto für die Verrechnung</param>
        private void CreateJoiningCircle(IAccountingUnit accountingUnit, IDocumentType documentNumberType, User userCreation, InstructionGroup instructionGroup)
        {
            var builder = new ClearOpenItemsAccountingCircleBuilder(accountingUnit, documentNumberType, null, userCreation, instructionGroup.MainAccount, null);
            this._instructions.AddRange(instructionGroup.Instructions);

            // Instructions with a zero paying are still listed in JoinedInstructions, but they
            // contribute no balance to the clearing document.
            foreach (Instruction instruction in this._instructions.Where(i => i.Paying != 0))
            {
                IOpenItemAccount openItem = instruction.OpenItem;
                IAccount[] accounts;
                // When a mandate exists, the balance covers both the open item and the mandate
                // account; otherwise it covers only the open item.
                if (instruction.Mandate != null)
                {
                    accounts = new IAccount[] { openItem, instruction.Mandate };
                }
                else
                {
                    accounts = new IOpenItemAccount[] { openItem };
                }

                // The balance spans the full date range, so only the single part added below
                // determines its amount.
                var balance = new SimpleBalance(accountingUnit, null, DateTime.MinValue, DateTime.MaxValue,
                    accounts.Select(a => new AccountOption(a)).ToList(),
                    TransactionDataEnum.RealData);
                balance.Add(new SimpleBalance.Part(instruction.Paying, accountingUnit, instruction.Paying, instruction.Date, instruction.Date, false, false));

                builder.Add(openItem, balance);
            }

            // The delegating open item must be created before DelegatingOpenItem is read and
            // before the clearing circle is taken. The memo is cut to at most 100 characters.
            builder.CreateDelegatingOpenItem(string.Empty, instructionGroup.Purpose.LeftMax(100), string.Empty, DateTime.Today);
            this.OpenItem = builder.DelegatingOpenItem;
            this.JoiningCircle = builder.GetClearingAccountingCircle(DateTime.Today, DateTime.Today, "Autom. Verrechnung", "Automatische Verrechnung");
        }

        /// <summary>
        /// erzeugt eine neue Zahlungsanweisung
        /// </summary>
        /// <param name="purpose">der Verwendungszwck für die neue Anweisung</param>
        private void CreateJoiningInstruction(string purpose)
        {
            // The joined instruction takes the earliest date of all joined instructions, so
            // nothing is paid later than its earliest part would have been.
            DateTime date = this._instructions.Min(i => i.Date);
            // Clearing and paying amounts are plain sums. For example, payings of 120 and -200
            // give a joined paying of -80.
            decimal clearing = this._instructions.Sum(i => i.Clearing);
            decimal paying = this._instructions.Sum(i => i.Paying);
            // First() cannot throw here because the constructor requires at least one instruction,
            // and InstructionGroup.Add only accepts rows with the group's target and source.
            BankContact target = this._instructions.First().Target;
            IMainAccount source = this._instructions.First().Source;

            // The new instruction points at the delegating open item, so OpenItem must be set
            // before this call. It has no mandate, and its purpose is the merged purpose of the
            // group.
            this.JoiningInstruction = new Instruction(this.OpenItem, null, date, clearing, paying, target, source, UtilSubsembly.CreateDtaUid(), false) { Purpose = purpose };
        }
    }
}
