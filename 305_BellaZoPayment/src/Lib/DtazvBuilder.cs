/*
 * Builds a DTAZV foreign-payment file from payment instructions and writes it to disk. On
 * construction a FinDtaBuilder is opened with a Q record, then each instruction is validated and
 * appended as a T record. Execute closes the file with a Z record, writes the bytes under a unique
 * name and marks the prepared export entries as transmitted. CreateBuildersForGroups makes one
 * builder per execution date and source, and the record count and amount total come straight from
 * the FinDtaBuilder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using Subsembly.FinTS;
using Subsembly.Sepa;
using Subsembly.Swift;

namespace BellaZo.Payment.Lib
{
    public class DtazvBuilder:IDtaBuilder
    {
        /// <summary>
        /// Static, so every builder in the process shares it: each CreateBuilder call writes the
        /// current value into the Q record and then increments it, starting from 0.
        /// </summary>
        private static int _laufendeNummer;
        private readonly BankingAccount _bankClient;
        private readonly FinDtaBuilder _builder;
        private readonly DateTime _date;
        private readonly string _directory;

        /// <summary>
        /// The first invalid instruction throws ArgumentException out of the constructor. Each
        /// accepted instruction gets an ExportInfo in state Success, which Execute later picks up.
        /// </summary>
        public DtazvBuilder( BankingAccount bankingAccount, IEnumerable<Instruction> instructions, string directory, DateTime date )
        {
            _directory = directory;
            _date = date;
            _bankClient = bankingAccount;
            _builder = CreateBuilder( _bankClient, date );
            Result = new ExportResult();

            foreach(Instruction inst in instructions)
            {
                AddInstruction( _builder, inst, _date );
                Result.Add( new ExportInfo( inst, date ) { State = ExportState.Success } );
            }
        }

        public DtazvBuilder( BankingAccountDta bankingAccount, IEnumerable<InstructionOrder> transmissions )
        {
            var instructions = transmissions.Select(t=>t.Instruction).ToList();
            // Single throws InvalidOperationException if the orders are empty or have more than
            // one creation time or note, so all orders must belong to one file.
            DateTransmission = transmissions.Select(t=>t.TimeCreation).Distinct().Single();
            _date            = DateTransmission;
            FileName         = transmissions.Select(t => t.Note).Distinct().Single();
            _bankClient      = bankingAccount;
            _builder         = CreateBuilder(_bankClient, DateTransmission);
            foreach(Instruction inst in instructions)
            {
                // Here each instruction keeps its own date for its T record, while the Q record
                // uses the common creation time.
                AddInstruction( _builder, inst, inst.Date );
            }
        }

        public BankingAccount BankClient
        {
            get
            {
                return _bankClient;
            }
        }
        public DateTime ExecutionDate
        {
            get
            {
                return _date;
            }
        }
        public ExportResult Result { get; private set; }
        public DateTime DateTransmission { get; private set; }
        public string Description
        {
            get { return "EU-Standardüberweisung"; }
        }

        public string FileName { get; private set; }
        public decimal RecordAmountSum
        {
            get { return _builder.TotalValue; }
        }
        public int RecordCount
        {
            get { return _builder.TotalCount; }
        }

        /// <summary>
        /// Future-dated instructions get their own group only when divide is true, and everything
        /// else is due today. Example: with divide true and dates yesterday, today and in two days,
        /// there are two date groups, today and in two days, and each is split by Source. The query
        /// is lazy, so each enumeration constructs new builders and advances _laufendeNummer again.
        /// </summary>
        public static IEnumerable<DtazvBuilder> CreateBuildersForGroups( BankingAccount bankingAccount, IEnumerable<Instruction> instructions, string directory, bool divide )
        {
            return from g in
                       instructions.GroupBy(i=>i.Date > DateTime.Today & divide ? i.Date : DateTime.Today)
                       .OrderBy(g=>g.Key)
                   from groupWithSameDateAndBank in g.GroupBy(i=>i.Source)
                   select new DtazvBuilder( bankingAccount, groupWithSameDateAndBank, directory, g.Key );
        }

        /// <summary>
        /// Appends the Z record and writes the file, then sets DateTransmission to the current time
        /// and tags each prepared export entry with the written path, so it is meant to run once.
        /// </summary>
        public void Execute()
        {
            FileName = WriteToDisk(_builder, _directory, _bankClient, _date);
            DateTransmission = DateTime.Now;
            foreach(var exportInfo in Result.GetPrepared())
            {
                exportInfo.State = ExportState.Transmitted;
                exportInfo.Group = FileName;
            }
        }

        private void AddInstruction(FinDtaBuilder builder, Instruction instruction, DateTime date)
        {
            // The checks run in this order: owner, BIC present, BIC valid, IBAN present, IBAN
            // valid. The first failure throws, and nothing is appended for that instruction.
            if(string.IsNullOrWhiteSpace(instruction.TargetOwner))
            {
                // Übertragung des Kontoinhabers ist optional, im DtazvBuilder/swift-Translator aber Pflicht,
                // sodass eine Exception geworfen werden muss.
                throw new ArgumentException( "Für die Zahlungsanweisung " + instruction + " ist kein Zahlungsempfänger angegeben.");
            }
            if(string.IsNullOrWhiteSpace(instruction.TargetBic))
            {
                throw new ArgumentException( "Für die Zahlungsanweisung " + instruction + " ist kein BIC angegeben." );
            }
            if(!SepaBIC.IsValid( instruction.TargetBic ))
            {
                throw new ArgumentException( "Für die Zahlungsanweisung " + instruction + " ist ein fehlerhafte BIC ("
                                             + instruction.TargetBic + ") angegeben." );
            }
            if(string.IsNullOrWhiteSpace(instruction.TargetIban))
            {
                throw new ArgumentException( "Für die Zahlungsanweisung " + instruction + " ist keine IBAN angegeben." );
            }
            if(!SepaIBAN.IsValid( instruction.TargetIban ))
            {
                throw new ArgumentException( "Für die Zahlungsanweisung " + instruction + " ist eine fehlerhafte IBAN ("
                                             + instruction.TargetIban + ") angegeben." );
            }

            FinIntRemitt remittance = UtilSubsembly.CreateInternationalRemitt(_bankClient, instruction);
            builder.AppendRecordT( remittance, date );
        }

        private static FinDtaBuilder CreateBuilder( BankingAccount bankingAccount, DateTime date )
        {
            var        account      = UtilSubsembly.CreateFinAccount( bankingAccount );
            FinDtaBuilder dtaBuilder = new FinDtaBuilder( 1, DateTime.Now.Year, false );

            SwiftTextLines instructionOwner = new SwiftTextLines( bankingAccount.Owner );
            // The Q record carries today as creation date, the current sequence number and the
            // requested execution date.
            dtaBuilder.AppendRecordQ( account, instructionOwner, DateTime.Today, _laufendeNummer, date );
            _laufendeNummer++;

            return dtaBuilder;
        }

        private static string GetNameForNewDtaFile( DateTime date, BankingAccount bankClient, string directory )
        {
            var name = "DTAZV-" + date.ToString( "yyyyMMdd" ) + "-" + bankClient.Iban;
            var dest = directory + Path.DirectorySeparatorChar + name;
            var filename = dest;
            var i = 1;
            // Appends (1), (2) and so on until the name is free; if the base name and (1) both
            // exist, the result ends in (2).
            while(File.Exists( filename ))
            {
                filename = dest + "(" + (i++) + ")";
            }

            return filename;
        }

        /// <summary>
        /// The Z record must be appended before ToBytes so the trailer is in the written bytes; the
        /// full path is returned.
        /// </summary>
        private static string WriteToDisk( FinDtaBuilder builder, string directory, BankingAccount bankClient, DateTime date )
        {
            // Z-Record anfügen
            builder.AppendRecordZ();

            // Bytes holen
            byte[] bytes = builder.ToBytes();

            // Filenamen holen
            var filename = GetNameForNewDtaFile( date, bankClient, directory );

            // Datei schreiben
            File.WriteAllBytes( filename, bytes );

            return filename;
        }
    }
}
