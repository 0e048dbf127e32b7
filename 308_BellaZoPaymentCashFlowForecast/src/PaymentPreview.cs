/*
 * Combines the bank-account mapper, accounting-circle creator, item filter and practice calculator
 * behind one entry point. The constructor links the components' internal delegates to each other.
 * Each public delegate setter passes its value on to the components that need it. Set these
 * properties before calling GetAccountingCircles, which hands the queries to the creator.
 */
using System;
using System.Collections.Generic;
using BellaZo.Base.Lib;

namespace BellaZo.Payment.CashFlowForecast
{
    public sealed class PaymentPreview
    {

        /// <summary>
        /// Each component is created and owned by this instance.
        /// </summary>
        private readonly BankAccountMapper _bankAccountMapper = new BankAccountMapper();
        private readonly AccountingCircleCreator _creator = new AccountingCircleCreator();
        private readonly FilterItemsToClear _filterItemsToClear = new FilterItemsToClear();
        private readonly PaymentPracticeCalculator _paymentPracticeCalculator = new PaymentPracticeCalculator();

        private Func<IMandatoryClient, List<IMainAccount>> _receiveBankAccounts;

        private Func<IDocumentType> _receiveDefaultDocumentType;

        private Func<QueryByDateParameter[], SimpleBalanceResult> _receiveSimpleBalances;

        private Func<IAccountingUnit> _receiveDefaultAccountingUnit;

        public PaymentPreview()
        {
            // The creator draws bank mappings and items to clear from sibling components, and the
            // filter draws practices from the calculator, so practices are recomputed on every
            // item request.
            _creator.ReceiveBankAccountMappings = _bankAccountMapper.GetBankAccountMapping;
            _creator.ReceiveItemsToClear = _filterItemsToClear.GetItemsToClear;
            _filterItemsToClear.ReceivePaymentPractice = _paymentPracticeCalculator.GetPaymentPractices;
        }

        public Func<IMandatoryClient, List<IMainAccount>> ReceiveBankAccounts
        {
            get
            {
                return _receiveBankAccounts;
            }

            set
            {
                // Also passed to the mapper and the creator; a later assignment replaces it in
                // both.
                _receiveBankAccounts = value;
                _bankAccountMapper.ReceiveBankAccounts = _receiveBankAccounts;
                _creator.ReceiveBankAccounts = _receiveBankAccounts;
            }
        }

        public Func<IDocumentType> ReceiveDefaultDocumentType
        {
            get
            {
                return _receiveDefaultDocumentType;
            }

            set
            {
                // Passed only to the creator.
                _receiveDefaultDocumentType = value;
                _creator.ReceiveDefaultDocumentType = _receiveDefaultDocumentType;
            }
        }

        public Func<IAccountingUnit> ReceiveDefaultAccountingUnit
        {
            get
            {
                return _receiveDefaultAccountingUnit;
            }

            set
            {
                // Passed only to the creator.
                _receiveDefaultAccountingUnit = value;
                _creator.ReceiveDefaultAccountingUnit = _receiveDefaultAccountingUnit;
            }
        }


        public Func<QueryByDateParameter[], SimpleBalanceResult> ReceiveSimpleBalances
        {
            get
            {
                return _receiveSimpleBalances;
            }

            set
            {
                // Passed to the mapper, the calculator and the filter; the filter needs it set
                // before items are requested.
                _receiveSimpleBalances = value;
                _bankAccountMapper.ReceiveSimpleBalances = _receiveSimpleBalances;
                _paymentPracticeCalculator.ReceiveSimpleBalances = _receiveSimpleBalances;
                _filterItemsToClear.ReceiveSimpleBalances = _receiveSimpleBalances;
            }
        }

        /// <summary>
        /// Relies on the delegates set through the properties above.
        /// </summary>
        public AccountingCircleResult GetAccountingCircles(QueryByDateFieldParameter[] queries) => _creator.GetAccountingCircles(queries);
    }
}
