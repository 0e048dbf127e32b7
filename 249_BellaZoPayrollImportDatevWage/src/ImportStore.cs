/*
 * Holds the state of one wage-data import: the client, the path of an import file that existed at
 * construction, the raw lines, their translated book-stack rows, the protocol, the result objects
 * and the processing flags. Both constructors check their inputs before anything is stored. The
 * three-argument constructor chains to the two-argument one, so the client and file checks and
 * Initialize run before the format is checked and assigned. The raw lines and book-stack rows
 * start as empty arrays rather than null, and each store gets its own cancellation source.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payroll.ImportDatevWage
{
    public class ImportStore
    {

        /// <summary>
        /// Because the chained constructor runs first, a null client or a bad file path is reported
        /// before a null format is.
        /// </summary>
        public ImportStore(IDatevFormat datevFormat, IMandatoryClient mandatoryClient, string importFile)
            : this(mandatoryClient, importFile)
        {
            if (datevFormat == null) { throw new ArgumentNullException("datevFormat"); }

            DatevFormat = datevFormat;
        }

        public ImportStore(IMandatoryClient mandatoryClient, string importFile)
        {
            if (mandatoryClient == null) { throw new ArgumentNullException("mandatoryClient"); }

            Validate(importFile);

            Initialize(mandatoryClient, importFile);
        }

        public IEnumerable<IIORowDatevBookStack> BookStackData { get; set; }

        public CancellationTokenSource CancellationTokenSource { get; private set; }

        public IDatevFormat DatevFormat { get; private set; }

        public string ImportFile { get; private set; }

        public bool IsPayrollProcessingRunning { get; set; }

        public bool IsPreProcessingRunning { get; set; }

        public IMandatoryClient MandatoryClient { get; private set; }

        public IIOProtocol Protocol { get; set; }

        public IEnumerable<string> RawImportData { get; set; }

        public string RawImportDataAsString { get { return RawImportData.Concat(Environment.NewLine); } }

        public ResultPayrollBuilder ResultPayrollBuilder { get; set; }

        public ResultPayrollImportProcessor ResultPayrollImportProcessor { get; set; }

        public ResultValidationDatevWageImportData ResultValidationDatevWageImportData { get; set; }

        /// <summary>
        /// Called only after Validate has passed, so ImportFile always holds a non-blank path that
        /// existed at that moment.
        /// </summary>
        private void Initialize(IMandatoryClient mandatoryClient, string importFile)
        {
            MandatoryClient = mandatoryClient;
            ImportFile = importFile;

            RawImportData = new string[0];
            BookStackData = new IIORowDatevBookStack[0];

            CancellationTokenSource = new CancellationTokenSource();
        }

        /// <summary>
        /// Checks the path only at construction; the file can still vanish or change before it is
        /// read.
        /// </summary>
        private static void Validate(string importFile)
        {
            if (string.IsNullOrWhiteSpace(importFile)) { throw new ArgumentException("string.IsNullOrWhiteSpace(importFile)"); }
            // File.Exists also returns false for a directory or a path the process cannot access,
            // so those are rejected here too.
            if (!System.IO.File.Exists(importFile)) { throw new ArgumentException("! File.Exists(importFile)"); }
        }
    }
}
