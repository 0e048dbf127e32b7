using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.Lib;
using BellaZo.Payment.SaveOrdersAndBook.Properties;
using MelnoFen.Kernel.Attributes;

namespace BellaZo.Payment.SaveOrdersAndBook
{
    /// <summary>
    /// Context function of the payment window on instructions transmitted to the bank and not yet
    /// booked: the user enters the booking data in <see cref="FormAccountingCircleData"/>, and
    /// each instruction's paying is booked from its open item to the client's transit account
    /// (the payment setting's account; a difference goes to the difference account), on an open
    /// item of the transit account where it keeps open items. With "Buchungen zusammenfassen" the
    /// instructions of one bank account share one circle. Each booking is saved with the
    /// instruction, which is booked from then on.
    /// </summary>
    public sealed class PluginSaveOrdersAndBook : TemplatePluginContextFunction<Instruction>
    {
        public PluginSaveOrdersAndBook()
        {
            CaptionSingular = Resources.MenuCaption;
            CaptionPlural = Resources.MenuCaptionPlural;
            Rank = "payment-instruction-i3_book";
        }

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginMenu PluginMenu { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginServiceCreateOpenItem PluginServiceCreateOpenItem { get; set; }

        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        protected override void Call(Instruction instruction)
        {
            Call(new[] { instruction });
        }

        protected override void Call(IEnumerable<Instruction> instructions)
        {
            var list = instructions.ToList();
            var client = list.First().OpenItem.MandatoryClient;
            var setting = PluginModelFacade.GetAvailable<PaymentSetting>().Where(s => s.MandatoryClient == client).Recent();
            var transit = setting?.Payment;
            if (transit == null)
            {
                MessageBoxEx.Show(Resources.MessageNoTransitText, Resources.MenuCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            using (var form = new FormAccountingCircleData())
            {
                var date = list.Max(i => i.Order.ExecutionDate).Date;
                form.AddRange(PluginModelFacade.GetAvailable<IDocumentType>());
                form.DocumentType = PluginModelFacade.Default<IDocumentType>();
                form.AccountingDate = date;
                form.DocumentDate = date;
                form.DocumentNumber = list.IsSingle() ? list.Single().OpenItem.Number : string.Empty;
                form.AccountingText = string.Join(" ", list.Select(i => i.Purpose).Distinct()).LeftMax(100);
                // Without the right to book in locked periods, the lock date bounds the accounting
                // date as well as the finish date.
                var minDate = PluginAuth.Access("accounting/book_locked") ? client.DateFinish : new[] { client.DateFinish, client.DateLock }.Max();
                form.MinAccountingDate = minDate.AddDays(1);
                if (form.ShowDialog(PluginMenu.MdiParent) != DialogResult.OK)
                {
                    return;
                }

                var groups = form.MinimizeCircles
                    ? list.GroupBy(i => i.Source).Select(g => g.ToList()).ToList()
                    : list.Select(i => new List<Instruction> { i }).ToList();
                PluginTransactionRepeater.Clone(Resources.ActionNameBook).Start(() =>
                {
                    foreach (var group in groups)
                    {
                        Book(group, setting, form);
                    }
                });
            }
        }

        protected override bool Handle(Instruction instruction) => instruction.Transmitted && !instruction.Booked && !instruction.IsDeleted;

        /// <summary>
        /// Books the instructions in one circle and saves each one's booking.
        /// </summary>
        private void Book(List<Instruction> instructions, PaymentSetting setting, FormAccountingCircleData form)
        {
            var user = PluginAuth.Current;
            var transit = setting.Payment;
            IOpenItemAccount contra = null;
            if (transit.UseOpenItems)
            {
                contra = PluginServiceCreateOpenItem.CreateOpenItem(transit, Util.NextNumber(transit.GetAvailableOpenItems()), form.AccountingText.LeftMax(100), form.DocumentNumber, form.AccountingDate);
            }

            var circle = new AccountingCircle(PluginModelFacade.Default<IAccountingUnit>(), null, form.DocumentType, user);
            foreach (var instruction in instructions)
            {
                var openItem = instruction.OpenItem;
                var mainAccount = openItem.MainAccount;
                // Paying out clears a credit balance (the open item's account is debited),
                // collecting clears a debit balance (it is credited).
                var side = instruction.Paying < 0m ? AccountingSide.Debit : AccountingSide.Credit;
                var row = circle.Add(side, mainAccount, transit, instruction.PayingAmount);
                row.Add(side, openItem);
                if (instruction.Mandate != null)
                {
                    row.Add(side, instruction.Mandate);
                }
                if (contra != null)
                {
                    row.Add(side.Switch(), contra);
                }

                var difference = Math.Abs(instruction.Difference);
                if (difference != 0m && setting.Difference != null)
                {
                    circle.Add(side, mainAccount, setting.Difference, difference).Add(side, openItem);
                }
            }
            circle.Add(new AccountingCircleData(form.AccountingDate, form.DocumentDate, form.DocumentNumber, form.AccountingText, string.Empty, user));
            PluginTransactionDataFacade.Book(circle);

            PluginModelFacade.Save(instructions.Select(i => new InstructionBooking(i, contra ?? i.OpenItem, circle.Id)).ToArray());
        }
    }
}
