/*
 * Base class for standard reports: it holds the accounting unit, assessment, period, mandatory
 * client and transaction data, and publishes them as named report parameters. The constructor
 * checks only the default unit and the client. Title, ExplicitAccountingUnit and Quantified can be
 * set afterwards. SetParameter reads all of them when it runs, so they must be set before the
 * parameters are built.
 */
using System;
using BellaZo.Base.ReportsLib.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public abstract class ReportCreatorStandardReport : ReportCreator, IStandardReport
    {
        /// <summary>
        /// Assessment is not checked here and may be null, because SetParameter substitutes a
        /// default caption for it. Title starts empty rather than null.
        /// </summary>
        protected ReportCreatorStandardReport(IAccountingUnit defaultAccountingUnit, Assessment assessment,
                                            DateTime begin, DateTime end, IMandatoryClient mandatoryClient,
                                            TransactionDataEnum transactionData)
        {
            Condition.ArgumentIsNotNull(defaultAccountingUnit, nameof(defaultAccountingUnit));
            Condition.ArgumentIsNotNull(mandatoryClient, nameof(mandatoryClient));

            DefaultAccountingUnit = defaultAccountingUnit;
            Assessment = assessment;
            MandatoryClient = mandatoryClient;
            TransactionData = transactionData;
            Begin = begin;
            End = end;
            Title = String.Empty;
        }

        public IAccountingUnit DefaultAccountingUnit { get; private set; }

        public IAccountingUnit ExplicitAccountingUnit { get; set; }

        public Assessment Assessment { get; private set; }

        public DateTime Begin { get; private set; }

        public DateTime End { get; private set; }

        public IMandatoryClient MandatoryClient { get; private set; }

        public string Title { get; set; }

        public TransactionDataEnum TransactionData { get; private set; }

        public bool Quantified { get; set; }

        public bool IsExplicitAccountingUnit
        {
            get { return ExplicitAccountingUnit != null; }
        }

        protected override void SetParameter()
        {
            SetParameter("Report.Title", Title);
            // A null assessment becomes the default caption from resources, so the parameter is
            // always a string.
            SetParameter("Report.Assessment", Assessment != null ? Assessment.ToString() : Resources.CaptionAssessmentDefault);

            SetNumberNameDescription("Report.MandatoryClient", MandatoryClient);

            // The header text comes from GetReportHeaderAccountingUnitAsText, so it follows the
            // explicit unit rather than the data unit chosen on the next line.
            SetParameter("Report.Header.AccountingUnit.DisplayName", GetReportHeaderAccountingUnitAsText());

            // The data unit depends only on Quantified: true passes the explicit unit, false
            // passes the default one, whether or not an explicit unit was set.
            SetParameter("Report.Data.AccountingUnit", Quantified ? ExplicitAccountingUnit : DefaultAccountingUnit);
            SetParameter("Report.Quantified", Quantified);

            SetParameter("Report.Begin", Begin);
            SetParameter("Report.End", End);

            // Transaction data goes out twice, once as display text for the layout and once as the
            // raw enum value.
            SetParameter("Report.TransactionData.DisplayName", TransactionData.ToDisplayName());
            SetParameter("Report.TransactionData.Value", TransactionData);
        }

        /// <summary>
        /// Example: explicit unit with Number 7 and Name "Kg" and Quantified true gives "7 - Kg - "
        /// plus the quantified display name. With Quantified false the text ends after "Kg".
        /// Without an explicit unit the default caption is returned, and Quantified is ignored.
        /// </summary>
        private string GetReportHeaderAccountingUnitAsText()
        {
            return
                IsExplicitAccountingUnit
                    ? ExplicitAccountingUnit.Number + " - " + ExplicitAccountingUnit.Name + 
                        (Quantified 
                            ? " - " + Properties.Resources.DisplayNameQuantified
                            : String.Empty)
                    : Resources.CaptionAccountingUnitDefault;
        }
    }
}
