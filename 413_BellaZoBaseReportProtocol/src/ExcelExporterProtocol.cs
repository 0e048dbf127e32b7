/*
 * Produces the header rows and worksheet caption for an Excel export of accounting-circle report
 * data, taking every value from the report parameter held by the base exporter. GetHeaderDetails
 * builds an ordered list of label/value pairs with labels from resource strings. Each private
 * helper builds one pair, and the optional ones are called only when their filter is set.
 * Worksheet captions come from the parameter's Header text rather than from the per-account data.
 */
using BellaZo.Base.Lib;
using BellaZo.Base.ReportsLib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using P = BellaZo.Base.Lib.Properties;

namespace BellaZo.Base.ReportProtocol
{
    public class ExcelExporterProtocol : ExcelExporterAccountingCircle
    {
        public ExcelExporterProtocol(IAccountingUnit defaultAccountingUnit, ReportParameterAccountingCircle parameter) : base(defaultAccountingUnit, parameter)
        {
        }

        /// <summary>
        /// The assessment pair always comes first and the date-basis pair always last; the filters
        /// in between appear only when set. With only an account chosen, for example, the list is
        /// assessment, account, the GetHeaderDetailsSecondPart entries, then the date basis.
        /// </summary>
        protected override IEnumerable<Tuple<string, string>> GetHeaderDetails()
        {
            List<Tuple<string, string>> result = new List<Tuple<string, string>>()
            {
                GetHeaderDetailAssessment(this.ReportParameter.Assessment)
            };

            // This Undefined check must stay ahead of the call, because
            // GetHeaderDetailAccountDegree throws for that value.
            if (this.ReportParameter.AccountDegree != AccountDegree.Undefined)
            {
                result.Add(GetHeaderDetailAccountDegree());
            }

            // Each null check here protects a helper that reads the same property without checking
            // it.
            if (this.ReportParameter.AccountType != null)
            {
                result.Add(GetHeaderDetailAccountType());
            }

            if (this.ReportParameter.Account != null)
            {
                result.Add(GetHeaderDetailAccount());
            }

            if (this.ReportParameter.ExplicitAccountingUnit != null)
            {
                result.Add(GetHeaderDetailAccountingUnit(this.ReportParameter.ExplicitAccountingUnit, this.ReportParameter.Quantified));
            }

            if (this.ReportParameter.UserCreation != null)
            {
                result.Add(GetHeaderDetailUserCreation());
            }

            result.AddRange(GetHeaderDetailsSecondPart());

            // This pair is added unconditionally, so a date type outside the three handled cases
            // throws here and no header list is returned.
            result.Add(GetHeaderDetailReportPeriodBase());

            return result;
        }

        /// <summary>
        /// The data tuple is ignored, so every worksheet gets the same caption.
        /// </summary>
        protected override string GetWorksheetCaption(Tuple<IAccount, FullBalance, IEnumerable<AccountingRowAccount>> data)
        {
            return this.ReportParameter.Header;
        }

        private Tuple<string, string> GetHeaderDetailAccount()
        {
            return new Tuple<string, string>(P.Resources.DisplayNameAccount, this.ReportParameter.Account.ToString());
        }

        private Tuple<string, string> GetHeaderDetailAccountDegree()
        {
            // Each case pairs the same label with a different value text. The default throws for
            // Undefined and also for any other value not listed.
            switch (this.ReportParameter.AccountDegree)

            {
                case AccountDegree.Double:
                    return new Tuple<string, string>(P.Resources.DisplayNameAccountDegree, P.Resources.DisplayNameAccountDegreeDouble);

                case AccountDegree.Internal:
                    return new Tuple<string, string>(P.Resources.DisplayNameAccountDegree, P.Resources.DisplayNameAccountDegreeInternal);

                case AccountDegree.OpenItem:
                    return new Tuple<string, string>(P.Resources.DisplayNameAccountDegree, P.Resources.DisplayNameAccountDegreeOpenItem);

                default:
                    throw new InvalidOperationException("AccountDegree.Undefined");
            }
        }

        private Tuple<string, string> GetHeaderDetailAccountType()
        {
            return new Tuple<string, string>(P.Resources.DisplayNameAccountType, this.ReportParameter.AccountType.ToString());
        }

        private Tuple<string, string> GetHeaderDetailReportPeriodBase()
        {
            switch (this.ReportParameter.AccountingCircleDateType)
            {
                case AccountingCircle.DateEnum.CreationDate:
                    return new Tuple<string, string>(P.Resources.DsiplayNameAccountingCircleDateType, P.Resources.DisplayNameDateCreation);

                case AccountingCircle.DateEnum.AccountingDate:
                    return new Tuple<string, string>(P.Resources.DsiplayNameAccountingCircleDateType, P.Resources.DisplayNameAccountingDate);

                case AccountingCircle.DateEnum.DocumentDate:
                    return new Tuple<string, string>(P.Resources.DsiplayNameAccountingCircleDateType, P.Resources.DisplayNameDocumentDate);

                default:
                    throw new InvalidOperationException("AccountingCircle.DateEnum");
            }
        }

        private Tuple<string, string> GetHeaderDetailUserCreation()
        {
            // The label comes from the MelnoFen resource set rather than the P alias, and the
            // value is the creating user's login.
            return new Tuple<string, string>(BellaZo.MelnoFen.Lib.Properties.Resources.DisplayNameUserCreation, this.ReportParameter.UserCreation.Login);
        }
    }
}
