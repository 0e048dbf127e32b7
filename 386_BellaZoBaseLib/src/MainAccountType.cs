/*
 * Models a main account type tied to a required client, reporting itself as its own main type with
 * double degree and finding linked open-item types among those the client offers.
 */
using System;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public sealed class MainAccountType : AccountType, IMainAccountType
    {
        private readonly IMandatoryClient _mandatoryClient;

        public MainAccountType(IMandatoryClient mandatoryClient, bool isManaged) : base(mandatoryClient, isManaged)
        {
            Condition.ArgumentIsNotNull(mandatoryClient, "mandatoryClient");
            _mandatoryClient = mandatoryClient;
        }

        [Obsolete]
        public MainAccountType(IMandatoryClient mandatoryClient) : this(mandatoryClient, false) { }

        public override IMainAccountType Main => this;

        public override AccountDegree Degree => AccountDegree.Double;

        public override IMandatoryClient MandatoryClient => _mandatoryClient;

        /// <summary>
        /// True when at least one available open-item type points back to this instance.
        /// </summary>
        public bool OpenItem=> MandatoryClient.GetAvailableOpenItemTypes().Any(t => t.Main == this);

        /// <summary>
        /// Returns null when none match; throws if several match.
        /// </summary>
        public IOpenItemAccountType OpenItemAccountType => MandatoryClient.GetAvailableOpenItemTypes().SingleOrDefault(t => t.Main == this);
    }
}
