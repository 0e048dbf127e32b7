/*
 * Lets a user view and edit the mandate start date of an internal account in a ControlMandate
 * control. Handle decides whether the plugin applies, FillControl loads the account and its last
 * term's start, IsModified compares that start with the edit, and Save writes back the new start.
 */
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.EditMandate.Properties;
using BellaZo.Payment.Lib;
using System;
using System.Linq;

namespace BellaZo.Payment.EditMandate
{
    public sealed class PluginEditMandate : TemplatePluginControlContext<IInternalAccount, ControlMandate>, IPluginManagementControl
    {
        public PluginEditMandate()
        {
            Caption = Resources.Caption;
            Rank = 2;
        }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        #region Overrides of TemplatePluginControlContext<IInternalAccount,ControlMandate>

        protected override void FillControl()
        {
            BaseControl.Set(Current);
            BaseControl.MandateStart = Current.GetLast().TermStart;
            // Editing is blocked without the right declared in DefineAccess, or when the
            // description carries the de-registered token.
            BaseControl.ReadOnly = !Access("payment/manage_mandates") || BaseControl.MandateDescription.Contains(Lib.Properties.Resources.TextTokenDeRegistered);
        }

        protected override bool Handle(IInternalAccount account)
        {
            PaymentSetting s = PluginModelFacade.GetAvailable<PaymentSetting>().Where(p => p.MandatoryClient == account.MandatoryClient).Recent();
            // Applies only when the chosen setting exists, has Mandates, and that value equals the
            // account type.
            if (s != null && s.Mandates != null)
                return s.Mandates == account.Type;
            return false;
        }

        protected override void DefineAccess()
        {
            DefineAccess("payment/manage_mandates", Lib.Properties.Resources.AccessCaptionManageMandates, Lib.Properties.Resources.AccessDescriptionManageMandates);
        }

        protected override void ClearControl()
        {
            BaseControl.Clear();
        }

        protected override bool IsModified()
        {
            // Only the start date counts as a change.
            return BaseControl.MandateStart != Current.GetLast().TermStart;
        }

        protected override void Save()
        {
            // Other account fields are passed unchanged; the split side comes from the last term.
            PluginModelFacade.Save(new AccountData(Current, Current.Number, Current.Name, Current.Description, BaseControl.MandateStart, Current.Category, Current.GetLast().SplitSide, false, true, true));
        }

        #endregion
    }
}
