/*
 * Stages outgoing payment instructions as FinTS orders, sends them on a later call, and reads
 * account movements. PrepareExport groups instructions by source account, builds one SEPA debit or
 * remittance order for each instruction it can handle, and files the orders in three dictionaries.
 * ExecutePreparedExport, CancelPreparedExport and ClearPrepared share those dictionaries. The
 * calls must alternate: PrepareExport throws while anything is staged, and execute or cancel throw
 * when nothing is. ExecutePreparedExport sends each contact's orders, maps every order's outcome
 * back to its ExportInfo, clears the staged state, writes transfer protocols and shows payee
 * verification results that are not matches.
 */
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.Payment.BankingFinTs.Properties;
using BellaZo.Payment.Lib;
using BellaZo.MelnoFen.Lib;
using Subsembly.FinTS;
using Subsembly.FinTS.Forms;
using Subsembly.Sepa;
using Subsembly.Sepa.VerificationOfPayee;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using static BellaZo.Payment.Lib.UtilSubsembly;
using static BellaZo.MelnoFen.Lib.Condition;

namespace BellaZo.Payment.BankingFinTs
{
    public sealed class PluginBankingFinTs : Plugin, IPluginBankDataExchange
    {
        /// <summary>
        /// Orders staged per banking contact; each list is sent as one batch to
        /// FinScriptSendOrder.Execute.
        /// </summary>
        private readonly Dictionary<BankingContactFinTs, List<FinOrder>> _preparedOrders = new Dictionary<BankingContactFinTs, List<FinOrder>>();

        /// <summary>
        /// Maps every staged order to its ExportInfo; after sending, the order's Executed and
        /// Success flags decide the state reported.
        /// </summary>
        private readonly Dictionary<FinOrder, ExportInfo> _preparedInstructions = new Dictionary<FinOrder, ExportInfo>();

        /// <summary>
        /// Account recorded when a contact is first staged; it is used only to build that contact's
        /// transfer protocol.
        /// </summary>
        private readonly Dictionary<BankingContactFinTs, BankingAccountFinTs> _linkFinTsBankingContactBankingAccount = new Dictionary<BankingContactFinTs, BankingAccountFinTs>();

        public BankingType BankingType => BankingType.FinTs;

        [Requirement]
        public IPluginMdi PluginMdi { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginSettingsManagement PluginSettingsManagement { get; set; }

        /// <summary>
        /// Drops everything staged without sending it; throws when nothing is staged.
        /// </summary>
        public void CancelPreparedExport()
        {
            if (!HasPreparedExport())
            {
                throw new InvalidOperationException(Resources.ExceptionTextNoneExportPrepared);
            }

            ClearPrepared();
        }

        /// <summary>
        /// Sends all staged orders contact by contact and returns one ExportInfo copy per staged
        /// order. The staged state is cleared at the end, whether or not sending succeeded.
        /// </summary>
        public ExportResult ExecutePreparedExport()
        {
            if (!HasPreparedExport())
            {
                throw new InvalidOperationException(Resources.ExceptionTextNoneExportPrepared);
            }

            ExportResult result = new ExportResult();

            List<TransferProtocol> transferProtocols = new List<TransferProtocol>();

            Dictionary<BankingContactFinTs, VopVerificationInformation> dictBankingContactVopVerificationInformation = new Dictionary<BankingContactFinTs, VopVerificationInformation>();

            foreach (KeyValuePair<BankingContactFinTs, List<FinOrder>> kvp in _preparedOrders)
            {
                BankingContactFinTs bankingContact = kvp.Key;

                List<FinOrder> list = kvp.Value;

                FinContact finContact = bankingContact.FinContact;

                try
                {
                    FinScriptSendOrder finScriptSendOrder;

                    // The setting value "1" lets the library do payee verification itself; any
                    // other value passes a UtilFinVerificationOfPayee handler whose collected
                    // results are kept per contact for the form shown at the end.
                    if (PluginSettingsManagement.GetValue("BellaZo.Payment.Vop.Implemenation.Subsembly") == "1")
                    {
                        finScriptSendOrder = FinScriptSendOrder.Execute(PluginMdi.MdiParent, finContact, list.ToArray(), null);
                    }
                    else
                    {
                        UtilFinVerificationOfPayee utilFinVerificationOfPayee = new UtilFinVerificationOfPayee(PluginMdi.MdiParent, false);

                        finScriptSendOrder = FinScriptSendOrder.Execute(PluginMdi.MdiParent, finContact, list.ToArray(), null, utilFinVerificationOfPayee, false);

                        dictBankingContactVopVerificationInformation.Add(kvp.Key, utilFinVerificationOfPayee.VopVerificationInformation);
                    }

                    // One protocol per contact, built from the script's transfer information and
                    // the account linked in PrepareExport.
                    transferProtocols.Add(new TransferProtocol(GetTransferInformation(finScriptSendOrder), _linkFinTsBankingContactBankingAccount[bankingContact], bankingContact));
                }
                catch (Exception exception)
                {
                    // A failure for one contact is only traced and the loop goes on with the next
                    // contact; if Execute throws, that contact gets no protocol and no
                    // verification entry.
                    Trace.WriteLine(exception);
                }
            }

            foreach (KeyValuePair<FinOrder, ExportInfo> kvp in _preparedInstructions)
            {
                FinOrder finOrder = kvp.Key;

                ExportInfo exportInfo = kvp.Value;

                // Only orders that were both executed and successful count as Success; everything
                // else, including orders of a contact whose send threw, is reported as Failure
                // with the cancel text.
                if (finOrder.Executed && finOrder.Success)
                {
                    exportInfo.State = ExportState.Success;
                }
                else
                {
                    exportInfo.State = ExportState.Failure;

                    exportInfo.Error = Resources.StateTextTransferCanceled;
                }

                result.Add(exportInfo.Clone());
            }

            // Cleared before protocols and forms are handled, so a new PrepareExport is possible
            // right after this returns.
            ClearPrepared();

            if (transferProtocols.Any())
            {
                UtilCommon.WriteTransferProtocolsAsync(transferProtocols.ToArray(), PluginModelFacade);
            }

            foreach (KeyValuePair<BankingContactFinTs, VopVerificationInformation> kvpVop in dictBankingContactVopVerificationInformation)
            {
                // The form is shown when at least one result of the contact has a status other
                // than Match. A contact whose results are all Match gets no form.
                if (kvpVop.Value.VopTransactionResults.Any(kvp => kvp.Value.StatusCode != VopStatusCode.Match))
                {
                    FormVerificationOfPayeeÎnformation form = new FormVerificationOfPayeeÎnformation();

                    // The form lists all results of the contact, matches included, once any single
                    // one differs from Match.
                    form.Add(kvpVop.Value.VopTransactionResults.Select(va => va.Value).ToArray());

                    form.Show();
                }
            }

            return result;
        }

        /// <summary>
        /// The argument is cast to BankingAccountFinTs, so another BankingAccount subtype throws an
        /// InvalidCastException.
        /// </summary>
        public IEnumerable<BankMovement> GetMovements(BankingAccount bankingAccount)
        {
            Condition.ArgumentIsType<BankingAccount>(bankingAccount, nameof(bankingAccount));

            BankMovementsTransferResult result = GetBankMovements((BankingAccountFinTs)bankingAccount);

            UtilCommon.WriteTransferProtocolsAsync(new[] { result.TransferProtocol }, PluginModelFacade);

            return result.BankMovements;
        }

        /// <summary>
        /// True while either staged dictionary holds an entry; PrepareExport, execute and cancel
        /// use it to enforce their order.
        /// </summary>
        public bool HasPreparedExport()
        {
            return _preparedOrders.Any() || _preparedInstructions.Any();
        }

        public override void Init()
        {
            UtilSubsembly.InitializeFinDialog();
        }

        /// <summary>
        /// Turns instructions into staged FinTS orders and returns one entry per instruction:
        /// Prepared for those that got an order, a failure otherwise. Throws if an export is
        /// already staged.
        /// </summary>
        public ExportResult PrepareExport(IEnumerable<Instruction> instructions)
        {
            if (HasPreparedExport())
            {
                throw new InvalidOperationException(Resources.ExceptionTextExportAlreadyPrepared);
            }

            ExportResult result = new ExportResult();

            // Instructions are grouped by source account; each group uses the builders and the
            // payment setting of that account.
            foreach (IGrouping<IMainAccount, Instruction> group in instructions.GroupBy(i => i.Source))
            {
                // Last available banking account for this source, or null; a null result makes the
                // Contact access below throw.
                BankingAccountFinTs bankingAccount = GetBankingAccount(group.Key);

                // Contacts are dictionary keys below. Two source accounts with the same contact
                // share one order list.
                BankingContactFinTs bankingContact = (BankingContactFinTs)bankingAccount.Contact;

                FinContact finContact = bankingContact.FinContact;

                // Most recent payment setting of the account's mandatory client; its CreditorId is
                // used for debits.
                PaymentSetting paymentSetting = PluginModelFacade.GetAvailable<PaymentSetting>().Where(s => s.MandatoryClient == bankingAccount.Account.MandatoryClient).Recent();

                FinSepaSingRemittBuilder builder = new FinSepaSingRemittBuilder(finContact);

                FinSepaSubmitPostdatedSingRemittBuilder builderPostdated = new FinSepaSubmitPostdatedSingRemittBuilder(finContact);

                List<FinOrder> orders = new List<FinOrder>();

                foreach (Instruction i in group.OrderById())
                {
                    // The debit builders are created again for every instruction, while the
                    // remittance builders are shared by the whole group.
                    FinSepaSubmitPostdatedSingDirDebBuilder builderDir = new FinSepaSubmitPostdatedSingDirDebBuilder(finContact);

                    FinSepaSubmitPostdatedMultDirDebBuilder builderMul = new FinSepaSubmitPostdatedMultDirDebBuilder(finContact);

                    // A positive Paying amount is collected by SEPA direct debit; zero or a
                    // negative amount goes to the remittance branch.
                    bool isPaying = i.Paying > 0.0M;

                    string errorText = null;

                    DateTime dateExport = DateTime.Today;

                    FinOrder finOrder = null;

                    if (isPaying)
                    {
                        // Refuses direct debit when neither debit builder is supported and single
                        // booking is allowed.
                        if (!builderDir.IsSupported && !builderMul.IsSupported && builderMul.SingleBookgAllowed)
                        {
                            errorText = string.Format(Resources.ErrorTextSepaNotSupported, i.Source);
                        }
                        else if (UtilSubsembly.UseSepa(i, paymentSetting))
                        {
                            // The single direct-debit builder is preferred; the multiple one is
                            // used only when the single one is not supported.
                            FinSepaOrderBuilder debitBuilder = builderDir.IsSupported ? (FinSepaOrderBuilder)builderDir : builderMul;

                            finOrder = UtilSubsembly.CreateSepaDebitOrder(debitBuilder, bankingAccount, i, paymentSetting.CreditorId);

                            // Debits use the requested collection date as export date; all other
                            // orders keep today's date.
                            dateExport = UtilSubsembly.GetRequestedCollectionDate(new[] { i });
                        }
                        else if (!i.Target.IsGerman)
                        {
                            result.AddFailure(i, string.Format(Resources.ErrorTextNotGermanBankContact, i.Target));
                        }
                        else
                        {
                            errorText = GetErrorTextInvalidBankContactTarget(i);
                        }
                    }
                    else if (UtilSubsembly.UseSepa(builder, i, paymentSetting))
                    {
                        // A postdated remittance is used only when the bank sent its parameter
                        // segment and the date meets the lead time: with MinLeadTime 2 and today
                        // the 10th, a date of the 12th is postdated, the 11th is sent as an
                        // immediate remittance.
                        if (builderPostdated.BankParamSegment != null)
                        {
                            if (i.Date >= DateTime.Today.AddDays(builderPostdated.MinLeadTime))
                            {
                                finOrder = UtilSubsembly.CreateSepaRemittOrder(builderPostdated, bankingAccount, i);
                            }
                            else
                            {
                                finOrder = UtilSubsembly.CreateSepaRemittOrder(builder, bankingAccount, i);
                            }
                        }
                        else
                        {
                            finOrder = UtilSubsembly.CreateSepaRemittOrder(builder, bankingAccount, i);
                        }
                    }
                    else
                    {
                        errorText = GetErrorTextInvalidBankContactTarget(i);
                    }

                    if (finOrder != null)
                    {
                        ExportInfo exportInfo = new ExportInfo(i, dateExport)
                        {
                            State = ExportState.Prepared,
                            Group = $"FinTs:{bankingAccount.Account.ToStringRpic()}"
                        };

                        orders.Add(finOrder);

                        // Keyed by the order object; ExecutePreparedExport later reads this
                        // order's flags to set the state.
                        _preparedInstructions.Add(finOrder, exportInfo);

                        result.Add(exportInfo.Clone());
                    }
                    else
                    {
                        // Falls back to a generic text when no branch set an error, e.g. when both
                        // BIC and IBAN pass validation.
                        result.AddFailure(i, errorText ?? Resources.ErrorTextUnknownError);
                    }
                }

                // Only groups that produced orders touch the dictionaries. A second account of an
                // already staged contact adds its orders to the existing list and keeps the first
                // account's link.
                if (orders.Any())
                {
                    List<FinOrder> existingOrders;

                    if (_preparedOrders.TryGetValue(bankingContact, out existingOrders))
                    {
                        existingOrders.AddRange(orders);
                    }
                    else
                    {
                        _preparedOrders.Add(bankingContact, orders);

                        _linkFinTsBankingContactBankingAccount.Add(bankingContact, bankingAccount);
                    }
                }
            }

            return result;
        }

        private void ClearPrepared()
        {
            _linkFinTsBankingContactBankingAccount.Clear();

            _preparedOrders.Clear();

            _preparedInstructions.Clear();
        }

        private BankingAccountFinTs GetBankingAccount(IMainAccount account)
        {
            // Takes the last available banking account whose Account equals the given one and
            // casts it; it returns null when none matches.
            return (BankingAccountFinTs)PluginModelFacade.GetAvailable<BankingAccount>().Where(a => a.Account == account).LastOrDefault();
        }

        /// <summary>
        /// BIC is checked before IBAN, so only the first invalid one is reported; null means both
        /// are present and valid.
        /// </summary>
        private string GetErrorTextInvalidBankContactTarget(Instruction instruction)
        {
            if (string.IsNullOrEmpty(instruction.TargetBic) || !SepaBIC.IsValid(instruction.TargetBic))
            {
                return string.Format(Resources.ErrorTextInvalidBic, instruction.Target);
            }

            if (string.IsNullOrEmpty(instruction.TargetIban) || !SepaIBAN.IsValid(instruction.TargetIban))
            {
                return string.Format(Resources.ErrorTextInvalidIban, instruction.Target);
            }

            return null;
        }
    }
}
