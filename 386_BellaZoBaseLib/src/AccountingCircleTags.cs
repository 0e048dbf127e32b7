using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// A circle with the tags attached to it, for the text search over circles and their tags.
    /// </summary>
    public sealed class AccountingCircleTags
    {
        public AccountingCircleTags(AccountingCircle accountingCircle, Tag<AccountingCircle>[] tags)
        {
            Condition.ArgumentIsNotNull(accountingCircle, nameof(accountingCircle));

            AccountingCircle = accountingCircle;
            Tags = tags ?? new Tag<AccountingCircle>[0];
        }

        public AccountingCircle AccountingCircle { get; }

        public IEnumerable<Tag<AccountingCircle>> Tags { get; }

        /// <summary>
        /// The kinds of the circle's tags, each once, separated by ", ".
        /// </summary>
        public string TaggedKindsToString => string.Join(", ", Tags.Select(t => t.Kind).Distinct());
    }
}
