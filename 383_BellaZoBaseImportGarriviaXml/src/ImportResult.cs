/*
 * Carries the outcome of one import. ImportData holds the invoice header values and positions,
 * each kept both as raw text and as parsed values, plus an error log. ImportResult links each
 * position to an AccountingCircle and records whether the import succeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;

namespace BellaZo.Base.ImportGarriviaXml
{
    internal class ImportResult
    {
        /// <summary>
        /// InvoicePosition does not override Equals or GetHashCode, so keys compare by reference,
        /// and two positions with identical field values still get separate entries.
        /// </summary>
        internal Dictionary<InvoicePosition, AccountingCircle> PositionsToCircles = new Dictionary<InvoicePosition, AccountingCircle>();
        internal ImportData ImportData = new ImportData();

        public bool SuccessfulDone { get; set; }

        /// <summary>
        /// Projects the dictionary values again on every enumeration, so it shows later additions;
        /// order follows dictionary enumeration, which is not guaranteed.
        /// </summary>
        internal IEnumerable<AccountingCircle> AccountingCircles => PositionsToCircles.Select(pair => pair.Value);
    }

    internal class ImportData
    {
        internal DateTime InvoiceDate = DateTime.MinValue;
        internal string InvoiceId = string.Empty;
        internal string InvoiceNumber = string.Empty;
        internal string InvoiceDateAsString = string.Empty;
        internal string CustomerNumber = string.Empty;
        internal string AmountGrossTotalAsString = string.Empty;
        internal string AmountSalesTaxTotalAsString = string.Empty;
        internal decimal AmountGrossTotal;
        internal decimal AmountSalesTaxTotal;
        /// <summary>
        /// CountOfPositions is a separate field, and this class does not keep it in step with
        /// InvoicePositions.Count.
        /// </summary>
        internal int CountOfPositions;
        internal List<InvoicePosition> InvoicePositions = new List<InvoicePosition>();
        private readonly System.Text.StringBuilder _errors = new System.Text.StringBuilder();
        /// <summary>
        /// Returns every logged message, each followed by a line break, and an empty string if
        /// nothing was logged.
        /// </summary>
        internal string Errors => _errors.ToString();

        internal void LogError(string error)
        {
            _errors.AppendLine(error);
        }
    }

    internal class InvoicePosition
    {
        internal string AccountInformation = string.Empty;
        internal string AccountingText = string.Empty;
        internal string InvoiceId = string.Empty;
        internal string DriveId = string.Empty;
        internal string ClearingType = string.Empty;
        internal string PositionType = string.Empty;
        internal string AmountGrossAsString = string.Empty;
        internal string SalesTaxAsString = string.Empty;
        internal string CommentCustomer = string.Empty;
        internal string Text1 = string.Empty;
        internal string Text2 = string.Empty;
        internal string Text3 = string.Empty;
        internal decimal AmountGross;
        internal decimal AmountSalesTax;
    }
}
