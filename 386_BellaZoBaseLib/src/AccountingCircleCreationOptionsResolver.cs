/*
 * Creates a new accounting circle, either from an existing circle or from a template, guided by
 * creation options. Creation happens in two steps. First the circle is built with accounting unit,
 * assessment, document type, creation user, optional cancellation link and accounting hint. Then
 * an AccountingCircleData with dates, document number, text and memo is added to it. When copying
 * an existing circle, each value comes from the options if set there and from the source
 * otherwise. From a template, assessment, document type and all data values come from the options
 * alone.
 */
using BellaZo.MelnoFen.Lib;
using System;

namespace BellaZo.Base.Lib
{
    public static class AccountingCircleCreationOptionsResolver
    {
        public static AccountingCircle CreateAccountingCircle(AccountingCircle source, AccountingCircleCreationOptions options)
        {
            Condition.ArgumentIsNotNull(source, "source");
            Condition.ArgumentIsNotNull(options, "options");

            // Assessment and document type fall back to the source circle's values when the
            // options leave them null.
            var destination = CreateAccountingCircle(source.DefaultAccountingUnit, GetAssessment(source, options), GetDocumentNumberType(source, options), source.Id, options);
            destination.Add(CreateAccountingCircleData(destination, source, options));

            return destination;
        }

        public static AccountingCircle CreateAccountingCircle(TemplateAccountingCircle source, AccountingCircleCreationOptions options)
        {
            Condition.ArgumentIsNotNull(source, "source");
            Condition.ArgumentIsNotNull(options, "options");

            // Unlike the circle overload, assessment and document type are taken from the options
            // with no fallback to the template.
            var destination = CreateAccountingCircle(source.DefaulAccountingUnit, options.Assessment, options.DocumentType, source.Id, options);
            destination.Add(CreateAccountingCircleData(destination, source, options));

            return destination;
        }

        private static AccountingCircle CreateAccountingCircle(IAccountingUnit accountingUnit, Assessment assessment, IDocumentType documentType, int sourceId, AccountingCircleCreationOptions options)
        {
            var returnValue = new AccountingCircle(accountingUnit, assessment, documentType, options.UserCreation);

            // Only with EnforceCancellation is the new circle linked to the source's Id as the
            // booking it cancels.
            if (options.EnforceCancellation)
            {
                returnValue.IdCanceled = sourceId;
            }

            returnValue.AccountingHint = options.AccountingHint;
            return returnValue;
        }

        public static AccountingCircleData CreateAccountingCircleData(AccountingCircle newAccountingCircle, AccountingCircle source, AccountingCircleCreationOptions options)
        {
            return new AccountingCircleData(
                GetAccountingDate(source.AccountingDate, options),
                GetDocumentDate(source, options),
                GetDocumentNumber(source, options),
                GetText(source, options),
                GetMemo(source, options),
                options.UserCreation);
        }

        public static AccountingCircleData CreateAccountingCircleData(AccountingCircle newAccountingCircle, TemplateAccountingCircle source, AccountingCircleCreationOptions options)
        {
            return new AccountingCircleData(
                options.AccountingDate,
                options.DocumentDate,
                options.DocumentNumber,
                options.Text,
                options.Memo,
                options.UserCreation);
        }

        /// <summary>
        /// DateTime.MinValue counts as unset. A set option date is reduced to its date part by
        /// .Date, while the source date is taken unchanged.
        /// </summary>
        private static DateTime GetAccountingDate(DateTime accountingDate, AccountingCircleCreationOptions options)
        {
            return options.AccountingDate > DateTime.MinValue ? options.AccountingDate.Date : accountingDate;
        }

        private static Assessment GetAssessment(AccountingCircle accountingCircle, AccountingCircleCreationOptions options)
        {
            return options.Assessment.IsNotNull() ? options.Assessment : accountingCircle.Assessment;
        }

        private static DateTime GetDocumentDate(AccountingCircle source, AccountingCircleCreationOptions options)
        {
            return options.DocumentDate > DateTime.MinValue ? options.DocumentDate.Date : source.DocumentDate;
        }

        private static string GetDocumentNumber(AccountingCircle accountingCircle, AccountingCircleCreationOptions options)
        {
            // An empty or null option keeps the source's document number, so options cannot clear
            // it.
            return string.IsNullOrEmpty(options.DocumentNumber) ? accountingCircle.DocumentNumber : options.DocumentNumber;
        }

        private static IDocumentType GetDocumentNumberType(AccountingCircle source, AccountingCircleCreationOptions options)
        {
            return options.DocumentType.IsNotNull() ? options.DocumentType : source.DocumentType;
        }

        private static string GetMemo(AccountingCircle accountingCircle, AccountingCircleCreationOptions options)
        {
            // Decided by HasMemo rather than by testing Memo for emptiness as text and number are,
            // so the memo follows that flag.
            return options.HasMemo ? options.Memo : accountingCircle.Memo;
        }

        private static string GetText(AccountingCircle accountingCircle, AccountingCircleCreationOptions options)
        {
            // An empty or null option keeps the source text.
            return string.IsNullOrEmpty(options.Text) ? accountingCircle.Text : options.Text;
        }
    }
}
