/*
 * Connects one row to one account as a versioned data object. Number, name and description come
 * from the account, the row is both Parent and standard parent, and the switch and alternative row
 * are read from the latest ILinkData.
 */
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Mapping.Lib
{
    using BellaZo.Base.Lib;

    public sealed class Link : VersionedDataObject<ILinkData>, ILink
    {
        private readonly IAccount account;
        private readonly IRow row;

        public Link(IRow row, IAccount account)
        {
            // Row and account are fixed for the link's lifetime; only the switch and alternative
            // row change through new data versions.
            Condition.ArgumentIsNotNull(row, "row");
            Condition.ArgumentIsNotNull(account, "account");

            this.row = row;
            this.account = account;
            // Links the row's and the account's deletion to this link.
            this.AddImplicitDeletionGuide(row);
            this.AddImplicitDeletionGuide(account);
        }

        public IAccount Account { get { return this.account; } }
        /// <summary>
        /// Alternative name and number are the same as the standard ones; only the alternative
        /// parent differs.
        /// </summary>
        public string AlternativeName { get { return this.StandardName; } }
        public string AlternativeNumber { get { return this.StandardNumber; } }
        public ILinkedNode AlternativeParent { get { return this.AlternativeRow; } }
        /// <summary>
        /// AlternativeRow is read through FromLastDataIfAvailable, while Switch uses FromLastData
        /// with an explicit default.
        /// </summary>
        public IRow AlternativeRow { get { return this.FromLastDataIfAvailable(d => d.AlternativeRow); } }
        public string Description { get { return ((INumberNameDescriptionObject)this.account).Description; } }
        public string Name { get { return ((INumberNameDescriptionObject)this.account).Name; } }
        public string Number { get { return ((INumberNameDescriptionObject)this.account).Number; } }
        /// <summary>
        /// A link stands below its row.
        /// </summary>
        public override IUserDeletableObject Parent { get { return this.row; } }
        public IRow Row { get { return this.row; } }
        public IRowSchema Schema { get { return this.Row.Schema; } }
        public string StandardName { get { return this.Name; } }
        public string StandardNumber { get { return this.Number; } }
        ILinkedNode ILinkedObject.StandardParent { get { return this.Row; } }
        /// <summary>
        /// Falls back to Switch.Never, which makes queue and loop checks ignore AlternativeParent.
        /// </summary>
        public Switch Switch { get { return this.FromLastData(d => d.Switch, BellaZo.Mapping.Lib.Switch.Never); } }

        public override string ToString()
        {
            return this.account.ToString();
        }
    }
}
