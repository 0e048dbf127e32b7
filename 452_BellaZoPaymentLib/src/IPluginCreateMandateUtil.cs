using System;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.Payment.Lib
{
    /// <summary>
    /// Creates SEPA mandates: internal accounts of the mandates' account type, in a class named
    /// after the main account, branched from the main account.
    /// </summary>
    public interface IPluginCreateMandateUtil : IPlugin
    {
        /// <summary>
        /// Creates and stores the mandate.
        /// </summary>
        IInternalAccount CreateMandate(IInternalAccountType accountTypeMandates, IMainAccount mainAccount, INumberNameDescriptionObject mandateNumberNameDescription, DateTime dateSignature);

        /// <summary>
        /// The branch rule to the new mandate, not stored.
        /// </summary>
        Rule CreateMandateDynamic(IInternalAccountType accountTypeMandates, IMainAccount mainAccount, INumberNameDescriptionObject mandateNumberNameDescription, DateTime dateSignature);
    }
}
