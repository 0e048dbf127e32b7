using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.Lib
{
    /// <summary>
    /// Links one BellaZo account to one DATEV account in a direction: undirected mappings count for
    /// import and export, the others for their direction only. The mapping counts as deleted once
    /// either account is deleted. Accounting keys are attached through links.
    /// </summary>
    public class DatevAccountMapping : UserDeletableObject, IDatevAccountMapping
    {
        private readonly List<IDatevAccountMappingAccountingKeyLink> _accountingKeyLinks = new List<IDatevAccountMappingAccountingKeyLink>();

        public DatevAccountMapping(IAccount accountBellaZo, IDatevAccount accountDatev, MappingDirection mappingDirection = MappingDirection.Undirected)
        {
            Condition.ArgumentIsNotNull(accountBellaZo, nameof(accountBellaZo));
            Condition.ArgumentIsNotNull(accountDatev, nameof(accountDatev));

            AccountBellaZo = accountBellaZo;
            AccountDatev = accountDatev;
            Direction = mappingDirection;
            AddImplicitDeletionGuide(accountBellaZo);
            AddImplicitDeletionGuide(accountDatev);
        }

        public IAccount AccountBellaZo { get; }

        public IDatevAccount AccountDatev { get; }

        public IEnumerable<IAccountingKey> AccountingKeys => GetAvailableAccountingKeyLinks.Select(l => l.AccountingKey).ToArray();

        public IMandatoryClient BellaZoMandatoryClient => AccountDatev.MandatoryClient;

        public MappingDirection Direction { get; }

        public IDatevAccountMappingAccountingKeyLink[] GetAccountingKeyLinks => _accountingKeyLinks.ToArray();

        public IDatevAccountMappingAccountingKeyLink[] GetAvailableAccountingKeyLinks => _accountingKeyLinks.Where(l => !l.IsDeleted).ToArray();

        public bool IsExportMapping => Direction == MappingDirection.Undirected || Direction == MappingDirection.ToExternal;

        public bool IsImportMapping => Direction == MappingDirection.Undirected || Direction == MappingDirection.ToBellaZo;

        /// <summary>
        /// In the mapping pages' tree a mapping stands under the account it maps.
        /// </summary>
        public override IUserDeletableObject Parent => AccountBellaZo as IUserDeletableObject;

        public void Add(IDatevAccountMappingAccountingKeyLink link)
        {
            Condition.ArgumentIsNotNull(link, nameof(link));
            _accountingKeyLinks.Add(link);
        }

        public bool IsLinkTo(IAccountingKey accountingKey) => GetAvailableAccountingKeyLinks.Any(l => l.AccountingKey == accountingKey);

        public bool IsMappingTo(IDatevAccount account) => AccountDatev == account;

        public bool IsMappingTo(IAccount account) => AccountBellaZo == account;

        public override string ToString() => $"{AccountBellaZo} - {AccountDatev}";

        /// <summary>
        /// The mapping maps the DATEV account of this number and type of the client.
        /// </summary>
        public static bool IsValidMapping(IDatevAccountMapping mapping, IDatevAccountNumber accountNumber, DatevAccountType accountType, IMandatoryClient mandatoryClient) =>
            mapping.AccountDatev.Equals(accountNumber, accountType, mandatoryClient);

        /// <summary>
        /// The mapping maps a DATEV account of this number length and type.
        /// </summary>
        public static bool IsValidMapping(IDatevAccountMapping mapping, int length, DatevAccountType accountType) =>
            mapping.AccountDatev.AccountNumber.Length == length && mapping.AccountDatev.AccountType == accountType;

        public static bool IsMappingForCorrespondingPersonalAccount(IDatevAccountMapping mapping) =>
            mapping.AccountDatev.IsCorespondingPersonalAccount;

        public static bool IsMappingForAdditionalAccountServiceRecipient(IDatevAccountMapping mapping) =>
            mapping.AccountDatev.IsAdditionalAccountServiceRecipient;
    }
}
